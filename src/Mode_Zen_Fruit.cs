/*
 * Drives one throwable fruit from idle to launch to scoring or removal, and back to idle. The
 * fruit waits in state 0. MoveOnServingBoard arms it as state 1 and subscribes it to
 * mgr_Zen.onNukeBoard. Fling turns the last swipe into rigidbody velocity and sets state 2.
 * Collision handlers restart a countdown that Update checks, and the kill methods freeze physics,
 * tween the fruit to a target and bump mgr_Zen.killCounts. The end paths meet in ResetFruit, which
 * restores the start pose, unsubscribes, checks in with mgr_Zen and deactivates the object.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class Mode_Zen_Fruit : MonoBehaviour
{
	public Type myType;
	public int myState;
	/// <summary>
	/// Captured in Awake so ResetFruit can reattach the fruit to its original parent.
	/// </summary>
	Transform myParent;
	public PackedSprite mySprite;
	/// <summary>
	/// World-space start pose from Awake, written back by ResetFruit.
	/// </summary>
	Vector3 myStartTrans;
	Quaternion myStartRot;
	public Vector3 myLaunchTrans;
	/// <summary>
	/// Name of the last cup or object touched; uniqueHits grows only when a new name differs from
	/// it, so hits A, A, B, A give 3.
	/// </summary>
	public string lastHit = "";
	GameObject myScorableObject;
	
	public float maxXForce; 
	public float maxYForce; 
	public float maxZForce;
	public float maxZRot;

	float xMult;
	float yMult;
	float xVel;
	float yVel;
	float zVel;
	float zRot;

	public AudioClip vo_myScream;
	public string[] voBalloonEnter;
	public string[] voWelcomeResponse;
	public enum Type { Apple, Banana, Cantaloupe, Pineapple, Strawberry, Tomato, Special, Holiday, Figglecorn };
	
	/// <summary>
	/// Indexed by (int)mgr_Zen.s_Instance.currentConfig, so it needs an entry for every config
	/// value.
	/// </summary>
	public int[] myScoreBasedOnConfig;

	public int uniqueHits;

	bool timerOn;
	float startTime;
	float livingTime;
	/// <summary>
	/// Seconds after the latest StartTimer before Update resets the fruit; ResetFruit sets 10 and
	/// Fling drops it to 6 in micro mode.
	/// </summary>
	public float killTime;

	/// <summary>
	/// Counts CupHit calls; ResetFruit clears it only once it has reached 5, so smaller counts
	/// carry over between throws.
	/// </summary>
	int blenderHits;
	
	AudioClip currAudioClip;
	
	bool mouthMove;
	
	public void Update () 
	{
		if(timerOn)
		{
			// Measured from the most recent StartTimer, so every collision that restarts the timer
			// pushes the reset back.
			livingTime = Time.time - startTime;
			if(livingTime >= killTime)
			{
				StopTimer();
				ResetFruit();
			}
		}
		
		if(mouthMove)
		{
			// mouthMove is set only by PlayFruitAudio; once that clip ends the talking sprite
			// returns to idle animation 0.
			if(!audio.isPlaying)
			{
				currAudioClip = null;
				mouthMove = false;
				mySprite.PlayAnim(0);
			}
		}
	}
	public void Awake()
	{
		myParent = transform.parent;
		myStartTrans = transform.position;
		myStartRot = transform.rotation;
		mouthMove = false;
	}
	public void MoveOnServingBoard()
	{
		myState = 1;
		// Each call adds a handler and ResetFruit removes one, so arming twice without a reset
		// makes NukeFruit run twice per nuke.
		mgr_Zen.onNukeBoard += NukeFruit;
	}

	public void Fling()
	{
		if (mgr_Zen.s_Instance.isMicroActive)
		{
			// In micro mode the countdown is shortened here but not started at launch (see below).
			killTime = 6.0f;
		}

		// Only a fruit armed on the serving board launches; repeated calls in flight are ignored.
		if(myState == 1)
		{
			myState = 2;
			// Maps touch x to -1..1 around screen centre; with width 1000 a touch at 750 gives
			// (750-500)/500 = 0.5 and at 250 gives -0.5.
			if (mgr_Zen.s_Instance.touchStopXPos > Screen.width / 2.0f)
			{
				xMult = (mgr_Zen.s_Instance.touchStopXPos - Screen.width / 2.0f) /
						(Screen.width - Screen.width / 2.0f);
			}
			else
			{
				xMult = (mgr_Zen.s_Instance.touchStopXPos - Screen.width / 2.0f) / (Screen.width / 2.0f);
			}

			// The swipe ratio can exceed 1, so y and z speeds are clamped below; with yMult 1.4
			// and maxYForce 10, 14 becomes 10. Spin is opposite in sign to sideways drift.
			yMult = mgr_Zen.s_Instance.swipeDist / mgr_Zen.s_Instance.maxSwipeDist;
			xVel = xMult * maxXForce;
			yVel = yMult * maxYForce;
			zVel = yMult * maxZForce;
			zRot = -1.0f * (xMult * maxZRot);
			if(yVel > maxYForce)
				yVel = maxYForce;
			if(zVel > maxZForce)
				zVel = maxZForce;
			
			rigidbody.isKinematic = false;
			// VelocityChange ignores mass, so these values are direct velocity changes along the
			// fruit's local axes.
			rigidbody.AddRelativeForce(xVel, yVel, zVel, ForceMode.VelocityChange);
			rigidbody.AddRelativeTorque(0.0f, 0.0f, zRot, ForceMode.VelocityChange);

			if (!mgr_Zen.s_Instance.isMicroActive)
			{
				StartTimer();
			}

			if(mgr_Zen.s_Instance.isVOActive)
			{
				// An unfried fruit screams on a 1-in-5 roll (integer Random.Range gives 0..4); a
				// fried one always screams and keeps its fried animation.
				if(mySprite.CurAnimName != "ani_Fried")
				{
					if(Random.Range(0,5) == 1)
					{
						mySprite.PlayAnim(1);//Play Random Anim
						audio.PlayOneShot(vo_myScream);
					}
				}
				else
				{
					audio.PlayOneShot(vo_myScream);
				}
			}
		}
	}
	/// <summary>
	/// Stockings the kill.
	/// </summary>
	public void StockingKill(GameObject theStocking,Transform theTrans)
	{
		StopTimer();
		rigidbody.isKinematic = true;
		myScorableObject = theStocking;
		// iTween calls the oncomplete method by name on this object when the tween ends, and that
		// method resets the fruit, so the string must match the method name.
		iTween.MoveTo(gameObject,iTween.Hash("position",theTrans.position,"time",1.0f * Time.timeScale,"oncomplete","MoveToStockingScoredZoneDone"));
		iTween.RotateTo(gameObject,iTween.Hash("rotation",theTrans.eulerAngles,"time", 1.0f * Time.timeScale));
		RecordKill();
	}
	/// <summary>
	/// Moves to scored zone done.
	/// </summary>
	void MoveToStockingScoredZoneDone()
	{
		ResetFruit();
	}
	/// <summary>
	/// Blenders the kill.
	/// </summary>
	public void BlenderKill(GameObject theBlender,Transform theTrans)
	{
		StopTimer();
		rigidbody.isKinematic = true;
		// Kept so ResetFruit can send FruitReset back to this blender.
		myScorableObject = theBlender;
		iTween.MoveTo(gameObject,iTween.Hash("position",theTrans.position,"time",1.0f * Time.timeScale,"oncomplete","MoveToScoredZoneDone"));
		iTween.RotateTo(gameObject,iTween.Hash("rotation",theTrans.eulerAngles,"time", 1.0f * Time.timeScale));
		RecordKill();
	}
	/// <summary>
	/// Moves to scored zone done.
	/// </summary>
	void MoveToScoredZoneDone()
	{
		ResetFruit();
	}
	/// <summary>
	/// Boards the kill.
	/// </summary>
	public void BoardKill(Transform boardPos)
	{
		StopTimer();
		rigidbody.isKinematic = true;
		// Unlike the blender path, this does not reset the fruit; BoardDone must be called later
		// for that.
		iTween.MoveTo(gameObject,boardPos.position,0.5f * Time.timeScale);
		iTween.RotateTo(gameObject,boardPos.eulerAngles,0.5f * Time.timeScale);
		mySprite.PlayAnim("ani_Chop");
		RecordKill();
	}
	
	public void BoardKillSquash(Transform boardPos)
	{
		StopTimer();
		rigidbody.isKinematic = true;
		iTween.MoveTo(gameObject,boardPos.position,0.5f * Time.timeScale);
		iTween.RotateTo(gameObject,boardPos.eulerAngles,0.5f * Time.timeScale);
		RecordKill();
	}
	
	public void BoardKillMarshmellow(Transform boardPos)
	{
		StopTimer();
		rigidbody.isKinematic = true;
		iTween.MoveTo(gameObject,boardPos.position,0.5f * Time.timeScale);
		iTween.RotateTo(gameObject,boardPos.eulerAngles,0.5f * Time.timeScale);
		RecordKill();
	}

	/// <summary>
	/// Moves the fruit like a board kill but records no kill.
	/// </summary>
	public void MicroKill(Transform boardPos)
	{
		StopTimer();
		rigidbody.isKinematic = true;
		iTween.MoveTo(gameObject, boardPos.position,0.5f * Time.timeScale);
		iTween.RotateTo(gameObject, boardPos.eulerAngles, 0.5f * Time.timeScale);
	}

	/// <summary>
	/// Nukes the fruit.
	/// </summary>
	public void NukeFruit()
	{
		StopTimer();
		// Raised once per fruit caught by the nuke. A fruit still on the board keeps its timer
		// off, while a flying one gets a fresh countdown.
		mgr_Zen.s_Instance.nukeMultiplier++;
		mySprite.PlayAnim("ani_Fried");
		if(myState != 1)
		{
			StartTimer();
		}
		RecordKill();
	}
	/// <summary>
	/// Boards the done.
	/// </summary>
	public void BoardDone()
	{
		ResetFruit();
	}
	/// <summary>
	/// Vents the kill.
	/// </summary>
	/// <param name="theTrans">The trans.</param>
	public void VentKill(Transform theTrans)
	{
		StopTimer();
		rigidbody.isKinematic = true;
		RecordKill();
		ResetFruit();
	}
	/// <summary>
	/// Records the kill.
	/// </summary>
	public void RecordKill()
	{
		// The killCounts order differs from the enum order, with Tomato at 2. Special and Holiday
		// fruit are not counted, and the array needs at least 7 entries.
		if(myType == Type.Apple)
			mgr_Zen.s_Instance.killCounts[0]++;
		else if(myType == Type.Banana)
			mgr_Zen.s_Instance.killCounts[1]++;
		else if(myType == Type.Tomato)
			mgr_Zen.s_Instance.killCounts[2]++;
		else if(myType == Type.Cantaloupe)
			mgr_Zen.s_Instance.killCounts[3]++;
		else if(myType == Type.Pineapple)
			mgr_Zen.s_Instance.killCounts[4]++;
		else if(myType == Type.Strawberry)
			mgr_Zen.s_Instance.killCounts[5]++;
		else if(myType == Type.Figglecorn)
			mgr_Zen.s_Instance.killCounts[6]++;
	}
	/// <summary>
	/// Vents the done.
	/// </summary>
	public void VentDone()
	{
		ResetFruit();
	}
	/// <summary>
	/// Walls the hit.
	/// </summary>

	public void WallHit()
	{
		ResetFruit();
	}
	/// <summary>
	/// Sets the Balloon Score
	/// </summary>
	/// <param name="theScore">The score.</param>
	public void BalloonScore(int theScore)
	{
		myScoreBasedOnConfig[(int)mgr_Zen.s_Instance.currentConfig] = theScore;
	}
	
	public void BalloonEnterSilent()
	{
		mySprite.PlayAnim(4);
		// Waits one scaled second, as if a line had been spoken, before notifying the orange.
		StartCoroutine(BalloonSpeakComplete(1.0f * Time.timeScale));
	}

	/// <summary>
	/// Balloons the enter.
	/// </summary>
	public void BalloonEnterSpeak()
	{
		if(mgr_Zen.s_Instance.isVOActive)
		{
			int vIndex = Random.Range(0,voBalloonEnter.Length);
			string vName = voBalloonEnter[vIndex];
			// Swaps in a separate clip name when running on Android.
			if(vName == "vo_Starfruit_StarringMe" && Application.platform == RuntimePlatform.Android)
			{
				vName = "vo_Starfruit_StarringMe_Droid";
			}
			currAudioClip = Resources.Load(vName) as AudioClip;
			PlayFruitAudio();
			// The orange is notified after the full clip length, scaled by timeScale.
			StartCoroutine(BalloonSpeakComplete(currAudioClip.length * Time.timeScale));
		}
	}
	/// <summary>
	/// Balloons the speak complete.
	/// </summary>
	/// <returns>The speak complete.</returns>
	/// <param name="theDelay">The delay.</param>
	IEnumerator BalloonSpeakComplete(float theDelay)
	{
		yield return new WaitForSeconds(theDelay);
		Mode_Zen_Orange.s_Instance.BalloonEnter();
	}
	/// <summary>
	/// Plaies the fruit audio.
	/// </summary>
	public void PlayFruitAudio()
	{
		audio.Stop();
		audio.clip = currAudioClip;
		audio.Play();
		mySprite.PlayAnim("ani_Talk");
		mouthMove = true;
	}
	/// <summary>
	/// Plaies the fruit welcome response.
	/// </summary>
	public void PlayFruitWelcomeResponse()
	{
		if(mgr_Zen.s_Instance.isVOActive)
		{
			// An empty array skips silently; an empty chosen entry only logs a warning.
			if(voWelcomeResponse.Length > 0)
			{
				int myIndex = Random.Range(0,voWelcomeResponse.Length);
				string audioString = voWelcomeResponse[myIndex];
				if(!string.IsNullOrEmpty(audioString))
				{
					audio.volume = 1.0f;
					currAudioClip = Resources.Load(audioString) as AudioClip;
					PlayFruitAudio();
				}
				else
				{
					Debug.LogWarning("The fruit with tag '" + gameObject.tag + "' and name '" + gameObject.name + "' does not have any voWelcomeResponse audio clips in the inspector.");
				}
			}
		}
	}
	/// <summary>
	/// Balloons the drop.
	/// </summary>
	/// <param name="theScore">The score.</param>
	public void BalloonDrop(int theScore)
	{
		// Sets the flying state directly, bypassing the serving board. The torque is a random
		// integer from -25 to 24, applied with the default force mode.
		myState = 2;
		myScoreBasedOnConfig[(int)mgr_Zen.s_Instance.currentConfig] = theScore;
		if(mgr_Zen.s_Instance.isVOActive)
		{
			mySprite.PlayAnim(1);
			audio.PlayOneShot(vo_myScream);
		}
		rigidbody.isKinematic = false;
		rigidbody.AddRelativeTorque(Vector3.forward * Random.Range(-25,25));
		StartTimer();
	}
	/// <summary>
	/// Resets the fruit.
	/// </summary>
	public void ResetFruit()
	{
		if(myScorableObject != null)
		{
			// The scorable object is told before the reference is cleared below.
			myScorableObject.SendMessage("FruitReset");
		}
		mgr_Zen.s_Instance.FruitCheckIn();
		timerOn = false;
		// Cancels running tweens before the start pose is written back, so no tween keeps moving
		// the fruit afterwards.
		iTween.Stop(gameObject);
		rigidbody.isKinematic = true;
		transform.position = myStartTrans;
		transform.rotation = myStartRot;
		myScorableObject = null;
		mySprite.StopAnim();
		mySprite.PlayAnim(0);//Play idle anim
		lastHit = "";
		uniqueHits = 0;
		transform.parent = myParent;
		collider.enabled = true;
		myState = 0;
		if(blenderHits >= 5)
		{
			blenderHits = 0;
		}
		if(gameObject.tag == "Special")
		{
			mgr_Zen.s_Instance.ResetBalloonFruit();
		}

		// Removing a handler that was never added leaves a C# event unchanged, so resetting an
		// unarmed fruit is harmless here.
		mgr_Zen.onNukeBoard -= NukeFruit;

		// Restores the default lifetime after Fling may have shortened it.
		killTime = 10.0f;

		if (myType == Type.Holiday)
		{
			mgr_Zen.s_Instance.ResetHolidayBonus();
		}

		// Deactivating also stops Update, so timer and mouth checks pause until the fruit is
		// reused.
		gameObject.SetActive(false);
	}
	public void BonusBuddyHit()
	{
		if(!rigidbody.isKinematic)
		{
			Vector3 oldVelocity = rigidbody.velocity;
			// Zeroes only the z component, keeping the fruit's x/y motion after the hit.
			oldVelocity[2] = 0.0f;
			rigidbody.velocity = oldVelocity;
		}
		RecordKill();
		ResetFruit();
	}
	public void CupHit(string blenderName)
	{
		if(!mgr_Zen.s_Instance.isMicroActive)
		{
			StartTimer();
		}
		if(lastHit != blenderName)
			uniqueHits++;
		blenderHits++;
		
		lastHit = blenderName;
		if(!rigidbody.isKinematic)
		{
			Vector3 oldVelocity = rigidbody.velocity;
			oldVelocity[2] = 0.0f;
			rigidbody.velocity = oldVelocity;
		}
	}
	public void ShelfHit(string shelfName)
	{
		if(!rigidbody.isKinematic)
		{
			Vector3 oldVelocity = rigidbody.velocity;
			oldVelocity[2] = 0.0f;
			rigidbody.velocity = oldVelocity;
		}
	}
	public void ObjectHit(string objectName)
	{
		if(!mgr_Zen.s_Instance.isMicroActive)
		{
			StartTimer();
		}
		if(lastHit != objectName)
			uniqueHits++;
		lastHit = objectName;
	}
	public void GroundHit()
	{
		if(!mgr_Zen.s_Instance.isMicroActive)
		{
			StartTimer();
		}
	}
	/// <summary>
	/// Starts the timer.
	/// </summary>
	public void StartTimer()
	{
		// Calling again restarts the countdown from now.
		startTime = Time.time;
		timerOn = true;
	}
	/// <summary>
	/// Stops the timer.
	/// </summary>
	public void StopTimer()
	{
		timerOn = false;
	}
	/// <summary>
	/// Change the audio level.
	/// </summary>
	/// <param name="level">Level.</param>
	public void ChangeAudioLevel(float level)
	{
		// Tweens the AudioSource volume to level at pitch 1 over 0.25 scaled seconds; the instant
		// variant uses zero duration.
		iTween.AudioTo(gameObject,level,1.0f,0.25f * Time.timeScale);
	}
	/// <summary>
	/// Changes the audio level instantly.
	/// </summary>
	/// <param name="level">Level.</param>
	public void ChangeAudioLevelInstantly(float level)
	{
		iTween.AudioTo(gameObject,level,1.0f,0.0f * Time.timeScale);
	}
}
