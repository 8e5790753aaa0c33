/*
 * Moves a balloon carrying a rider sideways across the Zen play field, and scores it through the
 * shared mgr_Zen singleton. PlaceBalloon sets it at a random side of the middle row, and
 * FillBalloon starts the motion. Update then moves it each frame until it leaves the x range or is
 * hit. BalloonTap reverses its direction. BalloonHit detaches the rider and the score text, resets
 * the balloon and reports the hit score, and the score text is re-attached only when its float-up
 * tween ends in FieldScoreComplete.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[AddComponentMenu( "Scripts/MiniGame Zen/Balloon" )]
public class Mode_Zen_Balloon : MonoBehaviour
{
    private Transform myTrans;
    private Vector3	myStartPos;
    
	public Vector2 frontRowXStart;
	public Vector2 middleRowXStart;
	public float frontRowZPos;
	public float middleRowZPos;
	private bool moveActive;
    public float[] configSpeeds;
    private float currSpeed;
    private int myDir;
    
    public Transform balloonBust;
    
    public GameObject myRider;
    
    private AudioClip sfx_BalloonFill;
    private AudioClip sfx_BalloonTap;
    private AudioClip sfx_BalloonPop;
    
    public int[] scoreBasedOnConfig;
	public int[] balloonHitScoreBasedOnConfig;
    
    public SpriteText fieldScore;
    public Transform fieldScoreTrans;
    public GameObject fieldScoreGO;
    private Vector3 fieldScoreStartPos;

	
    void Awake()
    {
        myTrans = gameObject.transform;
        myStartPos = myTrans.position;
        fieldScoreStartPos = fieldScoreTrans.localPosition;
    }
    
    void Update()
    {
        if(moveActive)
        {   
            // Both bounds are exclusive, so the start positions in frontRowXStart and
            // middleRowXStart must lie strictly inside plus or minus 12.5, or the next frame
            // resets the balloon at once.
            if(myTrans.position.x < 12.5f && myTrans.position.x > -12.5f)
            {
                myTrans.Translate(Time.deltaTime * (currSpeed * myDir), 0, 0);
            }
            else
            {
                // ResetBalloon clears moveActive, so this branch runs once per exit and the
                // manager is told once.
                ResetBalloon();
                mgr_Zen.s_Instance.ResetBalloonFruit();
            }
        }
    }
    
    void Init()
    {
        if(mgr_Zen.s_Instance.isSFXActive == true)
		{
			sfx_BalloonFill = (AudioClip)Resources.Load("sfx_Balloon_Fill");
        	sfx_BalloonTap = (AudioClip)Resources.Load("sfx_Balloon_Tap");
        	sfx_BalloonPop = (AudioClip)Resources.Load("sfx_Balloon_Pop");
		}
		
		moveActive = false;
		
		fieldScore.Text = string.Empty;
    }
    
    void PlaceBalloon()
    {
        // A call is ignored while a balloon is already moving, so it cannot re-score or reposition
        // a live balloon.
        if(moveActive == false)
        {
    		myRider.active = true;
            myRider.SendMessage("BalloonScore", scoreBasedOnConfig[(int)mgr_Zen.s_Instance.currentConfig]);
            
            PlaceOnMiddleRow();
			
			FillBalloon();
		}
    }
    
    void PlaceOnFrontRow()
    {
        // Int Random.Range excludes its upper bound, giving 0 or 1 with equal odds; 1 picks the
        // Vector2's x component and 0 its y component.
        int startPos = UnityEngine.Random.Range(0, 2);
        if(startPos == 1)
        {
            myTrans.position = new Vector3(frontRowXStart.x, 4.0f, frontRowZPos);
        }
        else
        {
            myTrans.position = new Vector3(frontRowXStart.y, 4.0f, frontRowZPos);
        }
    }
    
    void PlaceOnMiddleRow()
    {
        int startPos = UnityEngine.Random.Range(0, 2);
        if(startPos == 1)
        {
            myTrans.position = new Vector3(middleRowXStart.x, 4.0f, middleRowZPos);
        }
        else
        {
            myTrans.position = new Vector3(middleRowXStart.y, 4.0f, middleRowZPos);
        }
    }
    
    public void FillBalloon()
    {
		audio.PlayOneShot(sfx_BalloonFill);
		
        MoveBalloon();
		
        int chanceOfFullFill = UnityEngine.Random.Range(0, 2);
        if(chanceOfFullFill == 1 && mgr_Zen.s_Instance.isVOActive == true)
        {
            // WaitForSeconds counts scaled time, so scaling by Time.timeScale keeps the wait near
            // five real seconds at any time scale.
            StartCoroutine(FillComplete(5.0f * Time.timeScale));
        }
        else
        {
            myRider.SendMessage("BalloonEnterSilent");
        }
    }
    
    IEnumerator FillComplete(float theDelay)
    {
        yield return new WaitForSeconds(theDelay);
        // If the balloon was popped or left the field during the wait, moveActive is false and the
        // rider stays silent.
        if(moveActive == true)
        {
            myRider.SendMessage("BalloonEnterSpeak");
        }
    }
    
    public void GameConfigChange()
    {
        currSpeed = configSpeeds[(int)mgr_Zen.s_Instance.currentConfig];
    }
    
    void MoveBalloon()
    {
        currSpeed = configSpeeds[(int)mgr_Zen.s_Instance.currentConfig];
        
        // The balloon heads toward the centre: one placed at x = -11 gets myDir 1 and moves right,
        // and one at x = 0 or above moves left.
        if(myTrans.position.x < 0)
        {
            myDir = 1;
        }
        else
        {
            myDir = -1;
        }
        
        moveActive = true;
    }
    
    public void BalloonTap()
    {
		audio.PlayOneShot(sfx_BalloonTap);
		
		if(myDir == 1)
        {
            myDir = -1;
        }
        else
        {
            myDir = 1;
        }
    }
    
    void BalloonDirSwitch()
    {
        myTrans.eulerAngles = new Vector3(0, 0, 0);
    }
    
    public void BalloonHit()
    {
		// The rider and the score text are detached before ResetBalloon moves the balloon back to
		// its start, so both stay where the pop happened.
		myRider.transform.parent = null;
		myRider.SendMessage("BalloonDrop", scoreBasedOnConfig[(int)mgr_Zen.s_Instance.currentConfig]);
		Instantiate(balloonBust, myTrans.position, myTrans.rotation);
        
		audio.Stop();
        audio.PlayOneShot(sfx_BalloonPop);
		
		fieldScoreTrans.parent = null;
		ResetBalloon();
		
		mgr_Zen.s_Instance.BalloonBonus();
        int balloonScore = balloonHitScoreBasedOnConfig[(int)mgr_Zen.s_Instance.currentConfig];
        mgr_Zen.s_Instance.ScoreBalloonHit(balloonScore);
        DisplayFieldScore(balloonScore);
    }
    
    public void ResetBalloon()
    {
        moveActive = false;
        currSpeed = 0;
        myTrans.position = myStartPos;
    }
    
    public void DisplayFieldScore(int theScore)
    {
		fieldScore.Text = theScore.ToString();
        // MoveFrom animates from a local y of -0.27 back to the text's current local position,
        // then calls FieldScoreComplete on this object.
        iTween.MoveFrom(fieldScoreGO, 
                        iTween.Hash( "y", -0.27f, 
                                     "time", 1.5f * Time.timeScale,
                                     "islocal", true, 
                                     "oncomplete", "FieldScoreComplete", 
                                     "oncompletetarget", gameObject));
    }
    
    public void FieldScoreComplete()
    {
        fieldScore.Text = string.Empty;
		// Restores the parent and local position that BalloonHit undid, ready for the next pop.
		fieldScoreTrans.parent = gameObject.transform;
		fieldScoreTrans.localPosition = fieldScoreStartPos;
    }
	
}
