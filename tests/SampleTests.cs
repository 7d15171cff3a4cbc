using System;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SampleTests
{
    // Job 23: one material per shader, an unknown shader throws, Dispose destroys them.
    [Fact]
    public void MaterialFactoryMakesOneMaterialPerShaderAndDisposesThem()
    {
        EngineHost.RegisterShader("Hidden/Post FX/Bloom");
        MaterialFactory factory = new MaterialFactory();

        Material bloom = factory.Get("Hidden/Post FX/Bloom");
        Assert.Same(bloom, factory.Get("Hidden/Post FX/Bloom"));
        Assert.Equal("PostFX - Bloom", bloom.name);
        Assert.Equal(HideFlags.DontSave, bloom.hideFlags);
        Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Post FX/Missing"));

        factory.Dispose();
        Assert.False(bloom);
    }
}
