/*
 * Runs a pop-up cutting board that rises at a random row, waits for a fruit to touch it, then
 * kills the fruit with either a knife or a falling squash before sinking back. The integer myState
 * carries the cycle. RandomPlace and PositionBoard start a rise, and the iTween callback BoardWait
 * opens a five-second catch window. OnTriggerEnter reacts to a fruit, KillFruit scores it, and
 * BoardComplete plus Update or SquashSmashAudioFinished lower the board. BoardAtRest then waits
 * fifteen seconds and calls RandomPlace again unless GameOver has set isGameOver.
 */
using UnityEngine;
using System.Collections;

public class CuttingBoard : MonoBehaviour
{

	public int myState; // 1 = off, 2 = rising, 3 = up, 4 = lowering, 5 = death , 6 = win, 7 = cleanup, 8 = back down
    public PackedSprite mySpriteLeft;
    public PackedSprite mySpriteRight;
    public Animation myAnim;
    public Animation myAnimLeft;
    public Animation myAnimRight;
    public GameObject knifeArmLeft;
    public GameObject knifeArmRight;
	/// <summary>
	/// Fruit caught by the last accepted trigger; the kill, emit and scoring steps all read it
	/// after the catch, so it must stay set until BoardComplete runs.
	/// </summary>
	private GameObject myFruit;
	/// <summary>
	/// Level bonus added to each kill score, recomputed as 100 times the current level just before
	/// scoring.
	/// </summary>
	private int boardVal;


    public GameObject SantaSquashSystem;
    public Squash squash;


    /// <summary>
    /// Indexed by mgr_Game's current level; each entry is how many of the first rows in
    /// startPositions and endPositions the board may use at that level.
    /// </summary>
    public int[] activeRows;	
	public Vector3[] startPositions; // the lower position
	public Vector3[] endPositions; // the upper position
    /// <summary>
    /// Row index chosen by PositionBoard; every later rise and descent reads startPositions and
    /// endPositions at this same index.
    /// </summary>
    private int posNum = 0;
    private Vector3 currPos;




    public Transform killPosition;
    public Transform fruitPos;
	/// <summary>
	/// Per-tag offsets added to fruitPos when that fruit touches the board; OnTriggerEnter resets
	/// fruitPos afterwards, so they never accumulate.
	/// </summary>
	public Vector3 appleOffset;
	public Vector3 bananaOffset;
	public Vector3 cantaloupeOffset;
	public Vector3 pineappleOffset;
    public Vector3 strawberryOffset;
	public Vector3 tomatoOffset;
	public Vector3 specialOffset;
	public Vector3 holidayOffset;
    public Vector3 figglecornOffset;

    public AudioClip sfx_KnifeReveal;
	public AudioClip sfx_KnifeChop;
    public AudioClip sfx_fallfromsky;

    public ParticleEmitter bitDispenserEmit;
    public ParticleEmitter squashParticleSystemLeft;
    public ParticleEmitter squashParticleSystemRight;

    public enum DeathObject
    {
        Knife,
        Squash,
        Marshmellow
    }

    /// <summary>
    /// Gathered once in Start, so BloodSpat objects created later are not splashed by CameraSplat.
    /// </summary>
    BloodSpat[] bloodSpats;

	public GameObject appleChop;
	public GameObject bananaChop;
	public GameObject cantaloupeChop;
	public GameObject figglecornChop;
	public GameObject holidayChop;
	public GameObject pineappleChop;
	public GameObject tomatoChop;
	public GameObject starfruitChop;
	public GameObject strawberryChop;

	public bool isGameOver = false;
	public SpriteText fieldScore;
    public Transform fieldScoreTrans;
    public GameObject fieldScoreGO;

    /// <summary>
    /// Chosen per rise by RandomPlace; it decides which kill message, animation, effects and
    /// lowering path every later step takes.
    /// </summary>
    private DeathObject currentDeathObject = DeathObject.Knife;

	/// <summary>
	/// True when the board sits at x &lt;= 0 at catch time; it picks the squash start position and
	/// facing and is passed to the end voice clip.
	/// </summary>
	private bool boardOnLeftSide;

    private AnimatePosition squashLeftSmashAnim;
    private AnimatePosition squashRightSmashAnim;

    public delegate void SquashEvent();
    /// <summary>
    /// Raised once per squash reveal, a frame after the drop starts; it stays null when nobody has
    /// subscribed, hence the null check before invoking.
    /// </summary>
    public static SquashEvent SquashServed;

    public void Awake()
    {
        // Init runs in Awake so animation speeds, the empty score label and state 1 are in place
        // before this object's Start.
        Init();
    }

	public void Start ()
	{
        bloodSpats = FindObjectsOfType(typeof(BloodSpat)) as BloodSpat[];

        // Material tinted per fruit type in StartSquashEmit when special effects are on.
        deathSplatEmitterMat = Prop_MaterialManager.Instance.MaterialForKey("mat_SquashSplat");
	}

    /// <summary>
    /// Tint table read by fruit type in StartSquashEmit; indices up to 6 are used, so it needs at
    /// least seven entries.
    /// </summary>
    public Color[] deathSplatColors;
    private Material deathSplatEmitterMat;

    /// <summary>
    /// Polls only the two states that wait on something: 5 after a reveal and 8 while the board is
    /// being lowered.
    /// </summary>
    public void Update()
    {
        if (myState == 5)
        {
            if (currentDeathObject == DeathObject.Knife)
            {
                // The knife path leaves state 5 only after the reveal animation stops, then
                // notifies Orange and marks the catch as won (6).
                if (myAnim.isPlaying == false)
                {
                    Orange.s_Instance.BoardEnter();
                    myState = 6;
                }
            }
            else if (currentDeathObject == DeathObject.Squash)
            {
                // The squash needs no wait here; its kill is driven by the smash tween's
                // completion callback instead.
                myState = 6;
            }
            else if (currentDeathObject == DeathObject.Marshmellow)
            {
                myState = 6;
            }
        }
        else if (myState == 8)
        {
            if (currentDeathObject == DeathObject.Knife)
            {
                // After BoardComplete plays the retract clip, wait for it to end before resetting
                // both sprites, hiding the arms and sliding back to the lower row position.
                if (myAnim.isPlaying == false)
                {
                    mySpriteLeft.PlayAnim(0);
                    mySpriteRight.PlayAnim(0);


                    knifeArmLeft.active = false;
                    knifeArmRight.active = false;
                    iTween.MoveTo(gameObject, iTween.Hash("position", startPositions[posNum], "time", 1f * Time.timeScale, "easetype", iTween.EaseType.linear, "oncomplete", "BoardAtRest"));
                    // State 1 stops this branch from running again on later frames; BoardAtRest
                    // fires when the tween ends.
                    myState = 1;
                }
            }
            else if (currentDeathObject == DeathObject.Squash)
            {
            }
            else if (currentDeathObject == DeathObject.Marshmellow)
            {
            }
        }
    }

    public void RandomPlace()
    {
        // Random.Range on ints excludes the max, so the roll is 1..100: rolls 1-75 give Squash
        // (75%) and 76-100 give Knife; Marshmellow is never picked here.
        int tRoll = Random.Range(1, 101);

        if (tRoll <= 75)
        {
            currentDeathObject = DeathObject.Squash;
        }
        else
        {
            currentDeathObject = DeathObject.Knife;
        }

        int RandLev = activeRows[mgr_Game.s_Instance.currLevel];
        // With activeRows[currLevel] = 3 the row is 0, 1 or 2.
        int RandPos = Random.Range(0, RandLev);

        PositionBoard(RandPos);
    }

    public void PositionBoard(int thePos)
    {
        // Snaps to the row's lower position first so the rise in ShowBoard starts from there, then
        // enters state 2.
        posNum = thePos;
        currPos = startPositions[posNum];
        transform.position = currPos;

        // Boards at positive x use the left animation set; OnTriggerEnter and the knife methods
        // apply the same x test, so their clip choices agree.
        if (transform.position.x > 0)
		{
			myAnim = myAnimLeft;
		}
		else
		{
			myAnim = myAnimRight;
		}
		
		myState = 2;
        ShowBoard();
    }

    public void ShowBoard()
    {
        // The easeInQuad rise runs for 1 * timeScale seconds; iTween calls BoardWait by name on
        // this object when it ends.
        iTween.MoveTo(gameObject, iTween.Hash("position", endPositions[posNum], "time", 1f * Time.timeScale, "easetype", iTween.EaseType.easeInQuad, "oncomplete", "BoardWait"));
    }

    public void BoardWait()
    {
        // State 3 is the only state in which OnTriggerEnter accepts a fruit.
        myState = 3;

        // WaitForSeconds counts scaled time, so 5 * timeScale lasts about 5 real seconds while
        // timeScale holds: at timeScale 0.5 it waits 2.5 scaled seconds.
        StartCoroutine(BoardTimeout(5f * Time.timeScale));
    }

    IEnumerator BoardTimeout(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        // If a fruit was caught the state has moved past 3 and this timeout does nothing;
        // otherwise the empty board lowers in state 8.
        if (myState == 3)
        {
            myState = 8;

            iTween.MoveTo(gameObject, iTween.Hash("position", startPositions[posNum], "time", 1f * Time.timeScale, "easetype", iTween.EaseType.linear, "oncomplete", "BoardAtRest"));
        }
    }

    /// <summary>
    /// Called when any lowering tween ends; for the squash it puts the sprite back at its left
    /// start position in idle before the next cycle begins.
    /// </summary>
    void BoardAtRest()
    {
        if (currentDeathObject == DeathObject.Knife)
        {
        }
        else if (currentDeathObject == DeathObject.Squash)
        {
            squash.mySprite.gameObject.transform.localPosition = squash.leftBoardStartSmashPos;
            squash.mySprite.PlayAnim("ani_Idle");
        }
        else if (currentDeathObject == DeathObject.Marshmellow)
        {

        }

        StartCoroutine(BoardDelay());
    }

    IEnumerator BoardDelay()
    {
        // isGameOver is read only when the wait ends, so GameOver at any time during those fifteen
        // seconds cancels the next rise.
        yield return new WaitForSeconds(15f * Time.timeScale);

        if (isGameOver == false)
        {
            RandomPlace();
        }
    }

	public void OnTriggerEnter(Collider other)
	{
        // Only a board that is up reacts; the knife and squash paths below set state 5 before this
        // handler returns, so a second fruit touching during the kill is ignored.
        if (myState == 3)
		{
            if (transform.position.x > 0)
			{
				myAnim = myAnimLeft;
				boardOnLeftSide = false;
			}
			else
			{
				myAnim = myAnimRight;
				boardOnLeftSide = true;
			}

			myFruit = other.gameObject;
			
			// Offsets are added to fruitPos's current world position and some tags also turn it;
			// any other tag leaves fruitPos unchanged.
			switch (myFruit.tag)
			{
				case "Apple":
					fruitPos.transform.position += appleOffset;
					fruitPos.transform.eulerAngles = new Vector3(0, 0, 0);
				break;
				
				case "Banana":
					fruitPos.transform.position += bananaOffset;
					fruitPos.transform.eulerAngles = new Vector3(0, 0, 90);
				break;
				
				case "Cantaloupe":
					fruitPos.transform.position += cantaloupeOffset;
				break;
				
				case "Pineapple":
					fruitPos.transform.position += pineappleOffset;
					fruitPos.transform.eulerAngles = new Vector3(0, 0, 90);
				break;
				
				case "Strawberry":
					fruitPos.transform.position += strawberryOffset;
					fruitPos.transform.eulerAngles = new Vector3(0, 0, -60);
				break;
				
				case "Tomato":
					fruitPos.transform.position += tomatoOffset;
				break;
				
				case "Special":
					fruitPos.transform.position += specialOffset;
				break;
				
				case "Figglecorn":
					fruitPos.transform.position += figglecornOffset;
					fruitPos.transform.eulerAngles = new Vector3(0, 0, 90);
				break;
				
				case "Holiday":
					fruitPos.transform.position += holidayOffset;
				break;

			}

            switch (currentDeathObject)
            {
                case DeathObject.Knife:
                    // SendMessage runs the fruit's handler immediately, so it sees fruitPos in its
                    // offset pose before the reset below.
                    myFruit.SendMessage("BoardKill", fruitPos);
                    RevealKnife();
                    break;
                case DeathObject.Squash:
                    myFruit.SendMessage("BoardKillSquash", fruitPos);
                    StartCoroutine( RevealSquash() );
                    break;
                case DeathObject.Marshmellow:
                    myFruit.SendMessage("BoardKillMarshmellow", fruitPos);
                    break;
            }

            // Resetting local position and rotation keeps the += offsets above from piling up
            // across catches.
            fruitPos.transform.localPosition = new Vector3(0, 0, 0);
            fruitPos.transform.eulerAngles = new Vector3(0, 0, 0);
		}
	}

    public void Init()
    {

        // Chop plays at 2.5x and retract at 3x, which shortens the state 8 wait in Update.
        myAnimLeft["ani_Knife_Reveal_Left"].speed = 1f;
        myAnimLeft["ani_Knife_Chop_Left"].speed = 2.5f;
        myAnimLeft["ani_Knife_Retract_Left"].speed = 3f;
        myAnimRight["ani_Knife_Reveal_Right"].speed = 1f;
        myAnimRight["ani_Knife_Chop_Right"].speed = 2.5f;
        myAnimRight["ani_Knife_Retract_Right"].speed = 3f;

		fieldScore.Text = string.Empty;
		isGameOver = false;

        myState = 1;
    }

    public void RevealKnife()
    {
        // Picks arm and clip by the same x test used in PositionBoard.
        if (transform.position.x > 0)
        {
            knifeArmLeft.active = true;
            myAnim.Play("ani_Knife_Reveal_Left");
        }
        else
        {
            knifeArmRight.active = true;
            myAnim.Play("ani_Knife_Reveal_Right");
        }
        
		if (mgr_Game.s_Instance.isSFXActive)
		{
			audio.PlayOneShot (sfx_KnifeReveal);
		}

		// State 5 hands control to Update, which waits for the reveal to end.
		myState = 5;
    }

    /// <summary>
    /// Runs synchronously up to its yield, so the state is already 5 when OnTriggerEnter returns;
    /// the smash tween's completion reaches KillFruit through SquashSmashAnimFinished.
    /// </summary>
    public IEnumerator RevealSquash()
    {
        if (boardOnLeftSide)
        {
            // On the left board the sprite faces forward; the right branch turns it 180 degrees
            // about y to mirror the drop.
            squash.mySprite.gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
            squash.mySprite.gameObject.transform.localPosition = squash.leftBoardStartSmashPos;
            AnimatePosition.Do(squash.mySprite.gameObject, EZAnimation.ANIM_MODE.To, 
                               squash.leftBoardEndSmashPos, 
                               new EZAnimation.Interpolator(EZAnimation.expIn), 
                               1f*Time.timeScale, 0, null, SquashSmashAnimFinished);
        }
        else
        {
            squash.mySprite.gameObject.transform.localEulerAngles = new Vector3(0, 180, 0);
            squash.mySprite.gameObject.transform.localPosition = squash.rightBoardStartSmashPos;
            AnimatePosition.Do(
                squash.mySprite.gameObject,
                EZAnimation.ANIM_MODE.To,
                squash.rightBoardStartSmashPos,
                squash.rightBoardEndSmashPos,
                new EZAnimation.Interpolator(EZAnimation.expIn),
                1f * Time.timeScale,
                0,
                null, SquashSmashAnimFinished);
        }

        if (mgr_Game.s_Instance.isSFXActive)
        {
            audio.PlayOneShot(sfx_fallfromsky);
        }

        myState = 5;
        // WaitForSeconds(0) resumes on a later frame, so SquashServed fires after the trigger
        // handling has finished.
        yield return new WaitForSeconds(0f);
        if (SquashServed != null)
            SquashServed();
    }

    void SquashSmashAnimFinished(EZAnimation anim)
    {
        KillFruit();
    }

	public void KillFruit()
	{
		// State 7 marks cleanup while the chosen path plays its effects and scores.
		myState = 7;
        
        if (currentDeathObject == DeathObject.Knife)
		{
			KillFruitViaKnife();
		}
        else if (currentDeathObject == DeathObject.Squash)
        {
            KillFruitViaSquash();
        }
        else if (currentDeathObject == DeathObject.Marshmellow)
        {
            KillFruitViaMarshmellow();
        }
	}

    private void KillFruitViaMarshmellow()
    {
        
    }

    private void KillFruitViaSquash()
    {
        squash.mySprite.PlayAnim("ani_Dizzy");
        StartSquashEmit();
    }

	private void KillFruitViaKnife()
	{
		// The chop clip follows the same x test as the reveal.
		if (transform.position.x > 0)
		{
			myAnim.Play("ani_Knife_Chop_Left");
		}
		else
		{
			myAnim.Play("ani_Knife_Chop_Right");
		}
		if (mgr_Game.s_Instance.isSFXActive)
		{
			audio.PlayOneShot (sfx_KnifeChop);
		}
		
		if (!mgr_Game.s_Instance.isLiteVersion)
		{
		}

		// Chop pieces and scoring come after the quarter-second delay inside StartKnifeEmit.
		StartCoroutine (StartKnifeEmit());
	}

    void StartSquashEmit()
    {
        // The fruit is told the board is done with it before effects and scoring.
        myFruit.SendMessage("BoardDone");

        if (mgr_Game.s_Instance.isVibrationActive)
        {
            Handheld.Vibrate();
        }

        Fruit tFruit = myFruit.GetComponent<Fruit>();
        // With special effects on, the splat material is tinted per fruit type before the
        // particles start; types share colours, e.g. Banana and Special both use index 1.
        if (mgr_Game.s_Instance.isSpecialActive)
        {
            switch (tFruit.myType)
            {
                case Fruit.Type.Apple:
                    deathSplatEmitterMat.SetColor("_TintColor", deathSplatColors[0]);
                    break;
                case Fruit.Type.Banana:
                    deathSplatEmitterMat.SetColor("_TintColor", deathSplatColors[1]);
                    break;
                case Fruit.Type.Cantaloupe:
                    deathSplatEmitterMat.SetColor("_TintColor", deathSplatColors[3]);
                    break;
                case Fruit.Type.Figglecorn:
                    deathSplatEmitterMat.SetColor("_TintColor", deathSplatColors[6]);
                    break;
                case Fruit.Type.Holiday:
                    deathSplatEmitterMat.SetColor("_TintColor", deathSplatColors[5]);
                    break;
                case Fruit.Type.Pineapple:
                    deathSplatEmitterMat.SetColor("_TintColor", deathSplatColors[4]);
                    break;
                case Fruit.Type.Special:
                    deathSplatEmitterMat.SetColor("_TintColor", deathSplatColors[1]);
                    break;
                case Fruit.Type.Strawberry:
                    deathSplatEmitterMat.SetColor("_TintColor", deathSplatColors[5]);
                    break;
                case Fruit.Type.Tomato:
                    deathSplatEmitterMat.SetColor("_TintColor", deathSplatColors[2]);
                    break;
            }

            squashParticleSystemLeft.emit = true;
            squashParticleSystemRight.emit = true;
            // Camera splats appear 0.07 scaled seconds after the particle burst starts.
            StartCoroutine(CameraSplat( .07f * Time.timeScale, tFruit )); 
        }


        // Score is the fruit's entry for the current level plus 100 per level: at level 3 with a
        // table entry of 50 the kill scores 50 + 300 = 350; myScoreBasedOnLevel needs an entry at
        // index currLevel.
        boardVal = 100 * mgr_Game.s_Instance.currLevel;

		int tScore = tFruit.myScoreBasedOnLevel[mgr_Game.s_Instance.currLevel] + boardVal;
		mgr_Game.s_Instance.ScoreFruit(tScore);
		DisplayFieldScore(tScore);

		// BoardComplete lowers the board 0.75 scaled seconds later.
		StartCoroutine (BoardComplete (.75f * Time.timeScale));
    }

    IEnumerator CameraSplat(float delay, Fruit fruit)
    {
        yield return new WaitForSeconds(delay);

        // Each BloodSpat found in Start spawns a splat for this fruit.
        foreach (BloodSpat spat in bloodSpats)
            spat.Spawn(fruit);
    }

	IEnumerator StartKnifeEmit()
	{
		// The chop pieces appear a quarter of a real second after the chop clip starts.
		yield return new WaitForSeconds (.25f * Time.timeScale);
		myFruit.SendMessage ("BoardDone");
		if (transform.position.x > 0)
		{
			mySpriteLeft.PlayAnim(1);
		}
        else
		{
			mySpriteRight.PlayAnim(1);
        }

		if (mgr_Game.s_Instance.isSpecialActive)
		{
			bitDispenserEmit.emit = true;
		}

		// One chop object per fruit type is moved to killPosition and given the fruit's rotation,
		// so every kill of that type reuses the same object.
		GameObject chop;
		
		if (myFruit.tag == "Apple")
		{
			chop = appleChop;
			
			appleChop.transform.position = killPosition.position;
			appleChop.transform.rotation = myFruit.transform.rotation;
		}
		else if (myFruit.tag == "Banana")
		{
			chop = bananaChop;
			
			bananaChop.transform.position = killPosition.position;
			bananaChop.transform.rotation = myFruit.transform.rotation;
		}
		else if (myFruit.tag == "Cantaloupe")
		{
			chop = cantaloupeChop;

			cantaloupeChop.transform.position = killPosition.position;
			cantaloupeChop.transform.rotation = myFruit.transform.rotation;
		}
		else if (myFruit.tag == "Pineapple")
		{
			chop = pineappleChop;
			
			pineappleChop.transform.position = killPosition.position;
			pineappleChop.transform.rotation = myFruit.transform.rotation;
		}
		else if (myFruit.tag == "Strawberry")
		{
			chop = strawberryChop;
			
			strawberryChop.transform.position = killPosition.position;
			strawberryChop.transform.rotation = myFruit.transform.rotation;
		}
		else if (myFruit.tag == "Tomato")
		{
			chop = tomatoChop;
			
			tomatoChop.transform.position = killPosition.position;
			tomatoChop.transform.rotation = myFruit.transform.rotation;
		}
		else if (myFruit.tag == "Special")
		{
			chop = starfruitChop;
			
			starfruitChop.transform.position = killPosition.position;
			starfruitChop.transform.rotation = myFruit.transform.rotation;
		}
		else if (myFruit.tag == "Figglecorn")
		{
			chop = figglecornChop;
			
			figglecornChop.transform.position = killPosition.position;
			figglecornChop.transform.rotation = myFruit.transform.rotation;
		}
		else if (myFruit.tag == "Holiday")
		{
			chop = holidayChop;
			
			holidayChop.transform.position = killPosition.position;
			holidayChop.transform.rotation = myFruit.transform.rotation;
		}
        else
        {
            chop = null;
        }

        chop.GetComponent<FruitChop>().DoChopAnim();
        
		Fruit tComp = myFruit.GetComponent<Fruit>();

        // Same scoring rule as StartSquashEmit.
        boardVal = 100 * mgr_Game.s_Instance.currLevel;
	
		int tScore = tComp.myScoreBasedOnLevel[mgr_Game.s_Instance.currLevel] + boardVal;

		mgr_Game.s_Instance.ScoreFruit(tScore);
		DisplayFieldScore(tScore);
		
		StartCoroutine (BoardComplete (.75f * Time.timeScale));
	}

	public void DisplayFieldScore(int theScore)
	{
		fieldScore.Text = theScore.ToString();
        // MoveFrom starts fieldScoreGO at local y 0 and tweens it back to its placed position over
        // 1.5 scaled seconds; all three death types use the same tween, ending in
        // FieldScoreComplete on this object.
        if (currentDeathObject == DeathObject.Knife)
        {
            iTween.MoveFrom(fieldScoreGO, iTween.Hash("y", 0f, "time", 1.5f * Time.timeScale, "islocal", true, "oncomplete", "FieldScoreComplete", "oncompletetarget", gameObject));
        }
        else if (currentDeathObject == DeathObject.Squash)
        {
			 iTween.MoveFrom(fieldScoreGO, iTween.Hash("y", 0f, "time", 1.5f * Time.timeScale, "islocal", true, "oncomplete", "FieldScoreComplete", "oncompletetarget", gameObject));
        }
        else if (currentDeathObject == DeathObject.Marshmellow)
        {
			 iTween.MoveFrom(fieldScoreGO, iTween.Hash("y", 0f, "time", 1.5f * Time.timeScale, "islocal", true, "oncomplete", "FieldScoreComplete", "oncompletetarget", gameObject));
        }
	}
	
	public void FieldScoreComplete()
	{
		// Clears the label so it stays empty until the next kill, then asks mgr_Game to start its
		// balloon.
		fieldScore.Text = string.Empty;
        mgr_Game.s_Instance.StartBalloon();
	}
	
	IEnumerator BoardComplete(float waitTime)
    {
		yield return new WaitForSeconds(waitTime);

        // The knife path stops the bits, plays the retract clip and enters state 8 so Update
        // lowers the board once the clip ends.
        if (currentDeathObject == DeathObject.Knife)
        {
            bitDispenserEmit.emit = false;

            if (transform.position.x > 0)
            {
                myAnim.Play("ani_Knife_Retract_Left");
            }
            else
            {
                myAnim.Play("ani_Knife_Retract_Right");
            }

            myState = 8;
        }
        else if (currentDeathObject == DeathObject.Squash)
        {
            myState = 8;

            squashParticleSystemLeft.emit = false;
            squashParticleSystemRight.emit = false;

            // With voice-over on, the end clip is handed to the squash along with the board side;
            // otherwise lowering starts at once.
            if (mgr_Game.s_Instance.isVOActive)
                squash.PlaySmashEndClip(boardOnLeftSide);
            else
                SquashSmashAudioFinished();
        }
        else if (currentDeathObject == DeathObject.Marshmellow)
        {
            
        }
	}

    public void SquashSmashAudioFinished()
    {
        // Lowers the squash board directly and returns to state 1; BoardAtRest follows when the
        // tween ends.
        squash.mySprite.PlayAnim("ani_Dizzy");

        iTween.MoveTo(gameObject, iTween.Hash("position", startPositions[posNum], "time", 1f * Time.timeScale, "easetype", iTween.EaseType.linear, "oncomplete", "BoardAtRest"));
        myState = 1;
    }

	public void GameOver()
	{
		// Only stops the next rise: a board already up still finishes its current cycle.
		isGameOver = true;
	}

}
