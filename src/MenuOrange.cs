/*
 * Plays a platform-chosen voice clip with a talking animation. When the clip ends it returns to
 * frame 0 and asks the menu to present the splash. Roll spins it with iTween.
 */
using UnityEngine;

public class MenuOrange : MonoBehaviour 
{
	public PackedSprite mySprite;
	bool mouthMove;
	AudioClip currAudioClip;
	public string[] voMyTalk;

	public void PlayVoice()
	{
		audio.Stop();
		
		// voMyTalk is indexed by the platform number, so it needs an entry for every platform
		// index that can occur.
		currAudioClip = (AudioClip)Resources.Load(voMyTalk[mgr_Settings.s_Instance.iPlatform]);
		audio.clip = currAudioClip;
		audio.Play();
		
		mySprite.PlayAnim(1);
		mouthMove = true;
	}
	void Update()
	{
		if (mouthMove && audio.isPlaying == false)
		{
			currAudioClip = null;
			mouthMove = false;	
			mySprite.PlayAnim(0);
			mgr_Menu.s_Instance.PresentsSplash();
		}
	}
	
	public void Roll()
	{
		iTween.RotateBy(this.gameObject, new Vector3(0, 0, 1), 1.5f * Time.timeScale);
	}
}
