namespace NORRATRA.AudioManager {
	// Mirrors the channel list of the AudioClipsManager asset (channelEnumFile): entry i is value i + 1.
	public enum AudioChannel_Enum {
		NONE,
		BGM,
		SFX,
		VOICE
	}
}
