using System;
using NORRATRA.AudioManager;
using UnityEngine;
using Xunit;

public class AudioManagerTests
{
    public AudioManagerTests()
    {
        HostLoop.Reset();
        Program.BuildAudio();
    }

    [Fact]
    public void InstanceLoadsThePrefabAndBuildsAChannelPerEntryAndAClipPerEntry()
    {
        AudioManager manager = AudioManager.Instance;
        Assert.Same(manager, AudioManager.Instance);
        Assert.Equal("AudioManager(Clone)", manager.gameObject.name);
        Assert.True(AudioManager.Play(Program.Clip("Music", 9), AudioChannel_Enum.BGM).loop);
        Assert.False(AudioManager.Play(Program.Clip("Line", 9), AudioChannel_Enum.VOICE).loop);
        Assert.NotNull(AudioManager.ReserveSrc(AudioChannel_Enum.SFX));
        Assert.Contains("Channel not found - NONE", Frames.Capture(() =>
            Assert.Throws<NullReferenceException>(() => AudioManager.GetChannelVolume(AudioChannel_Enum.NONE))));
        Assert.All(Enum.GetValues<AudioClip_Enum>(), c => Assert.Equal(c.ToString(), AudioManager.GetClip(c).name));
        Assert.Equal(1f, AudioManager.GetChannelVolume(AudioChannel_Enum.BGM));
        HostLoop.Step(0.01f);
        Assert.Equal(0.35f, AudioManager.GetChannelVolume(AudioChannel_Enum.BGM));
    }

    [Fact]
    public void PlayByEnumPlaysTheClipOnItsChannelIn2D()
    {
        AudioManager.SetChannelVolume(AudioChannel_Enum.SFX, 0.6f);
        AudioSource spatial = AudioManager.Play3D(AudioClip_Enum.GLASS_IMPACT, new Vector3(1, 1, 0));
        Frames.Run(0.6f);
        AudioSource src = AudioManager.Play(AudioClip_Enum.GLASS_IMPACT);
        Assert.Same(spatial, src);
        Assert.Same(AudioManager.GetClip(AudioClip_Enum.GLASS_IMPACT), src.clip);
        Assert.True(src.isPlaying);
        Assert.Equal(0.6f, src.volume);
        Assert.Equal(0f, src.spatialBlend);
        Assert.Contains("Invalid clip - 99", Frames.Capture(() => Assert.Null(AudioManager.Play((AudioClip_Enum)99))));
        Assert.Null(AudioManager.GetClip((AudioClip_Enum)99));
    }

    [Fact]
    public void Play3DPutsAFullySpatialSourceAtTheWorldPosition()
    {
        AudioSource byEnum = AudioManager.Play3D(AudioClip_Enum.WOOD_IMPACT, new Vector3(1, 2, 0));
        AudioSource byClip = AudioManager.Play3D(Program.Clip("Thud", 1), AudioChannel_Enum.SFX, new Vector3(-4, 0, 0));
        Assert.Equal(1f, byEnum.spatialBlend);
        Assert.Equal(new Vector3(1, 2, 0), byEnum.transform.position);
        Assert.Equal(1f, byClip.spatialBlend);
        Assert.Equal(new Vector3(-4, 0, 0), byClip.transform.position);
    }

    [Fact]
    public void MusicReplacesTheOldTrackAtOnceAndRefusesTheTrackThatIsPlaying()
    {
        AudioSource main = AudioManager.Play(AudioClip_Enum.BGM_MAIN);
        AudioSource tutorial = AudioManager.Play(AudioClip_Enum.BGM_TUTORIAL, 1f);
        Assert.False(main.isPlaying);
        Assert.True(tutorial.isPlaying);
        Assert.Equal(1f, tutorial.volume);
        Assert.Null(AudioManager.Play(AudioClip_Enum.BGM_TUTORIAL));
        Assert.True(tutorial.isPlaying);
    }

    [Fact]
    public void VoiceCrossfadeRampsBothWaysThenStopsTheOldSource()
    {
        AudioClip next = Program.Clip("Next", 2);
        AudioSource old = AudioManager.Play(Program.Clip("Old", 5), AudioChannel_Enum.VOICE);
        AudioSource src = AudioManager.Play(next, AudioChannel_Enum.VOICE, 1f);
        Frames.Run(0.5f);
        Assert.Equal(0.5f, src.volume, 0.02f);
        Assert.Equal(0.5f, old.volume, 0.02f);
        Assert.True(old.isPlaying);
        Assert.Null(AudioManager.Play(Program.Clip("Third", 5), AudioChannel_Enum.VOICE));
        Frames.Run(0.55f);
        Assert.False(old.isPlaying);
        Assert.True(src.isPlaying);
        Assert.Equal(1f, src.volume);
        Assert.Null(AudioManager.Play(next, AudioChannel_Enum.VOICE));
        Frames.Run(1f);
        Assert.True(AudioManager.Play(next, AudioChannel_Enum.VOICE).isPlaying);
    }

    [Fact]
    public void SfxPoolReusesAnIdleSourceAndGrowsOnlyWhenAllPlay()
    {
        AudioSource first = AudioManager.Play(AudioClip_Enum.BRICK_IMPACT);
        AudioSource second = AudioManager.Play(AudioClip_Enum.BRICK_IMPACT);
        Assert.NotSame(first, second);
        Frames.Run(0.6f);
        Assert.Same(first, AudioManager.Play(AudioClip_Enum.WOOD_IMPACT));
        Assert.Equal(2, AudioManager.Instance.transform.childCount);
        AudioManager.SetChannelVolume(AudioChannel_Enum.SFX, 0.8f);
        AudioSource faded = AudioManager.Play(AudioClip_Enum.GLASS_IMPACT, 0.2f);
        Assert.Same(second, faded);
        Assert.Equal(0f, faded.volume);
        Frames.Run(0.1f);
        Assert.Equal(0.4f, faded.volume, 0.02f);
        Frames.Run(0.15f);
        Assert.Equal(0.8f, faded.volume);
    }

    [Fact]
    public void ReservedSourcesLeaveThePoolAndFollowTheChannelVolume()
    {
        AudioManager.SetChannelVolume(AudioChannel_Enum.SFX, 0.5f);
        AudioSource reserved = AudioManager.ReserveSrc(AudioChannel_Enum.SFX);
        Assert.Equal(0.5f, reserved.volume);
        AudioSource playing = AudioManager.Play(AudioClip_Enum.BRICK_IMPACT);
        Assert.NotSame(reserved, playing);
        AudioSource outside = new GameObject("Outside").AddComponent<AudioSource>();
        AudioManager.AttachSrc(outside, AudioChannel_Enum.SFX);
        Assert.Equal(0.5f, outside.volume);
        AudioManager.SetChannelVolume(AudioChannel_Enum.SFX, 0.3f);
        Assert.Equal(new[] { 0.3f, 0.3f, 0.3f }, new[] { reserved.volume, playing.volume, outside.volume });
        reserved.clip = Program.Clip("Engine", 9);
        reserved.Play();
        AudioManager.ReturnSrc(reserved, AudioChannel_Enum.SFX);
        AudioManager.RemoveSrc(outside, AudioChannel_Enum.SFX);
        Assert.False(reserved.isPlaying);
        AudioManager.SetChannelVolume(AudioChannel_Enum.SFX, 0.9f);
        Assert.Equal(new[] { 0.3f, 0.9f, 0.3f }, new[] { reserved.volume, playing.volume, outside.volume });
        Assert.Same(reserved, AudioManager.Play(AudioClip_Enum.WOOD_IMPACT));
        Assert.Contains("Cannot reserve single source channel", Frames.Capture(() => Assert.Null(AudioManager.ReserveSrc(AudioChannel_Enum.BGM))));
    }

    [Fact]
    public void ChannelVolumeIsClampedToZeroToOne()
    {
        AudioManager.SetChannelVolume(AudioChannel_Enum.VOICE, 1.5f);
        Assert.Equal(1f, AudioManager.GetChannelVolume(AudioChannel_Enum.VOICE));
        AudioManager.SetChannelVolume(AudioChannel_Enum.VOICE, -0.5f);
        Assert.Equal(0f, AudioManager.GetChannelVolume(AudioChannel_Enum.VOICE));
        AudioManager.SetChannelVolume(AudioChannel_Enum.VOICE, 0.25f);
        Assert.Equal(0.25f, AudioManager.GetChannelVolume(AudioChannel_Enum.VOICE));
    }
}
