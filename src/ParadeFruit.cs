/*
 * Moves a fruit across the screen with iTween and makes it speak when touched. StartMovement
 * tweens to the mirrored x over 25 seconds times the time scale. StopMovement halts audio and
 * tween and returns the fruit to where it stood in Start. PlayVoice plays a random clip, punches
 * its scale and logs an analytics event with the object's tag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ParadeFruit : MonoBehaviour
{
	private Transform myTrans;
	private Vector3 myStartPos;
	private bool isActive;
	private float resetXPos;
	public PackedSprite mySprite;
	private bool mouthMove;
	private AudioClip currAudioClip;
	public string[] voMyTalk;
	private Vector3 startPosition;
	private bool started;

	private void Start()
	{
		// StartMovement and StopMovement use myTrans, so Start must run before them.
		myTrans = transform;
		myStartPos = myTrans.position;
	}

	public void StartMovement(Vector3 theStartPos)
	{
		iTween.Stop(gameObject, true);
		startPosition = theStartPos;
		myTrans.position = theStartPos;
		// Mirrors the x value across zero: a start x of 8 gives a target x of -8.
		resetXPos = theStartPos[0] * -1f;
		iTween.MoveTo(gameObject, iTween.Hash("x", resetXPos, "time", 25f * Time.timeScale, "easetype", "linear"));
	}

	public void StopMovement()
	{
		audio.Stop();
		iTween.Stop(gameObject, true);
		myTrans.position = myStartPos;
	}

	public void PlayVoice()
	{
		audio.Stop();
		int index = UnityEngine.Random.Range(0, voMyTalk.Length);
		currAudioClip = (AudioClip)Resources.Load(voMyTalk[index]);
		audio.clip = currAudioClip;
		audio.Play();
		mySprite.PlayAnim(1);
		mouthMove = true;
		iTween.PunchScale(gameObject, new Vector3(1.1f, 1.1f, 0f), 1f * Time.timeScale);
		Dictionary<string, string> flurryParams = new Dictionary<string, string>();
		flurryParams.Add("Fruit", gameObject.tag);
		FlurryAndroid.logEvent("m_Parade Fruit Touched", flurryParams);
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
