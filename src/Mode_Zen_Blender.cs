/*
 * Runs a fruit-catching blender that enters the field, patrols sideways, catches fruit and scores
 * it, with myState as a state machine driven by Update. SetBlenders brings it on screen when the
 * current config allows it, and MoveBlender with SwitchDirection keeps it sliding between the two
 * hMoveRange ends. FruitCatch stops that slide, scores the fruit and moves state 1 to 2. Update
 * waits in state 2 for the catch animation to end, then calls StartBlender to enter state 3. After
 * blendLength seconds, StopBlender returns the blender to state 1 and resumes the patrol. Speeds,
 * visibility and scores are indexed by mgr_Zen's currentConfig.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[AddComponentMenu( "Scripts/MiniGame Zen/Blender" )]
public class Mode_Zen_Blender : MonoBehaviour
{
    /// <summary>
    /// Update acts only on 2, where it waits for the animation to stop, and on 3, where it times
    /// the blend; SetBlenders and StopBlender set 1.
    /// </summary>
    public int myState;
    public int blenderID;
    
    public Transform myFruitTarget;
    public Animation myAnim;
    
    public bool[] configActive;
    private bool blenderOnScreen;
    
    public float startHPos;
    public float[] restHPos;
    
    public float[] moveSpeeds;
    private float currSpeed;
    
    public float[] hMoveRange;
    private int moveDir;
    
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

    public float blendLength;
    private float startBlendTime;
    private float currBlendTime;
    
    public int multValue;
    
    private GameObject currentFruitBeingBlended;
    
    private bool bankShot;
    
    public SpriteText fieldScore;
    public Transform fieldScoreTrans;
    public GameObject fieldScoreGO;
    
    private string fruitType;

    // Update is called once per frame
    public void Update()
    {
        if(myState == 2)
        {
            if(myAnim.isPlaying == false)
            {
                StartBlender();
            }
        }
        else if(myState == 3)
        {
            // Blend time is measured from startBlendTime, and a catch in state 3 resets it, so
            // each extra catch restarts the full blendLength.
            currBlendTime = Time.time - startBlendTime;
            
            if(currBlendTime >= blendLength)
            {
                StopBlender();
            }
        }
    }
    
    public void Init()
    {
        if(mgr_Zen.s_Instance.isSFXActive == true)
        {
			sfx_BlenderStart = (AudioClip)Resources.Load("sfx_BlenderStart");
			sfx_BlenderRun = (AudioClip)Resources.Load("sfx_BlenderRun");
			sfx_BlenderStop = (AudioClip)Resources.Load("sfx_BlenderStop");
		}
		
		myAnim["Idle"].speed = 1.0f;
        myAnim["Catch"].speed = 1.0f;
        myAnim["Blend"].speed = 1.0f;
        
        // The loop keeps the blend animation playing until StopBlender switches to Idle.
        myAnim["Blend"].wrapMode = WrapMode.Loop;
        
        groundSplatterAnim["Idle"].speed = 1.0f;
        groundSplatterAnim["Grow"].speed = 0.13f;
        groundSplatterAnim["Shrink"].speed = 0.3f;
        groundSplatterAnim.Play("Idle");
		
		fieldScore.Text = string.Empty;
		
		SetBlenders();
    }
    
    public void GameConfigChange()
    {
        ResetBlendingFruit();
        SetBlenders();
    }
    
    
    public void SetBlenders()
    {
        // Only the first activation snaps the blender to startHPos and drops it onto a random rest
        // point. This entry tween has no oncomplete, so the patrol starts only when MoveBlender is
        // called later.
        if(configActive[(int)mgr_Zen.s_Instance.currentConfig] == true && blenderOnScreen == false)
        {
            transform.position = new Vector3(startHPos, transform.position.y, transform.position.z);
            int restPosChoice = UnityEngine.Random.Range(0, restHPos.Length);
            iTween.MoveTo(gameObject, iTween.Hash("x", restHPos[restPosChoice], 
                                              "time", 2.5f * Time.timeScale, 
                                               "easetype", iTween.EaseType.easeInBounce));
            blenderOnScreen = true;
            myState = 1;
        }
        else if(blenderOnScreen == true)
        {
            int restPosChoice = UnityEngine.Random.Range(0, restHPos.Length);
            iTween.MoveTo(gameObject, iTween.Hash("x", restHPos[restPosChoice], 
                                              "time", 0.5f * Time.timeScale, 
                                               "easetype", iTween.EaseType.linear,
                                               "oncomplete", "MoveBlender"));
        }
    }
    
    void ResetBlendingFruit()
    {
        if(currentFruitBeingBlended != null)
        {
            // Only a fruit held in state 2 or 3 is handed back with ResetFruit, and myState itself
            // is left unchanged here.
            if(myState == 2 || myState == 3)
            {
                iTween.Stop(currentFruitBeingBlended);
                currentFruitBeingBlended.SendMessage("ResetFruit");
                currentFruitBeingBlended = null;
            }
        }
    }
    
    public void MoveBlender()
    {   
        currSpeed = moveSpeeds[(int)mgr_Zen.s_Instance.currentConfig];
        
        // A zero or negative configured speed starts no tween, so the blender holds its position
        // and the SwitchDirection loop ends.
        if(currSpeed > 0.0f)
        {
            if(moveDir == 0)
            {
                // Using "speed" rather than "time" makes each leg's duration depend on the
                // distance to the target end.
                iTween.MoveTo(gameObject, iTween.Hash("x", hMoveRange[0], 
                                                  "speed", currSpeed, 
                                                   "easetype", iTween.EaseType.easeInOutCubic,
                                                   "oncomplete", "SwitchDirection"));
            }
            else
            {
                iTween.MoveTo(gameObject, iTween.Hash("x", hMoveRange[1], 
                                                  "speed", currSpeed, 
                                                   "easetype", iTween.EaseType.easeInOutCubic,
                                                   "oncomplete", "SwitchDirection"));
            }
        }
    }
    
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
        
        // Calling MoveBlender from the tween's oncomplete forms a loop that ping-pongs between
        // hMoveRange[0] and hMoveRange[1] until the tween is stopped.
        MoveBlender();
    }
	
    
    public void FruitCatch(GameObject fruit)
    {
        // This halts the patrol even when the catch is then ignored in state 2; StopBlender later
        // restarts it.
        iTween.Stop(gameObject);

        // Catches in state 2 are ignored entirely; only state 1 advances to 2, and any other state
        // keeps its value while still scoring.
        if(myState != 2)
        {
            if(myState == 3)
            {
                startBlendTime = Time.time;
            }
            else if(myState == 1)
            {
                myState = 2;
            }
            
            if(mgr_Zen.s_Instance.isSFXActive == true)
            {
                audio.PlayOneShot(sfx_FruitCatch);
            }
            
            myAnim.Blend("Catch");
            currentFruitBeingBlended = fruit;
            
            Mode_Zen_Fruit myFruit = fruit.GetComponent<Mode_Zen_Fruit>();
            myFruit.BlenderKill(gameObject, myFruitTarget);
            
            if(myFruit.lastHit != string.Empty)
            {
                // A bank shot is a fruit last hit by something other than this blender, or one
                // with at least two unique hits.
                if(myFruit.uniqueHits >= 2 || myFruit.lastHit != gameObject.name)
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
            
            int fruitPoints = myFruit.myScoreBasedOnConfig[(int)mgr_Zen.s_Instance.currentConfig] * multValue;
            
            if(bankShot == true)
            {
                // Integer division adds half, rounded down: a base score of 7 with multValue 3
                // gives 21, and a bank shot makes it 21 + 10 = 31.
                fruitPoints = fruitPoints + (fruitPoints / 2);
            }
            
            mgr_Zen.s_Instance.ScoreFruit(fruitPoints);
            
            // The tag is kept for StartBlender, which passes it and bankShot to Mode_Zen_Orange
            // when blending begins.
            fruitType = fruit.tag;
            DisplayFieldScore(fruitPoints);

            if(mgr_Zen.s_Instance.isSpecialActive == true)
            {
                // Index 0 of each texture pair goes to the particle renderer and index 1 to the
                // ground splatter material; an unmatched tag keeps the previous textures but still
                // plays Grow.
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
                    Mode_Zen_Orange.s_Instance.BalloonScore();
                    bitDispenserRender.material.mainTexture = specialSplatter;
                    // Special reuses the banana ground texture.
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
                
                groundSplatterAnim.Play("Grow");
            }
        }
    }
    
    public void DisplayFieldScore(int theScore)
    {
		fieldScore.Text = theScore.ToString();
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
    }
    
    public void StartBlender()
    {
        myAnim.Play("Blend");
        
        if(mgr_Zen.s_Instance.isSFXActive == true)
        {
            StartCoroutine(StartBlenderAudio());
        }
        
        if(mgr_Zen.s_Instance.isSpecialActive == true)
        {
            bitDispenserEmit.emit = true;
        }
        
        // Blend timing starts here, after the catch animation, not at the moment of the catch.
        startBlendTime = Time.time;
        myState = 3;
        
        Mode_Zen_Orange.s_Instance.BlenderEnter(fruitType, bankShot);
    }
    
    public void FruitReset()
    {
        MoveBlender();
    }
    
    public void StopBlender()
    {
        myAnim.Play("Idle");
        bitDispenserEmit.emit = false;
        
        // Clearing the clip leaves nothing for a later Play call to restart.
        audio.Stop();
        audio.clip = null;
        
        if(mgr_Zen.s_Instance.isSFXActive == true)
        {
            audio.PlayOneShot(sfx_BlenderStop);
        }
        
        if(mgr_Zen.s_Instance.isSpecialActive == true)
        {
            groundSplatterAnim.Play("Shrink");
        }
    
        myState = 1;
        MoveBlender();
    }
    
    public IEnumerator StartBlenderAudio()
    {
        audio.PlayOneShot(sfx_BlenderStart);
        // Scaling by Time.timeScale keeps the wait close to the start clip's real length, since
        // WaitForSeconds counts scaled time.
        yield return new WaitForSeconds(sfx_BlenderStart.length * Time.timeScale);
        audio.Stop();
        audio.clip = sfx_BlenderRun;
        audio.Play();
    }
	
	public void GameOver()
	{
		currSpeed = 0;
		iTween.Stop(gameObject);
	}

	public void ChangeAudioLevel(float level)
	{
		audio.volume = level;
    }
	
	public void CupHit()
	{
		if(mgr_Zen.s_Instance.isSFXActive == true)
		{
			audio.PlayOneShot(sfx_CupHit);
		}
	}
}
