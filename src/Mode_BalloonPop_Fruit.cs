using UnityEngine;


/// <summary>
/// A flickable fruit that follows a state flow of 0 (in house), 1 (on board) and 2 (launched), and
/// resets itself after killTime seconds with no hits.
/// </summary>
public class Mode_BalloonPop_Fruit : MonoBehaviour {
	
	public enum Type {
		Apple 		= 0,
		Banana 		= 1,
		Cantaloupe 	= 2,
		Pineapple 	= 3,
		Strawberry 	= 4,
		Tomato		= 5,
		Special 	= 6,
		Holiday	 	= 7,
		Figglecorn	= 8
	}
	
	public Type 			myType;						// The type of fruit.
	public int 				myState;					// The current state of the fruit, used in dynamics. (0: inhouse, 1: available, 2: launched)
	private Transform 		myParent;					// Caches the game object's transform parent.
	public PackedSprite 	mySprite;					// The packed sprite of this game object.
	private Vector3 		myStartTrans;				// Caches the initial position of this game object.
	private Quaternion 		myStartRot;					// Caches the initial rotation (as a quaternion) of this game objet.
	
	public Vector3			myLaunchTrans;				// The launch translation.
	public float			maxXForce;					// The max force that can be applied along the x axis.
	public float			maxYForce;					// The max force that can be applied along the y axis.
	public float			maxZForce;					// The max force that can be applied along the z axis.
	public float			maxZRot;					// The max angle the fruit can be rotated by along the z axis.
	private float			xMult;						// Calculated from the current touch x position in relation to the screen width.
	private float			yMult;						// Calculated from the current touch y swipe amount in relation to the max swipe amount.
	private float 			xVel;						// The final calculated x velocity.
	private float			yVel;						// The final calculated y velocity.
	private float			zVel;						// The final calculated z velocity.
	private float			zRot;						// The final calculated z rotation.

	// The Mode_BalloonPop_Fruit's individual SFX.
	public AudioClip 		vo_myScream;				// The sound the fruit makes when it is flicked off the serving board (e.g. being launched into the playfield).
	public string[] 		voBalloonEnter;
	public string[]			voWelcomeResponse;			// The welcome response to Mr. Orange.
	public int[]			myScoreBasedOnLevel;		// The score that the fruit is worth based on the difficulty.
	
	public int 				uniqueHits;					// Keeps track of unique number of times the fruit has been hit.
	public string 			lastHit = string.Empty;		// Keeps track of the last hit.
	
	private bool 			timerOn;					// Flag to keep track periods of inactivity.
	private float 			startTime;					// A reference to the moment in time the timer was started.
	private float 			livingTime;					// Keeps track of how much time the fruit has been alive for without interaction.
	public float 			killTime;					// Keeps track of how much time is left before the fruit is killed.
	
	private AudioClip 		currAudioClip;				// VD, references the current playing audio clip.
	private bool 			mouthMove;

	//--------------------------------------------------------------------------------
	// Description: 	Update is called once per frame.
	//--------------------------------------------------------------------------------
	public void Update () {
		if (timerOn)
		{
			// Determine amount of time alive.
			livingTime = Time.time - startTime;
			
			// Check to see if the fruit should be killed.
			if (livingTime >= killTime)
			{
				StopTimer();
				ResetFruit();	
			}

		}
		
		// VD - If there is no audio clip still playing, revert back to a closed mouth.
		if(mouthMove && !audio.isPlaying){
			currAudioClip = null;
			mouthMove = false;
			mySprite.PlayAnim(0);
		}
	}

	//--------------------------------------------------------------------------------
	// Description: 	Awake is called when the script instance is being loaded.
	//--------------------------------------------------------------------------------
	public void Awake () {		
		myParent = transform.parent;
		myStartTrans = transform.position;
		myStartRot = transform.rotation;
		mouthMove = false;
	}
	
	//--------------------------------------------------------------------------------
	// Description: 	Marks the fruit as available on the serving board.
	//--------------------------------------------------------------------------------
	public void MoveOnServingBoard(){
		myState = 1;
	}

	//--------------------------------------------------------------------------------
	// Description: 	Launches the fruit into the playfield based on the swipe.
	//--------------------------------------------------------------------------------
	public void Fling () {
		// Only a fruit on the board can be flung, so one fruit can't be launched twice.
		if(myState == 1){
			myState = 2;
			
			// Calculate x multiplier.
			if(mgr_BalloonPop.s_Instance.touchStopXPos > Screen.width / 2f){
				// Maps the release x to the range -1 to 1 from the screen centre. On an 800-wide
				// screen, 600 gives 0.5.
				xMult = (mgr_BalloonPop.s_Instance.touchStopXPos - Screen.width / 2f) / (Screen.width - Screen.width / 2f);
			}else{
				xMult = (mgr_BalloonPop.s_Instance.touchStopXPos - Screen.width / 2f) / (Screen.width / 2f);
			}
			// Calculate y multiplier.
			yMult = (mgr_BalloonPop.s_Instance.swipeDist) / (mgr_BalloonPop.s_Instance.maxSwipeDist);
			
			// Calculate the final velocities.
			xVel 	= xMult * maxXForce;
			yVel	= yMult * maxYForce;
			zVel	= yMult * maxZForce;
			zRot	= -(xMult * maxZRot);
			
			// The swipe ratio can go above 1, so the upward and forward forces are capped. xVel
			// has no cap.
			if(yVel > maxYForce){
				yVel = maxYForce;	
			}
			
			if(zVel > maxZForce){
				zVel = maxZForce;	
			}
			
			rigidbody.isKinematic = false;
			rigidbody.AddRelativeForce(xVel, yVel, zVel, ForceMode.Impulse);
			rigidbody.AddRelativeTorque(0, 0, zRot, ForceMode.Impulse);

			// Start the timer.
			StartTimer();
			
			if(mgr_BalloonPop.s_Instance.isVOActive){
				if(mySprite.CurAnimName != "ani_Fried"){
					// Plays the scream on about one fling in five, or always when the fruit shows
					// the fried animation.
					if(Random.Range(0, 5) == 1){
						mySprite.PlayAnim(1);
						audio.PlayOneShot(this.vo_myScream);
					}
				}else{
					audio.PlayOneShot(this.vo_myScream);
				}
			}
		}
	}
	
	public void WallHit () {
		ResetFruit();
	}
	
	public void PlayFruitAudio () {
		// Play the current audio clip, assumung the mouth key frame on the editor will sync up to the audio clip.
		audio.Stop();
		audio.clip = currAudioClip;
		audio.Play();
		mySprite.PlayAnim("ani_Talk");
		mouthMove = true;
	}
	
	public void PlayFruitWelcomeResponse () {
		if(mgr_BalloonPop.s_Instance.isVOActive && voWelcomeResponse.Length > 0){
			// Determine what response the fruit should give.
			int index = Random.Range(0, this.voWelcomeResponse.Length);
			string fruitVOFilename 			= this.voWelcomeResponse[index];
			if(!string.IsNullOrEmpty(fruitVOFilename)){
				audio.volume = 1.0F;
				// Play the appropriate voice over when the option is toggled on.
				if(fruitVOFilename == "vo_Starfruit_StarringMe" && Application.platform == RuntimePlatform.Android){
					fruitVOFilename = "vo_Starfruit_StarringMe_Droid";
				}
				this.currAudioClip = Resources.Load(fruitVOFilename) as AudioClip;
				PlayFruitAudio();
			}else{
				Debug.LogWarning("The fruit with tag '" + this.gameObject.tag + "' and name '" + this.gameObject.name + "' does not have any voWelcomeResponse audio clips in the inspector.");
			}
		}
	}
	
	public void BalloonDrop () {
		myState = 2;
		if(mgr_BalloonPop.s_Instance.isVOActive){
			if(Random.Range(0, 2) == 1){
				if(mouthMove){
					audio.Stop();
					currAudioClip = null;
					mouthMove = false;
					mySprite.PlayAnim(0);
				}
				mySprite.PlayAnim(1);
				audio.PlayOneShot(this.vo_myScream);
			}
		}
		rigidbody.isKinematic = false;
		rigidbody.AddRelativeTorque(Vector3.forward * Random.Range(-25, 25));
		StartTimer();
	}
	
	/// <summary>
	/// Checks the fruit in with the manager, returns it to its start pose and parent, restores
	/// killTime to 10 and deactivates it. Each call counts as one more check-in.
	/// </summary>
	public void ResetFruit () {
		mgr_BalloonPop.s_Instance.FruitCheckIn();
		timerOn = false;
		iTween.Stop(gameObject);
		rigidbody.isKinematic = true;
		transform.position = myStartTrans;
		transform.rotation = myStartRot;
		mySprite.StopAnim();
		mySprite.PlayAnim(0);
		lastHit = string.Empty;
		uniqueHits = 0;
		transform.parent = myParent;
		myState = 0;
		killTime = 10.0F;
		gameObject.active = false;
	}

	//--------------------------------------------------------------------------------
	// Description: 	Removes the z velocity when the fruit hits a shelf.
	//--------------------------------------------------------------------------------
	public void ShelfHit (string shelfName) {
		if(!rigidbody.isKinematic){
			Vector3 velocity = rigidbody.velocity;
			velocity[2] = 0; 
			rigidbody.velocity = velocity; 
		}
	}
	
	public void ObjectHit (string objectName) {		
		StartTimer();
		
		// Repeated hits on the same object count only once toward uniqueHits.
		if(lastHit != objectName)
		{
			uniqueHits++;
		}
	
		lastHit = objectName;
	}
	
	public void GroundHit () {
		StartTimer();
	}

	public void StartTimer () {
		startTime = Time.time;
		timerOn = true;
	}
	
	public void StopTimer () {
		timerOn = false;
	}

	//--------------------------------------------------------------------------------
	// Description: 	Fades the audio level.
	//--------------------------------------------------------------------------------
	public void ChangeAudioLevel (float level) {
		// Fades to the given level over one second; the trailing value is a delay scaled by
		// timeScale.
		iTween.AudioTo(gameObject, level, 1, 0.25f * Time.timeScale);
	}
	
	public void ChangeAudioLevelInstantly (float level) {
		iTween.AudioTo(gameObject, level, 1, 0 * Time.timeScale);
	}
}
