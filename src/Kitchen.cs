/*
 * Runs the kitchen set around the fruit. A buddy knocks in a cabinet, appears, talks and is closed
 * in again, and a vent cap opens for a few seconds to catch fruit for a bonus. The cabinet
 * sequence is a state machine in myState: 1 idle, 3 open, 4 talking, 5 waiting, 6 closing, 100
 * hit. Coroutines wait for a clip or animation and then act only if the state is still the one
 * they expect. Init must run before use, since it sets the singleton, loads sounds and sets
 * animation speeds.
 */
using System;
using System.Collections;
using UnityEngine;

public class Kitchen : MonoBehaviour
{

	public static Kitchen s_Instance;

	//Animation
	public Animation myAnim;
	
	//Animtion States
	public int myState = 0;

	//Buddy
	public int currCabinet;
	public GameObject myBuddy;
	public Vector2 [] buddyLeftCabPos;
	public Vector2 [] buddyRightCabPos ;
	public PackedSprite myBuddyAnim;
	public string[] aniBuddyNormal;
	public string[] aniBuddyTalk;
	public string[] voBuddyTalk;
	public string[] voPearTalk;
  	public string[] voMarshmallowTalk;
	public string[] voGPawLemmonTalk;
    public string[] voPassionTalk;
	public string[] voMidgetAppleTalk;
	public string[] voGrapefruitTalk;
	public GameObject dishes;

	//Vent
	private bool ventOpen;
	public GameObject ventTrigger;
	public Transform ventFruitTarget;
	public Color[] ventSplatterColors;
	public ParticleEmitter ventSplatterLeft;
	public ParticleEmitter ventSplatterRight;

	//Audio
	private AudioClip currAudioClip;
	private AudioClip sfx_ventKill;
	private AudioClip sfx_closeVent;
	
	//Score
	public GameObject myCam;
	public SpriteText fieldScore;
	public Transform fieldScoreTrans;
	public GameObject fieldScoreGO;
	
	//fields
	private Material matVentSplatter;
	
//private methods
	private void Start() {
		// Fetched once here. VentFruitCatch later tints this material by fruit tag.
		Material tVentMat = Prop_MaterialManager.Instance.MaterialForKey("mat_VentSplatter");
		if(tVentMat != null)
		{
			matVentSplatter = tVentMat;
		}
		else
		{
			Debug.Log("ventMat is null!");
		}
	}
//public methods
	public void Init()
	{
		s_Instance = this;
		//Audio
		this.sfx_ventKill = (AudioClip)Resources.Load("sfx_SuperBonusCS");
		this.sfx_closeVent = (AudioClip)Resources.Load("sfx_VentClose");
		
		//Anim
		myAnim.animation["idle"].speed = 1;
		myAnim.animation["cabinet_ir_knock"].speed = 0.5f;
		myAnim.animation["cabinet_ir_close"].speed = 1.5f;
		myAnim.animation["cabinet_ir_open"].speed = 0.5f;
		myAnim.animation["cabinet_il_knock"].speed = 0.5f;
		myAnim.animation["cabinet_il_close"].speed = 1.5f;
		myAnim.animation["cabinet_il_open"].speed = 0.5f;
		myAnim.animation["cap_open"].speed = 0.5f;
		myAnim.animation["cap_close"].speed = 2.0f;
		// The cap clips play on layer 1. Play on a cabinet clip stops only clips on its own layer,
		// so it doesn't cut off the vent cap animation, and the reverse holds too.
		myAnim["cap_open"].layer = 1;
		myAnim["cap_close"].layer = 1;
		//Clear out SpriteText Gos
		this.fieldScore.Text = string.Empty;
		
		//Set level 1 caps
		this.NewLevel(1);
		
		myState = 1;
	}
	
	/// <summary>
	/// Levels 1 to 6 each select a buddy VO array. Any other level leaves voBuddyTalk as it was.
	/// </summary>
	public void NewLevel(int theLevel)
	{
		//Set VO caps
		if(theLevel == 1)
		{
			this.voBuddyTalk = this.voPearTalk;
		}
		else if(theLevel == 2)
		{
			this.voBuddyTalk = this.voMarshmallowTalk;
		}
		else if(theLevel == 3)
		{
			this.voBuddyTalk = this.voGPawLemmonTalk;
		}
		else if(theLevel == 4)
		{
			this.voBuddyTalk = this.voPassionTalk;
		}
		else if(theLevel == 5)
		{
			this.voBuddyTalk = this.voMidgetAppleTalk;
		}
		else if(theLevel == 6)
		{
			this.voBuddyTalk = this.voGrapefruitTalk;
		}
	}
	
	public void KnockStart()
	{
		// Knocks only from idle, so a buddy sequence already in progress can't be restarted.
		if(myState == 1)
		{
			myBuddyAnim.PlayAnim(aniBuddyNormal[mgr_Game.s_Instance.currLevel]);
			// Random.Range(0, 2) on ints gives 0 (left cabinet) or 1 (right cabinet).
			currCabinet = UnityEngine.Random.Range(0,2);
			Vector2 spawnPos = new Vector2(0,0);
			if(currCabinet == 0)
			{
				spawnPos = buddyLeftCabPos[UnityEngine.Random.Range(0,buddyLeftCabPos.Length)];
				myAnim.Play("cabinet_il_knock");
			}
			else
			{
				spawnPos = buddyRightCabPos[UnityEngine.Random.Range(0,buddyRightCabPos.Length)];
				myAnim.Play("cabinet_ir_knock");
			}
			
			myBuddy.transform.localPosition = new Vector3(spawnPos[0],spawnPos[1],-.15f);
			// The dishes go low when the buddy is high and high otherwise. A spawn at (2, 14) puts
			// them at (2, 10.83, -2.45); one at (2, 8) puts them at (2, 13.89, -2.45).
			if ( spawnPos[1] > 12.0f )
			{
				dishes.transform.localPosition = new Vector3( spawnPos[0], 10.83f, -2.45f );
			}
			else
			{
				dishes.transform.localPosition = new Vector3( spawnPos[0], 13.89f, -2.45f );
			}
			currAudioClip = (AudioClip)Resources.Load("sfx_DoorKnock");
			if(mgr_Game.s_Instance.isSFXActive)
			{
				audio.PlayOneShot(currAudioClip);
			}
			StartCoroutine(KnockComplete());
		}
	}
	
	public IEnumerator KnockComplete()
	{
		// Waits the knock clip's length even when SFX is off, then raises knockActive on the
		// manager.
		yield return new WaitForSeconds(currAudioClip.length * Time.timeScale);
		mgr_Game.s_Instance.knockActive = true;
	}
	
	public void OpenCabinetStart()
	{
		if(currCabinet == 0)
		{
			mgr_Game.s_Instance.LeftCabinetOpened();
			myAnim.Play("cabinet_il_open");
		}
		else if(currCabinet == 1)
		{
			mgr_Game.s_Instance.RightCabinetOpened();
			myAnim.Play("cabinet_ir_open");
		}
		currAudioClip = (AudioClip)Resources.Load("sfx_CabinetOpen");
		if(mgr_Game.s_Instance.isSFXActive)
		{
			audio.PlayOneShot(currAudioClip);
		}
		StartCoroutine(OpenCabinetComplete(myAnim["cabinet_il_open"].length * Time.timeScale));
		// State 3 is set before the coroutine resumes, so OpenCabinetComplete sees 3 unless
		// BuddyHit or a close happens first.
		myState = 3;
	}
	
	public IEnumerator OpenCabinetComplete(float theDelay)
	{
		yield return new WaitForSeconds(theDelay);
		if(myState == 3)
		{
			Orange.s_Instance.CabinetOpened();
		}
	}
	
	public void BuddyHit()
	{
		// Setting 100, then 6 through CloseCabinetStart, makes pending talk and bonus waits fail
		// their state checks when they resume.
		myState = 100;
		audio.Stop();
		myBuddyAnim.PauseAnim();
		Orange.s_Instance.BuddyHit();
		this.CloseCabinetStart();
	}
	
	public void BuddyStart()
	{
		if(myState == 3)
		{
			
			int lev = mgr_Game.s_Instance.currLevel;
			// At level index 2 the buddy also bobs by 0.5 in a ping-pong loop, which iTween.Stop
			// ends in CloseCabinetComplete.
			if(lev == 2)
			{
				iTween.MoveBy(myBuddy, iTween.Hash("y", 0.5f, "time", 0.25f * Time.timeScale, "looptype", "pingPong"));	
			}
			
			// The clip is loaded even with VO off, because BuddyComplete waits its length either
			// way.
			currAudioClip = (AudioClip)Resources.Load(voBuddyTalk[UnityEngine.Random.Range(0,voBuddyTalk.Length)]);
			if(mgr_Game.s_Instance.isVOActive)
			{
				myBuddyAnim.PlayAnim(aniBuddyTalk[mgr_Game.s_Instance.currLevel]);
				audio.PlayOneShot(currAudioClip);
			}
			StartCoroutine(BuddyComplete());
			myState = 4;
		}
	}
	
	public IEnumerator BuddyComplete()
	{
		yield return new WaitForSeconds(currAudioClip.length * Time.timeScale);
		if(myState == 4)
		{
			myBuddyAnim.PauseAnim();
			StartCoroutine(BonusDelayComplete());
			myState = 5;
		}
	}
	
	public IEnumerator BonusDelayComplete()
	{
		// Gives a three-second window in state 5 before the cabinet closes on its own.
		yield return new WaitForSeconds(3f * Time.timeScale);
		if (myState == 5)
		{
			CloseCabinetStart();
		}
	}
	
	public void CloseCabinetStart()
	{
		if(currCabinet == 0)
		{
			myAnim.Play("cabinet_il_close");
		}
		else if(currCabinet == 1)
		{
			myAnim.Play("cabinet_ir_close");
		}
		currAudioClip = (AudioClip)Resources.Load("sfx_CabinetClose");
		if(mgr_Game.s_Instance.isSFXActive)
		{
			audio.PlayOneShot(currAudioClip);
		}
		// The cabinet index is passed in so the completion reports the side that was closing, even
		// if currCabinet changes meanwhile.
		StartCoroutine(CloseCabinetComplete(currCabinet));
		myState = 6;
	}
	
	public IEnumerator CloseCabinetComplete(int cabinet)
	{
		yield return new WaitForSeconds(myAnim["cabinet_il_close"].length * Time.timeScale);
		if(cabinet == 0)
		{
			mgr_Game.s_Instance.LeftCabinetClosed();
		}
		else if(cabinet == 1)
		{
			mgr_Game.s_Instance.RightCabinetClosed();
		}
		iTween.Stop(myBuddy);
		// Back to idle, ready for the next KnockStart.
		myState = 1;
	}	
	
	public void OpenVentStart()
	{
		// Ignored while the vent is already open. The trigger and ventOpen turn on only after the
		// cap animation finishes.
		if(!this.ventOpen)
		{
			currAudioClip = (AudioClip)Resources.Load("sfx_VentOpen");
			if(mgr_Game.s_Instance.isSFXActive)
			{
				audio.PlayOneShot(currAudioClip);
			}
			myAnim.Play("cap_open");
			StartCoroutine(OpenVentComplete(myAnim["cap_open"].length * Time.timeScale));
		}
	}
	
	public IEnumerator OpenVentComplete(float theDelay)
	{
		yield return new WaitForSeconds(theDelay);
		this.ventTrigger.active = true;
		ventOpen = true;
		// Starts the five-second automatic close.
		StartCoroutine(VentDelay());
	}
	
	public void VentFruitCatch(GameObject fruit)
	{
		if(ventOpen)
		{
			string fruitName = fruit.tag;
			Fruit thisFruit = fruit.GetComponent<Fruit>();
			thisFruit.VentKill(ventFruitTarget);
			// A vent catch pays four times the fruit's current-level score, so 50 becomes 200. The
			// same amount is shown as a field score below.
			mgr_Game.s_Instance.ScoreFruit(thisFruit.myScoreBasedOnLevel[mgr_Game.s_Instance.currLevel]*4);
			StartCoroutine(mgr_Game.s_Instance.ShowMessage(4));
			// Only with isSpecialActive set does a catch tint the splatter by tag, shake the
			// camera, play the grind sound, vibrate, and emit splatter for the sound's length.
			// Tags outside the seven listed keep the previous tint.
			if(mgr_Game.s_Instance.isSpecialActive)
			{
				if(fruitName == "Apple")
				{
					this.matVentSplatter.SetColor("_TintColor",ventSplatterColors[0]);
				}
				else if(fruitName == "Banana")
				{
					this.matVentSplatter.SetColor("_TintColor",ventSplatterColors[1]);
				}
				else if(fruitName == "Tomato")
				{
					this.matVentSplatter.SetColor("_TintColor",ventSplatterColors[2]);
				}
				else if(fruitName == "Cantaloupe")
				{
					this.matVentSplatter.SetColor("_TintColor",ventSplatterColors[3]);
				}
				else if(fruitName == "Pineapple")
				{
					this.matVentSplatter.SetColor("_TintColor",ventSplatterColors[4]);
				}
				else if(fruitName == "Strawberry")
				{
					this.matVentSplatter.SetColor("_TintColor",ventSplatterColors[5]);
				}
				else if(fruitName == "Figglecorn")
				{
					this.matVentSplatter.SetColor("_TintColor",ventSplatterColors[6]);
				}
				myCam.SendMessage("Shake", 1);
				if(mgr_Game.s_Instance.isSFXActive)
				{
					audio.PlayOneShot(sfx_ventKill);
				}
				if(mgr_Game.s_Instance.isVibrationActive)
				{
					Handheld.Vibrate();
				}
				StartCoroutine(VentDoneGrinding(sfx_ventKill.length * Time.timeScale));
				this.ventSplatterLeft.emit = true;
				this.ventSplatterRight.emit = true;
			}
			this.DisplayFieldScore(thisFruit.myScoreBasedOnLevel[mgr_Game.s_Instance.currLevel]*4);
			Orange.s_Instance.VentEnter();
			// Closing here turns ventOpen off, so a second fruit in the trigger and the pending
			// VentDelay are both ignored.
			this.CloseVentStart();
			mgr_Game.s_Instance.InitializeHolidayBonus();
		}
	}
	
	public IEnumerator VentDoneGrinding(float theDelay)
	{
		yield return new WaitForSeconds(theDelay);
		this.ventSplatterLeft.emit = false;
		this.ventSplatterRight.emit = false;
	}
	
	public IEnumerator VentDelay()
	{
		yield return new WaitForSeconds(5f * Time.timeScale);
		if(ventOpen)
		{
			this.CloseVentStart();
		}
	}
	
	public void CloseVentStart()
	{
		// The guard makes repeated closes do nothing: only the first close after opening disables
		// the trigger and plays the cap close.
		if(this.ventOpen)
		{
			ventOpen = false;
			this.ventTrigger.active = false;
			if(mgr_Game.s_Instance.isSFXActive)
			{
				audio.PlayOneShot(this.sfx_closeVent);
			}
			myAnim.Play("cap_close");
		}
	}
	
	public void VentHit() 
	{
		// Hit sounds play only when this audio source is silent, so rapid hits don't stack clips.
		if(!audio.isPlaying && mgr_Game.s_Instance.isSFXActive)
		{
			currAudioClip = (AudioClip)Resources.Load("sfx_VentHit");
			audio.PlayOneShot(currAudioClip);
		}
	}
	
	public void DoorHit() 
	{
		if(!audio.isPlaying && mgr_Game.s_Instance.isSFXActive)
		{
			currAudioClip = (AudioClip)Resources.Load("sfx_DoorHit");
			audio.PlayOneShot(currAudioClip);
		}
	}
	
	public void DishHit() 
	{
		Vector3 shake = new Vector3(0.1f, 0.1f, 0.0f);
		// The dishes shake on every hit; only the sound is gated.
		iTween.ShakePosition(dishes, shake, 1.0f * Time.timeScale);
		
		if(!audio.isPlaying && mgr_Game.s_Instance.isSFXActive)
		{
			currAudioClip = (AudioClip)Resources.Load("sfx_DishCrash");
			audio.PlayOneShot(currAudioClip);
		}
	}
		
	public void DisplayFieldScore(int theScore)
	{
		this.fieldScore.Text = theScore.ToString();
		// MoveFrom starts the score text at local y -11.38 and tweens it back to its current
		// position over 1.5 seconds. The completion callback runs on the Kitchen object and clears
		// the text.
		iTween.MoveFrom(this.fieldScoreGO,iTween.Hash(
			"y",-11.38f, 
			"time",1.5f * Time.timeScale, 
			"islocal", true, 
			"oncomplete", "FieldScoreComplete",
			"oncompletetarget", base.gameObject));
	}
	
	public void FieldScoreComplete()
	{
		this.fieldScore.Text = string.Empty;
	}
}
