/// <summary>
/// The value the menu writes to an audio pref for "on".
/// </summary>
public class AudioPref {
	
	public const int ON = 1;
}
