// Does the host's part that Unity does in the game: builds the assets, the prefabs and the scene in code, fills
// the inspector fields, runs the frames and makes the calls that the game's other scripts would make.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using NORRATRA.AudioManager;
using UnityEngine;

public class Scene
{
    public BrickImpact brick, tutorialBrick;
    public GlassImpact glass;
    public WoodImpact wood;
    public ColliderBroadcaster trigger;
}

public static class Program
{
    public const float lifeTime = 0.5f, speed = 2f, growth = 1.5f, glassInterval = 0.2f;

    // A silent placeholder: the game's sound files are not part of this code.
    public static AudioClip Clip(string _name, float _seconds) => AudioClip.Create(_name, (int)(_seconds * 44100), 1, 44100, false);

    /// <summary>
    /// The AudioClipsManager asset and the AudioManager prefab, registered where AudioManager.Instance loads it.
    /// </summary>
    public static void BuildAudio()
    {
        AudioClipsScriptableObject asset = ScriptableObject.CreateInstance<AudioClipsScriptableObject>();
        asset.channelList = new List<AudioChannelList> {
            new AudioChannelList("BGM", AudioChannelType.SINGLE_SOURCE_LOOP),
            new AudioChannelList("SFX", AudioChannelType.MULTI_SOURCE),
            new AudioChannelList("VOICE", AudioChannelType.SINGLE_SOURCE_NO_LOOP)
        };
        asset.clipList = Enum.GetValues<AudioClip_Enum>().Select(c => {
            bool music = c.ToString().StartsWith("BGM");
            return new SingleAudioClip { name = c.ToString(), clip = Clip(c.ToString(), music ? 60 : 0.5f), channel = music ? AudioChannel_Enum.BGM : AudioChannel_Enum.SFX };
        }).ToList();
        GameObject prefab = new GameObject("AudioManager");
        prefab.SetActive(false);
        prefab.AddComponent<AudioManager>().clipScriptableObj = asset;
        Resources.Add("AudioManager", prefab);
    }

    public static Scene BuildScene()
    {
        GameObject wave = new GameObject("Wave");
        wave.SetActive(false);
        wave.AddComponent<WaveProjectile>();
        Scene scene = new Scene {
            brick = Spawner<BrickImpact>(wave, new Vector3(-3, 0, 0), 1),
            tutorialBrick = Spawner<BrickImpact>(wave, new Vector3(3, 0, 0), 2, "isTutorial", true),
            glass = Spawner<GlassImpact>(wave, new Vector3(0, 3, 0), 3, "interval", glassInterval),
            wood = Spawner<WoodImpact>(wave, new Vector3(0, -3, 0), 4)
        };
        GameObject trigger = new GameObject("Trigger");
        trigger.AddComponent<Collider2D>();
        scene.trigger = trigger.AddComponent<ColliderBroadcaster>();
        return scene;
    }

    // Fills the serialised fields as the scene file would, private ones by reflection as Unity's loader does.
    static T Spawner<T>(GameObject _wave, Vector3 _position, int _source, string _field = null, object _value = null) where T : SoundWaveSpawner
    {
        GameObject go = new GameObject(typeof(T).Name + _source);
        go.transform.position = _position;
        T spawner = go.AddComponent<T>();
        spawner.source = _source;
        Set(spawner, "projectileTemplate", _wave);
        Set(spawner, "projSpdMultipler", speed);
        Set(spawner, "projScaleMultiplier", growth);
        Set(spawner, "projLifeTime", lifeTime);
        if (_field != null)
            Set(spawner, _field, _value);
        return spawner;
    }

    static void Set(object _target, string _field, object _value)
    {
        FieldInfo field = null;
        for (Type type = _target.GetType(); field == null; type = type.BaseType)
            field = type.GetField(_field, BindingFlags.Instance | BindingFlags.NonPublic);
        field.SetValue(_target, _value);
    }

    static void Main()
    {
        BuildAudio();
        Scene scene = BuildScene();
        scene.trigger.OnTriggerEnter2DListener += _col => Console.WriteLine("  trigger entered by " + _col.gameObject.name);
        GameObject ball = new GameObject("Ball");
        AudioClip voiceA = Clip("VOICE_A", 3), voiceB = Clip("VOICE_B", 3), engine = Clip("ENGINE", 3);
        AudioSource reserved = null;
        for (int frame = 1; frame <= 170; frame++)
        {
            HostLoop.Step(0.02f);
            switch (frame)
            {
                case 1: AudioManager.Play(AudioClip_Enum.BGM_MAIN); break;
                case 5: AudioManager.Play(AudioClip_Enum.BRICK_IMPACT); AudioManager.Play3D(AudioClip_Enum.GLASS_IMPACT, new Vector3(0, 3, 0)); break;
                case 30: AudioManager.Play(AudioClip_Enum.BGM_TUTORIAL); break;
                case 35: AudioManager.Play(voiceA, AudioChannel_Enum.VOICE); break;
                case 50: AudioManager.Play(voiceB, AudioChannel_Enum.VOICE, 1f); break;
                case 60: reserved = AudioManager.ReserveSrc(AudioChannel_Enum.SFX); reserved.clip = engine; reserved.Play(); break;
                case 65: AudioManager.SetChannelVolume(AudioChannel_Enum.SFX, 0.5f); break;
                case 90: AudioManager.ReturnSrc(reserved, AudioChannel_Enum.SFX); break;
                case 100: scene.trigger.gameObject.SendMessage("OnTriggerEnter2D", ball.AddComponent<Collider2D>()); break;
                case 10: case 22: case 75: case 170: Report(scene); break;
            }
        }
    }

    static void Report(Scene _scene)
    {
        Console.WriteLine($"--- {Time.time:F2} s");
        foreach (SoundWaveSpawner spawner in new SoundWaveSpawner[] { _scene.brick, _scene.tutorialBrick, _scene.glass, _scene.wood })
        {
            if (spawner == null)
                Console.WriteLine($"  {spawner.gameObject.name} gone");
            else
                for (int i = 0; i < spawner.transform.childCount; i++)
                {
                    Transform wave = spawner.transform.GetChild(i);
                    Console.WriteLine($"  {spawner.gameObject.name} wave at {wave.eulerAngles.z,3}°: position {wave.position} scale {wave.localScale} source {wave.GetComponent<WaveProjectile>().source}");
                }
        }
        Console.WriteLine($"  channel volumes: BGM {AudioManager.GetChannelVolume(AudioChannel_Enum.BGM):F2}, SFX {AudioManager.GetChannelVolume(AudioChannel_Enum.SFX):F2}, VOICE {AudioManager.GetChannelVolume(AudioChannel_Enum.VOICE):F2}");
        for (int i = 0; i < AudioManager.Instance.transform.childCount; i++)
        {
            AudioSource src = AudioManager.Instance.transform.GetChild(i).GetComponent<AudioSource>();
            Console.WriteLine($"  source {src.clip?.name ?? "(no clip)"}: volume {src.volume:F2}, playing {src.isPlaying}");
        }
    }
}
