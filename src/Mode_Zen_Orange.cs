/*
 * Voices the orange character in Zen mode. Gameplay events call public methods that choose a clip,
 * mostly only when voice-over is on and nothing is already playing, and pass it to a
 * PlayOrangeAudio method. That method lowers other audio, starts the clip, switches the sprite to
 * talking and sets mouthMove. Update polls mouthMove against the AudioSource to notice the clip's
 * end, return to idle, raise the audio and, if armed, prompt a served fruit to answer. Most events
 * hold playback while Mode_Zen_Mistletoe's system audio is unfinished, and several schedule
 * follow-up coroutines timed by clip length.
 */
using UnityEngine;
using System.Collections;

public class Mode_Zen_Orange : MonoBehaviour
{
   /// <summary>
   /// Signature for listeners told that a mistletoe conversation clip has run its length; the bool
   /// is the dispatchEvent flag passed into PlayMistletoeAudio.
   /// </summary>
   public delegate void OrangeAudioComplete(bool dispatchCompleteEvent);
   /// <summary>
   /// Static so listeners can subscribe without a reference to the instance; it is null-checked
   /// before being raised.
   /// </summary>
   public static OrangeAudioComplete MistletoeAudioComplete;
    
   public int myState = 0;		//0 = Inactive, 1 = Eyes, 2 = Talking
   
   /// <summary>
   /// Set in Awake; the last instance to wake is the one other scripts reach, such as
   /// Mode_Zen_Results and Mode_Zen_ServingBoard.
   /// </summary>
   public static Mode_Zen_Orange s_Instance;
   public PackedSprite mySprite;
   public GameObject cuttingBoard;
   /// <summary>
   /// True from the moment a clip starts until Update sees the AudioSource stop; it is what ties
   /// the end of speech back to idle and raised audio.
   /// </summary>
   private bool mouthMove = false;
   
   public AudioClip[] voRSG;
   public AudioClip[] voFruitWelcome;
   public AudioClip[] voBlenderEnter;
   public AudioClip[] voStockingEnter;
   public AudioClip[] voBuddyTalk;
   public AudioClip[] voGameOver;
   public AudioClip[] voMistletoeInteraction;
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
   /// Chance denominators: UnityEngine.Random.Range(1, n) with int arguments excludes n, so a value
   /// of 4 gives 1 in 3 odds of a line, and Range(1, 1) returns 1, so the default of 1 always
   /// passes. Only rndBlenderEnter is read in this class.
   /// </summary>
   public int rndFruitServed = 1;
   public int rndFlickDelay = 1;
   public int rndBlenderEnter = 1;
   public int rndBlenderDone = 1;
   public int rndGenericKill = 1;
   
   /// <summary>
   /// One welcome line per fruit type per instance: each flag is set the first time that type's
   /// welcome is chosen and is never cleared in this class.
   /// </summary>
   private bool appleServed = false;
   private bool bananaServed = false;
   private bool tomatoServed = false;
   private bool cantaloupeServed = false;
   private bool pineappleServed = false;
   private bool strawberryServed = false;
   private bool holidayServed = false;
   private bool figglecornServed = false;
   private bool specialServed = false;
   private bool squashServed = false;
   
   /// <summary>
   /// Fruit recorded by PlayOrangeAudioFruitServed; Update calls its welcome response once the
   /// orange finishes speaking, if fruitResponse is still set.
   /// </summary>
   private Mode_Zen_Fruit fruitToRespond = null;
   private bool fruitResponse = false;
   
   void OnEnable()
   {
       // Subscribing only while enabled, and removing in OnDisable, keeps a disabled orange from
       // reacting to the static mistletoe and squash events.
       Mode_Zen_Mistletoe.PlayMistletoeConvoAudio += PlayMistletoeAudio;
       Mode_Zen_CuttingBoard.SquashServed += SquashServed;
   }
   
   void OnDisable()
   {
       Mode_Zen_Mistletoe.PlayMistletoeConvoAudio -= PlayMistletoeAudio;
       Mode_Zen_CuttingBoard.SquashServed -= SquashServed;
   }
   
   public void Awake()
   {
      s_Instance = this;
   }
   
   public void Update()
   {
      // The clip that set mouthMove has ended, so the talk state is unwound here exactly once per
      // clip.
      if(mouthMove == true && audio.isPlaying == false)
      {
         currAudioClip = null;
         mouthMove = false;
         mySprite.PlayAnim(0);		//ani_Idle
         // Pairs with the LowerAudioLevels call made in each play method.
         mgr_Audio_Zen.s_Instance.RaiseAudioLevels();
           
         if(fruitResponse == true)
         {
             fruitResponse = false;
             
             // The fruit responds only if it is still in state 1 and no mistletoe system audio is
             // running; otherwise the response is dropped, since fruitResponse has already been
             // cleared.
             if(fruitToRespond != null && fruitToRespond.myState == 1 && Mode_Zen_Mistletoe.s_Instance.SystemAudioComplete == true)
             {
                 fruitToRespond.PlayFruitWelcomeResponse();
             }
         }
      }
   }

   public void Init()
   {
      myState = 1;		//Start with eyes animating
   }
   
   public void RSG(int theStage)
   {
      if(mgr_Zen.s_Instance.isVOActive == true)
      {
          // theStage indexes voRSG directly, so it must be within the array; this line plays even
          // if another clip is running, since PlayOrangeAudio stops the current one first.
          currAudioClip = voRSG[theStage];
          PlayOrangeAudio();
      }
   }
   
   void SquashServed()
   {
       // Fires once per instance, since squashServed stays true afterwards. Uses slot 9 of
       // voFruitWelcome and the no-response play path, so no fruit is asked to answer.
       if(mgr_Zen.s_Instance.isVOActive == true && audio.isPlaying == false && squashServed == false)
       {
           currAudioClip = voFruitWelcome[9];
           PlayOrangeAudioFruitServedNoResponse();
           
           squashServed = true;
       }
   }
  
   public void FruitServed(int theFruit, GameObject fruitServed)
   {
       // All three conditions must hold; a fruit served while the orange is still talking gets no
       // welcome and its flag stays unset, so that type can still be welcomed on a later serve.
       if(mgr_Zen.s_Instance.isVOActive == true && audio.isPlaying == false && mgr_Zen.s_Instance.doesActiveFruitNeedToPlayIntroVO == true)
       {
           //Check boolean flag for the fruit being served
           //Allows dialogue to not repeat constantly and falls back on random fruit response
           if (theFruit == (int)MBoard.MyFruitTypes.Apple && appleServed == false)
           {
               // theFruit is the MBoard.MyFruitTypes value and doubles as the index into
               // voFruitWelcome, so the array order must follow that enum.
               currAudioClip = voFruitWelcome[theFruit];
               appleServed = true;
           }
           else if (theFruit == (int)MBoard.MyFruitTypes.Banana && bananaServed == false)
           {
               currAudioClip = voFruitWelcome[theFruit];
               bananaServed = true;
           }
           else if (theFruit == (int)MBoard.MyFruitTypes.Tomato && tomatoServed == false)
           {
               currAudioClip = voFruitWelcome[theFruit];
               tomatoServed = true;
           }
           else if (theFruit == (int)MBoard.MyFruitTypes.Cantaloupe && cantaloupeServed == false)
           {
               currAudioClip = voFruitWelcome[theFruit];
               cantaloupeServed = true;
           }
           else if (theFruit == (int)MBoard.MyFruitTypes.Pineapple && pineappleServed == false)
           {
               currAudioClip = voFruitWelcome[theFruit];
               pineappleServed = true;
           }
           else if (theFruit == (int)MBoard.MyFruitTypes.Strawberry && strawberryServed == false)
           {
               currAudioClip = voFruitWelcome[theFruit];
               strawberryServed = true;
           }
           else if (theFruit == (int)MBoard.MyFruitTypes.Figglecorn && figglecornServed == false)
           {
               currAudioClip = voFruitWelcome[theFruit];
               figglecornServed = true;
           }
           else if (theFruit == (int)MBoard.MyFruitTypes.Holiday && holidayServed == false)
           {
               currAudioClip = voFruitWelcome[theFruit];
               holidayServed = true;
           }
           else if (theFruit == (int)MBoard.MyFruitTypes.Special && specialServed == false)
           {
               currAudioClip = voFruitWelcome[theFruit];
               specialServed = true;
           }
           else
           {
               // A fruit already welcomed gets no second welcome.
               return;
           }
           
           // The served flag is already set by this point, so a welcome held back here while
           // mistletoe system audio runs is not offered again for this fruit type.
           if(Mode_Zen_Mistletoe.s_Instance.SystemAudioComplete == true)
           {
               PlayOrangeAudioFruitServed(fruitServed);
           }
       }
   }
   
   public void BlenderEnter(string theFruit, bool isBank)
   {
      if(isBank == true)
      {
         // The bank message is shown whether or not any voice line plays.
         StartCoroutine(mgr_Zen.s_Instance.ShowMessage(3));		//start bank message
         
         //Play Bank Shot dialogue here
         if(mgr_Zen.s_Instance.isVOActive == true)
         {
             // A bank shot line ignores audio.isPlaying and so can cut off a line already playing.
             currAudioClip = voBankShot;
             
             if(Mode_Zen_Mistletoe.s_Instance.SystemAudioComplete == true)
             {
                 PlayOrangeAudio();
             }
         }
      }
      else
      {
          //Play blender fruit enter dialogue here
          if(mgr_Zen.s_Instance.isVOActive == true && audio.isPlaying == false && UnityEngine.Random.Range(1,rndBlenderEnter) == 1)
          {
              // Range(0, Length) with int arguments excludes Length, so any clip in voBlenderEnter
              // can be picked.
              int tRand = UnityEngine.Random.Range(0,voBlenderEnter.Length);     
              currAudioClip = voBlenderEnter[tRand];
              
              if(Mode_Zen_Mistletoe.s_Instance.SystemAudioComplete == true)
              {
                  PlayOrangeAudio();
              }
          }
      }
   }
   
   public void StockingEnter(string theFruit, bool isBank)
   {
      if(isBank == true)
      {
         StartCoroutine(mgr_Zen.s_Instance.ShowMessage(3));		//start bank message
         
         //Play Bank Shot dialogue here
         if(mgr_Zen.s_Instance.isVOActive == true)
         {
             // Unlike the blender path, this bank shot line plays without checking the mistletoe
             // system audio flag.
             currAudioClip = voBankShot;
             PlayOrangeAudio();
         }
      }
      else
      {
          //Play stocking fruit enter dialogue here
          if(mgr_Zen.s_Instance.isVOActive == true && audio.isPlaying == false && UnityEngine.Random.Range(1,rndBlenderEnter) == 1)
          {
              int tRand = UnityEngine.Random.Range(0,voStockingEnter.Length);
              currAudioClip = voStockingEnter[tRand];
              PlayOrangeAudio();
          }
      }
   }

   public void BoardEnter()
   {
      if(mgr_Zen.s_Instance.isVOActive == true && audio.isPlaying == false)
      {
          currAudioClip = voBoardEnter;
          // The board follow-up runs on a timer rather than on the clip's end. Multiplying by
          // Time.timeScale offsets WaitForSeconds' scaled time: at timeScale 0.5 a 3 s clip gives
          // a 1.5 s wait, which takes 3 real seconds, matching the unscaled audio.
          StartCoroutine(BoardComplete(currAudioClip.length * Time.timeScale));
          
          if(Mode_Zen_Mistletoe.s_Instance.SystemAudioComplete == true)
          {
              PlayOrangeAudio();
          }
      }
      else
      {
         // Without a voice line (voice off or the orange still talking) the cut message and
         // KillFruit still follow, after one real second.
         StartCoroutine(BoardComplete(1.0f * Time.timeScale));
      }
   }
   
   public IEnumerator BoardComplete(float theDelay)
   {
      yield return new WaitForSeconds(theDelay);
      StartCoroutine(mgr_Zen.s_Instance.ShowMessage(2));		//start cut message
      // SendMessage calls KillFruit on any component of the cutting board object that defines it.
      cuttingBoard.SendMessage("KillFruit");
   }
   
   public void CabinetOpened()
   {
      //Play Buddy Talk dialogue here
      if(mgr_Zen.s_Instance.isVOActive == true && audio.isPlaying == false)
      {
          // currentBuddy indexes voBuddyTalk, so there must be one clip per buddy.
          currAudioClip = voBuddyTalk[Mode_Zen_Kitchen.s_Instance.currentBuddy];
          StartCoroutine(CabinetComplete(currAudioClip.length * Time.timeScale));
          
          if(Mode_Zen_Mistletoe.s_Instance.SystemAudioComplete == true)
          {
              PlayOrangeAudio();
          }
      }
      else
      {
          // BuddyStart still runs, two real seconds later, when no line is played.
          StartCoroutine(CabinetComplete(2.0f * Time.timeScale));
      }
   }
   
   public IEnumerator CabinetComplete(float theDelay)
   {
      yield return new WaitForSeconds(theDelay);
      Mode_Zen_Kitchen.s_Instance.BuddyStart();
   }
   
   public void BuddyHit()
   {
      if(mgr_Zen.s_Instance.isVOActive == true && audio.isPlaying == false)
      {
          //Play Buddy Hit dialogue here
          currAudioClip = voBuddyHit;
          
          if(Mode_Zen_Mistletoe.s_Instance.SystemAudioComplete == true)
          {
              PlayOrangeAudio();
          }
      }
   }
   
   public void VentEnter()
   {
       if(mgr_Zen.s_Instance.isVOActive == true && audio.isPlaying == false)
       {
           currAudioClip = voMegaBonus;
           
           if(Mode_Zen_Mistletoe.s_Instance.SystemAudioComplete == true)
           {
               PlayOrangeAudio();
           }
       }
   }
   
   public void BalloonEnter()
   {
       // Range(0, 2) returns 0 or 1, so the balloon line plays on about half of the eligible
       // calls.
       if(mgr_Zen.s_Instance.isVOActive == true && audio.isPlaying == false && UnityEngine.Random.Range(0,2) == 1)
       {
           currAudioClip = voBalloonEnter;
           
           if(Mode_Zen_Mistletoe.s_Instance.SystemAudioComplete == true)
           {
               PlayOrangeAudio();
           }
       }
   }
   
   public void BalloonScore()
   {
      if(mgr_Zen.s_Instance.isVOActive == true && audio.isPlaying == false)
      {
          currAudioClip = voBalloonBonus;
          
          if(Mode_Zen_Mistletoe.s_Instance.SystemAudioComplete == true)
          {
              PlayOrangeAudio();
          }
      }
      
      // The message is timed from voBalloonBonus's length even when that clip was not played, so
      // the delay is the same either way.
      StartCoroutine(BalloonBonusMsg(voBalloonBonus.length * Time.timeScale));
   }
   
   public void HolidayScore()
   {
      if(mgr_Zen.s_Instance.isVOActive == true && audio.isPlaying == false)
      {
          currAudioClip = voHolidayBonus;
          
          if(Mode_Zen_Mistletoe.s_Instance.SystemAudioComplete == true)
          {
              PlayOrangeAudio();
          }
      }
      
      // As with the balloon bonus, the delay uses the clip's length whether or not it played.
      StartCoroutine(HolidayBonusMsg(voHolidayBonus.length * Time.timeScale));
   }
   
   /// <summary>
   /// Overloaded HolidayScore, optionally skips the audio and shows the bonus message at once.
   /// </summary>
   public void HolidayScore(bool playAudio)
   {
      if(playAudio == true)
      {
          if(mgr_Zen.s_Instance.isVOActive == true && audio.isPlaying == false)
          {
              currAudioClip = voHolidayBonus;
              
              if(Mode_Zen_Mistletoe.s_Instance.SystemAudioComplete == true)
              {
                  PlayOrangeAudio();
              }
          }
          StartCoroutine(HolidayBonusMsg(voHolidayBonus.length * Time.timeScale));
      }
      else
      {
          // Skipping audio also skips the wait: the message coroutine starts with a zero delay.
          StartCoroutine(HolidayBonusMsg(0.0f));
      }
   }
   
   public void MicroOpen()
   {
       if(mgr_Zen.s_Instance.isVOActive == true && audio.isPlaying == false)
       {
           currAudioClip = voMicroOpen;
           PlayOrangeAudio();
       }
   }
   
   public void LevelUp()
   {
       if(mgr_Zen.s_Instance.isVOActive == true && audio.isPlaying == false)
       {
           currAudioClip = voLevelUp;
           PlayOrangeAudio();
       }
       
       StartCoroutine(LvlUpMsg(voLevelUp.length * Time.timeScale));
   }
   
   public IEnumerator LvlUpMsg(float theDelay)
   {
       yield return new WaitForSeconds(theDelay);
       StartCoroutine(mgr_Zen.s_Instance.ShowMessage((int)mgr_Zen.MyMessages.LevelComplete));
   }
   
   public IEnumerator BalloonBonusMsg(float theDelay)
   {
       yield return new WaitForSeconds(theDelay);
       StartCoroutine(mgr_Zen.s_Instance.ShowMessage((int)mgr_Zen.MyMessages.BalloonBonus));
   }
   
   public IEnumerator HolidayBonusMsg(float theDelay)
   {
       yield return new WaitForSeconds(theDelay);
       StartCoroutine(mgr_Zen.s_Instance.ShowMessage((int)mgr_Zen.MyMessages.HolidayBonus));
   }
   
   public void GameOver()
   {
       if(mgr_Zen.s_Instance.isVOActive == true)
       {
           // The three comparisons cover every config value: below Novice gets clip 0, from Novice
           // up to below Giveaway clip 1, Giveaway and above clip 2.
           if(mgr_Zen.s_Instance.currentConfig < mgr_Zen.Configs.Novice)
           {
               currAudioClip = voGameOver[0];
           }
           else if(mgr_Zen.s_Instance.currentConfig < mgr_Zen.Configs.Giveaway)
           {
               currAudioClip = voGameOver[1];
           }
           else if(mgr_Zen.s_Instance.currentConfig >= mgr_Zen.Configs.Giveaway)
           {
               currAudioClip = voGameOver[2];
           }
           
           // Like NewHS, this ignores audio.isPlaying and the mistletoe flag, so the end-of-game
           // line replaces whatever is playing whenever voice-over is on.
           PlayOrangeAudio();
       }
   }
   
   public void NewHS()
   {
       if(mgr_Zen.s_Instance.isVOActive == true)
       {
           currAudioClip = voNewHS;
           PlayOrangeAudio();
       }
   }
   
    //Mistletoe Audio
    void PlayMistletoeAudio(int convoIndex, bool dispatchEvent)
    {
        // Mistletoe lines do not check the voice-over setting and interrupt any current clip.
        mgr_Audio_Zen.s_Instance.LowerAudioLevels();
        
        audio.Stop();
        audio.clip = voMistletoeInteraction[convoIndex];
        audio.Play();
        mySprite.PlayAnim(1); //ani_Talk
        mouthMove = true;
        
        // Completion is reported on a timer of the clip's length rather than from Update, and the
        // dispatchEvent flag is handed back unchanged to MistletoeAudioComplete listeners.
        StartCoroutine(DispatchMistletoeCompleteEvent((audio.clip.length * Time.timeScale), dispatchEvent));
    }
    
    IEnumerator DispatchMistletoeCompleteEvent(float theDelay, bool dispatchEvent)
    {
        yield return new WaitForSeconds(theDelay);
        
        if(MistletoeAudioComplete != null)
        {
            MistletoeAudioComplete(dispatchEvent);
        }
    }
   
    //Orange Audio
    public void PlayOrangeAudio()
   {
      mgr_Audio_Zen.s_Instance.LowerAudioLevels();
      
      audio.Stop();
      // currAudioClip must be set before this is called; each caller assigns it just beforehand.
      audio.clip = currAudioClip;
      audio.Play();
      mySprite.PlayAnim(1); //ani_Talk
      mouthMove = true;
   }
   
   public void PlayOrangeAudioFruitServed(GameObject fruitServed)
   {
      mgr_Audio_Zen.s_Instance.LowerAudioLevels();
      
      audio.Stop();
      audio.clip = currAudioClip;
      audio.Play();
      mySprite.PlayAnim(1); //ani_Talk
      mouthMove = true;
      
      // Arms the response that Update triggers when this clip ends. GetComponent returns null if
      // the object has no Mode_Zen_Fruit, which Update checks for.
      fruitResponse = true;
      fruitToRespond = fruitServed.GetComponent<Mode_Zen_Fruit>();
   }
   
   public void PlayOrangeAudioFruitServedNoResponse()
   {
      // Behaves like PlayOrangeAudio and leaves fruitResponse and fruitToRespond untouched.
      mgr_Audio_Zen.s_Instance.LowerAudioLevels();
      
      audio.Stop();
      audio.clip = currAudioClip;
      audio.Play();
      mySprite.PlayAnim(1); //ani_Talk
      mouthMove = true;
   }
}
