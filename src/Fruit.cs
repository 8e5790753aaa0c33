/*
 * A pooled piece of fruit that waits at a start pose, is launched by a swipe, and is put back and
 * deactivated by ResetFruit. myState goes from 0 (idle) to 1 when MoveOnServingBoard places it on
 * the serving board, then to 2 once Fling or BalloonDrop hands it to physics. Other scripts call
 * the kill and hit methods. These stop or restart a lifetime timer that Update watches, add to
 * kill tallies on the shared game manager, and tween the fruit onto a target before it is reset.
 * Voice clips are loaded by name and drive a talking sprite animation until the audio source goes
 * quiet.
 */
using System.Collections;
using UnityEngine;

public class Fruit : MonoBehaviour
{
	public Fruit.Type myType;

	/// <summary>
	/// 0 is idle at the start pose, 1 is on the serving board and subscribed to the nuke event, and
	/// 2 is flung or dropped. Fling does anything only in state 1.
	/// </summary>
	public int myState = 0;

	/// <summary>
	/// Name of the last cup or object struck, so that repeated hits on the same one don't raise
	/// uniqueHits.
	/// </summary>
	public string lastHit = string.Empty;

	private Transform myParent;

	public PackedSprite mySprite;

	/// <summary>
	/// Pose captured in Awake. ResetFruit puts the fruit back here and restores myParent.
	/// </summary>
	private Vector3 myStartTrans;

	private Quaternion myStartRot;

	public Vector3 myLaunchTrans;

	/// <summary>
	/// The blender or stocking this fruit was tweened into. ResetFruit sends it FruitReset and then
	/// clears the reference.
	/// </summary>
	private GameObject myScorableObject;

	public float maxXForce;

	public float maxYForce;

	public float maxZForce;

	public float maxZRot;

	private float xMult;

	private float yMult;

	private float xVel;

	private float yVel;

	private float zVel;

	private float zRot;

	public AudioClip vo_myScream;

	public string[] voBalloonEnter;

	public string[] voWelcomeResponse;

	/// <summary>
	/// Per-level score indexed by mgr_Game currLevel. BalloonScore and BalloonDrop overwrite the
	/// current level's entry, and Kitchen reads it to score vent catches.
	/// </summary>
	public int[] myScoreBasedOnLevel;

	/// <summary>
	/// Counts changes of hit target, not distinct targets: hitting A, then B, then A again gives 3.
	/// </summary>
	public int uniqueHits = 0;

	private bool timerOn = false;

	private float startTime;

	private float livingTime;

	/// <summary>
	/// Seconds the fruit may live after the timer last started before Update resets it. ResetFruit
	/// restores it to 10, and Fling lowers it to 6 while isMicroActive is set.
	/// </summary>
	public float killTime;

	/// <summary>
	/// Counts every cup hit, repeats included. ResetFruit clears it only once it has reached 5.
	/// </summary>
	private int blenderHits = 0;

	private AudioClip currAudioClip;

	/// <summary>
	/// Set by PlayFruitAudio so that Update can return the sprite to animation 0 when the talking
	/// clip ends. PlayOneShot screams don't set it.
	/// </summary>
	private bool mouthMove = false;

	public enum Type
	{
		Apple,
		Banana,
		Cantaloupe,
		Pineapple,
		Strawberry,
		Tomato,
		Special,
		Holiday,
		Figglecorn
	}

	/// <summary>
	/// Each frame does two checks. A running timer resets the fruit once livingTime reaches
	/// killTime: started at 3.0 with killTime 10, it resets on the first frame with Time.time of
	/// 13.0 or more. A finished voice clip ends the talking animation.
	/// </summary>
	public void Update()
	{
		if (this.timerOn)
		{
			this.livingTime = Time.time - this.startTime;
			if (this.livingTime >= this.killTime)
			{
				this.StopTimer();
				this.ResetFruit();
			}
		}
		if (this.mouthMove && !audio.isPlaying)
		{
			this.currAudioClip = null;
			this.mouthMove = false;
			this.mySprite.PlayAnim(0);
		}
	}

	/// <summary>
	/// The parent and world pose are captured before anything moves the fruit, so every ResetFruit
	/// returns it here.
	/// </summary>
	private void Awake()
	{
		this.myParent = base.transform.parent;
		this.myStartTrans = base.transform.position;
		this.myStartRot = base.transform.rotation;
		this.mouthMove = false;
	}
	
	public void MoveOnServingBoard()
	{
		this.myState = 1;
		// NukeFruit stays subscribed while the fruit sits on the board. ResetFruit removes it, and
		// delegate removal matches by target and method, so the new delegate created there unhooks
		// this one.
		mgr_Game.onNukeBoard += new mgr_Game.NukeBoardHandler(this.NukeFruit);
	}

	public void Fling()
	{
		if (mgr_Game.s_Instance.isMicroActive)
		{
			this.killTime = 6f;
		}
		if (this.myState == 1)
		{
			this.myState = 2;
			// xMult is the touch's horizontal offset from screen centre divided by half the screen
			// width; both branches reduce to that. It runs from -1 at the left edge to 1 at the
			// right. With width 800 and a touch at 600, xMult is 200/400 = 0.5, so xVel = 0.5 *
			// maxXForce and zRot = -0.5 * maxZRot.
			if (mgr_Game.s_Instance.touchStopXPos > Screen.width / 2f)
			{
				this.xMult = (mgr_Game.s_Instance.touchStopXPos - Screen.width / 2f) / (Screen.width - Screen.width / 2f);
			}
			else
			{
				this.xMult = (mgr_Game.s_Instance.touchStopXPos - Screen.width / 2f) / (Screen.width / 2f);
			}
			// yMult grows with swipe length. A swipe longer than maxSwipeDist makes it exceed 1,
			// and the two clamps below cap yVel and zVel at their maximum forces.
			this.yMult = mgr_Game.s_Instance.swipeDist / mgr_Game.s_Instance.maxSwipeDist;
			this.xVel = this.xMult * this.maxXForce;
			this.yVel = this.yMult * this.maxYForce;
			this.zVel = this.yMult * this.maxZForce;
			this.zRot = -(this.xMult * this.maxZRot);
			if (this.yVel > this.maxYForce)
			{
				this.yVel = this.maxYForce;
			}
			if (this.zVel > this.maxZForce)
			{
				this.zVel = this.maxZForce;
			}
			// Physics takes over only here. The forces are impulses in the fruit's local frame,
			// and the spin is about local z, opposite in sign to the sideways push.
			rigidbody.isKinematic = false;
			rigidbody.AddRelativeForce(this.xVel, this.yVel, this.zVel, ForceMode.Impulse);
			rigidbody.AddRelativeTorque(0f, 0f, this.zRot, ForceMode.Impulse);
			if (!mgr_Game.s_Instance.isMicroActive)
			{
				this.StartTimer();
			}
			if (mgr_Game.s_Instance.isVOActive)
			{
				// A fried fruit (after a nuke) always screams. Any other fruit screams with odds
				// of 1 in 5, since Random.Range(0, 5) returns 0 to 4.
				if (this.mySprite.CurAnimName != "ani_Fried")
				{
					if (Random.Range(0, 5) == 1)
					{
						this.mySprite.PlayAnim(1);
						audio.PlayOneShot(this.vo_myScream);
					}
				}
				else
				{
					audio.PlayOneShot(this.vo_myScream);
				}
			}
		}
	}

	public void StockingKill(GameObject theStocking, Transform theTrans)
	{
		// Freezes physics and the timer, then tweens onto the stocking's pose over one second
		// scaled by timeScale. iTween calls the oncomplete method on this object; it resets the
		// fruit, which in turn notifies the stocking through myScorableObject.
		this.StopTimer();
		rigidbody.isKinematic = true;
		this.myScorableObject = theStocking;
		iTween.MoveTo(base.gameObject, iTween.Hash(new object[]
		{
			"position",
			theTrans.position,
			"time",
			1f * Time.timeScale,
			"oncomplete",
			"MoveToStockingScoredZoneDone"
		}));
		iTween.RotateTo(base.gameObject, iTween.Hash(new object[]
		{
			"rotation",
			theTrans.eulerAngles,
			"time",
			1f * Time.timeScale
		}));
		this.RecordKill();
	}

	private void MoveToStockingScoredZoneDone()
	{
		this.ResetFruit();
	}
	public void BlenderKill(GameObject theBlender, Transform theTrans)
	{
		this.StopTimer();
		rigidbody.isKinematic = true;
		this.myScorableObject = theBlender;
		iTween.MoveTo(base.gameObject, iTween.Hash(new object[]
		{
			"position",
			theTrans.position,
			"time",
			1f * Time.timeScale,
			"oncomplete",
			"MoveToScoredZoneDone"
		}));
		iTween.RotateTo(base.gameObject, iTween.Hash(new object[]
		{
			"rotation",
			theTrans.eulerAngles,
			"time",
			1f * Time.timeScale
		}));
		this.RecordKill();
	}

	private void MoveToScoredZoneDone()
	{
		this.ResetFruit();
	}

	/// <summary>
	/// Unlike the stocking and blender kills, this stores no scorable object and does not reset.
	/// The fruit stays posed on the board after the half-second tween until a reset comes from
	/// elsewhere, such as BoardDone.
	/// </summary>
	public void BoardKill(Transform boardPos)
	{
		this.StopTimer();
		rigidbody.isKinematic = true;
		iTween.MoveTo(base.gameObject, boardPos.position, 0.5f * Time.timeScale);
		iTween.RotateTo(base.gameObject, boardPos.eulerAngles, 0.5f * Time.timeScale);
		this.mySprite.PlayAnim("ani_Chop");
		this.RecordKill();
	}
	/// <summary>
	/// Same as BoardKill without the chop animation.
	/// </summary>
	public void BoardKillSquash(Transform boardPos)
	{
		this.StopTimer();
		rigidbody.isKinematic = true;
		iTween.MoveTo(base.gameObject, boardPos.position, 0.5f * Time.timeScale);
		iTween.RotateTo(base.gameObject, boardPos.eulerAngles, 0.5f * Time.timeScale);
		this.RecordKill();
	}
	public void BoardKillMarshmellow(Transform boardPos)
	{
		this.StopTimer();
		rigidbody.isKinematic = true;
		iTween.MoveTo(base.gameObject, boardPos.position, 0.5f * Time.timeScale);
		iTween.RotateTo(base.gameObject, boardPos.eulerAngles, 0.5f * Time.timeScale);
		this.RecordKill();
	}

	/// <summary>
	/// Moves the fruit like the board kills, but records no kill and plays no animation.
	/// </summary>
	public void MicroKill(Transform boardPos)
	{
		this.StopTimer();
		rigidbody.isKinematic = true;
		iTween.MoveTo(base.gameObject, boardPos.position, 0.5f * Time.timeScale);
		iTween.RotateTo(base.gameObject, boardPos.eulerAngles, 0.5f * Time.timeScale);
	}

	/// <summary>
	/// Each nuked fruit raises the shared nukeMultiplier by one. A fruit still on the board (state
	/// 1) keeps its timer stopped, while one already in flight gets a fresh killTime countdown.
	/// </summary>
	public void NukeFruit()
	{
		this.StopTimer();
		mgr_Game.s_Instance.nukeMultiplier++;
		this.mySprite.PlayAnim("ani_Fried");
		if (this.myState != 1)
		{
			this.StartTimer();
		}
		this.RecordKill();
	}

	public void BoardDone()
	{
		this.ResetFruit();
	}

	/// <summary>
	/// Tallies the kill and resets at once, with no tween toward a target.
	/// </summary>
	public void VentKill(Transform theTrans)
	{
		this.StopTimer();
		rigidbody.isKinematic = true;
		this.RecordKill();
		this.ResetFruit();
	}

	/// <summary>
	/// Maps type to a killCounts slot: Apple 0, Banana 1, Tomato 2, Cantaloupe 3, Pineapple 4,
	/// Strawberry 5, Figglecorn 6. Special and Holiday fruit increment nothing. The slot order
	/// differs from the enum order, so a slot can't be taken from the enum value.
	/// </summary>
	public void RecordKill()
	{
		if (this.myType == Fruit.Type.Apple)
		{
			mgr_Game.s_Instance.killCounts[0]++;
		}
		else if (this.myType == Fruit.Type.Banana)
		{
			mgr_Game.s_Instance.killCounts[1]++;
		}
		else if (this.myType == Fruit.Type.Tomato)
		{
			mgr_Game.s_Instance.killCounts[2]++;
		}
		else if (this.myType == Fruit.Type.Cantaloupe)
		{
			mgr_Game.s_Instance.killCounts[3]++;
		}
		else if (this.myType == Fruit.Type.Pineapple)
		{
			mgr_Game.s_Instance.killCounts[4]++;
		}
		else if (this.myType == Fruit.Type.Strawberry)
		{
			mgr_Game.s_Instance.killCounts[5]++;
		}
		else if (this.myType == Fruit.Type.Figglecorn)
		{
			mgr_Game.s_Instance.killCounts[6]++;
		}
	}

	public void VentDone()
	{
		this.ResetFruit();
	}

	public void WallHit()
	{
		this.ResetFruit();
	}

	public void BalloonScore(int theScore)
	{
		this.myScoreBasedOnLevel[mgr_Game.s_Instance.currLevel] = theScore;
	}

	public void BalloonEnterSilent()
	{
		this.mySprite.PlayAnim(4);
		base.StartCoroutine(this.BalloonSpeakComplete(1f * Time.timeScale));
	}

	public void BalloonEnterSpeak()
	{
		if (mgr_Game.s_Instance.isVOActive)
		{
			// Picks a random entry. On Android, one clip name is swapped for a platform-specific
			// variant before it is loaded from Resources.
			string clipName = this.voBalloonEnter[Random.Range(0, this.voBalloonEnter.Length)];
			if (clipName == "vo_Starfruit_StarringMe")
			{
				if (Application.platform == RuntimePlatform.Android)
				{
					clipName = "vo_Starfruit_StarringMe_Droid";
				}
			}
			this.currAudioClip = (AudioClip)Resources.Load(clipName);
			this.PlayFruitAudio();
			// Orange is told the balloon entered after the clip's length, and only in this VO
			// branch.
			base.StartCoroutine(this.BalloonSpeakComplete(this.currAudioClip.length * Time.timeScale));
		}
	}

	private IEnumerator BalloonSpeakComplete(float theDelay)
	{
		yield return new WaitForSeconds(theDelay);
		Orange.s_Instance.BalloonEnter();
	}

	public void PlayFruitAudio()
	{
		// Stops any current clip so the new one replaces it, then marks the mouth as moving so
		// Update can undo it.
		audio.Stop();
		audio.clip = this.currAudioClip;
		audio.Play();
		this.mySprite.PlayAnim("ani_Talk");
		this.mouthMove = true;
	}

	public void PlayFruitWelcomeResponse()
	{
		if (mgr_Game.s_Instance.isVOActive && this.voWelcomeResponse.Length > 0)
		{
			string clipName = this.voWelcomeResponse[Random.Range(0, this.voWelcomeResponse.Length)];
			// A blank entry in the inspector array is skipped with a warning instead of loading a
			// clip.
			if (!string.IsNullOrEmpty(clipName))
			{
				audio.volume = 1f;
				this.currAudioClip = (AudioClip)Resources.Load(clipName);
				this.PlayFruitAudio();
			}
			else
			{
				Debug.LogWarning("The fruit with tag '" + base.gameObject.tag + "' and name '" + base.gameObject.name + "' does not have any voWelcomeResponse audio clips in the inspector.");
			}
		}
	}

	public void BalloonDrop(int theScore)
	{
		// Jumps straight to state 2 without passing through the board. It then releases physics
		// with a random torque of -25 to 24 about local z (integer Range excludes the maximum) and
		// starts the lifetime timer.
		this.myState = 2;
		this.myScoreBasedOnLevel[mgr_Game.s_Instance.currLevel] = theScore;
		if (mgr_Game.s_Instance.isVOActive)
		{
			this.mySprite.PlayAnim(1);
			audio.PlayOneShot(this.vo_myScream);
		}
		rigidbody.isKinematic = false;
		rigidbody.AddRelativeTorque(Vector3.forward * Random.Range(-25, 25));
		this.StartTimer();
	}

	public void ResetFruit()
	{
		// The scorable object is notified first, while the reference is still set. Then every
		// field and the transform return to the Awake pose and defaults, and each call checks the
		// fruit in with the manager.
		if (this.myScorableObject != null)
		{
			this.myScorableObject.SendMessage("FruitReset");
		}
		mgr_Game.s_Instance.FruitCheckIn();
		this.timerOn = false;
		// Stopping pending tweens keeps a scored-zone oncomplete from firing after the fruit is
		// already reset.
		iTween.Stop(base.gameObject);
		rigidbody.isKinematic = true;
		base.transform.position = this.myStartTrans;
		base.transform.rotation = this.myStartRot;
		this.myScorableObject = null;
		this.mySprite.StopAnim();
		this.mySprite.PlayAnim(0);
		this.lastHit = string.Empty;
		this.uniqueHits = 0;
		base.transform.parent = this.myParent;
		collider.enabled = true;
		this.myState = 0;
		if (this.blenderHits >= 5)
		{
			this.blenderHits = 0;
		}
		// Special-tagged fruit and Holiday-type fruit also reset their bonus state on the manager.
		if (base.gameObject.tag == "Special")
		{
			mgr_Game.s_Instance.ResetBalloonFruit();
		}
		mgr_Game.onNukeBoard -= new mgr_Game.NukeBoardHandler(this.NukeFruit);
		this.killTime = 10f;
		if (this.myType == Fruit.Type.Holiday)
		{
			mgr_Game.s_Instance.ResetHolidayBonus();
		}
		base.gameObject.active = false;
	}

	public void BonusBuddyHit()
	{
		// Zeroing z velocity removes depth motion after contact. It is skipped when the body is
		// kinematic and not simulated.
		if (!rigidbody.isKinematic)
		{
			Vector3 velocity = rigidbody.velocity;
			velocity[2] = 0f;
			rigidbody.velocity = velocity;
		}
		this.ResetFruit();
	}

	public void CupHit(string blenderName)
	{
		// Each contact restarts the lifetime countdown unless isMicroActive is set, so a fruit
		// that keeps bouncing between cups survives past killTime.
		if (!mgr_Game.s_Instance.isMicroActive)
		{
			this.StartTimer();
		}
		if (this.lastHit != blenderName)
		{
			this.uniqueHits++;
		}
		this.blenderHits++;
		this.lastHit = blenderName;
		if (!rigidbody.isKinematic)
		{
			Vector3 velocity = rigidbody.velocity;
			velocity[2] = 0f;
			rigidbody.velocity = velocity;
		}
	}

	/// <summary>
	/// Only flattens motion; shelves neither restart the timer nor count as hits.
	/// </summary>
	public void ShelfHit(string shelfName)
	{
		if (!rigidbody.isKinematic)
		{
			Vector3 velocity = rigidbody.velocity;
			velocity[2] = 0f;
			rigidbody.velocity = velocity;
		}
	}

	public void ObjectHit(string objectName)
	{
		if (!mgr_Game.s_Instance.isMicroActive)
		{
			this.StartTimer();
		}
		if (this.lastHit != objectName)
		{
			this.uniqueHits++;
		}
		this.lastHit = objectName;
	}

	public void GroundHit()
	{
		if (!mgr_Game.s_Instance.isMicroActive)
		{
			this.StartTimer();
		}
	}

	public void StartTimer()
	{
		this.startTime = Time.time;
		this.timerOn = true;
	}

	public void StopTimer()
	{
		this.timerOn = false;
	}

	public void ChangeAudioLevel(float level)
	{
		// Fades this object's volume over a quarter second scaled by timeScale, with pitch left at
		// 1. The instant variant uses zero time.
		iTween.AudioTo(base.gameObject, level, 1f, 0.25f * Time.timeScale);
	}

	public void ChangeAudioLevelInstantly(float level)
	{
		iTween.AudioTo(base.gameObject, level, 1f, 0f * Time.timeScale);
	}
}
