/*
 * Runs a cutting board that slides into one of several row positions, waits for a fruit to land on
 * it, kills that fruit with a knife or a squash, scores it and slides back out. One state number,
 * myState, ties the steps together: iTween and EZAnimation completion callbacks, coroutines and
 * per-frame checks in Update each move it on, and OnTriggerEnter, BoardTimeout and Update act only
 * in the states they expect. The kill device is picked once per visit in RandomPlace and steers
 * every later branch. After each return to rest, BoardDelay calls RandomPlace again unless
 * GameOver has set isGameOver. Score values and the sound, vibration and effects settings are read
 * from mgr_Zen.s_Instance.
 */
using UnityEngine;

public class Mode_Zen_CuttingBoard : MonoBehaviour
{
    /// <summary>
    /// Step of the board cycle as set in this class: 1 at rest, 2 sliding in, 3 open to a fruit, 5
    /// kill device appearing, 6 device ready, 7 killing, 8 finishing or sliding out.
    /// OnTriggerEnter, BoardTimeout and Update branch on these numbers, so any new value has to be
    /// handled in all three.
    /// </summary>
    public int myState;
    public PackedSprite mySpriteLeft;
    public PackedSprite mySpriteRight;
    /// <summary>
    /// Chosen from myAnimLeft or myAnimRight by the board's x position: a board at x &lt;= 0 uses
    /// the right-hand animations and knife arm, and a board at x &gt; 0 the left-hand ones. Every
    /// knife Play call and isPlaying check goes through this field.
    /// </summary>
    public Animation myAnim;
    public Animation myAnimLeft;
    public Animation myAnimRight;
    public GameObject knifeArmLeft;
    public GameObject knifeArmRight;
    /// <summary>
    /// Fruit that entered in state 3; kept so the later kill steps can message it and read its tag,
    /// rotation and score.
    /// </summary>
    private GameObject myFruit;
    /// <summary>
    /// Config bonus added to a kill score: 100 times the config number, so config 2 adds 200.
    /// </summary>
    private int boardVal;
    public GameObject SantaSquashSystem;
    public Mode_Zen_Squash squash;
    public int[] activeRows;
    /// <summary>
    /// Indexed by posNum together with endPositions: the entry here is where the board hides and
    /// the matching entry there is where it slides to. Both arrays need at least as many entries as
    /// the largest value in activeRows.
    /// </summary>
    public Vector3[] startPositions;
    public Vector3[] endPositions;
    /// <summary>
    /// Row picked in PositionBoard; every later slide-out tween reuses it to return to the same
    /// start position.
    /// </summary>
    private int posNum;
    private Vector3 currPos;
    public Transform killPosition;
    /// <summary>
    /// Hand-off point passed to the fruit in OnTriggerEnter; it is offset and rotated for each
    /// fruit only for the length of that call, then reset.
    /// </summary>
    public Transform fruitPos;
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
    private Mode_Zen_BloodSpat[] bloodSpats;
    public GameObject appleChop;
    public GameObject bananaChop;
    public GameObject cantaloupeChop;
    public GameObject figglecornChop;
    public GameObject holidayChop;
    public GameObject pineappleChop;
    public GameObject tomatoChop;
    public GameObject starfruitChop;
    public GameObject strawberryChop;
    public bool isGameOver;
    public SpriteText fieldScore;
    public Transform fieldScoreTrans;
    public GameObject fieldScoreGO;
    /// <summary>
    /// Set only by RandomPlace in this class, and read by the reveal, kill, finish and Update
    /// branches. If it changed in the middle of a visit, the later steps would take a different
    /// branch from the reveal.
    /// </summary>
    private DeathObject currentDeathObject;
    /// <summary>
    /// Set in OnTriggerEnter from the x &lt;= 0 test. It picks the squash's facing and smash path
    /// and is passed on to PlaySmashEndClip.
    /// </summary>
    private bool boardOnLeftSide;
    private AnimatePosition squashLeftSmashAnim;
    private AnimatePosition squashRightSmashAnim;
    /// <summary>
    /// Tint for each fruit type's squash splat. StartSquashEmit reads indexes 0 to 6, so the array
    /// needs at least seven entries when special effects are on.
    /// </summary>
    public Color[] deathSplatColors;
    private Material deathSplatEmitterMat;
    /// <summary>
    /// Static, so every board shares one event. RevealSquash raises it once per squash reveal,
    /// after its first yield.
    /// </summary>
    public static SquashEvent SquashServed;

    /// <summary>
    /// Init runs as the component loads, so the animation speeds and state 1 are in place before
    /// any placement.
    /// </summary>
    public void Awake()
    {
        this.Init();
    }

    /// <summary>
    /// Only a board in state 3, in place and waiting, accepts a fruit. The knife and squash
    /// branches move the state on to 5 within this call, so further trigger hits during the same
    /// visit are ignored. The side test repeats the one in PositionBoard and also records
    /// boardOnLeftSide for the squash.
    /// </summary>
    public void OnTriggerEnter(Collider other)
    {
        if (this.myState != 3)
        {
            return;
        }

        if (base.transform.position.x <= 0f)
        {
            this.myAnim = this.myAnimRight;
            this.boardOnLeftSide = true;
        }
        else
        {
            this.myAnim = this.myAnimLeft;
            this.boardOnLeftSide = false;
        }

        this.myFruit = other.gameObject;
        // Each known tag nudges fruitPos by its own offset, and some tags also set a roll angle,
        // so the fruit lines up on the board. An unknown tag leaves fruitPos where it is.
        string fruitTag = this.myFruit.tag;
        if (fruitTag == "Apple")
        {
            this.fruitPos.transform.position = this.fruitPos.transform.position + this.appleOffset;
            this.fruitPos.transform.eulerAngles = new Vector3(0f, 0f, 0f);
        }
        else if (fruitTag == "Banana")
        {
            this.fruitPos.transform.position = this.fruitPos.transform.position + this.bananaOffset;
            this.fruitPos.transform.eulerAngles = new Vector3(0f, 0f, 90f);
        }
        else if (fruitTag == "Cantaloupe")
        {
            this.fruitPos.transform.position = this.fruitPos.transform.position + this.cantaloupeOffset;
        }
        else if (fruitTag == "Pineapple")
        {
            this.fruitPos.transform.position = this.fruitPos.transform.position + this.pineappleOffset;
            this.fruitPos.transform.eulerAngles = new Vector3(0f, 0f, 90f);
        }
        else if (fruitTag == "Strawberry")
        {
            this.fruitPos.transform.position = this.fruitPos.transform.position + this.strawberryOffset;
            this.fruitPos.transform.eulerAngles = new Vector3(0f, 0f, -60f);
        }
        else if (fruitTag == "Tomato")
        {
            this.fruitPos.transform.position = this.fruitPos.transform.position + this.tomatoOffset;
        }
        else if (fruitTag == "Special")
        {
            this.fruitPos.transform.position = this.fruitPos.transform.position + this.specialOffset;
        }
        else if (fruitTag == "Figglecorn")
        {
            this.fruitPos.transform.position = this.fruitPos.transform.position + this.figglecornOffset;
            this.fruitPos.transform.eulerAngles = new Vector3(0f, 0f, 90f);
        }
        else if (fruitTag == "Holiday")
        {
            this.fruitPos.transform.position = this.fruitPos.transform.position + this.holidayOffset;
        }
        // SendMessage calls the fruit's handler at once, so the handler sees fruitPos with the
        // offset applied. The two resets below then put fruitPos back at its parent's origin with
        // zero rotation for the next fruit.
        switch (this.currentDeathObject)
        {
            case DeathObject.Knife:
                this.myFruit.SendMessage("BoardKill", this.fruitPos);
                this.RevealKnife();
                break;
            case DeathObject.Squash:
                this.myFruit.SendMessage("BoardKillSquash", this.fruitPos);
                base.StartCoroutine(this.RevealSquash());
                break;
            case DeathObject.Marshmellow:
                this.myFruit.SendMessage("BoardKillMarshmellow", this.fruitPos);
                break;
        }
        this.fruitPos.transform.localPosition = new Vector3(0f, 0f, 0f);
        this.fruitPos.transform.eulerAngles = new Vector3(0f, 0f, 0f);
    }

    /// <summary>
    /// Chop plays at 2.5x and retract at 3x speed, while the reveal plays at normal speed. Init
    /// also clears any leftover field score and puts the board at rest in state 1.
    /// </summary>
    public void Init()
    {
        this.myAnimLeft.animation["ani_Knife_Reveal_Left"].speed = 1f;
        this.myAnimLeft.animation["ani_Knife_Chop_Left"].speed = 2.5f;
        this.myAnimLeft.animation["ani_Knife_Retract_Left"].speed = 3f;
        this.myAnimRight.animation["ani_Knife_Reveal_Right"].speed = 1f;
        this.myAnimRight.animation["ani_Knife_Chop_Right"].speed = 2.5f;
        this.myAnimRight.animation["ani_Knife_Retract_Right"].speed = 3f;
        this.fieldScore.Text = string.Empty;
        this.isGameOver = false;
        this.myState = 1;
    }

    /// <summary>
    /// Range(1, 101) yields 1 to 100, so rolls 1 to 75 choose the squash and 76 to 100 the knife: a
    /// 75% to 25% split. Marshmellow is never chosen here.
    /// </summary>
    public void RandomPlace()
    {
        int tRoll = UnityEngine.Random.Range(1, 101);
        if (tRoll <= 75)
        {
            this.currentDeathObject = DeathObject.Squash;
        }
        else
        {
            this.currentDeathObject = DeathObject.Knife;
        }
        // activeRows holds how many rows are open for each config. Range(0, openRows) returns
        // 0..openRows-1, which indexes startPositions and endPositions. For example, 3 open rows
        // give 0, 1 or 2.
        int openRows = this.activeRows[(int)mgr_Zen.s_Instance.currentConfig];
        this.PositionBoard(UnityEngine.Random.Range(0, openRows));
    }

    /// <summary>
    /// Jumps the board to the hidden start position for the row, then slides it in, so thePos must
    /// be a valid index into both position arrays. The side choice made here lets the knife code
    /// use myAnim before a fruit arrives; OnTriggerEnter checks the side again.
    /// </summary>
    public void PositionBoard(int thePos)
    {
        this.posNum = thePos;
        this.currPos = this.startPositions[this.posNum];
        base.transform.position = this.currPos;
        if (base.transform.position.x <= 0f)
        {
            this.myAnim = this.myAnimRight;
        }
        else
        {
            this.myAnim = this.myAnimLeft;
        }
        this.myState = 2;
        this.ShowBoard();
    }

    public void ShowBoard()
    {
        // iTween calls BoardWait by name on this object when the one-second slide ends. The time
        // is multiplied by Time.timeScale in the same way as the waits below.
        iTween.MoveTo(base.gameObject, iTween.Hash(new object[] { "position", this.endPositions[this.posNum], "time", 1f * Time.timeScale, "easetype", iTween.EaseType.easeOutQuad, "oncomplete", "BoardWait" }));
    }

    /// <summary>
    /// Opens the board to fruit in state 3 and starts the timeout. WaitForSeconds counts scaled
    /// time, so scaling the wait by Time.timeScale keeps it near five real seconds. At timeScale
    /// 0.5 the wait is 2.5 scaled seconds, which pass in 5 real seconds if the scale holds steady.
    /// </summary>
    public void BoardWait()
    {
        this.myState = 3;
        base.StartCoroutine(this.BoardTimeout(5f * Time.timeScale));
    }

    /// <summary>
    /// The state check makes the timeout do nothing once a fruit has arrived, because
    /// OnTriggerEnter has already moved the state past 3. Otherwise the empty board slides back out
    /// and BoardAtRest restarts the cycle.
    /// </summary>
    private System.Collections.IEnumerator BoardTimeout(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        if (this.myState == 3)
        {
            this.myState = 8;
            iTween.MoveTo(base.gameObject, iTween.Hash(new object[] { "position", this.startPositions[this.posNum], "islocal", true, "time", 1f * Time.timeScale, "easetype", iTween.EaseType.easeInQuad, "oncomplete", "BoardAtRest" }));
        }
    }

    /// <summary>
    /// Reached by name from every slide-out tween. On a squash visit it puts the squash sprite back
    /// at its start and plays its idle animation. In every case BoardDelay then schedules the next
    /// placement.
    /// </summary>
    private void BoardAtRest()
    {
        if (this.currentDeathObject == DeathObject.Knife)
        {
        }
        else if (this.currentDeathObject == DeathObject.Squash)
        {
            this.squash.mySprite.gameObject.transform.localPosition = this.squash.leftBoardStartSmashPos;
            this.squash.mySprite.PlayAnim("ani_Idle");
        }
        else if (this.currentDeathObject == DeathObject.Marshmellow)
        {
        }
        base.StartCoroutine(this.BoardDelay());
    }

    /// <summary>
    /// GameOver is checked only here, so a board that is already placed still finishes its visit
    /// before the cycle stops.
    /// </summary>
    private System.Collections.IEnumerator BoardDelay()
    {
        yield return new WaitForSeconds(15f * Time.timeScale);
        if (!this.isGameOver)
        {
            this.RandomPlace();
        }
    }

    /// <summary>
    /// Shows the knife arm on the board's side and plays its reveal. State 5 lets Update wait for
    /// the reveal to end before it tells Mode_Zen_Orange the board is ready.
    /// </summary>
    public void RevealKnife()
    {
        if (base.transform.position.x <= 0f)
        {
            this.knifeArmRight.active = true;
            this.myAnim.Play("ani_Knife_Reveal_Right");
        }
        else
        {
            this.knifeArmLeft.active = true;
            this.myAnim.Play("ani_Knife_Reveal_Left");
        }
        if (mgr_Zen.s_Instance.isSFXActive)
        {
            base.audio.PlayOneShot(this.sfx_KnifeReveal);
        }
        this.myState = 5;
    }

    /// <summary>
    /// Everything before the yield runs inside StartCoroutine, so state 5 is set within
    /// OnTriggerEnter. A left-side board keeps the squash facing forward, and a right-side board
    /// turns it 180 degrees about y. The smash tween uses an exponential ease-in, and when it ends
    /// it calls SquashSmashAnimFinished, which starts the kill. SquashServed is raised only once
    /// the yield resumes on a later frame.
    /// </summary>
    public System.Collections.IEnumerator RevealSquash()
    {
        if (this.boardOnLeftSide)
        {
            this.squash.mySprite.gameObject.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
            this.squash.mySprite.gameObject.transform.localPosition = this.squash.leftBoardStartSmashPos;
            AnimatePosition.Do(this.squash.mySprite.gameObject, EZAnimation.ANIM_MODE.To, this.squash.leftBoardEndSmashPos, new EZAnimation.Interpolator(EZAnimation.expIn), 1f * Time.timeScale, 0f, null, this.SquashSmashAnimFinished);
        }
        else
        {
            this.squash.mySprite.gameObject.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
            this.squash.mySprite.gameObject.transform.localPosition = this.squash.rightBoardStartSmashPos;
            AnimatePosition.Do(this.squash.mySprite.gameObject, EZAnimation.ANIM_MODE.To, this.squash.rightBoardStartSmashPos, this.squash.rightBoardEndSmashPos, new EZAnimation.Interpolator(EZAnimation.expIn), 1f * Time.timeScale, 0f, null, this.SquashSmashAnimFinished);
        }
        if (mgr_Zen.s_Instance.isSFXActive)
        {
            base.audio.PlayOneShot(this.sfx_fallfromsky);
        }
        this.myState = 5;
        yield return new WaitForSeconds(0f);
        if (Mode_Zen_CuttingBoard.SquashServed != null)
        {
            Mode_Zen_CuttingBoard.SquashServed();
        }
    }

    /// <summary>
    /// Completion callback of the smash tween: on the squash path, the squash landing on the board
    /// is what starts the kill.
    /// </summary>
    private void SquashSmashAnimFinished(EZAnimation anim)
    {
        this.KillFruit();
    }

    /// <summary>
    /// State 7 marks the kill as under way, and the device picked in RandomPlace chooses the kill
    /// route. Within this class, KillFruit is called only from the squash callback, so the knife
    /// chop starts only when KillFruit is called from outside.
    /// </summary>
    public void KillFruit()
    {
        this.myState = 7;
        if (this.currentDeathObject != DeathObject.Knife)
        {
            if (this.currentDeathObject == DeathObject.Squash)
            {
                this.KillFruitViaSquash();
            }
            else if (this.currentDeathObject == DeathObject.Marshmellow)
            {
                this.KillFruitViaMarshmellow();
            }
        }
        else
        {
            this.KillFruitViaKnife();
        }
    }

    private void KillFruitViaMarshmellow()
    {
    }

    private void KillFruitViaSquash()
    {
        this.squash.mySprite.PlayAnim("ani_Dizzy");
        this.StartSquashEmit();
    }

    /// <summary>
    /// Tells the fruit the board is done with it and vibrates if vibration is on. When special
    /// effects are on, it also tints the splat material by fruit type and starts both squash
    /// emitters and the delayed camera splats. The score is awarded either way: the fruit's score
    /// for the current config plus boardVal. For example, config 1 with a fruit score of 30 gives
    /// 30 + 100 = 130.
    /// </summary>
    private void StartSquashEmit()
    {
        this.myFruit.SendMessage("BoardDone");
        if (mgr_Zen.s_Instance.isVibrationActive)
        {
            Handheld.Vibrate();
        }
        Mode_Zen_Fruit tFruit = this.myFruit.GetComponent<Mode_Zen_Fruit>();
        if (mgr_Zen.s_Instance.isSpecialActive)
        {
            // Banana and Special share colour 1, and Strawberry and Holiday share colour 5. A type
            // with no case here keeps whatever tint the material already had.
            switch (tFruit.myType)
            {
                case Mode_Zen_Fruit.Type.Apple:
                    {
                        this.deathSplatEmitterMat.SetColor("_TintColor", this.deathSplatColors[0]);
                        break;
                    }
                case Mode_Zen_Fruit.Type.Banana:
                    {
                        this.deathSplatEmitterMat.SetColor("_TintColor", this.deathSplatColors[1]);
                        break;
                    }
                case Mode_Zen_Fruit.Type.Cantaloupe:
                    {
                        this.deathSplatEmitterMat.SetColor("_TintColor", this.deathSplatColors[3]);
                        break;
                    }
                case Mode_Zen_Fruit.Type.Strawberry:
                    {
                        this.deathSplatEmitterMat.SetColor("_TintColor", this.deathSplatColors[5]);
                        break;
                    }
                case Mode_Zen_Fruit.Type.Tomato:
                    {
                        this.deathSplatEmitterMat.SetColor("_TintColor", this.deathSplatColors[2]);
                        break;
                    }
                case Mode_Zen_Fruit.Type.Pineapple:
                    {
                        this.deathSplatEmitterMat.SetColor("_TintColor", this.deathSplatColors[4]);
                        break;
                    }
                case Mode_Zen_Fruit.Type.Figglecorn:
                    {
                        this.deathSplatEmitterMat.SetColor("_TintColor", this.deathSplatColors[6]);
                        break;
                    }
                case Mode_Zen_Fruit.Type.Special:
                    {
                        this.deathSplatEmitterMat.SetColor("_TintColor", this.deathSplatColors[1]);
                        break;
                    }
                case Mode_Zen_Fruit.Type.Holiday:
                    {
                        this.deathSplatEmitterMat.SetColor("_TintColor", this.deathSplatColors[5]);
                        break;
                    }
            }
            this.squashParticleSystemLeft.emit = true;
            this.squashParticleSystemRight.emit = true;
            base.StartCoroutine(this.CameraSplat(0.07f * Time.timeScale, tFruit));
        }
        this.boardVal = 100 * (int)mgr_Zen.s_Instance.currentConfig;
        int tScore = tFruit.myScoreBasedOnConfig[(int)mgr_Zen.s_Instance.currentConfig] + this.boardVal;
        mgr_Zen.s_Instance.ScoreFruit(tScore);
        this.DisplayFieldScore(tScore);
        base.StartCoroutine(this.BoardComplete(0.75f * Time.timeScale));
    }

    /// <summary>
    /// Spawns each blood spat gathered in Start once the delay has passed; StartSquashEmit passes
    /// 0.07 scaled seconds.
    /// </summary>
    private System.Collections.IEnumerator CameraSplat(float delay, Mode_Zen_Fruit fruit)
    {
        yield return new WaitForSeconds(delay);
        for (int i = 0; i < this.bloodSpats.Length; i++)
        {
            this.bloodSpats[i].Spawn(fruit);
        }
    }

    /// <summary>
    /// Plays the chop for the board's side and its sound, then hands the fruit message, chop pieces
    /// and scoring to StartKnifeEmit, which runs a quarter of a scaled second later.
    /// </summary>
    private void KillFruitViaKnife()
    {
        if (base.transform.position.x <= 0f)
        {
            this.myAnim.Play("ani_Knife_Chop_Right");
        }
        else
        {
            this.myAnim.Play("ani_Knife_Chop_Left");
        }
        if (mgr_Zen.s_Instance.isSFXActive)
        {
            base.audio.PlayOneShot(this.sfx_KnifeChop);
        }
        if (!mgr_Zen.s_Instance.isLiteVersion)
        {
        }
        base.StartCoroutine(this.StartKnifeEmit());
    }

    private System.Collections.IEnumerator StartKnifeEmit()
    {
        GameObject chop;

        yield return new WaitForSeconds(0.25f * Time.timeScale);
        this.myFruit.SendMessage("BoardDone");
        // Matches the side rule used for myAnim: a board at x > 0 plays animation 1 on the left
        // sprite, and a board at x <= 0 on the right sprite.
        if (base.transform.position.x > 0f)
        {
            this.mySpriteLeft.PlayAnim(1);
        }
        else
        {
            this.mySpriteRight.PlayAnim(1);
        }
        if (mgr_Zen.s_Instance.isSpecialActive)
        {
            this.bitDispenserEmit.emit = true;
        }
        // Each tag moves its own chop object to killPosition with the fruit's current rotation
        // before DoChopAnim. Special uses the starfruit chop object. The scoring that follows uses
        // the same formula as StartSquashEmit.
        if (this.myFruit.tag == "Apple")
        {
            chop = this.appleChop;
            this.appleChop.transform.position = this.killPosition.position;
            this.appleChop.transform.rotation = this.myFruit.transform.rotation;
        }
        else if (this.myFruit.tag == "Banana")
        {
            chop = this.bananaChop;
            this.bananaChop.transform.position = this.killPosition.position;
            this.bananaChop.transform.rotation = this.myFruit.transform.rotation;
        }
        else if (this.myFruit.tag == "Cantaloupe")
        {
            chop = this.cantaloupeChop;
            this.cantaloupeChop.transform.position = this.killPosition.position;
            this.cantaloupeChop.transform.rotation = this.myFruit.transform.rotation;
        }
        else if (this.myFruit.tag == "Pineapple")
        {
            chop = this.pineappleChop;
            this.pineappleChop.transform.position = this.killPosition.position;
            this.pineappleChop.transform.rotation = this.myFruit.transform.rotation;
        }
        else if (this.myFruit.tag == "Strawberry")
        {
            chop = this.strawberryChop;
            this.strawberryChop.transform.position = this.killPosition.position;
            this.strawberryChop.transform.rotation = this.myFruit.transform.rotation;
        }
        else if (this.myFruit.tag == "Tomato")
        {
            chop = this.tomatoChop;
            this.tomatoChop.transform.position = this.killPosition.position;
            this.tomatoChop.transform.rotation = this.myFruit.transform.rotation;
        }
        else if (this.myFruit.tag == "Special")
        {
            chop = this.starfruitChop;
            this.starfruitChop.transform.position = this.killPosition.position;
            this.starfruitChop.transform.rotation = this.myFruit.transform.rotation;
        }
        else if (this.myFruit.tag == "Figglecorn")
        {
            chop = this.figglecornChop;
            this.figglecornChop.transform.position = this.killPosition.position;
            this.figglecornChop.transform.rotation = this.myFruit.transform.rotation;
        }
        else
        {
            if (this.myFruit.tag != "Holiday")
            {
                chop = null;
            }
            else
            {
                chop = this.holidayChop;
                this.holidayChop.transform.position = this.killPosition.position;
                this.holidayChop.transform.rotation = this.myFruit.transform.rotation;
            }
        }
        chop.GetComponent<FruitChop>().DoChopAnim();
        Mode_Zen_Fruit tComp = this.myFruit.GetComponent<Mode_Zen_Fruit>();
        this.boardVal = 100 * (int)mgr_Zen.s_Instance.currentConfig;
        int tScore = tComp.myScoreBasedOnConfig[(int)mgr_Zen.s_Instance.currentConfig] + this.boardVal;
        mgr_Zen.s_Instance.ScoreFruit(tScore);
        this.DisplayFieldScore(tScore);
        base.StartCoroutine(this.BoardComplete(0.75f * Time.timeScale));
    }

    /// <summary>
    /// MoveFrom starts the score at local y 0 and carries it back to its placed position over 1.5
    /// scaled seconds. The tween runs on fieldScoreGO, so oncompletetarget points the
    /// FieldScoreComplete callback back at this board.
    /// </summary>
    public void DisplayFieldScore(int theScore)
    {
        this.fieldScore.Text = theScore.ToString();
        if (this.currentDeathObject == DeathObject.Knife)
        {
            iTween.MoveFrom(this.fieldScoreGO, iTween.Hash(new object[] { "y", 0f, "time", 1.5f * Time.timeScale, "islocal", true, "oncomplete", "FieldScoreComplete", "oncompletetarget", base.gameObject }));
        }
        else if (this.currentDeathObject == DeathObject.Squash)
        {
            iTween.MoveFrom(this.fieldScoreGO, iTween.Hash(new object[] { "y", 0f, "time", 1.5f * Time.timeScale, "islocal", true, "oncomplete", "FieldScoreComplete", "oncompletetarget", base.gameObject }));
        }
        else if (this.currentDeathObject == DeathObject.Marshmellow)
        {
            iTween.MoveFrom(this.fieldScoreGO, iTween.Hash(new object[] { "y", 0f, "time", 1.5f * Time.timeScale, "islocal", true, "oncomplete", "FieldScoreComplete", "oncompletetarget", base.gameObject }));
        }
    }

    /// <summary>
    /// Clears the number once its rise has ended, then asks mgr_Zen to start the balloon.
    /// </summary>
    public void FieldScoreComplete()
    {
        this.fieldScore.Text = string.Empty;
        mgr_Zen.s_Instance.StartBalloon();
    }

    /// <summary>
    /// Knife: stops the bit particles and plays the retract, and state 8 then lets Update slide the
    /// board out once the retract ends. Squash: state 8 makes Update ignore the board and the
    /// emitters stop. With voice-over off, SquashSmashAudioFinished starts the slide-out here; with
    /// it on, squash.PlaySmashEndClip is called instead and this method does not start the
    /// slide-out itself.
    /// </summary>
    private System.Collections.IEnumerator BoardComplete(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        if (this.currentDeathObject == DeathObject.Knife)
        {
            this.bitDispenserEmit.emit = false;
            if (base.transform.position.x <= 0f)
            {
                this.myAnim.Play("ani_Knife_Retract_Right");
            }
            else
            {
                this.myAnim.Play("ani_Knife_Retract_Left");
            }
            this.myState = 8;
        }
        else if (this.currentDeathObject == DeathObject.Squash)
        {
            this.myState = 8;
            this.squashParticleSystemLeft.emit = false;
            this.squashParticleSystemRight.emit = false;
            if (!mgr_Zen.s_Instance.isVOActive)
            {
                this.SquashSmashAudioFinished();
            }
            else
            {
                this.squash.PlaySmashEndClip(this.boardOnLeftSide);
            }
        }
        else if (this.currentDeathObject == DeathObject.Marshmellow)
        {
        }
    }

    /// <summary>
    /// Leaves the squash dizzy and slides the board back to its start, ending in BoardAtRest. State
    /// 1 is set straight away, before the slide finishes.
    /// </summary>
    public void SquashSmashAudioFinished()
    {
        this.squash.mySprite.PlayAnim("ani_Dizzy");
        iTween.MoveTo(base.gameObject, iTween.Hash(new object[] { "position", this.startPositions[this.posNum], "islocal", true, "time", 1f * Time.timeScale, "easetype", iTween.EaseType.easeInQuad, "oncomplete", "BoardAtRest" }));
        this.myState = 1;
    }

    public void GameOver()
    {
        this.isGameOver = true;
    }

    /// <summary>
    /// Finds the blood spats active in the scene at this moment; spats created later are not picked
    /// up. Also fetches the squash splat material that StartSquashEmit tints.
    /// </summary>
    public void Start()
    {
        this.bloodSpats = UnityEngine.Object.FindObjectsOfType(typeof(Mode_Zen_BloodSpat)) as Mode_Zen_BloodSpat[];
        this.deathSplatEmitterMat = Prop_MaterialManager.Instance.MaterialForKey("mat_SquashSplat");
    }

    /// <summary>
    /// Polls two waiting points. In state 5 the board moves on to 6: the knife waits for its reveal
    /// animation to stop and then calls BoardEnter, while the squash moves on at once. In state 8
    /// only the knife path acts, waiting for the retract to stop before it resets both sprites to
    /// animation 0, hides both arms and slides the board out. The squash path returns, because its
    /// slide-out is started in BoardComplete or SquashSmashAudioFinished.
    /// </summary>
    public void Update()
    {
        if (this.myState != 5)
        {
            if (this.myState == 8)
            {
                if (this.currentDeathObject == DeathObject.Knife)
                {
                    if (!this.myAnim.isPlaying)
                    {
                        this.mySpriteLeft.PlayAnim(0);
                        this.mySpriteRight.PlayAnim(0);
                        this.knifeArmLeft.active = false;
                        this.knifeArmRight.active = false;
                        iTween.MoveTo(base.gameObject, iTween.Hash(new object[] { "position", this.startPositions[this.posNum], "islocal", true, "time", 1f * Time.timeScale, "easetype", iTween.EaseType.easeInQuad, "oncomplete", "BoardAtRest" }));
                        // State 1 is set at once so the slide-out tween is started only one time,
                        // not on every later frame.
                        this.myState = 1;
                    }
                }
                else
                {
                    if (this.currentDeathObject == DeathObject.Squash)
                    {
                        return;
                    }
                    if (this.currentDeathObject == DeathObject.Marshmellow)
                    {
                    }
                }
            }
        }
        else
        {
            if (this.currentDeathObject == DeathObject.Knife)
            {
                if (!this.myAnim.isPlaying)
                {
                    Mode_Zen_Orange.s_Instance.BoardEnter();
                    // Moving to state 6 stops BoardEnter from being called again on later frames.
                    this.myState = 6;
                }
            }
            else if (this.currentDeathObject == DeathObject.Squash)
            {
                this.myState = 6;
            }
            else if (this.currentDeathObject == DeathObject.Marshmellow)
            {
                this.myState = 6;
            }
            return;
        }
    }

    /// <summary>
    /// Signature used by SquashServed: no arguments and no result.
    /// </summary>
    public delegate void SquashEvent();

    /// <summary>
    /// Kill device for one visit. RandomPlace only ever picks Knife or Squash, so the Marshmellow
    /// branches in this class are not reached through it.
    /// </summary>
    public enum DeathObject
    {
        Knife,
        Squash,
        Marshmellow
    }
}
