/// <summary>
/// Lists target platforms numbered from 1 upward, so the default value 0 matches no member.
/// </summary>
public enum Platform {
	iPhone = 1,
	/// <summary>
	/// Each later member takes the previous value plus one: WebPlayer is 2, iPad is 3.
	/// </summary>
	WebPlayer,
	iPad,
	iPhoneRetina,
	Standalone,
	Android,
	iPhoneLite,
	AndroidGoogle,
	AndroidAmazon,
	AndroidGoogleLite,
	AndroidAmazonLite,
	AmazonKindleFire,
	NookTablet,
	iPhone568h2x,
	iPadRetina,
	FlashPlayer,
	NaCl,
	AmazonKindleFireHD7,
	AmazonKindleFireHD89,
	NookTabletHD7,
	NookTabletHD9
}
