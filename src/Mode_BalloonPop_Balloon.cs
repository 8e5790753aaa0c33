using UnityEngine;
using System.Collections;

public class Mode_BalloonPop_Balloon : MonoBehaviour {
	
	public Vector2 			frontRowXStart;
	public Vector2 			middleRowXStart;
	
	public float			frontRowZPos;
	public float			middleRowZPos;
	
	public Vector2[]		frontRowYRanges;
	public Vector2[]		middleRowYRanges;
	
	public Transform 		balloonBust;
	
	public GameObject 		balloonShadow;
	
	private float			shadowScaleMAX;				// Cap on scaling the shadow when the balloon gets higher.
	private float			shadowScaleMIN;				// Cap on scaling the shadow when the balloon gets lower.
	
	public GameObject 		myRider;
	
	// The SFX and audio component.
	public AudioClip 		sfx_BalloonPop;				// The sound the balloon makes when it's popped.
	public AudioClip 		sfx_BalloonMiss;			// The sound the balloon makes when it's missed and it leaves the playfield.
	public AudioClip 		sfx_BalloonEnteredPlayfield;// The sound that will kick in when the balloon enters the screen.

	public int[] 			lvlScores;					// The possible score ranges for the 10 levels of difficulty.
	
	public UltimateTimer 	balloonTimer;						// Ticks the amount of seconds that a balloon will be out of the playfield at the start of the level.
	
	public int 				startingPosition;			// A number in the range [startingPosition_Min, startingPosition_Max] where startingPosition_Min and startingPosition_Max are defined by the current difficulty.
	public float 			timeOnPath;					// A number in the range [timeOnPath_Min, timeOnPath_Max] where timeOnPath_Min and timeOnPath_Max are defined by the current difficulty.
	public float 			timeBeforeRelease;			// A number in the range [timeBeforeRelease_Min, timeBeforeRelease_Max] where timeBeforeRelease_Min and timeBeforeRelease_Max are defined by the current difficulty.
	public int 				balloonPathType;			// An integer mapped to a a certain path type.
	
	
	
	
	
	/// <summary>
	/// The array must hold int, float, float, int in this order; another boxed type throws an
	/// invalid cast.
	/// </summary>
	public void SetBalloonProperties (object[] theirProps) {
		startingPosition 				= (int) theirProps[0];
		timeOnPath 						= (float) theirProps[1];
		timeBeforeRelease 				= (float) theirProps[2];
		balloonPathType 				= (int) theirProps[3];
	}
	
	public string Print () {
		return "\n\n\tstartingPosition: " + (startingPosition) +
			"\n\tspeed: " + (timeOnPath) +
			"\n\ttimeBeforeRelease: " + (timeBeforeRelease) +
			"\n\tballoonPathType: " + (balloonPathType) + "\n";
	}
	
	
	private void Awake () {
	
	}
	
	private void Init (int waveNum) {
		this.shadowScaleMAX 		= 2f;
		this.shadowScaleMIN			= 0.3f;
		
		StartCoroutine(InitTimer(waveNum));
		
		
	}
	
	/// <summary>
	/// Sets the release countdown from timeBeforeRelease. For example, 2.75 gives 2 seconds and a
	/// 0.75 fraction. It then deactivates the balloon one frame later, leaving the setup in place
	/// before it is hidden.
	/// </summary>
	private IEnumerator InitTimer (int waveNum) {
		
		balloonTimer.seconds = Mathf.FloorToInt(timeBeforeRelease);
		balloonTimer.fractionOfSeconds = timeBeforeRelease - Mathf.Floor(timeBeforeRelease);
		balloonTimer.RepeatCount = 1;
		balloonTimer.UltimateTimerEventComplete += OnBalloonTimerComplete;
		balloonTimer.SetTimer(new UTUtility.TimeContainer(0, 0, Mathf.FloorToInt(timeBeforeRelease), (timeBeforeRelease - Mathf.Floor(timeBeforeRelease))), balloonTimer.RepeatCount, false);
		balloonTimer.FractionDisplayAccuracy = UTUtility.FRACTION_ACCURACY.ONES;
		balloonTimer.PreFractionSymbol = ".";
		balloonTimer.PostFractionSymbol = "s";
		balloonTimer.SecondsDisplayLessThanTenLeadingZero = false;
		
		yield return null;
		gameObject.SetActiveRecursively(false);
	}
	
	public void StartBalloonTimer () {
		gameObject.SetActiveRecursively(true);
		balloonTimer.StartTimer();
	}
	
	
	
	private void UpdateProgressHUD (float percent) {
		mgr_BalloonPop.s_Instance.lvlProgressDisplay.Value = percent;
	}
	
	private void OnBalloonTimerComplete (object obj, UltimateTimerEventArgs e) {
		Mode_BalloonPop_Balloon thisBalloon = e.gameobject.GetComponent<Mode_BalloonPop_Balloon>();
		// Wave indices are one-based, so currWave - 1 picks the current wave's balloon array.
		int nextBalloonIndex = System.Array.IndexOf(mgr_Config_BalloonPop.s_Instance.waves[mgr_BalloonPop.s_Instance.currWave - 1].balloons, mgr_BalloonPop.s_Instance.nextActiveBalloon.gameObject);
		
		bool lastBalloonInWave = (nextBalloonIndex + 1) >= mgr_Config_BalloonPop.s_Instance.waves[mgr_BalloonPop.s_Instance.currWave - 1].balloons.Length;
		// If the next balloon index is within the range of the array, get the next balloon.
		if(!lastBalloonInWave){
			mgr_BalloonPop.s_Instance.nextActiveBalloon = mgr_Config_BalloonPop.s_Instance.waves[mgr_BalloonPop.s_Instance.currWave - 1].balloons[nextBalloonIndex + 1].GetComponent<Mode_BalloonPop_Balloon>();
		}else{
			
			// There are no balloons left to be launched in this wave, stop the timer.
			mgr_BalloonPop.s_Instance.updateNextBalloonTimerHUD = false;
			// Queues the first balloon of the next wave if one exists. waves[currWave] is that
			// next wave because of the one-based index.
			if((mgr_BalloonPop.s_Instance.currWave + 1) <= mgr_BalloonPop.s_Instance.totWaves){
				mgr_BalloonPop.s_Instance.nextActiveBalloon = mgr_Config_BalloonPop.s_Instance.waves[mgr_BalloonPop.s_Instance.currWave].balloons[0].GetComponent<Mode_BalloonPop_Balloon>();
			}
			
		}
		
		#region Balloon Icon Props (Fade and Punch)
		// The icon index matches the balloon's index in the current wave.
		GameObject balloonIcon = mgr_BalloonPop.s_Instance.balloonIcons[System.Array.IndexOf(mgr_Config_BalloonPop.s_Instance.waves[mgr_BalloonPop.s_Instance.currWave - 1].balloons, e.gameobject)];
		
		iTween.FadeTo(balloonIcon, iTween.Hash(	"alpha", 0.6f, 
												"time", 0.25f * Time.timeScale, 
												"looptype", iTween.LoopType.pingPong));
		
		iTween.PunchScale(balloonIcon, iTween.Hash(	"amount", new Vector3(2, 2, 0), 
													"time", 1.5f * Time.timeScale,
													"looptype", iTween.LoopType.none));
		#endregion
		
		iTween.Stop(mgr_BalloonPop.s_Instance.timeDisplay.gameObject);
		mgr_BalloonPop.s_Instance.timeDisplay.gameObject.transform.localScale = Vector3.one;
		StartCoroutine(StartDisplayPunchScale(0.05F * Time.timeScale));
		
		// Play the zoom audio cue.
		if (mgr_BalloonPop.s_Instance.isSFXActive) {
			audio.PlayOneShot(this.sfx_BalloonEnteredPlayfield, 0.5F);
		}
		
		// Odd positions take the Z1 path forwards and even ones take the Z2 path reversed.
		// Positions 1 and 2 share row 1, and so on. Any position outside 1 to 6 leaves only "_Z1"
		// or "_Z2" as the path name.
		bool z1 = (thisBalloon.startingPosition % 2) == 0 ? false : true;
		string balloonPathType = GetPathType(thisBalloon.balloonPathType);
		string path = string.Empty;

		int rowNum = 0;
		if(thisBalloon.startingPosition == 1 || thisBalloon.startingPosition == 2){
			rowNum = 1;
			path = "Row" + rowNum + "_" + balloonPathType;
		}else if(thisBalloon.startingPosition == 3 || thisBalloon.startingPosition == 4){
			rowNum = 2;
			path = "Row" + rowNum + "_" + balloonPathType;
		}else if(thisBalloon.startingPosition == 5 || thisBalloon.startingPosition == 6){
			rowNum = 3;
			path = "Row" + rowNum + "_" + balloonPathType;
		}
		path += z1 ? "_Z1" : "_Z2";
		
		iTween.MoveTo(e.gameobject, iTween.Hash("path", z1 ? iTweenPath.GetPath(path) : ReversePath(iTweenPath.GetPath(path)), 
													"time", thisBalloon.timeOnPath * Time.timeScale, 
													"movetopath", false, 
													"easetype", iTween.EaseType.linear,
													"oncomplete", "KillBalloon",
													"oncompletetarget", e.gameobject,
													"oncompleteparams", iTween.Hash("balloon", e.gameobject),
													"onstart", "StartOrangeSpeak",
													"onstarttarget", e.gameobject,
													"onstartparams", iTween.Hash("balloon", e.gameobject),
													"onupdate", "ScaleShadowBasedOnHeight",
													"onupdatetarget", e.gameobject,
													"onupdateparams", iTween.Hash("shadow", thisBalloon.balloonShadow, "balloon", e.gameobject) ));
		
		// If this is the last balloon in a wave, animate the progress bar.
		if(lastBalloonInWave){
			// The progress bar is filled to 1 over the last balloon's flight.
			iTween.ValueTo(e.gameobject, iTween.Hash(	"from", mgr_BalloonPop.s_Instance.lvlProgressDisplay.Value, 
														"to", 1.0f, 
														"time", thisBalloon.timeOnPath * Time.timeScale, 
														"onupdate", "UpdateProgressHUD",
														"onupdatetarget", e.gameobject));
		}
		
	}
	
	/// <summary>
	/// Tags not listed leave fruitID at 0. These IDs follow tag order, not the
	/// Mode_BalloonPop_Fruit.Type values, which differ.
	/// </summary>
	private IEnumerator StartOrangeSpeak (object theParams) {
		yield return new WaitForSeconds(0.5f);
		Hashtable hash 		= theParams as Hashtable;
		GameObject balloon		= (GameObject) hash["balloon"];
		
		int fruitID = 0;
		Mode_BalloonPop_Fruit fruit = balloon.GetComponentInChildren<Mode_BalloonPop_Fruit>();
		string tTag = fruit.gameObject.tag;
		
		if(tTag == "Apple"){
			fruitID = (int)MBoard.MyFruitTypes.Apple;
		}else if(tTag == "Banana"){
			fruitID = (int)MBoard.MyFruitTypes.Banana;
		}else if(tTag == "Tomato"){
			fruitID = (int)MBoard.MyFruitTypes.Tomato;	
		}else if(tTag == "Cantaloupe"){
			fruitID = (int)MBoard.MyFruitTypes.Cantaloupe;	
		}else if(tTag == "Pineapple"){
			fruitID = (int)MBoard.MyFruitTypes.Pineapple;	
		}else if(tTag == "Strawberry"){
			fruitID = (int)MBoard.MyFruitTypes.Strawberry;	
		}else if(tTag == "Figglecorn"){
			fruitID = (int)MBoard.MyFruitTypes.Figglecorn;	
		}else if(tTag == "Holiday"){
			fruitID = (int)MBoard.MyFruitTypes.Holiday;	
		}else if(tTag == "Special"){
			fruitID = (int)MBoard.MyFruitTypes.Special;	
		}
		
		
		Mode_BalloonPop_Orange.s_Instance.FruitServed(fruitID, fruit.gameObject);
	}
	
	private IEnumerator StartDisplayPunchScale (float delay) {
		yield return new WaitForSeconds(delay);
		iTween.PunchScale(mgr_BalloonPop.s_Instance.timeDisplay.gameObject, iTween.Hash(	"amount", new Vector3(1, 1, 0),
																						"time", 1.5f * Time.timeScale, 
																						"looptype", iTween.LoopType.none));
	}
	
	private void ScaleShadowBasedOnHeight (object theParams) {
		Hashtable hash 		= theParams as Hashtable;
		GameObject shadow	= (GameObject) hash["shadow"];
		GameObject balloon	= (GameObject) hash["balloon"];
		
		// The shadow scale is a quarter of the balloon height, kept within 0.3 to 2. A height of 4
		// gives 1, and a height of 10 is capped at 2.
		float sizeDelta = balloon.transform.position.y * 0.25F;
		float clampedSize = 1;
		
		if(sizeDelta >= shadowScaleMIN && sizeDelta <= shadowScaleMAX){
			shadow.transform.localScale = new Vector3(sizeDelta, sizeDelta, sizeDelta);
		}else{
			if(sizeDelta < shadowScaleMIN){
				clampedSize = shadowScaleMIN;
			}else if(sizeDelta > shadowScaleMAX){
				clampedSize = shadowScaleMAX;
			}
			
			shadow.transform.localScale = new Vector3(clampedSize, clampedSize, clampedSize);
		}
		
		// The shadow follows the balloon's x and stays on the ground plane at y = -5.
		shadow.transform.position = new Vector3(balloon.transform.position.x, -5, shadow.transform.position.z);
	}
	
	private void KillBalloon (object theParams) {
		Hashtable hash 		= theParams as Hashtable;
		GameObject balloon	= (GameObject) hash["balloon"];
		
		// The balloon is moved off screen at once. With SFX on it is deactivated after the miss sound.
		balloon.transform.position = new Vector3(0, 25, 0);
		// Play the SFX if it's toggled on, then disable the balloon.
		if (mgr_BalloonPop.s_Instance.isSFXActive) {
			audio.PlayOneShot(this.sfx_BalloonMiss);
			StartCoroutine(DisableGameObjectAfterAudioPlay(balloon, this.sfx_BalloonMiss.length * Time.timeScale));
		}
		else {
			balloon.SetActiveRecursively(false);
		}
		
		// Take stock of the balloons left.
		int balloonIndex = System.Array.IndexOf(mgr_Config_BalloonPop.s_Instance.waves[mgr_BalloonPop.s_Instance.currWave - 1].balloons, balloon);
		mgr_BalloonPop.s_Instance.KillBalloon(balloonIndex);
	}
	
	private IEnumerator DisableGameObjectAfterAudioPlay (GameObject go, float delay) {
		yield return new WaitForSeconds(delay);
		go.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Returns a new array and leaves the path stored by iTweenPath unchanged.
	/// </summary>
	private Vector3[] ReversePath (Vector3[] path) {
		Vector3[] reversePath = new Vector3[path.Length];
		int c = 0;
		for (int i=path.Length - 1; i>=0; i--) {
			reversePath[c] = path[i];
			c++;
		}
		return reversePath;
	}
	
	/// <summary>
	/// Any type other than 2 falls back to Linear1.
	/// </summary>
	private string GetPathType (int pathType) {
		string outValue = string.Empty;
		switch(pathType){
			case 1:
				outValue = "Linear1";
				break;
			case 2:
				outValue = "Wavy1";
				break;
			default:
				outValue = "Linear1";
				break;
		}
		
		return outValue;
	}
	
	
	public void BalloonHitByServedFruit (Mode_BalloonPop_BalloonTrigger trigger) {
		// The rider is detached before the balloon is deactivated, so it stays active and can
		// fall.
		GameObject balloon 					= trigger.balloonParent.gameObject;
		iTween.Stop(balloon);
		myRider.transform.parent			= null;
		myRider.SendMessage("BalloonDrop");
		Instantiate(balloonBust, transform.localPosition, transform.localRotation);
		balloon.transform.position	= new Vector3(0, 25, 0);
		// Play the SFX if it's toggled on, then disable the balloon; an inactive one plays no sound.
		if (mgr_BalloonPop.s_Instance.isSFXActive) {
			audio.PlayOneShot(this.sfx_BalloonPop);
			StartCoroutine(DisableGameObjectAfterAudioPlay(balloon, this.sfx_BalloonPop.length * Time.timeScale));
		}
		else {
			balloon.SetActiveRecursively(false);
		}
		
		// Take stock of the balloons left.
		int balloonIndex = System.Array.IndexOf(mgr_Config_BalloonPop.s_Instance.waves[mgr_BalloonPop.s_Instance.currWave - 1].balloons, balloon);
		Mode_BalloonPop_Orange.s_Instance.BalloonPoppped();
		mgr_BalloonPop.s_Instance.ScoreBalloon(balloonIndex);
	}
}
