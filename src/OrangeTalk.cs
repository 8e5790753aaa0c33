/*
 * Plays a random voice clip loaded by resource path and animates the mouth until it ends; a stored
 * purchase flag narrows the choice.
 */
using System;
using UnityEngine;

public class OrangeTalk : MonoBehaviour
{
	public PackedSprite mySprite;
	private bool mouthMove;
	private AudioClip currAudioClip;
	public string[] voMyTalk;
	private int adSpecificVOIndex;

	private void Awake()
	{
		adSpecificVOIndex = 2;
	}

	public void PlayVoice()
	{
		audio.Stop();
		int num = 0;
		if (EncryptedPlayerPrefs.HasKey("AOKCLT_IAP_REMADS Purchased"))
		{
			if (EncryptedPlayerPrefs.GetInt("AOKCLT_IAP_REMADS Purchased") == 1)
			{
				// With adSpecificVOIndex at 2 this gives 1, so Random.Range(0, 1) always picks
				// voMyTalk[0].
				num = adSpecificVOIndex - 1;
			}
			else
			{
				num = voMyTalk.Length;
			}
		}
		else
		{
			num = voMyTalk.Length;
		}
		int index = UnityEngine.Random.Range(0, num);
		currAudioClip = (AudioClip)Resources.Load(voMyTalk[index]);
		audio.clip = currAudioClip;
		audio.Play();
		mySprite.PlayAnim(1);
		mouthMove = true;
	}

	private void Update()
	{
		if (mouthMove && !audio.isPlaying)
		{
			currAudioClip = null;
			mouthMove = false;
			mySprite.PlayAnim(0);
		}
	}
}
