/*
 * Works like mgr_Audio, but reads the music toggle from mgr_BalloonPop and sends volume changes to
 * the fruit parent only.
 */
using UnityEngine;

public class mgr_Audio_BalloonPop : MonoBehaviour {
	
	
	#region Singleton
	public static mgr_Audio_BalloonPop s_Instance;
	public void Awake(){
		s_Instance = this;
	}
	#endregion
	
	public GameObject fruitParent;
	private AudioClip currAudioClip;
	
	public void PlayTheme(int theLevel)
	{

		if (mgr_BalloonPop.s_Instance.isMUSActive){
			// Here levels 0, 2 and 4 select the three themes, one lower than in mgr_Audio; other
			// levels change nothing.
			if (theLevel == 0){
				currAudioClip = (AudioClip) Resources.Load("mus_AO_Theme");
				audio.clip = currAudioClip;
				audio.Play();
			}
			else if (theLevel == 2){
				currAudioClip = (AudioClip) Resources.Load("mus_AO_Theme2");
				audio.clip = currAudioClip;
				audio.Play();
			}
			else if (theLevel == 4){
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
		// Music ducks to 0.3 while each child of fruitParent that has a ChangeAudioLevel method
		// gets 0.1; RaiseAudioLevels restores 1.0 and 0.5.
		iTween.AudioTo( gameObject, 0.3f, 1.0f, 0.5f * Time.timeScale );
		fruitParent.BroadcastMessage("ChangeAudioLevel", 0.1f, SendMessageOptions.DontRequireReceiver);
	}
	
	public void RaiseAudioLevels()
	{
		iTween.AudioTo( gameObject, 1.0f, 1.0f, 0.5f * Time.timeScale );
		fruitParent.BroadcastMessage("ChangeAudioLevel", 0.5f, SendMessageOptions.DontRequireReceiver);
	}
	
	public void DuckVol(float level)
	{
		iTween.AudioTo( gameObject, level, 1.0f, 0.5f * Time.timeScale );
	}
}
