using System;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SampleTests
{
    // Holding UpArrow for a second spins the wheel and sets its motion amount.
    [Fact]
    public void WheelTurnsWithUpArrow()
    {
        Game.Start("Wheel");
        Game.Do("key UpArrow down", "run 1");

        Material material = Game.Find("Wheel").GetComponent<Renderer>().material;
        // The third argument compares to three decimal places, so small float drift over the
        // one-second run still passes.
        Assert.Equal(0.1f, material.GetFloat(Shader.PropertyToID("_MotionAmount")), 3);
        Assert.Equal(-10f, Game.Find("Wheel").GetComponent<Rigidbody>().angularVelocity.x, 3);
    }

    // The start: an unknown command or object prints one error line and the loop goes on.
    [Fact]
    public void CommandErrorsPrintOneLineAndGoOn()
    {
        Game.Start("Menu");
        // The previous writer is restored in the finally block, so a failing assert leaves later
        // tests printing to the real console.
        System.IO.TextWriter console = Console.Out;
        System.IO.StringWriter output = new System.IO.StringWriter();
        Console.SetOut(output);
        try
        {
            Assert.True(Program.Execute("jump"));
            Assert.True(Program.Execute("show Nowhere"));
            Assert.True(Program.Execute("click MainCamera MenuCamera.Fly"));
            Assert.True(Program.Execute("load Nowhere"));
        }
        finally
        {
            Console.SetOut(console);
        }
        // Trim drops the trailing newline, so Split yields exactly the four error lines.
        Assert.Equal(new[] { "error: unknown command: jump", "error: no object Nowhere", "error: no method MenuCamera.Fly", "error: no scene Nowhere" },
            output.ToString().Trim().Split(Environment.NewLine));
    }

    // One material per shader, an unknown shader throws, Dispose destroys them.
    [Fact]
    public void MaterialFactoryMakesOneMaterialPerShaderAndDisposesThem()
    {
        // The shader is registered first because Get throws ArgumentException for names never
        // registered.
        EngineHost.RegisterShader("Hidden/Post FX/Bloom");
        MaterialFactory factory = new MaterialFactory();

        Material bloom = factory.Get("Hidden/Post FX/Bloom");
        Assert.Same(bloom, factory.Get("Hidden/Post FX/Bloom"));
        Assert.Equal("PostFX - Bloom", bloom.name);
        Assert.Equal(HideFlags.DontSave, bloom.hideFlags);
        Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Post FX/Missing"));

        factory.Dispose();
        // Passing the material as a bool is false once it has been destroyed.
        Assert.False(bloom);
    }
}
