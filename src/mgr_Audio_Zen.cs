/*
 * Controls theme and volume for the Zen mode: the music toggle comes from mgr_Zen, themes are
 * picked by a configuration index, and volume changes reach both the fruit and blender parents.
 */
using UnityEngine;

public class mgr_Audio_Zen : MonoBehaviour {
	#region Singleton
	public static mgr_Audio_Zen s_Instance;
	public void Awake(){
		s_Instance = this;
	}
	#endregion
	
	public GameObject fruitParent;
	public GameObject blenderParent;
	private AudioClip currAudioClip;
	
	public void PlayTheme(int config)
	{
		if (mgr_Zen.s_Instance.isMUSActive){
			// Configs 0, 1 and 2 map straight onto the three theme clips; any other value, or
			// music switched off, leaves the audio source untouched.
			if (config == 0){
				currAudioClip = (AudioClip) Resources.Load("mus_AO_Theme");
				audio.clip = currAudioClip;
				audio.Play();
			}
			else if (config == 1){
				currAudioClip = (AudioClip) Resources.Load("mus_AO_Theme2");
				audio.clip = currAudioClip;
				audio.Play();
			}
			else if (config == 2){
				currAudioClip = (AudioClip) Resources.Load("mus_AO_Theme3");
				audio.clip = currAudioClip;
				audio.Play();
			}
		}
	}
	
	public void FadeOutTheme()
	{
		iTween.AudioTo( gameObject, 0.0f, 1.0f, 0.5f * Time.timeScale );
	}
	
	public void LowerAudioLevels()
	{
		iTween.AudioTo( gameObject, 0.3f, 1.0f, 0.5f * Time.timeScale );
		fruitParent.BroadcastMessage("ChangeAudioLevel", 0.1f, SendMessageOptions.DontRequireReceiver);
		blenderParent.BroadcastMessage("ChangeAudioLevel", 0.1f, SendMessageOptions.DontRequireReceiver);
	}
	
	public void RaiseAudioLevels()
	{
		iTween.AudioTo( gameObject, 1.0f, 1.0f, 0.5f * Time.timeScale );
		fruitParent.BroadcastMessage("ChangeAudioLevel", 0.5f, SendMessageOptions.DontRequireReceiver);
		blenderParent.BroadcastMessage("ChangeAudioLevel", 0.5f, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Tweens only this object's music to the given level, leaving the fruit and blender children
	/// at their current volume.
	/// </summary>
	public void DuckVol(float level)
	{
		iTween.AudioTo( gameObject, level, 1.0f, 0.5f * Time.timeScale );
	}
}
