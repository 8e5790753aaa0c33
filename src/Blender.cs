using UnityEngine;
using System.Collections;

/// <summary>
/// Blender: Moves the blender and switches the blend anim to simulate fruit being destroyed
/// </summary>
public class Blender : MonoBehaviour
{
	//-----------------------------------------------------------------------
	// Custom Vars
	//-----------------------------------------------------------------------
	public int myState;			// Keeps track of our state so we know what Blender animation we need to play
	/// <summary>
	/// The first blender always has an ID of 0.
	/// </summary>
	public int blenderID;		// NOTE.  Our first Blender in the list will always have an ID of 0.  This way you can multiply
								//        it by other values and not worry if it's 0 or greater in the mgr_Game

	
	public Transform myFruitTarget;	// This is the position that the fruit is sent once it's caught (it moves towards the player a bit)
	public Animation myAnim;
	
	public bool[] levelActive;  	// Let's us know given the currLevel in 'mgr_Game' if we're supposed to be active or not
	
	private bool blenderOnScreen;	// Lets us know if the blenders are active or not
	
	public float startHPos;    		// Start X Pos
	public float[] restHPos;	   	// End X Pos (Offscreen)
	public float[] moveSpeeds;		// Speed the blender moves around (will increase per level)
	private float currSpeed;		// Speed the blender moves around
	
	public float[] hMoveRange;		// Horizontal Left / Right range for the blenders to move
	private int moveDir;			// 0 for move left, else move right
	
	// Blood / Gore Effects
	public ParticleEmitter bitDispenserEmit;
	public ParticleRenderer bitDispenserRender;
	
	public Material groundSplatterMat;
	public Animation groundSplatterAnim;
	public Texture[] appleSplatter;
	public Texture[] bananaSplatter;
	public Texture[] pineappleSplatter;
	public Texture[] cantaloupeSplatter;
	public Texture[] strawberrySplatter;
	public Texture[] tomatoSplatter;
	public Texture specialSplatter;
	public Texture[] holidaySplatter;
	public Texture[] figglecornSplatter;
	
	public AudioClip sfx_FruitCatch;
	private AudioClip sfx_BlenderStart;
	private AudioClip sfx_BlenderRun;
	private AudioClip sfx_BlenderStop;
	public AudioClip sfx_CupHit;
	
	public float blendLength;  // How long we blend
	private float startBlendTime;  // When the blend started
	private float currBlendTime;   // How long the blender has been running
	
	public int multValue;  // We have 6 blenders, this will allow us to keep specific score for each and pack more into the loop creation of blenders
	
	private bool bankShot;
	
	// Field Score (Money you see right below the blender after it does something good!)
	public SpriteText fieldScore;
	public Transform fieldScoreTrans;
	public GameObject fieldScoreGO;
	
	private string fruitType;  // What fruit was just landed, used to get extra kudos in the glass!
	
	
	//-----------------------------------------------------------------------
	// Methods
	//-----------------------------------------------------------------------
	public void Update()
	{
		// State 1 is idle or moving, 2 is playing Catch, and 3 is blending; Update only acts on 2
		// and 3.
		if(myState == 2)  // Changes when we do a "Catch" animation, just waiting for it to complete so we can go into blending animation
		{
			if(!myAnim.isPlaying)
			{
				StartBlender();
			}
		}
		else if(myState == 3)  // Got a fruit, hit blend, and we're in the process of doing the animation
		{
			currBlendTime = Time.time - startBlendTime;
			
			// Blend time is measured from startBlendTime, so a later catch while blending pushes
			// the stop time back.
			if(currBlendTime >= blendLength)
			{
				StopBlender();
			}
		}
	}
	
	// Called by 'mgr_Game' in 'GameInitialized' to set all our anims up
	public void Init()
    {
        if (mgr_Game.s_Instance.isSFXActive)
        {
            sfx_BlenderStart = (AudioClip)Resources.Load("sfx_BlenderStart");
            sfx_BlenderRun = (AudioClip)Resources.Load("sfx_BlenderRun");
            sfx_BlenderStop = (AudioClip)Resources.Load("sfx_BlenderStop");
        }
		
		myAnim["Idle"].speed = 1;  
		myAnim["Catch"].speed = 1;
		myAnim["Blend"].speed = 1;
		// Blend loops until StopBlender replaces it with Idle after blendLength seconds.
		myAnim["Blend"].wrapMode = WrapMode.Loop;
		
		groundSplatterAnim["Idle"].speed = 1;
		groundSplatterAnim["Grow"].speed = 0.13f; 
		groundSplatterAnim["Shrink"].speed = 0.3f;
		
		groundSplatterAnim.Play("Idle");
		
		fieldScore.Text = string.Empty;
		
		// Level 1 layout is applied at init; levelActive and the per-level arrays must cover every
		// level passed in.
		SetBlenders(1);
	}
	
	// Called by 'mgr_Game' to show and hide the Blender if it's active in the current level
	public void SetBlenders(int theLevel)
	{
		// A blender only slides in once; after it is on screen, later calls just restart its
		// patrol movement.
		if(levelActive[theLevel] && !blenderOnScreen)
		{
			// Move the blender onscreen.
			transform.position = new Vector3(startHPos, transform.position.y, transform.position.z);
			
			// Random.Range with ints excludes the upper bound, so every entry of restHPos can be
			// chosen.
			int randPoint = Random.Range(0, restHPos.Length);
			
			iTween.MoveTo(gameObject, iTween.Hash("x", restHPos[randPoint], "time", 2.5f * Time.timeScale, "easetype", iTween.EaseType.easeInBounce));
			
			blenderOnScreen = true;
			myState = 1;
		}
		else if(blenderOnScreen)
		{
			// Active blender move towards target
			MoveBlender(theLevel);
		}
	}
	
	// Called by 'mgr_Game' to move the blender left or right during the course of the game
	public void MoveBlender(int theLevel)
	{
		currSpeed = moveSpeeds[theLevel];
		
		// A speed of 0 for a level leaves the blender stationary, since no tween is started and
		// SwitchDirection never fires.
		if(currSpeed > 0)
		{
			if(moveDir == 0)
			{
				// Move Left
				iTween.MoveTo(gameObject, iTween.Hash("x", hMoveRange[0], "speed", currSpeed, "easetype", iTween.EaseType.easeInOutCubic, "oncomplete", "SwitchDirection"));  
			}
			else
			{ 
				// Move Right
				iTween.MoveTo(gameObject, iTween.Hash("x", hMoveRange[1], "speed", currSpeed, "easetype", iTween.EaseType.easeInOutCubic, "oncomplete", "SwitchDirection"));
			}
		}
	}
	
	// Called by iTween to switch direction of the Blender Movement
	public void SwitchDirection()
	{
		if(moveDir == 0)
		{
			moveDir = 1;
		}
		else
		{
			moveDir = 0;
		}
		
		// Each completed tween calls back here, so the blender ping-pongs between hMoveRange[0]
		// and hMoveRange[1] until it is stopped.
		MoveBlender(mgr_Game.s_Instance.currLevel);
	}
	
	// Called by 'BlenderTrigger' when a fruit is caught by the blender
	public void FruitCatch(GameObject fruit)
	{
		// Stop the iTween Blender Move
		iTween.Stop(gameObject);
		
		// Blender is blending not counting by catching
		if(myState != 2)
		{
			if(myState == 3)
			{
				startBlendTime = Time.time;   // Blender is already blending so we update our countdown
			}
			else if(myState == 1)
			{
				myState = 2;   // Set our state to showing 'Catch' Animation
			}
			
			// Play Audio
            if (mgr_Game.s_Instance.isSFXActive)
            {
                audio.PlayOneShot(sfx_FruitCatch);
            }
			
			myAnim.Blend("Catch");
			
			// Kill the fruit
			Fruit fruitClass = fruit.GetComponent<Fruit>();
			fruitClass.BlenderKill(gameObject, myFruitTarget);
			
			// Fancy Shot (Bank Shot)!
			if(fruitClass.lastHit != string.Empty)
			{
				// A bank shot needs at least two distinct hits, or a last hit on some object other
				// than this blender.
				if(fruitClass.uniqueHits >= 2 || fruitClass.lastHit != gameObject.name)
				{
					bankShot = true;
				}
				else
				{
					bankShot = false;
				}
			}
			else
			{
				bankShot = false;
			}
			
			// Score:  Each blender can have different score (multiplicative value)
			int addScore = fruitClass.myScoreBasedOnLevel[mgr_Game.s_Instance.currLevel] * multValue;
			
			if(bankShot)
			{
				// 50% Bonus for hitting two cups on the way in
				addScore += (addScore / 2);
			}
			
			// Set the Players Score
			mgr_Game.s_Instance.ScoreFruit(addScore);
			
			// The fruit's tag is kept so StartBlender can pass it on when the blend begins.
			fruitType = fruit.tag;
			
			// Show field score
			DisplayFieldScore(addScore);
			
			if(mgr_Game.s_Instance.isSpecialActive)
			{
				// Fire Bit And Pulp Particles, we just swap the texture based on what fruit we're dealing with
				if(fruitType == "Apple")
				{
					bitDispenserRender.material.mainTexture = appleSplatter[0];
				 	groundSplatterMat.mainTexture = appleSplatter[1];
				}
				else if(fruitType == "Banana")
				{
					bitDispenserRender.material.mainTexture = bananaSplatter[0];
				 	groundSplatterMat.mainTexture = bananaSplatter[1];
				}
				else if(fruitType == "Pineapple")
				{
					bitDispenserRender.material.mainTexture = pineappleSplatter[0];
				 	groundSplatterMat.mainTexture = pineappleSplatter[1];
				}
				else if(fruitType == "Cantaloupe")
				{
					bitDispenserRender.material.mainTexture = cantaloupeSplatter[0];
				 	groundSplatterMat.mainTexture = cantaloupeSplatter[1];
				}
				else if(fruitType == "Strawberry")
				{
					bitDispenserRender.material.mainTexture = strawberrySplatter[0];
				 	groundSplatterMat.mainTexture = strawberrySplatter[1];
				}
				else if(fruitType == "Tomato")
				{
					bitDispenserRender.material.mainTexture = tomatoSplatter[0];
				 	groundSplatterMat.mainTexture = tomatoSplatter[1];
				}
				else if(fruitType == "Special")
				{
					Orange.s_Instance.BalloonScore();
					bitDispenserRender.material.mainTexture = specialSplatter;
				 	// Special fruit reuses the banana ground splatter texture.
				 	groundSplatterMat.mainTexture = bananaSplatter[1];
				}
				else if(fruitType == "Holiday")
				{
					bitDispenserRender.material.mainTexture = holidaySplatter[0];
				 	groundSplatterMat.mainTexture = holidaySplatter[1];
				}
				else if(fruitType == "Figglecorn")
				{
					bitDispenserRender.material.mainTexture = figglecornSplatter[0];
				 	groundSplatterMat.mainTexture = figglecornSplatter[1];
				}
				
				// Grow the ground fruit splatter
				groundSplatterAnim.Play("Grow");
			}
		}
	}
	
	// Called by 'FruitCatch' to show the amount of points the "Catch" awarded
	public void DisplayFieldScore(int theScore)
	{
		// Set the Field Score Points
		fieldScore.Text = theScore.ToString();
		
		// Move the Field Score Up.  Call back to FieldScoreComplete
		iTween.MoveFrom(fieldScoreGO, iTween.Hash("y", -0.27f, "time", 1.5f * Time.timeScale, "islocal", true, "oncomplete", "FieldScoreComplete", "oncompletetarget", gameObject));
	}
	
	// Called by iTween back from 'DisplayFieldScore' to clear the string
	public void FieldScoreComplete()
	{
		fieldScore.Text = string.Empty;
	}
	
	// Called by 'Update' to start the animation sequence
	public void StartBlender()
	{
		myAnim.Play("Blend");
		
		if(mgr_Game.s_Instance.isSFXActive)
		{
			StartCoroutine(StartBlenderAudio());
		}
		
		if(mgr_Game.s_Instance.isSpecialActive)
		{
			bitDispenserEmit.emit = true;
		}
		
		startBlendTime = Time.time;
		myState = 3;
		
		// This uses the fruit type and bank-shot flag from the most recent catch.
		Orange.s_Instance.BlenderEnter(fruitType, bankShot);
	}
	
	// Called by 'mgr_Game' to restart the moving if they are present in the selected level.
	public void FruitReset()
	{
		// Resume the Blender if they are active in the level that was selected.
		MoveBlender(mgr_Game.s_Instance.currLevel);
	}
	
	// Called by 'Update' to stop the blender do to elapsed time, resets it back to it's idle state
	public void StopBlender()
	{
		myAnim.Play("Idle");
		
		bitDispenserEmit.emit = false;
		
		// Stop the blender sound
		audio.Stop();
		// The looping run clip is cleared so it cannot resume when the stop sound plays.
		audio.clip = null;
		
		if(mgr_Game.s_Instance.isSFXActive)
		{
			audio.PlayOneShot(sfx_BlenderStop);
		}
		
		if(mgr_Game.s_Instance.isSpecialActive)
		{
			// Shrink the ground fruit splatter
			groundSplatterAnim.Play("Shrink");
		}
		
		// Returning to state 1 lets the next caught fruit start a new Catch-then-Blend cycle.
		myState = 1;
		
		// Move the blender again, unless the game is over.
		if(mgr_Game.s_Instance.myMode != mgr_Game.GameMode.GameOver)
		{
			MoveBlender(mgr_Game.s_Instance.currLevel);
		}
	}
	
	// Called from 'StartBlender to play the audio
	public IEnumerator StartBlenderAudio()
	{
		// Play start audio
		audio.PlayOneShot(sfx_BlenderStart);
		
		// Wait for start audio
		yield return new WaitForSeconds(sfx_BlenderStart.length * Time.timeScale);
		
		audio.Stop();
		audio.clip = sfx_BlenderRun;
		audio.Play();
		
	}
	
	// Called by 'mgr_Game' when gameover is invoked to stop all operations.
	public void GameOver()
	{
		currSpeed = 0;
		iTween.Stop(gameObject);
	}
	
	// Called by 'mgr_Game' when changing the audio options
	public void ChangeAudioLevel(float level)
	{
		audio.volume = level;
	}
	
	public void CupHit()
	{
		if(mgr_Game.s_Instance.isSFXActive)
		{
			audio.PlayOneShot(sfx_CupHit);
		}
	}
}
