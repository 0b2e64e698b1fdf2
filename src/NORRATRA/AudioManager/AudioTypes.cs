/*
 * Defines the serialized clip and channel entries and the two channel kinds that hand out
 * AudioSources. A multi-source channel grows a pool and reuses any idle source; callers can also
 * take sources out of the pool or register their own so those still follow channel volume. A
 * single-source channel keeps two sources so it can crossfade from one track to the next, with
 * activeSource marking the current one. Both apply the shared, clamped channel volume when a
 * source starts and when the volume changes.
 */
using UnityEngine;
using System.Collections.Generic;

namespace NORRATRA.AudioManager {
	[System.Serializable]
	public class SingleAudioClip {
		public string name;
		public AudioClip clip;
		public AudioChannel_Enum channel;
	}

	public enum AudioChannelType {
		SINGLE_SOURCE_LOOP,
		SINGLE_SOURCE_NO_LOOP,
		MULTI_SOURCE
	}

	[System.Serializable]
	public class AudioChannelList {
		public string channelName;
		public AudioChannelType type;

		public AudioChannelList(string name, AudioChannelType type) {
			this.channelName = name;
			this.type = type;
		}
	};

	public abstract class AbstractAudioChannel {
		public abstract void OnVolumeChange(float newVolume);
		public abstract AudioSource Play(AudioClip clip, float fadeTime = 0f);
		public abstract void StopAll();
		public abstract AudioSource Reserve();
		public abstract void Return(AudioSource src);
		public abstract void Attach(AudioSource src);
		public abstract void Remove(AudioSource src);

		protected abstract AudioSource GetSource();
		protected List<AudioSource> sources = new List<AudioSource>();

		private float _volume;
		/// <summary>
		/// Values are clamped to 0..1, so setting 1.5 stores 1, and every set tells the subclass to
		/// update its sources.
		/// </summary>
		public float volume {
			get { return _volume; } set {
				_volume = Mathf.Clamp(value, 0f, 1f);
				OnVolumeChange(_volume);
			}
		}

		protected AbstractAudioChannel() {}
	}

	public class MultiSourceChannel : AbstractAudioChannel {
		protected List<AudioSource> reservedSource = new List<AudioSource>();


		public MultiSourceChannel(float vol = 1f) {
			this.volume = vol;
		}
		
		/// <summary>
		/// Only playing pooled sources change here, since idle ones get the volume on their next
		/// Play. Reserved sources always change because their holder may start them at any time.
		/// </summary>
		public override void OnVolumeChange (float newVol) {
			sources.ForEach(src => {
				if(src.isPlaying) {
					src.volume = newVol;
				}
			});

			reservedSource.ForEach(src => {
				src.volume = newVol;
			});
		}

		public override AudioSource Play(AudioClip clip, float fadeTime = 0f) {
            if (clip == null)
            {
                return null;
            }

			AudioSource src = GetSource();
			src.clip = clip;
			src.Play();
			if(fadeTime > 0f) {
				src.volume = 0f;
				// The tween runs on the manager's GameObject and raises the source from 0 to the
				// channel volume over fadeTime.
				LeanTween.value(AudioManager.Instance.gameObject, (float value) => {
					src.volume = value;
				}, 0f, this.volume, fadeTime);
			} else {
				src.volume = this.volume;
			}

			return src;
		}

		public override void StopAll() {
			sources.ForEach(src => {
				if(src.isPlaying) {
					src.Stop();
				}
			});
		}

		/// <summary>
		/// Taking the source out of sources keeps GetSource from handing it to another Play while
		/// the caller holds it. Return stops it and puts it back.
		/// </summary>
		public override AudioSource Reserve() {
			AudioSource src = GetSource();
			sources.Remove(src);
			reservedSource.Add(src);

			src.volume = this.volume;
			return src;
		}

		public override void Return(AudioSource src) {
			src.Stop();
			reservedSource.Remove(src);
			sources.Add(src);
		}

		public override void Remove(AudioSource src) {
			this.reservedSource.Remove(src);
			sources.Remove(src);
		}

		/// <summary>
		/// An outside source attached here only follows volume changes. It is not added to the
		/// pool, so Play never uses it.
		/// </summary>
		public override void Attach(AudioSource src) {
			src.volume = this.volume;
			reservedSource.Add(src);
		}

		protected override AudioSource GetSource() {
			// The pool grows by one new source only when every existing source is playing.
			AudioSource src = sources.Find(obj => !obj.isPlaying);
			if(src == null) {
				src = AudioManager.Instance.GetAudioSource();
				sources.Add(src);
			}
			return src;
		}
	}

	public class SingleSourceChannel : AbstractAudioChannel {
		public AudioSource activeSource = null;
		bool isLooping;

		public SingleSourceChannel(bool isLooping, float vol = 1f) {
			this.volume = vol;
			this.isLooping = isLooping;
		}

		public override void OnVolumeChange(float newVol) {
			sources.ForEach(src => {
				if(src.isPlaying) {
					src.volume = newVol;
				}
			});
		}

		/// <summary>
		/// Replaying the clip that is still playing is refused and returns null, so music is not
		/// restarted when the same track is requested again. So is any clip while a crossfade keeps
		/// both sources busy.
		/// </summary>
		public override AudioSource Play(AudioClip clip, float fadeTime = 0f) {
            if (clip == null)
            {
                return null;
            }

            if (this.activeSource != null && this.activeSource.isPlaying && this.activeSource.clip == clip) {
                Debug.Log("Cannot play the same clip");
                return null;
            }

			AudioSource src = GetSource();
			if(src == null) {
				return null;
			}
            src.volume = volume;
			src.clip = clip;
			src.loop = isLooping;
			src.Play();

			// Only non-looping channels crossfade: the new source rises from 0 while the old
			// active one falls to 0. activeSource switches when the rise completes, so until then
			// the same-clip check still sees the old clip.
			if(fadeTime > 0f && !isLooping) {
				LeanTween.value(AudioManager.Instance.gameObject, (float value) => {
					src.volume = value;
				}, 0f, this.volume, fadeTime).setOnComplete( () => {
					if(this.activeSource != null) {
						this.activeSource.Stop();
					}

					this.activeSource = src;
				});

				if(this.activeSource != null) {
					AudioSource oldSource = this.activeSource;
					LeanTween.value(AudioManager.Instance.gameObject, (float value) => {
						oldSource.volume = value;
					}, this.volume, 0f, fadeTime);
				}
			} else {
				if(this.activeSource != null) {
					this.activeSource.Stop();
				}
				this.activeSource = src;
			}

			return src;
		}

		public override void StopAll() {
			sources.ForEach(src => {
				if(src.isPlaying) {
					src.Stop();
				}
			});
		}

		public override AudioSource Reserve() {
			Debug.LogWarning("Cannot reserve single source channel");
			return null;
		}

		public override void Return(AudioSource src) {
			Debug.LogWarning("Cannot return to single source channel");
		}

		public override void Remove(AudioSource src) {
			Debug.LogWarning("Cannot remove source from single source channel");
		}

		public override void Attach(AudioSource src) {
			Debug.LogWarning("Cannot attach to single source channel");
		}

		protected override AudioSource GetSource() {
			// Two sources cover one track plus one fading out. When both are playing, Find returns
			// null and Play gives up.
			while(sources.Count < 2) {
				sources.Add(AudioManager.Instance.GetAudioSource());
			}

			return sources.Find(obj => !obj.isPlaying);
		}
	}
}
