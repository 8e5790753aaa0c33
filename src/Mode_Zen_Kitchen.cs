using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// Mode zen_ kitchen.
/// </summary>
public class Mode_Zen_Kitchen : MonoBehaviour 
{
	/// <summary>
	/// The s_ instance.
	/// </summary>
	public static Mode_Zen_Kitchen s_Instance;
	/// <summary>
	/// My animation.
	/// </summary>
	public Animation myAnim;
	public UltimateTimer cabinetTimer;
	/// <summary>
	/// My state.
	/// </summary>
	public int myState;
	/// <summary>
	/// The cabinet values for Mode_Zen_Display to query.
	/// </summary>
	[HideInInspector]
	public int currCabinet;
	/// <summary>
	/// My buddy.
	/// </summary>
	public GameObject myBuddy;
	/// <summary>
	/// The cabinet buddy pos.
	/// </summary>
	public Vector2[] buddyLeftCabPos;
	public Vector2[] buddyRightCabPos;
	/// <summary>
	/// My buddy animation.
	/// </summary>
	public PackedSprite myBuddyAnim;
	public string[] aniBuddyNormal;
	/// <summary>
	/// The anibuddy talk.
	/// </summary>
	public string[] aniBuddyTalk;
	/// <summary>
	/// The vobuddy talk.
	/// </summary>
	public string[] voBuddyTalk;
	public string[] voPearTalk;
	public string[] voMarshmallowTalk;
	public string[] voGPawLemmonTalk;
	public string[] voPassionTalk;
	public string[] voMidgetAppleTalk;
	public string[] voGrapefruitTalk;
	/// <summary>
	/// The current buddy.
	/// </summary>
	public int currentBuddy;
	/// <summary>
	/// The dishes.
	/// </summary>
	public GameObject dishes;
	/// <summary>
	/// The field score text.
	/// </summary>
	public SpriteText fieldScore, leftCabFieldScore, rightCabFieldScore;
	/// <summary>
	/// The field score trans.
	/// </summary>
	public Transform fieldScoreTrans;
	/// <summary>
	/// The field score go.
	/// </summary>
	public GameObject fieldScoreGO,leftCabFieldScoreGO,rightCabFieldScoreGO;
	/// <summary>
	/// The vent open.
	/// </summary>
	bool ventOpen;
	/// <summary>
	/// The vent trigger.
	/// </summary>
	public GameObject ventTrigger;
	/// <summary>
	/// The vent fruit target.
	/// </summary>
	public Transform ventFruitTarget;
	public Color[] ventSplatterColors;
	/// <summary>
	/// The vent splatter left.
	/// </summary>
	public ParticleEmitter ventSplatterLeft;
	/// <summary>
	/// The vent splatter right.
	/// </summary>
	public ParticleEmitter ventSplatterRight;
	/// <summary>
	/// The current audio clip.
	/// </summary>
	AudioClip currAudioClip;
	/// <summary>
	/// The SF x_ vent kill.
	/// </summary>
	AudioClip sfx_ventKill;
	/// <summary>
	/// The SF x_ close vent.
	/// </summary>
	AudioClip sfx_closeVent;

	/// <summary>
	/// my cam
	/// </summary>
	public GameObject myCam;

	/// <summary>
	/// The mat vent splatter.
	/// </summary>
	Material matVentSplatter;
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		Material vMat = Prop_MaterialManager.Instance.MaterialForKey("mat_VentSplatter");
		if(vMat != null)
		{
			matVentSplatter = vMat;
		}
		else
		{
			Debug.Log("ventMat is null!");
		}
	}
	
	public void Init () 
	{
		// The static instance is set here rather than in Awake, so other scripts can only use it
		// after Init runs.
		s_Instance = this;
		sfx_ventKill = Resources.Load("sfx_SuperBonusCS") as AudioClip;
		sfx_closeVent = Resources.Load("sfx_VentClose") as AudioClip;
		myAnim["idle"].speed = 1.0f;
		myAnim["cabinet_ir_knock"].speed = 0.5f;
		myAnim["cabinet_ir_close"].speed = 1.5f;
		myAnim["cabinet_ir_open"].speed = 0.5f;
		myAnim["cabinet_il_knock"].speed = 0.5f;
		myAnim["cabinet_il_close"].speed = 1.5f;
		myAnim["cabinet_il_open"].speed = 0.5f;
		myAnim["cap_open"].speed = 0.5f;
		myAnim["cap_close"].speed = 2.0f;
		// The vent cap clips are on layer 1 so they can play alongside the cabinet clips on layer
		// 0 without cutting them off.
		myAnim["cap_open"].layer = 1;
		myAnim["cap_close"].layer = 1;
		fieldScore.Text = "";
		leftCabFieldScore.Text = "";
		rightCabFieldScore.Text = "";
		currentBuddy = 0;
		// NewConfig must run after currentBuddy is set so voBuddyTalk matches buddy 0.
		NewConfig();
		cabinetTimer.UltimateTimerEventDelayReached += OnIntervalComplete;

		myState = 1;
	}

	public void GameStarted()
	{
		cabinetTimer.StartTimer();
	}

	public void GameConfigChange()
	{
		
	}
	
	public void NewConfig()
	{
		// Each buddy index selects its own voice set; an index past 5 keeps the previous set.
		if(currentBuddy == 0)
		{
			voBuddyTalk = voPearTalk;
		}
		else if(currentBuddy == 1)
		{
			voBuddyTalk = voMarshmallowTalk;
		}
		else if(currentBuddy == 2)
		{
			voBuddyTalk = voGPawLemmonTalk;
		}
		else if(currentBuddy == 3)
		{
			voBuddyTalk = voPassionTalk;
		}
		else if(currentBuddy == 4)
		{
			voBuddyTalk = voMidgetAppleTalk;
		}
		else if(currentBuddy == 5)
		{
			voBuddyTalk = voGrapefruitTalk;
		}
	}

	public void OnIntervalComplete (object obj, UltimateTimerEventArgs e) 
	{
		// The knock only starts when no cabinet cycle is under way, so timer ticks during a cycle
		// are skipped.
		if(myState == 1)
		{
			KnockStart();
			StartCoroutine(mgr_Zen.s_Instance.ShowMessage(6));
		}
	}
	public void GameOver()
	{
		cabinetTimer.StopTimer();
		cabinetTimer.UltimateTimerEventDelayReached -= OnIntervalComplete;
	}

	/// <summary>
	/// Knocks on a random cabinet and places the buddy behind it.
	/// </summary>
	public void KnockStart()
	{
		if(myState == 1)
		{
			myBuddyAnim.PlayAnim(aniBuddyNormal[currentBuddy]);
			// Random.Range with ints excludes the upper bound, so this picks 0 (left) or 1
			// (right).
			currCabinet = Random.Range(0,2);
			Vector2 buddyPos = new Vector2(0,0);
			if(currCabinet == 0)
			{
				buddyPos = buddyLeftCabPos[Random.Range(0,buddyLeftCabPos.Length)];
				myAnim.Play("cabinet_il_knock");
			}
			else
			{
				buddyPos = buddyRightCabPos[Random.Range(0,buddyRightCabPos.Length)];
				myAnim.Play("cabinet_ir_knock");
			}
			myBuddy.transform.localPosition = new Vector3(buddyPos[0],buddyPos[1],-0.15f);
			// Dishes go below a buddy placed higher than 12 and above one placed lower, so they do
			// not overlap.
			if(buddyPos[1] > 12.0f)
			{
				dishes.transform.localPosition = new Vector3(buddyPos[0],10.83f,-2.45f);
			}
			else
			{
				dishes.transform.localPosition = new Vector3(buddyPos[0],13.89f,-2.45f);
			}

			currAudioClip = Resources.Load("sfx_DoorKnock") as AudioClip;
			if(mgr_Zen.s_Instance.isSFXActive)
			{
				audio.PlayOneShot(currAudioClip);
			}
			StartCoroutine(KnockComplete());
		}
	}
	public IEnumerator KnockComplete()
	{
		yield return new WaitForSeconds(currAudioClip.length * Time.timeScale);
		// knockActive is raised only after the knock sound ends, so the cabinet cannot be opened
		// mid-knock.
		mgr_Zen.s_Instance.knockActive = true;
	}
	/// <summary>
	/// Opens the cabinet start.
	/// </summary>
	public void OpenCabinetStart()
	{
		if(currCabinet == 0)
		{
			mgr_Zen.s_Instance.LeftCabinetOpened();
			myAnim.Play("cabinet_il_open");
		}
		else if(currCabinet == 1)
		{
			mgr_Zen.s_Instance.RightCabinetOpened();
			myAnim.Play("cabinet_ir_open");
		}
		currAudioClip = Resources.Load("sfx_CabinetOpen") as AudioClip;
		if(mgr_Zen.s_Instance.isSFXActive)
		{
			audio.PlayOneShot(currAudioClip);
		}
		// The left open clip length is used for both cabinets, so both open clips are expected to
		// have the same length.
		StartCoroutine(OpenCabinetComplete(myAnim["cabinet_il_open"].length * Time.timeScale));
		myState = 3;
	}
	/// <summary>
	/// Opens the cabinet complete.
	/// </summary>
	/// <returns>The cabinet complete.</returns>
	/// <param name="theDelay">The delay.</param>
	public IEnumerator OpenCabinetComplete(float theDelay)
	{
		yield return new WaitForSeconds(theDelay);
		// The state check drops this callback if the buddy was hit or the cycle moved on while the
		// door opened.
		if(myState == 3)
		{
			Mode_Zen_Orange.s_Instance.CabinetOpened();
		}
	}

	/// <summary>
	/// Buddies the hit.
	/// </summary>
	/// <param name="fruit">Fruit.</param>
	public void BuddyHit(GameObject fruit)
	{
		Mode_Zen_Fruit thisFruit = fruit.GetComponent<Mode_Zen_Fruit>();
		// A buddy hit scores three times the fruit's current config score; the score is read
		// before BonusBuddyHit resets the fruit.
		int thisScore = thisFruit.myScoreBasedOnConfig[(int)mgr_Zen.s_Instance.currentConfig] * 3;
		thisFruit.BonusBuddyHit();
		mgr_Zen.s_Instance.ScoreFruit(thisScore);
		DisplayCabinetFieldScore(thisScore);
		// Moving off states 4 and 5 makes the pending BuddyComplete and BonusDelayComplete do
		// nothing, so the cabinet is not closed twice.
		myState = 100; //Free roaming state to prevent fallthrough
		
		audio.Stop();
		myBuddyAnim.PauseAnim();
		
		Mode_Zen_Orange.s_Instance.BuddyHit();
		CloseCabinetStart();
	}
	/// <summary>
	/// Buddies the start.
	/// </summary>
	public void BuddyStart()
	{
		if(myState == 3)
		{
			if(currentBuddy == 1)
			{
				// Only buddy 1 bobs; the ping-pong tween loops until CloseCabinetComplete stops
				// it.
				iTween.MoveBy(myBuddy,iTween.Hash("y",0.5f,"time",0.25f * Time.timeScale,"looptype","pingPong"));
			}
			int vRandVO = Random.Range(0,voBuddyTalk.Length);
			// The clip is loaded even with VO off, because BuddyComplete waits for its length.
			currAudioClip = Resources.Load(voBuddyTalk[vRandVO]) as AudioClip;			
			if(mgr_Zen.s_Instance.isVOActive)
			{
				myBuddyAnim.PlayAnim(aniBuddyTalk[currentBuddy]);
				audio.PlayOneShot(currAudioClip);
			}
			StartCoroutine(BuddyComplete());
			myState = 4;
		}
	}
	/// <summary>
	/// Buddies the complete.
	/// </summary>
	/// <returns>The complete.</returns>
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
	/// <summary>
	/// Bonuses the delay complete.
	/// </summary>
	/// <returns>The delay complete.</returns>
	public IEnumerator BonusDelayComplete()
	{
		yield return new WaitForSeconds(3.0f * Time.timeScale);
		if(myState == 5)
		{
			CloseCabinetStart();
		}
	}
	/// <summary>
	/// Closes the cabinet start.
	/// </summary>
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
		currAudioClip = Resources.Load("sfx_CabinetClose") as AudioClip;
		if(mgr_Zen.s_Instance.isSFXActive)
		{
			audio.PlayOneShot(currAudioClip);
		}
		StartCoroutine(CloseCabinetComplete(currCabinet));
		myState = 6;
	}
	/// <summary>
	/// Closes the cabinet complete.
	/// </summary>
	/// <returns>The cabinet complete.</returns>
	public IEnumerator CloseCabinetComplete(int cabinet)
	{
		yield return new WaitForSeconds((myAnim["cabinet_il_close"].length) * Time.timeScale);
		iTween.Stop(myBuddy);
		if(cabinet == 0)
		{
			mgr_Zen.s_Instance.LeftCabinetClosed();
		}
		else if(cabinet == 1)
		{
			mgr_Zen.s_Instance.RightCabinetClosed();
		}
		// Buddies rotate in order and wrap after the last entry of aniBuddyNormal.
		currentBuddy++;
		if(currentBuddy >= aniBuddyNormal.Length)
		{
			currentBuddy = 0;
		}
		NewConfig();
		myState = 1;
	}

	/// <summary>
	/// Opens the vent start.
	/// </summary>
	public void OpenVentStart()
	{
		// Guards against stacking open coroutines while the vent is already open; repeated calls
		// while the cap is still opening are not blocked.
		if(!ventOpen)
		{
			currAudioClip = Resources.Load("sfx_VentOpen") as AudioClip;
			if(mgr_Zen.s_Instance.isSFXActive)
			{
				audio.PlayOneShot(currAudioClip);
			}
			myAnim.Play("cap_open");
			StartCoroutine(OpenVentComplete(myAnim["cap_open"].length * Time.timeScale));
		}
	}
	/// <summary>
	/// Opens the vent complete.
	/// </summary>
	/// <returns>The vent complete.</returns>
	/// <param name="theDelay">The delay.</param>
	public IEnumerator OpenVentComplete(float theDelay)
	{
		yield return new WaitForSeconds(theDelay);
		ventTrigger.SetActive(true);
		ventOpen = true;
		// The vent closes by itself after five scaled seconds unless a fruit is caught first.
		StartCoroutine(VentDelay());
	}
	/// <summary>
	/// Vents the fruit catch.
	/// </summary>
	/// <param name="fruit">Fruit.</param>
	public void VentFruitCatch(GameObject fruit)
	{
		if(ventOpen)
		{
			string fruitTag = fruit.tag;
			Mode_Zen_Fruit thisFruit = fruit.GetComponent<Mode_Zen_Fruit>();
			thisFruit.VentKill(ventFruitTarget);
			// A vent catch scores four times the fruit's current config score.
			mgr_Zen.s_Instance.ScoreFruit(thisFruit.myScoreBasedOnConfig[(int)mgr_Zen.s_Instance.currentConfig] * 4);
			StartCoroutine(mgr_Zen.s_Instance.ShowMessage(4));
			if(mgr_Zen.s_Instance.isSpecialActive)
			{

				// Splatter colour index order matches RecordKill's kill count order, not the enum
				// order.
				if(fruitTag == "Apple")
					matVentSplatter.SetColor("_TintColor",ventSplatterColors[0]);
				else if(fruitTag == "Banana")
					matVentSplatter.SetColor("_TintColor",ventSplatterColors[1]);
				else if(fruitTag == "Tomato")
					matVentSplatter.SetColor("_TintColor",ventSplatterColors[2]);
				else if(fruitTag == "Cantaloupe")
					matVentSplatter.SetColor("_TintColor",ventSplatterColors[3]);
				else if(fruitTag == "Pineapple")
					matVentSplatter.SetColor("_TintColor",ventSplatterColors[4]);
				else if(fruitTag == "Strawberry")
					matVentSplatter.SetColor("_TintColor",ventSplatterColors[5]);
				else if(fruitTag == "Figglecorn")
					matVentSplatter.SetColor("_TintColor",ventSplatterColors[6]);

				myCam.SendMessage("Shake",1);

				if(mgr_Zen.s_Instance.isSFXActive)
				{
					audio.PlayOneShot(sfx_ventKill);
				}
				if(mgr_Zen.s_Instance.isVibrationActive)
				{
					Handheld.Vibrate();
				}

				StartCoroutine(VentDoneGrinding(sfx_ventKill.length * Time.timeScale));
				ventSplatterLeft.emit = true;
				ventSplatterRight.emit = true;
			}
			DisplayFieldScore(thisFruit.myScoreBasedOnConfig[(int)mgr_Zen.s_Instance.currentConfig] * 4);
			Mode_Zen_Orange.s_Instance.VentEnter();
			CloseVentStart();
			mgr_Zen.s_Instance.InitializeHolidayBonus();
		}
	}

	public IEnumerator VentDoneGrinding(float theDelay)
	{
		yield return new WaitForSeconds(theDelay);
		ventSplatterLeft.emit = false;
		ventSplatterRight.emit = false;
	}

	/// <summary>
	/// Vents the delay.
	/// </summary>
	/// <returns>The delay.</returns>
	public IEnumerator VentDelay()
	{
		yield return new WaitForSeconds(5.0f * Time.timeScale);
		// The check skips closing when a catch has already closed the vent.
		if(ventOpen)
		{
			CloseVentStart();
		}
	}
	/// <summary>
	/// Closes the vent start.
	/// </summary>
	public void CloseVentStart()
	{
		if(ventOpen)
		{
			ventOpen = false;
			ventTrigger.SetActive(false);
			if(mgr_Zen.s_Instance.isSFXActive)
			{
				audio.PlayOneShot(sfx_closeVent);
			}
			myAnim.Play("cap_close");
		}
	}
	/// <summary>
	/// Vents the hit.
	/// </summary>
	public void VentHit()
	{
		// Impact sounds are skipped while any clip plays on this source, so rapid hits don't
		// stack.
		if(!audio.isPlaying)
		{
			if(mgr_Zen.s_Instance.isSFXActive)
			{
				currAudioClip = Resources.Load("sfx_VentHit") as AudioClip;
				audio.PlayOneShot(currAudioClip);
			}
		}
	}
	/// <summary>
	/// Doors the hit.
	/// </summary>
	public void DoorHit()
	{
		if(!audio.isPlaying)
		{
			if(mgr_Zen.s_Instance.isSFXActive)
			{
				currAudioClip = Resources.Load("sfx_DoorHit") as AudioClip;
				audio.PlayOneShot(currAudioClip);
			}
		}
	}
	/// <summary>
	/// Dishes the hit.
	/// </summary>
	public void DishHit()
	{
		Vector3 vPos = new Vector3(0.1f,0.1f,0.0f); 
		iTween.ShakePosition(dishes,vPos,1.0f * Time.timeScale);
		if(!audio.isPlaying)
		{
			if(mgr_Zen.s_Instance.isSFXActive)
			{
				currAudioClip = Resources.Load("sfx_DishCrash") as AudioClip;
				audio.PlayOneShot(currAudioClip);
			}
		}
	}

	/// <summary>
	/// Displays the field score.
	/// </summary>
	/// <param name="theScore">The score.</param>
	public void DisplayFieldScore(int theScore)
	{
		fieldScore.Text = theScore.ToString();
		// MoveFrom starts the score text at this local Y and tweens it back to its placed spot,
		// then clears the text.
		iTween.MoveFrom(fieldScoreGO,iTween.Hash("y",-11.38f,"time",1.5f * Time.timeScale,"islocal",true,"oncomplete","FieldScoreComplete","oncompletetarget",gameObject));
	}
	public void DisplayCabinetFieldScore(int theScore)
	{
		if(currCabinet == 0)
		{
			leftCabFieldScore.Text = theScore.ToString();
			iTween.MoveFrom(leftCabFieldScoreGO,iTween.Hash("y",8.0f,"time",1.5f * Time.timeScale,"islocal",true,"oncomplete","CabFieldScoreComplete","oncompletetarget",gameObject));
		}
		else
		{
			rightCabFieldScore.Text = theScore.ToString();
			iTween.MoveFrom(rightCabFieldScoreGO,iTween.Hash("y",8.0f,"time",1.5f * Time.timeScale,"islocal",true,"oncomplete","CabFieldScoreComplete","oncompletetarget",gameObject));
		}
	}
	/// <summary>
	/// Fieldscore complete.
	/// </summary>
	public void FieldScoreComplete()
	{
		fieldScore.Text = "";
	}
	public void CabFieldScoreComplete()
	{
		// Both cabinet labels are cleared, since either may have been used.
		leftCabFieldScore.Text = "";
		rightCabFieldScore.Text = "";
	}
}
