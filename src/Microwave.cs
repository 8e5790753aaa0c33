/*
 * Runs the microwave nuke sequence. Power grows through AddPower up to 3, and OpenDoor at full
 * power opens the door, enables the catch trigger and starts a 10-second timeout. A caught fruit
 * arrives in FruitCatch, which places it by tag and sends it MicroKill. After 0.5 s the door
 * closes and the beep timer starts. CookFruit then shakes the oven for 3 s before CookTime fires
 * the blast and NukeBoard. isActive marks the door as open, and while it is set, power cannot grow
 * and the door cannot reopen.
 */
using UnityEngine;
using System.Collections;

public class Microwave : MonoBehaviour
{
	public int myState;
	int microPower;
	bool isActive;
	
	public Animation myAnim;
	public GameObject myTrigger;
	public PackedSprite nukeButtonAnim;
	public GameObject blast;
	
	GameObject myFruit;
	public Transform fruitPos;
	public Vector3 appleOffset;
	public Vector3 bananaOffset;
	public Vector3 cantaloupeOffset;
 	public Vector3 pineappleOffset;
 	public Vector3 strawberryOffset;
 	public Vector3 tomatoOffset;
 	public Vector3 specialOffset;
 	public Vector3 holidayOffset;
	public Vector3 figglecornOffset;
	
	public	float openLength;
	float startOpenTime;
	float currOpenTime;
	
	public AudioClip sfx_MicroButton_Inactive;
	public AudioClip sfx_MicroButton_Activated;
	public AudioClip sfx_MicroBeep;
	public AudioClip sfx_MicroCooking;
	public AudioClip sfx_Nuke;
	public AudioClip sfx_DoorOpen;
	public AudioClip sfx_DoorClose;

	public SpriteText fieldScore;
	public Transform fieldScoreTrans;
	public GameObject fieldScoreGO;
	
	void Start()
	{
		Init();
	}
	void Update()
	{
	}
	public void Init()
	{
		fieldScore.Text = string.Empty;
		
		myAnim.animation["idle"].speed = 4.0f;
		myAnim.animation["open"].speed = 2.0f;
		myAnim.animation["close"].speed = 4.0f;
		myAnim.animation["shake"].speed = 4.0f;
		
		// Shake loops until CookTime switches back to idle.
		myAnim.animation["shake"].wrapMode = WrapMode.Loop;
		
		// The trigger stays off until the door opens, so fruit is caught only while the door is
		// open.
		myTrigger.active = false;
	}
	public void AddPower()
	{
		// Power rises only while the door is closed and stops at 3; calls at 3 do nothing, not
		// even a sound.
		if (isActive == false && microPower < 3)
		{
			microPower++;
			
			if (mgr_Game.s_Instance.isSFXActive)
			{
				audio.PlayOneShot(sfx_MicroButton_Activated);
			}

			// Full power shows button frame 4, while levels 1 and 2 show their own number.
			if (microPower == 3)
			{
				nukeButtonAnim.PlayAnim(4);
			}
			else
			{
				nukeButtonAnim.PlayAnim(microPower);
			}
		}
	}
	public void OpenDoor()
	{
		// Opening needs full power, a closed door and a game timer that has not expired.
		if (isActive == false && microPower == 3 && !mgr_Game.s_Instance.timerExpired)
		{
			mgr_Game.s_Instance.MicrowaveDoorOpened();
			
			if (mgr_Game.s_Instance.isSFXActive)
			{
				audio.PlayOneShot(sfx_DoorOpen);
			}
			
			// Spending the power resets the button animation to frame 0.
			microPower = 0;
			nukeButtonAnim.PlayAnim(microPower);
			myAnim.Play("open");
			
			myTrigger.active = true;
			isActive = true;
			Orange.s_Instance.MicroOpen();
			// If no fruit is caught within 10 seconds, the door closes by itself.
			// An earlier opening's timeout is cancelled so it cannot close this one.
			StopCoroutine("MicroTimeout");
			StartCoroutine("MicroTimeout", 10f * Time.timeScale);	//microTimeout
		}
		
		
		// This check runs after the opening block, so a successful open has already set isActive
		// and skips this sound; the inactive-button sound plays only when the press fails.
		if (isActive == false && !mgr_Game.s_Instance.timerExpired)
		{
			if (mgr_Game.s_Instance.isSFXActive)
			{
				audio.PlayOneShot(sfx_MicroButton_Inactive);
			}
		}
	}
	IEnumerator MicroTimeout(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		CloseDoor();
	}
	void CloseDoor()
	{
		// Repeat calls do nothing: after a catch closes the door, the pending 10-second timeout
		// finds isActive false.
		if (isActive)
		{
			if (mgr_Game.s_Instance.isSFXActive)
			{
				audio.PlayOneShot(sfx_DoorClose);
			}
			
			isActive = false;
			myTrigger.active = false;
			myAnim.Play("close");
			
			// mgr_Game learns of the close only after the close animation's length has passed.
			StartCoroutine( MicrowaveDoorClosed(myAnim["close"].length * Time.timeScale) );
		}
	}
	IEnumerator MicrowaveDoorClosed(float delay)
	{
		yield return new WaitForSeconds(delay);
		mgr_Game.s_Instance.MicrowaveDoorClosed();
	}
	public void FruitCatch(GameObject fruit)
	{
		if (isActive)
		{
			myFruit = fruit;
			// The trigger turns off at once, so only the first fruit in is taken.
			myTrigger.active = false;
			
			string myTag = fruit.tag;
			// Offsets are added to fruitPos's world position, and some tags also rotate it; tags
			// without a case leave it unmoved.
			switch(myTag)
			{	// move fruit to micropos
				case ("Apple"):
					fruitPos.transform.position += appleOffset;
					break;
				case ("Banana"):
					fruitPos.transform.position += bananaOffset;
					fruitPos.transform.eulerAngles = new Vector3(0, 0, 90f);
					break;
				case ("Tomato"):
					fruitPos.transform.position += tomatoOffset;
					break;
				case ("Cantaloupe"):
					fruitPos.transform.position += cantaloupeOffset;
					break;
				case ("Pineapple"):
					fruitPos.transform.position += pineappleOffset;
					fruitPos.transform.eulerAngles = new Vector3(0, 0, 90f);
					break;
				case ("Strawberry"):
					fruitPos.transform.position += strawberryOffset;
					fruitPos.transform.eulerAngles = new Vector3(0, 0, -60f);
					break;
				case ("Figglecorn") :
					fruitPos.transform.position += figglecornOffset;
					fruitPos.transform.eulerAngles = new Vector3(0, 0, 90f);
					break;
				case ("Holiday") :
					fruitPos.transform.position += holidayOffset;
					
					break;
				default:
					break;
			}
			
			// MicroKill receives fruitPos while it is offset. It is then put back to its local
			// origin with zero rotation, so offsets never add up across catches.
			fruit.SendMessage("MicroKill", fruitPos);
			
			fruitPos.transform.localPosition = new Vector3 (0, 0, 0);
			fruitPos.transform.eulerAngles = new Vector3(0, 0 , 0);
			
			mgr_Game.s_Instance.MicroActive(true);
			// After 0.5 s scaled, CatchTimeout closes the door and starts the beep timer.
			StartCoroutine(CatchTimeout(0.5f * Time.timeScale));
		}
	}
	IEnumerator CatchTimeout(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		CloseDoor();
		SetMicroTimer();
		
	}
	public void SetMicroTimer()
	{
		// With voice on, the wait equals the beep clip's length and the beep plays; otherwise the
		// wait is a fixed 1 s.
		if (mgr_Game.s_Instance.isVOActive)
		{
			StartCoroutine(MicroTimer(sfx_MicroBeep.length * Time.timeScale));	//beepTime
			audio.PlayOneShot(sfx_MicroBeep);
		}
		else
		{
			StartCoroutine(MicroTimer(1f * Time.timeScale));
		}
		
		
	}
	IEnumerator MicroTimer(float time)
	{
 		yield return new WaitForSeconds(time);
 		CookFruit();
	}
	public void CookFruit()
	{
		if (mgr_Game.s_Instance.isSFXActive)
		{
			audio.PlayOneShot(sfx_MicroCooking);
		}
		
		// PauseTimer's result gates cooking: when it returns false, there is no shake, no fruit
		// reset and no CookTime, so no blast follows.
		if (mgr_Game.s_Instance.PauseTimer())
		{
			myAnim.Play("shake");
			myFruit.SendMessage("ResetFruit");
			StartCoroutine(CookTime(3f * Time.timeScale));	//cookTime
		}


	}
	IEnumerator CookTime(float cookTime)
	{
		yield return new WaitForSeconds(cookTime);
		
		myAnim.Play("idle");
		blast.SendMessage("FadeIn");
		mgr_Game.s_Instance.NukeBoard();
		
		if (mgr_Game.s_Instance.isSFXActive)
		{
			audio.PlayOneShot(sfx_Nuke);
		}
		
		// Clears the game's micro flag and counts this nuke once the blast has started.
		mgr_Game.s_Instance.isMicroActive = false;
		mgr_Game.s_Instance.nukesThisGame++;
	}
	
	public void ScoreNuke(int nukeMultiplier)
	{
		// Score is 500 × current level × multiplier; e.g. level 2 with multiplier 3 gives 3000.
		int score = (500*mgr_Game.s_Instance.currLevel)*nukeMultiplier;
		mgr_Game.s_Instance.ScoreFruit(score);
		DisplayFieldScore(score);
	}
	public void DisplayFieldScore(int theScore)
	{
		fieldScore.Text = theScore.ToString();
		// Moves the score object from y = -0.2 to its current place over 1.5 s scaled;
		// FieldScoreComplete then clears the text.
		iTween.MoveFrom(fieldScoreGO, iTween.Hash(
											"y", -0.2f,
											"time", 1.5f * Time.timeScale,
											"oncomplete", "FieldScoreComplete",
											"oncompletetarget", this.gameObject));
		myAnim.Play("idle");
	}
	public void FieldScoreComplete()
	{
		fieldScore.Text = string.Empty;
	}
}
