/*
 * Editor asset holding the channel and clip lists that AudioManager turns into its lookup tables,
 * plus text assets for the channel and clip enum files.
 */
using UnityEngine;
using System.Collections.Generic;

namespace NORRATRA.AudioManager {
	[CreateAssetMenu(fileName = "AudioClipsManager")]
	public class AudioClipsScriptableObject : ScriptableObject {
		[Header("Channel List")]
		public List<AudioChannelList> channelList;

		[Header("Clips")]
        public List<SingleAudioClip> clipList;

        [SerializeField] public TextAsset channelEnumFile;
        [SerializeField] public TextAsset clipsEnumFile;
	}
}
