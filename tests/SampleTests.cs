using System;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SampleTests
{
    // Job 22: holding UpArrow for a second spins the wheel and sets its motion amount.
    [Fact]
    public void WheelTurnsWithUpArrow()
    {
        Game.Start("Wheel");
        Game.Do("key UpArrow down", "run 1");

        Material material = Game.Find("Wheel").GetComponent<Renderer>().material;
        Assert.Equal(0.1f, material.GetFloat(Shader.PropertyToID("_MotionAmount")), 3);
        Assert.Equal(-10f, Game.Find("Wheel").GetComponent<Rigidbody>().angularVelocity.x, 3);
    }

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
