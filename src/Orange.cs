/*
 * Drives a talking character's voice-over. Game events call the public methods, which pick a clip
 * and play it when voice-over is on; many also require that nothing is playing and that
 * Mistletoe's system audio is done. Each play lowers other audio, starts the clip and switches the
 * sprite to its talking animation. Update notices when playback ends, restores the animation and
 * audio levels, and delivers any pending fruit response. Several events also start coroutines that
 * show a game message or advance the game after the clip's length, and while enabled the class
 * listens to Mistletoe conversation and cutting board squash events.
 */
using System;
using System.Collections;
using UnityEngine;

public class Orange : MonoBehaviour
{
	public delegate void OrangeAudioComplete(bool dispatchCompleteEvent);

	/// <summary>
	/// Raised by DispatchMistletoeCompleteEvent once a conversation clip's length has passed,
	/// carrying the dispatchEvent flag it was given.
	/// </summary>
	public static OrangeAudioComplete MistletoeAudioComplete;

	public int myState;
	/// <summary>
	/// Set in Awake, so if several instances awaken, the last one wins.
	/// </summary>
	public static Orange s_Instance;
	public PackedSprite mySprite;
	public AudioClip[] voRSG;
	public AudioClip[] voFruitWelcome;
	public AudioClip[] voBlenderEnter;
	public AudioClip[] voStockingEnter;
	public AudioClip[] voBuddyTalk;
	public AudioClip[] voGameOver;
	public AudioClip[] voMistletoeInteraction;
	public GameObject cuttingBoard;
	public AudioClip voBuddyHit;
	public AudioClip voBankShot;
	public AudioClip voBoardEnter;
	public AudioClip voMegaBonus;
	public AudioClip voLevelUp;
	public AudioClip voNewHS;
	public AudioClip voBalloonEnter;
	public AudioClip voBalloonBonus;
	public AudioClip voHolidayBonus;
	public AudioClip voMicroOpen;
	private AudioClip currAudioClip;
	/// <summary>
	/// These flags limit each fruit's welcome line to one play. This class sets them but never
	/// clears them, not even in Init.
	/// </summary>
	private bool appleServed;
	private bool bananaServed;
	private bool tomatoServed;
	private bool cantaloupeServed;
	private bool pineappleServed;
	private bool strawberryServed;
	private bool holidayServed;
	private bool figglecornServed;
	private bool specialServed;
	private bool squashServed;
	/// <summary>
	/// Filled by PlayOrangeAudioFruitServed and read by Update once the welcome clip finishes.
	/// </summary>
	private Fruit fruitToRespond;
	private bool fruitResponse;
	private bool mouthMove;
	public int rndFruitServed = 1;
	public int rndFlickDelay = 1;
	/// <summary>
	/// Chance divisor used by BlenderEnter and StockingEnter. Random.Range(1, 4) returns 1, 2 or 3,
	/// so the line plays one time in three. With the default 1, Unity returns the minimum, so it
	/// always passes.
	/// </summary>
	public int rndBlenderEnter = 1;
	public int rndBlenderDone = 1;
	public int rndGenericKill = 1;

	/// <summary>
	/// OnDisable removes these same handlers, so a disabled instance stops reacting.
	/// </summary>
	private void OnEnable()
	{
		Mistletoe.PlayMistletoeConvoAudio += PlayMistletoeAudio;
		CuttingBoard.SquashServed += SquashServed;
	}

	private void OnDisable()
	{
		Mistletoe.PlayMistletoeConvoAudio -= PlayMistletoeAudio;
		CuttingBoard.SquashServed -= SquashServed;
	}

	public void Awake()
	{
		s_Instance = this;
	}

	public void Update()
	{
		// This runs only after a clip started by a Play method ends. It restores the mouth sprite
		// and the audio levels that the Play method lowered.
		if (mouthMove && !audio.isPlaying)
		{
			currAudioClip = null;
			mouthMove = false;
			mySprite.PlayAnim(0);
			mgr_Audio.s_Instance.RaiseAudioLevels();
			if (fruitResponse)
			{
				fruitResponse = false;
				// The fruit answers only if it is non-null, still in state 1 and Mistletoe audio
				// is done; otherwise the pending response is dropped.
				if (fruitToRespond != null && fruitToRespond.myState == 1 && Mistletoe.s_Instance.SystemAudioComplete)
				{
					fruitToRespond.PlayFruitWelcomeResponse();
				}
			}
		}
	}

	public void Init()
	{
		myState = 1;
	}

	public void RSG(int theStage)
	{
		// This has no isPlaying check, so it cuts off any current clip; theStage indexes voRSG
		// directly.
		if (mgr_Game.s_Instance.isVOActive)
		{
			currAudioClip = voRSG[theStage];
			PlayOrangeAudio();
		}
	}

	private void SquashServed()
	{
		// The squash welcome uses slot 9 of voFruitWelcome, plays at most once and never arms a
		// fruit response.
		if (mgr_Game.s_Instance.isVOActive && !audio.isPlaying && !squashServed)
		{
			currAudioClip = voFruitWelcome[9];
			PlayOrangeAudioFruitServedNoResponse();
			squashServed = true;
		}
	}

	public void FruitServed(int theFruit, GameObject fruitServed)
	{
		if (!mgr_Game.s_Instance.isVOActive || audio.isPlaying)
		{
			return;
		}
		// theFruit is also the index into voFruitWelcome, so the array must follow the order of
		// MBoard.MyFruitTypes.
		if (theFruit == (int)MBoard.MyFruitTypes.Apple && !appleServed)
		{
			currAudioClip = voFruitWelcome[theFruit];
			appleServed = true;
		}
		else if (theFruit == (int)MBoard.MyFruitTypes.Banana && !bananaServed)
		{
			currAudioClip = voFruitWelcome[theFruit];
			bananaServed = true;
		}
		else if (theFruit == (int)MBoard.MyFruitTypes.Tomato && !tomatoServed)
		{
			currAudioClip = voFruitWelcome[theFruit];
			tomatoServed = true;
		}
		else if (theFruit == (int)MBoard.MyFruitTypes.Cantaloupe && !cantaloupeServed)
		{
			currAudioClip = voFruitWelcome[theFruit];
			cantaloupeServed = true;
		}
		else if (theFruit == (int)MBoard.MyFruitTypes.Pineapple && !pineappleServed)
		{
			currAudioClip = voFruitWelcome[theFruit];
			pineappleServed = true;
		}
		else if (theFruit == (int)MBoard.MyFruitTypes.Strawberry && !strawberryServed)
		{
			currAudioClip = voFruitWelcome[theFruit];
			strawberryServed = true;
		}
		else if (theFruit == (int)MBoard.MyFruitTypes.Figglecorn && !figglecornServed)
		{
			currAudioClip = voFruitWelcome[theFruit];
			figglecornServed = true;
		}
		else if (theFruit == (int)MBoard.MyFruitTypes.Holiday && !holidayServed)
		{
			currAudioClip = voFruitWelcome[theFruit];
			holidayServed = true;
		}
		else if (theFruit == (int)MBoard.MyFruitTypes.Special && !specialServed)
		{
			currAudioClip = voFruitWelcome[theFruit];
			specialServed = true;
		}
		else
		{
			// A fruit already welcomed gets no second welcome.
			return;
		}
		// The served flag is already set, so if Mistletoe audio is busy the welcome is lost rather
		// than retried.
		if (Mistletoe.s_Instance.SystemAudioComplete)
		{
			PlayOrangeAudioFruitServed(fruitServed);
		}
	}

	public void BlenderEnter(string theFruit, bool isBank)
	{
		// A bank shot always shows message 3, and with voice-over on it interrupts any playing
		// clip.
		if (isBank)
		{
			StartCoroutine(mgr_Game.s_Instance.ShowMessage(3));
			if (mgr_Game.s_Instance.isVOActive)
			{
				currAudioClip = voBankShot;
				if (Mistletoe.s_Instance.SystemAudioComplete)
				{
					PlayOrangeAudio();
				}
			}
		}
		else if (mgr_Game.s_Instance.isVOActive && !audio.isPlaying && UnityEngine.Random.Range(1, rndBlenderEnter) == 1)
		{
			int index = UnityEngine.Random.Range(0, voBlenderEnter.Length);
			currAudioClip = voBlenderEnter[index];
			if (Mistletoe.s_Instance.SystemAudioComplete)
			{
				PlayOrangeAudio();
			}
		}
	}

	/// <summary>
	/// Works like BlenderEnter, except that neither branch waits on Mistletoe's
	/// SystemAudioComplete.
	/// </summary>
	public void StockingEnter(string theFruit, bool isBank)
	{
		if (isBank)
		{
			StartCoroutine(mgr_Game.s_Instance.ShowMessage(3));
			if (mgr_Game.s_Instance.isVOActive)
			{
				currAudioClip = voBankShot;
				PlayOrangeAudio();
			}
		}
		else if (mgr_Game.s_Instance.isVOActive && !audio.isPlaying && UnityEngine.Random.Range(1, rndBlenderEnter) == 1)
		{
			int index = UnityEngine.Random.Range(0, voStockingEnter.Length);
			currAudioClip = voStockingEnter[index];
			PlayOrangeAudio();
		}
	}

	public void BoardEnter()
	{
		if (mgr_Game.s_Instance.isVOActive && !audio.isPlaying)
		{
			currAudioClip = voBoardEnter;
			// The board completes after the clip's length even if Mistletoe blocks playback.
			// Without voice-over, it completes after one second times the time scale.
			StartCoroutine(BoardComplete(currAudioClip.length * Time.timeScale));
			if (Mistletoe.s_Instance.SystemAudioComplete)
			{
				PlayOrangeAudio();
			}
		}
		else
		{
			StartCoroutine(BoardComplete(1f * Time.timeScale));
		}
	}

	public IEnumerator BoardComplete(float theDelay)
	{
		yield return new WaitForSeconds(theDelay);
		StartCoroutine(mgr_Game.s_Instance.ShowMessage(2));
		cuttingBoard.SendMessage("KillFruit");
	}

	public void CabinetOpened()
	{
		if (mgr_Game.s_Instance.isVOActive && !audio.isPlaying)
		{
			// currLevel counts from 1, so level 1 uses voBuddyTalk[0] and the array needs at least
			// currLevel entries.
			currAudioClip = voBuddyTalk[mgr_Game.s_Instance.currLevel - 1];
			StartCoroutine(CabinetComplete(currAudioClip.length * Time.timeScale));
			if (Mistletoe.s_Instance.SystemAudioComplete)
			{
				PlayOrangeAudio();
			}
		}
		else
		{
			StartCoroutine(CabinetComplete(2f * Time.timeScale));
		}
	}

	public IEnumerator CabinetComplete(float theDelay)
	{
		yield return new WaitForSeconds(theDelay);
		// The buddy starts after the intro line's length, or after two seconds without voice-over.
		Kitchen.s_Instance.BuddyStart();
	}

	public void BuddyHit()
	{
		if (mgr_Game.s_Instance.isVOActive && !audio.isPlaying)
		{
			currAudioClip = voBuddyHit;
			if (Mistletoe.s_Instance.SystemAudioComplete)
			{
				PlayOrangeAudio();
			}
		}
	}

	public void VentEnter()
	{
		if (mgr_Game.s_Instance.isVOActive && !audio.isPlaying)
		{
			currAudioClip = voMegaBonus;
			if (Mistletoe.s_Instance.SystemAudioComplete)
			{
				PlayOrangeAudio();
			}
		}
	}

	public void BalloonEnter()
	{
		// Random.Range(0, 2) returns 0 or 1, so this line plays about half the time.
		if (mgr_Game.s_Instance.isVOActive && !audio.isPlaying && UnityEngine.Random.Range(0, 2) == 1)
		{
			currAudioClip = voBalloonEnter;
			if (Mistletoe.s_Instance.SystemAudioComplete)
			{
				PlayOrangeAudio();
			}
		}
	}

	public void BalloonScore()
	{
		if (mgr_Game.s_Instance.isVOActive && !audio.isPlaying)
		{
			currAudioClip = voBalloonBonus;
			if (Mistletoe.s_Instance.SystemAudioComplete)
			{
				PlayOrangeAudio();
			}
		}
		// Message 7 waits the full clip length even when the clip was skipped.
		StartCoroutine(BalloonBonusMsg(voBalloonBonus.length * Time.timeScale));
	}

	public void HolidayScore()
	{
		if (mgr_Game.s_Instance.isVOActive && !audio.isPlaying)
		{
			currAudioClip = voHolidayBonus;
			if (Mistletoe.s_Instance.SystemAudioComplete)
			{
				PlayOrangeAudio();
			}
		}
		StartCoroutine(HolidayBonusMsg(voHolidayBonus.length * Time.timeScale));
	}

	/// <summary>
	/// When playAudio is false, nothing is spoken and message 8 is shown at once.
	/// </summary>
	public void HolidayScore(bool playAudio)
	{
		if (playAudio)
		{
			if (mgr_Game.s_Instance.isVOActive && !audio.isPlaying)
			{
				currAudioClip = voHolidayBonus;
				if (Mistletoe.s_Instance.SystemAudioComplete)
				{
					PlayOrangeAudio();
				}
			}
			StartCoroutine(HolidayBonusMsg(voHolidayBonus.length * Time.timeScale));
		}
		else
		{
			StartCoroutine(HolidayBonusMsg(0f));
		}
	}

	public void MicroOpen()
	{
		if (mgr_Game.s_Instance.isVOActive && !audio.isPlaying)
		{
			currAudioClip = voMicroOpen;
			PlayOrangeAudio();
		}
	}

	public void LevelUp()
	{
		if (mgr_Game.s_Instance.isVOActive && !audio.isPlaying)
		{
			currAudioClip = voLevelUp;
			PlayOrangeAudio();
		}
		StartCoroutine(LvlUpMsg(voLevelUp.length * Time.timeScale));
	}

	public IEnumerator LvlUpMsg(float theDelay)
	{
		yield return new WaitForSeconds(theDelay);
		StartCoroutine(mgr_Game.s_Instance.ShowMessage(0));
	}

	public IEnumerator BalloonBonusMsg(float theDelay)
	{
		yield return new WaitForSeconds(theDelay);
		StartCoroutine(mgr_Game.s_Instance.ShowMessage(7));
	}

	public IEnumerator HolidayBonusMsg(float theDelay)
	{
		yield return new WaitForSeconds(theDelay);
		StartCoroutine(mgr_Game.s_Instance.ShowMessage(8));
	}

	public void GameOver()
	{
		if (mgr_Game.s_Instance.isVOActive)
		{
			// Levels below 2 use entry 0, levels 2 to 4 use entry 1, and level 5 and up use entry
			// 2; for example, level 3 picks voGameOver[1].
			if (mgr_Game.s_Instance.currLevel < 2)
			{
				currAudioClip = voGameOver[0];
			}
			else if (mgr_Game.s_Instance.currLevel >= 2 && mgr_Game.s_Instance.currLevel < 5)
			{
				currAudioClip = voGameOver[1];
			}
			else if (mgr_Game.s_Instance.currLevel >= 5)
			{
				currAudioClip = voGameOver[2];
			}
			PlayOrangeAudio();
		}
	}

	public void NewHS()
	{
		if (mgr_Game.s_Instance.isVOActive)
		{
			currAudioClip = voNewHS;
			PlayOrangeAudio();
		}
	}

	/// <summary>
	/// Handler for Mistletoe.PlayMistletoeConvoAudio. It interrupts any clip and ignores
	/// isVOActive.
	/// </summary>
	private void PlayMistletoeAudio(int convoIndex, bool dispatchEvent)
	{
		mgr_Audio.s_Instance.LowerAudioLevels();
		audio.Stop();
		audio.clip = voMistletoeInteraction[convoIndex];
		audio.Play();
		mySprite.PlayAnim(1);
		mouthMove = true;
		StartCoroutine(DispatchMistletoeCompleteEvent(audio.clip.length * Time.timeScale, dispatchEvent));
	}

	private IEnumerator DispatchMistletoeCompleteEvent(float theDelay, bool dispatchEvent)
	{
		yield return new WaitForSeconds(theDelay);
		// The delegate is null when nothing subscribes.
		if (MistletoeAudioComplete != null)
		{
			MistletoeAudioComplete(dispatchEvent);
		}
	}

	/// <summary>
	/// Callers must set currAudioClip first. Update undoes the lowered levels and the talking
	/// animation when playback ends.
	/// </summary>
	public void PlayOrangeAudio()
	{
		mgr_Audio.s_Instance.LowerAudioLevels();
		audio.Stop();
		audio.clip = currAudioClip;
		audio.Play();
		mySprite.PlayAnim(1);
		mouthMove = true;
	}

	public void PlayOrangeAudioFruitServed(GameObject fruitServed)
	{
		mgr_Audio.s_Instance.LowerAudioLevels();
		audio.Stop();
		audio.clip = currAudioClip;
		audio.Play();
		mySprite.PlayAnim(1);
		mouthMove = true;
		// Arms the answer that Update gives this fruit after the welcome finishes.
		fruitResponse = true;
		fruitToRespond = fruitServed.GetComponent<Fruit>();
	}

	/// <summary>
	/// Same as PlayOrangeAudio; it does not set fruitResponse, so no fruit is asked to answer.
	/// </summary>
	public void PlayOrangeAudioFruitServedNoResponse()
	{
		mgr_Audio.s_Instance.LowerAudioLevels();
		audio.Stop();
		audio.clip = currAudioClip;
		audio.Play();
		mySprite.PlayAnim(1);
		mouthMove = true;
	}
}
