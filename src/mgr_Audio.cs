/*
 * Plays a background theme chosen by level number and tweens this object's music volume; lowering
 * and raising also broadcast a volume to every child of the fruit and blender parents, and
 * s_Instance gives other scripts access.
 */
using UnityEngine;

public class mgr_Audio : MonoBehaviour {
	
	
	#region Singleton
	public static mgr_Audio s_Instance;
	public void Awake(){
		s_Instance = this;
	}
	#endregion

	public GameObject fruitParent;
	public GameObject blenderParent;
	private AudioClip currAudioClip;
	
	public void PlayTheme(int theLevel)
	{

		// Nothing starts when music is off in mgr_Game; levels 1, 3 and 5 pick the three themes,
		// and any other level leaves the current clip as it is.
		if (mgr_Game.s_Instance.isMUSActive){

			if (theLevel == 1){
				currAudioClip = (AudioClip) Resources.Load("mus_AO_Theme");
				audio.clip = currAudioClip;
				audio.Play();
			}
			else if (theLevel == 3){
				currAudioClip = (AudioClip) Resources.Load("mus_AO_Theme2");
				audio.clip = currAudioClip;
				audio.Play();
			}
			else if (theLevel == 5){
				currAudioClip = (AudioClip) Resources.Load("mus_AO_Theme3");
				audio.clip = currAudioClip;
				audio.Play();
			}
		}
	}
	
	public void FadeOutTheme()
	{
		// Tweens the volume to 0 at pitch 1 over a duration that scales with Time.timeScale, e.g.
		// 0.25 seconds at timeScale 0.5.
		iTween.AudioTo( gameObject, 0.0f, 1.0f, 0.5f * Time.timeScale );
	}
	
	public void LowerAudioLevels()
	{
		iTween.AudioTo( gameObject, 0.3f, 1.0f, 0.5f * Time.timeScale );
		// DontRequireReceiver means children without a ChangeAudioLevel method are skipped without
		// an error.
		fruitParent.BroadcastMessage("ChangeAudioLevel", 0.1f, SendMessageOptions.DontRequireReceiver);
		blenderParent.BroadcastMessage("ChangeAudioLevel", 0.1f, SendMessageOptions.DontRequireReceiver);
	}
	
	public void RaiseAudioLevels()
	{
		iTween.AudioTo( gameObject, 1.0f, 1.0f, 0.5f * Time.timeScale );
		fruitParent.BroadcastMessage("ChangeAudioLevel", 0.5f, SendMessageOptions.DontRequireReceiver);
		blenderParent.BroadcastMessage("ChangeAudioLevel", 0.5f, SendMessageOptions.DontRequireReceiver);
	}
	
	public void DuckVol(float level)
	{
		iTween.AudioTo( gameObject, level, 1.0f, 0.5f * Time.timeScale );
	}
}
