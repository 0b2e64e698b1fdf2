namespace NORRATRA.AudioManager {
	// Mirrors the clip list of the AudioClipsManager asset (clipsEnumFile): entry i is value i.
	public enum AudioClip_Enum {
		BGM_MAIN,
		BGM_TUTORIAL,
		BRICK_IMPACT,
		GLASS_IMPACT,
		WOOD_IMPACT
	}
}
