using UnityEngine;
using System.Collections;

/// <summary>
/// Balloon:  Moves randomly across the screen appearing briefly over the player's head, after it's been viewed, it moves faster 
/// and adds extra points if it's hit.
/// </summary>
public class Balloon : MonoBehaviour 
{	
	//-----------------------------------------------------------------------
	// Custom Vars
	//-----------------------------------------------------------------------
	private Transform myTrans;
	private Vector3 myStartPos;
	
	// Level1, Two Buddies
	public Vector2 frontRowXStart;  // location the balloon will spawn (screen left / right, then screen top / bottom)
	// Level2, Three Buddies
	public Vector2 middleRowXStart;  // location the balloon will spawn (screen left / right, then screen top / bottom)
	
	// Front
	public float frontRowZPos;
	// Leve2 2/3 Buddies (Missing Orange == Actually middle row!)
	public float middleRowZPos;  
	
	public Vector2[] frontRowYRanges;
	public Vector2[] middleRowYRanges; // Missing orange middle row Y pos!
	
	private bool moveActive;
	
	public float[] lvlSpeeds;    // speed the balloon travels
	private float currSpeed;
	private int myDir;
	
	public Transform balloonBust;
	
	public GameObject myRider;
	
	private AudioClip sfx_BalloonFill; 
	private AudioClip sfx_BalloonTap; 
	private AudioClip sfx_BalloonPop;
	
	public int[] lvlScores;   // count amount of points for each level
	
	
	//-----------------------------------------------------------------------
	// Methods
	//-----------------------------------------------------------------------
	// Set's all our vars
	private void Awake()
	{
		myTrans = gameObject.transform; // Cache the transform.
		myStartPos = myTrans.position; // Save our starting position.
	} 
	
	// Move our balloon between places.
	private void Update()
	{
		if(moveActive)  
		{
			// The balloon only translates while inside -12.5 to 12.5 on x; once it drifts past
			// either edge it is reset and the manager resets the balloon fruit.
			if(myTrans.position.x < 12.5f && myTrans.position.x > -12.5f)  // These are set about a half unit outside the middle of the screen
			{
				// Direction is +1 or -1, so the balloon moves currSpeed units per second toward
				// the far side, independent of frame rate.
				float mover = (Time.deltaTime * currSpeed * myDir);
				
				myTrans.Translate(mover, 0, 0);
			}
			else  // Backup catch for switching movement it's not catched otherwise
			{
				ResetBalloon();
				mgr_Game.s_Instance.ResetBalloonFruit();
			}
		}
	}
	
	// Called from 'GameInitialized' to check various game conditions
	void Init()
	{
		if(mgr_Game.s_Instance.isSFXActive)
		{
			sfx_BalloonFill = (AudioClip) Resources.Load("sfx_Balloon_Fill");
			sfx_BalloonTap = (AudioClip) Resources.Load("sfx_Balloon_Tap");
			sfx_BalloonPop = (AudioClip) Resources.Load("sfx_Balloon_Pop");
		}
		
		moveActive = false;
	}
	
	// Called from 'mgr_Game' to get the balloon to start moving
	private void PlaceBalloon()
	{
		if(!moveActive)   // Don't place the balloon if it's moving!
		{
			myRider.active = true;
			// lvlScores is indexed by currLevel, so it needs one entry per level or this throws.
			myRider.SendMessage("BalloonScore", lvlScores[mgr_Game.s_Instance.currLevel]);
			
			// Levels 0 and 1 use the front row; level 2 and above use the middle row.
			if(mgr_Game.s_Instance.currLevel < 2)
			{
				PlaceOnFrontRow();
			}
			else
			{
				PlaceOnMiddleRow();
			}

			FillBalloon();
		}
	}
	
	// Called from 'PlaceBalloon' to calculate the Start X Pos
	private void PlaceOnFrontRow()
	{
		// Random.Range with ints excludes the upper bound, so this is a fair coin between the two
		// start x values in the Vector2.
		if(Random.Range(0, 2) == 1)
		{
			myTrans.position = new Vector3(frontRowXStart.x, 4, frontRowZPos);
		}
		else 
		{
			myTrans.position = new Vector3(frontRowXStart.y, 4, frontRowZPos);
		}
	}
	
	// Called from 'PlaceBalloon' to calculate the Start X Pos
	private void PlaceOnMiddleRow()
	{
		if(Random.Range(0, 2) == 1)
		{
			myTrans.position = new Vector3(middleRowXStart.x, 4, middleRowZPos);
		}
		else 
		{
			myTrans.position = new Vector3(middleRowXStart.y, 4, middleRowZPos);
		}
	}
	
	// Called from 'PlaceBalloon' to fire off the balloon fill animation
	public void FillBalloon()
	{
		// Play Audio
		audio.PlayOneShot(sfx_BalloonFill);
		
		// MoveBalloon reads the start position to pick a direction, so it must run after the row
		// placement in PlaceBalloon.
		MoveBalloon();
		
		// Random it up
		if(Random.Range(0, 2) == 1 && mgr_Game.s_Instance.isVOActive)
		{
			// Time we think it takes riders to do the Fill animation
			StartCoroutine(FillComplete(5f * Time.timeScale));
		}
		else
		{
			myRider.SendMessage("BalloonEnterSilent");
        }
    }
    private IEnumerator FillComplete(float theDelay)
    {
        yield return new WaitForSeconds(theDelay);
        // The balloon may have been popped or reset during the wait, so the rider only speaks if
        // it is still moving.
        if (moveActive)
        {
            myRider.SendMessage("BalloonEnterSpeak");
        }
    }
	
	// Called from 'FillBalloon' to get the balloon moving
    private void MoveBalloon()
    {
        // lvlSpeeds must have an entry for every level index used.
        currSpeed = lvlSpeeds[mgr_Game.s_Instance.currLevel];

        // A balloon starting on the left side moves right, and one on the right moves left, so it
        // always crosses the screen.
        if (myTrans.position.x < 0)
        {
            myDir = 1;
        }
        else
        {
            myDir = -1;
        }

        moveActive = true;
    }
	
	// Called from 'BalloonTrigger' to switch the balloon's direction.
	public void BalloonTap()
	{
		// Play Audio
		audio.PlayOneShot(sfx_BalloonTap);
		
        // Any value other than 1 becomes 1, so myDir always ends up as +1 or -1.
        if (myDir == 1)
        {
            myDir = -1;
        }
        else
        {
            myDir = 1;
        }
	}

    private void BalloonDirSwitch()
    {
        myTrans.eulerAngles = new Vector3(0, 0, 0);
    }
	
	// Called from 'BalloonTrigger' when a fruit hits the balloon.  Used to remove the balloon and give a bonus to the player.
	public void BalloonHit()
	{
		// The rider is detached before the drop message so it can fall on its own when the balloon
		// is moved back to its start position.
		myRider.transform.parent = null;
		
		myRider.SendMessage("BalloonDrop", lvlScores[mgr_Game.s_Instance.currLevel]);
		
		// Show balloon that will fall to the ground
		Instantiate(balloonBust, myTrans.position, myTrans.rotation);
		
		audio.Stop();
		audio.PlayOneShot(sfx_BalloonPop);
		
		// ResetBalloon runs before the bonus so the balloon is already parked and stopped when the
		// manager reacts.
		ResetBalloon();
		mgr_Game.s_Instance.BalloonBonus();
	}
	
	// Called from 'mgr_Game' when Game Over is called to stop all the rotation and coroutines.
	public void ResetBalloon()
    {
        moveActive = false;
        currSpeed = 0;
		
		// Returning to the Awake position puts the balloon outside the movement window until
		// PlaceBalloon moves it again.
		myTrans.position = myStartPos; 
	}
	
}
