/*
 * Singleton that loads the theme clip from Resources on Awake, then plays it while fading volume
 * to 1, or fades it to 0, over 1.75 scaled seconds.
 */
using UnityEngine;

public class mgr_Music : MonoBehaviour 
{
	public static mgr_Music s_Instance;
	AudioClip mus_Theme;
	
	public void Awake()
	{
		s_Instance = this;
		Init();
	}
	
	void Init()
	{
		mus_Theme = (AudioClip)Resources.Load("mus_AO_Theme");
		audio.clip = mus_Theme;
	}
	
	public void PlayMusic()
	{
		audio.Play();
		iTween.AudioTo( this.gameObject, 1f, 1f, 1.75f * Time.timeScale );
	}
	
	public void StopMusic()
	{
		iTween.AudioTo( this.gameObject, 0f, 1f, 1.75f * Time.timeScale );
	}
}
