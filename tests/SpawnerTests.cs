using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Frames
{
    // Frames of 0.01 s, from an empty scene that each test class's constructor builds.
    public static void Run(float _seconds)
    {
        for (int i = 0; i < Math.Round(_seconds / 0.01f); i++)
            HostLoop.Step(0.01f);
    }

    public static string Capture(Action _action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { _action(); } finally { Console.SetOut(console); }
        return log.ToString();
    }
}

public class SpawnerTests
{
    readonly Scene scene;

    public SpawnerTests()
    {
        HostLoop.Reset();
        scene = Program.BuildScene();
    }

    static Transform[] Waves(SoundWaveSpawner _spawner)
        => Enumerable.Range(0, _spawner.transform.childCount).Select(_spawner.transform.GetChild).ToArray();

    static float[] Angles(SoundWaveSpawner _spawner) => Waves(_spawner).Select(w => w.eulerAngles.z).ToArray();

    [Fact]
    public void BrickFiresFiveWaves72DegreesApartThenIsGoneAfterTwiceTheLifetime()
    {
        Frames.Run(0.15f);
        Transform[] waves = Waves(scene.brick);
        Assert.Equal(new float[] { 72, 144, 216, 288, 360 }, Angles(scene.brick));
        Assert.All(waves, w => Assert.Equal(1, w.GetComponent<WaveProjectile>().source));
        Frames.Run(0.85f);
        Assert.False(scene.brick == null);
        Frames.Run(0.2f);
        Assert.True(scene.brick == null);
        Assert.All(waves, w => Assert.True(w == null));
    }

    [Fact]
    public void TutorialBrickFiresAgainAfterTwiceTheLifetimeAndStays()
    {
        Frames.Run(0.15f);
        Transform[] first = Waves(scene.tutorialBrick);
        Frames.Run(1.05f);
        Assert.False(scene.tutorialBrick == null);
        Assert.All(first, w => Assert.True(w == null));
        Assert.Equal(new float[] { 72, 144, 216, 288, 360 }, Angles(scene.tutorialBrick));
        Assert.All(Waves(scene.tutorialBrick), w => Assert.Equal(2, w.GetComponent<WaveProjectile>().source));
    }

    [Fact]
    public void GlassFiresTwoRoundsOfThreeTurnedBy180ThenIsGone()
    {
        Frames.Run(0.15f);
        Assert.Equal(new float[] { 0, 120, 240 }, Angles(scene.glass));
        Frames.Run(Program.glassInterval);
        Assert.Equal(new float[] { 0, 120, 240, 180, 300, 420 }, Angles(scene.glass));
        Assert.Equal(new float[] { 0, 60, 120, 180, 240, 300 }, Angles(scene.glass).Select(a => a % 360).OrderBy(a => a));
        Frames.Run(1.1f);
        Assert.True(scene.glass == null);
    }

    [Fact]
    public void WoodFiresFourWaves90DegreesApartThenIsGone()
    {
        Frames.Run(0.15f);
        Assert.Equal(new float[] { 0, 90, 180, 270 }, Angles(scene.wood));
        Frames.Run(1.05f);
        Assert.True(scene.wood == null);
    }

    [Fact]
    public void WaveMovesAlongItsFacingGrowsAndEndsAfterItsLifetime()
    {
        Frames.Run(0.15f);
        Transform wave = Waves(scene.brick)[1];
        Vector3 position = wave.position, scale = wave.localScale;
        Frames.Run(0.2f);
        double distance = Program.speed * 0.2, angle = 144 * Math.PI / 180;
        Assert.Equal(position.x + distance * Math.Cos(angle), wave.position.x, 0.001);
        Assert.Equal(position.y + distance * Math.Sin(angle), wave.position.y, 0.001);
        Assert.Equal(scale.x + Program.growth * 0.2, wave.localScale.x, 0.001);
        Assert.Equal(scale.y + Program.growth * 0.2, wave.localScale.y, 0.001);
        Assert.Equal(1, wave.localScale.z);
        Frames.Run(0.3f);
        Assert.True(wave == null);
        Assert.False(scene.brick == null);
    }

    [Fact]
    public void BroadcasterHandsTheEnteringColliderToItsListener()
    {
        Collider2D ball = new GameObject("Ball").AddComponent<Collider2D>();
        scene.trigger.gameObject.SendMessage("OnTriggerEnter2D", ball);
        Collider2D entered = null;
        scene.trigger.OnTriggerEnter2DListener += _col => entered = _col;
        scene.trigger.gameObject.SendMessage("OnTriggerEnter2D", ball);
        Assert.Same(ball, entered);
    }
}
