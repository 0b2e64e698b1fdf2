/*
 * A lazily created audio hub that persists across scenes, turns the clip asset into channel and
 * clip lookups, and exposes static calls for playing, reserving and adjusting sounds. Each static
 * call goes through Instance, so the first use anywhere loads the prefab if no manager exists yet.
 * Play and Play3D resolve a clip enum to its clip and channel, then hand the clip to that channel,
 * which picks the AudioSource. The manager only sets spatial blend and position on the result.
 * Channels get their AudioSources as child objects from GetAudioSource, so those sources live as
 * long as the manager.
 */
using UnityEngine;
using System.Collections.Generic;

namespace NORRATRA.AudioManager {
	public class AudioManager : MonoBehaviour {
		private const string prefabLocation = "AudioManager";
		
		private static AudioManager _instance = null;
		/// <summary>
		/// Instantiate runs the prefab's Awake, which already assigns _instance, and the
		/// GetComponent assignment afterwards points at that same component.
		/// </summary>
		public static AudioManager Instance {
			get {
				if(_instance == null) {
					GameObject instantiatedObj = (GameObject)Instantiate(Resources.Load(prefabLocation));
					DontDestroyOnLoad(instantiatedObj);
					_instance = instantiatedObj.GetComponent<AudioManager>();
				}
				return _instance;
			} private set { }
		}

		public AudioClipsScriptableObject clipScriptableObj;

		private Dictionary<AudioChannel_Enum, AbstractAudioChannel> channelsDictionary = new Dictionary<AudioChannel_Enum, AbstractAudioChannel>();
		private Dictionary<AudioClip_Enum, SingleAudioClip> clipsDictionary = new Dictionary<AudioClip_Enum, SingleAudioClip>();
        private List<GameObject> Sound3DPool;

		private void Awake() {
			if(_instance == null) {
				_instance = this;
			}

			//Generate Channels
			for(int i = 0; i < clipScriptableObj.channelList.Count; i++) {
                // Channel enum values start at 1, so the first list entry becomes value 1 and the
                // third becomes 3. Clips below start at 0, so the first clip becomes value 0.
                channelsDictionary.Add((AudioChannel_Enum)(i + 1), createChannel(clipScriptableObj.channelList[i].type));
                Debug.Log("ADDED: " + (AudioChannel_Enum)(i+1));
			}
			
			//Generate Clips
			for(int i = 0; i < clipScriptableObj.clipList.Count; i++) {
				clipsDictionary.Add((AudioClip_Enum)i, clipScriptableObj.clipList[i]);
			}
		}

		void Start() {
			// The setter clamps the value to 0..1 and pushes it to the BGM channel's playing
			// sources.
			SetChannelVolume(AudioChannel_Enum.BGM, 0.35f);
		}

		public static AudioSource Play(AudioClip_Enum clipEnum, float fadeTime = 0f) {
			AudioManager am = AudioManager.Instance;

			SingleAudioClip _sac = null;
			AudioSource _src = null;
			if(am.clipsDictionary.TryGetValue(clipEnum, out _sac)) {
				_src = AudioManager.Play(_sac.clip, _sac.channel, fadeTime);
				if(_src != null) {
					_src.spatialBlend = 0f;
				}
			} else {
				Debug.LogError("[Audio Manager] Invalid clip - " + clipEnum + " (Build ScriptableObj Clip Enum file)");
			}
			
			return _src;
		}

		/// <summary>
		/// Returns null when the channel is unknown or when the channel refuses the clip, for
		/// example a null clip.
		/// </summary>
		public static AudioSource Play(AudioClip clip, AudioChannel_Enum c, float fadeTime = 0f) {
			AudioSource _src = null;

			AbstractAudioChannel _channel = AudioManager.Instance.getChannel(c);
			if (_channel != null){ 
				_src = _channel.Play(clip, fadeTime);
				if (_src != null) {
					_src.spatialBlend = 0f;
				}
			} else {
				Debug.LogError("[Audio Manager] Invalid channel - " + c + " (Build ScriptableObj Channel Enum file)");
			}
			
			return _src;
		}

        public static AudioSource Play3D(AudioClip_Enum clipEnum, Vector3 worldPos, float fadeTime = 0f) {
            AudioManager am = AudioManager.Instance;

            SingleAudioClip _sac = null;
            AudioSource _src = null;
            if (am.clipsDictionary.TryGetValue(clipEnum, out _sac))
            {
                AbstractAudioChannel _channel = AudioManager.Instance.getChannel(_sac.channel);

                if (_channel != null)
                {
                    _src = _channel.Play(_sac.clip, fadeTime);
                }
                // Full spatial blend plus moving the pooled child source makes it play from
                // worldPos. 2D plays reset blend to 0, so a position left over from an earlier 3D
                // play does not affect them.
                if (_src != null)
                {
                    _src.spatialBlend = 1f;
                    _src.transform.position = worldPos;
                }
            }

            return _src;
        }

        public static AudioSource Play3D(AudioClip clip, AudioChannel_Enum c, Vector3 worldPos, float fadeTime = 0f)
        {
            AudioManager am = AudioManager.Instance;

            AudioSource _src = null;
            AbstractAudioChannel _channel = am.getChannel(c);
            if (_channel != null)
            {
                _src = _channel.Play(clip, fadeTime);
                if (_src != null)
                {
                    _src.spatialBlend = 1f;
                    _src.transform.position = worldPos;
                }
            }

            return _src;
        }

		/// <summary>
		/// On a single source channel Reserve refuses, and the null is handed back like a refused Play.
		/// </summary>
		public static AudioSource ReserveSrc(AudioChannel_Enum _channel) {
			AbstractAudioChannel _ac = AudioManager.Instance.getChannel(_channel);
			
			AudioSource _src = null;
			if(_ac != null) {
				_src = _ac.Reserve();
				if(_src != null) {
					// Copies the channel volume so the reserved source starts at the level the
					// channel's other sources would get.
					_src.volume = _ac.volume;
					_src.spatialBlend = 0f;
				}
			}
			return _src;
		}

		public static void ReturnSrc(AudioSource _src, AudioChannel_Enum _channel) {
			AbstractAudioChannel _ac = AudioManager.Instance.getChannel (_channel);
			if (_ac != null) {
				_ac.Return (_src);
			}
		}

		public static void AttachSrc(AudioSource _src, AudioChannel_Enum _channel) {
			AbstractAudioChannel _ac = AudioManager.Instance.getChannel (_channel);
			if (_ac != null && _src != null) {
				_ac.Attach (_src);
			}
		}

		public static void RemoveSrc(AudioSource _src, AudioChannel_Enum _channel) {
			AbstractAudioChannel _ac = AudioManager.Instance.getChannel (_channel);
			if (_ac != null) {
				_ac.Remove (_src);
			}
		}

		public static AudioClip GetClip(AudioClip_Enum clipEnum){
            SingleAudioClip _audioClip = null;
            if (Instance.clipsDictionary.TryGetValue(clipEnum, out _audioClip))
            {
				return _audioClip.clip;
			}
			return null;
		}
		
		public static float GetChannelVolume(AudioChannel_Enum c) {
			// An unknown channel makes getChannel log and return null, and reading volume on it
			// then throws a NullReferenceException. SetChannelVolume behaves the same way.
			return AudioManager.Instance.getChannel(c).volume;
		}

		public static void SetChannelVolume(AudioChannel_Enum c, float volume) {
			AudioManager.Instance.getChannel(c).volume = volume;
		}

		private AbstractAudioChannel getChannel(AudioChannel_Enum c) {
			AudioManager am = AudioManager.Instance;

			AbstractAudioChannel ac;
			if(am.channelsDictionary.TryGetValue(c, out ac)) {
				return ac;
			} else {
				Debug.LogError("[AudioManager] Channel not found - " + c);
				return null;
			}
		}

		/// <summary>
		/// A type outside the three cases leaves the channel null. It is still stored, so
		/// getChannel later returns null for it without logging.
		/// </summary>
		private AbstractAudioChannel createChannel(AudioChannelType type) {
            AbstractAudioChannel channel = null;

			switch(type) {
				case AudioChannelType.SINGLE_SOURCE_LOOP:
					channel = new SingleSourceChannel(true);
					break;
				case AudioChannelType.SINGLE_SOURCE_NO_LOOP:
					channel = new SingleSourceChannel(false);
					break;
				case AudioChannelType.MULTI_SOURCE:
					channel = new MultiSourceChannel();
					break;
			}
			return channel;
		}

		public AudioSource GetAudioSource() {
			// Parenting under the manager keeps pooled sources alive across scene loads along with
			// it.
			GameObject GO = new GameObject("AudioSource");
			GO.transform.SetParent(this.transform);
			AudioSource src = GO.AddComponent<AudioSource>();
			return src;
		}
	}
}
