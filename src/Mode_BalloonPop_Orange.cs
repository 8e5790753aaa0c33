/*
 * Drives the host character's voice lines and talking mouth animation. Each trigger method checks
 * the manager's voice-over flag, puts a clip in currAudioClip and calls a Play method. The Play
 * method ducks other audio, restarts the shared AudioSource and switches the sprite to its talking
 * animation. Update polls the AudioSource every frame; once playback stops, it restores the idle
 * animation, raises audio levels and, after a fruit welcome, asks that fruit to answer. The served
 * flags let each fruit type's welcome play at most once, since nothing here clears them.
 */
using UnityEngine;

public class Mode_BalloonPop_Orange : MonoBehaviour {
	
	//Controls buddy character (Or the member assigned as the buddy) for host/reporting duties.
	
	public int myState;
	public static Mode_BalloonPop_Orange s_Instance;
	
	public PackedSprite mySprite;
	public Mode_BalloonPop_Results results;
	
	private bool mouthMove;
	
	public AudioClip[] voRSG;

	public AudioClip[] voWaveCount;
	public AudioClip[] voFruitWelcome;
	public AudioClip[] voBalloonPop;
	public AudioClip[] voBalloonMiss;
	public AudioClip[] voBuddyTalk;
	public AudioClip[] voGameOver;

	
	public int rndBalloonPopped = 6;
	public int rndBalloonMissed = 6;
	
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
	
	AudioClip currAudioClip;
	
	private bool appleServed = false;
	private bool bananaServed = false;
	private bool tomatoServed = false;
	private bool cantaloupeServed = false;
	private bool pineappleServed = false;
	private bool strawberryServed = false;
	private bool holidayServed = false;
	private bool figglecornServed = false;
	private bool specialServed = false;
	
	private Mode_BalloonPop_Fruit fruitToRespond;
	private bool fruitResponse = false;
	
	//--------------------------------------------------
	//Setup
	//--------------------------------------------------
	
	public void Awake(){
		s_Instance = this;
	}
	
	/// <summary>
	/// Acts only on the first frame after playback ends while mouthMove is set, so each
	/// LowerAudioLevels from a Play method is paired with one RaiseAudioLevels here.
	/// </summary>
	public void Update(){
		if(mouthMove){
			if(!gameObject.audio.isPlaying){
				currAudioClip = null;
				mouthMove = false;
				mySprite.PlayAnim(0);
				mgr_Audio_BalloonPop.s_Instance.RaiseAudioLevels();
				
				if(fruitResponse)
				{
					fruitResponse = false;
					if(fruitToRespond != null)
					{
						fruitToRespond.PlayFruitWelcomeResponse();
					}
				}
			}
		}	
	}
	
	public void Init(){
		myState = 1;
	}
	
	//--------------------------------------------------
	//Controls
	//--------------------------------------------------
	
	public void RSG(int theStage){
		if(mgr_BalloonPop.s_Instance.isVOActive){
			currAudioClip = voRSG[theStage];
			PlayOrangeAudio();
		}
	}
	
	public void WaveCount(int theStage){
		if(mgr_BalloonPop.s_Instance.isVOActive){
			currAudioClip = voWaveCount[theStage];
			PlayOrangeAudio();
		}
	}
	
	/// <summary>
	/// Voice lines are indexed by the fruit's enum value, so voFruitWelcome needs an entry at every
	/// MBoard.MyFruitTypes value that can arrive. If audio is already playing, the call is dropped
	/// and the served flag stays false, so a later fruit of that type can still get its welcome. A
	/// type that is unmatched or already welcomed plays nothing.
	/// </summary>
	public void FruitServed(int theFruit, GameObject fruitServed){
		if(mgr_BalloonPop.s_Instance.isVOActive && !gameObject.audio.isPlaying){
			if(theFruit == (int)MBoard.MyFruitTypes.Apple && appleServed == false){
				currAudioClip = voFruitWelcome[theFruit];
				PlayOrangeAudioFruitServed(fruitServed);
				appleServed = true;	
			}else if(theFruit == (int)MBoard.MyFruitTypes.Banana && bananaServed == false){
				currAudioClip = voFruitWelcome[theFruit];
				PlayOrangeAudioFruitServed(fruitServed);
				bananaServed = true;	
			}else if(theFruit == (int)MBoard.MyFruitTypes.Tomato && tomatoServed == false){
				currAudioClip = voFruitWelcome[theFruit];
				PlayOrangeAudioFruitServed(fruitServed);
				tomatoServed = true;	
			}else if(theFruit == (int)MBoard.MyFruitTypes.Cantaloupe && cantaloupeServed == false){
				currAudioClip = voFruitWelcome[theFruit];
				PlayOrangeAudioFruitServed(fruitServed);
				cantaloupeServed = true;	
			}else if(theFruit == (int)MBoard.MyFruitTypes.Pineapple && pineappleServed == false){
				currAudioClip = voFruitWelcome[theFruit];
				PlayOrangeAudioFruitServed(fruitServed);
				pineappleServed = true;	
			}else if(theFruit == (int)MBoard.MyFruitTypes.Strawberry && strawberryServed == false){
				currAudioClip = voFruitWelcome[theFruit];
				PlayOrangeAudioFruitServed(fruitServed);
				strawberryServed = true;	
			}else if(theFruit == (int)MBoard.MyFruitTypes.Figglecorn && figglecornServed == false){
				currAudioClip = voFruitWelcome[theFruit];
				PlayOrangeAudioFruitServed(fruitServed);
				figglecornServed = true;	
			}else if(theFruit == (int)MBoard.MyFruitTypes.Holiday && holidayServed == false){
				currAudioClip = voFruitWelcome[theFruit];
				PlayOrangeAudioFruitServed(fruitServed);
				holidayServed = true;	
			}else if(theFruit == (int)MBoard.MyFruitTypes.Special && specialServed == false){
				currAudioClip = voFruitWelcome[theFruit];
				PlayOrangeAudioFruitServed(fruitServed);
				specialServed = true;	
			}
		}
	}
	
	/// <summary>
	/// Random.Range with int arguments excludes the upper bound, so randomPlay is 1 to 5. A line
	/// therefore plays on about one pop in five, and only when nothing else is playing.
	/// </summary>
	public void BalloonPoppped(){
		if(mgr_BalloonPop.s_Instance.isVOActive && !gameObject.audio.isPlaying){
			int randomPlay = UnityEngine.Random.Range(1,6);
			
			if(randomPlay == 3)
			{
				int rand = UnityEngine.Random.Range(0,voBalloonPop.Length);
				currAudioClip = voBalloonPop[rand];
				PlayOrangeAudio();
			}
		}
	}
	
	/// <summary>
	/// Picks a clip by the pop ratio from the results: below 0.5 uses clip 0, 0.5 up to but not
	/// including 0.8 uses clip 1, and 0.8 or more uses clip 2. For example, 0.65 plays clip 1. The
	/// results must already have computed the ratio.
	/// </summary>
	public void GameOver(){
		if(mgr_BalloonPop.s_Instance.isVOActive){
			if(results.BalloonPopPercentValue < 0.5f)
			{
				currAudioClip = voGameOver[0];
				PlayOrangeAudio();
			}
			else if(results.BalloonPopPercentValue >= 0.5f && results.BalloonPopPercentValue < 0.8f)
			{
				currAudioClip = voGameOver[1];
				PlayOrangeAudio();
			}
			else if(results.BalloonPopPercentValue >= 0.8f)
			{
				currAudioClip = voGameOver[2];
				PlayOrangeAudio();
			}
		}
	}
	
	public void NewHS(){
		if(mgr_BalloonPop.s_Instance.isVOActive){
			currAudioClip = voNewHS;	
			PlayOrangeAudio();
		}
	}
	
	#region Framework methods
	
	/// <summary>
	/// Stopping before swapping the clip cuts off an interrupted line instead of leaving it running
	/// on the same source.
	/// </summary>
	public void PlayOrangeAudio()
	{
		mgr_Audio_BalloonPop.s_Instance.LowerAudioLevels();
		gameObject.audio.Stop();
		gameObject.audio.clip = currAudioClip;
		gameObject.audio.Play();
		mySprite.PlayAnim(1);
		mouthMove = true;
	}
	
	/// <summary>
	/// Same as PlayOrangeAudio, but also records which fruit should answer once playback ends. If
	/// the object has no Mode_BalloonPop_Fruit, Update skips the response.
	/// </summary>
	public void PlayOrangeAudioFruitServed(GameObject fruitServed)
	{
		mgr_Audio_BalloonPop.s_Instance.LowerAudioLevels();
		gameObject.audio.Stop();
		gameObject.audio.clip = currAudioClip;
		gameObject.audio.Play();
		mySprite.PlayAnim(1);
		mouthMove = true;
		fruitResponse = true;
		fruitToRespond = fruitServed.GetComponent<Mode_BalloonPop_Fruit>();
	}
	
	#endregion
}
