using UnityEngine;
using System.Collections;

/// <summary>
/// Counts down a game timer, punches the HUD in the final seconds and hands off to the game manager
/// when time runs out.
/// </summary>
public class Timer : MonoBehaviour {
	
	public SpriteText 	gameTimeHUD;						// The text Sprite that will be updated on a time basis.
	
	public Material		timerMat;							// The Material of the Game Timer.
	
	
	// Private.	
	private Color		littleTimeLeft 		= new Color(0.2f, 0, 0, 1);		// The color of the Game Timer when it's hurry up time.
	
	private int 		tSecs;								// The updated total seconds.
	private int 		oldTSecs;							// The previous updated total seconds.
	private int 		tMins;								// The updated total minutes.
	private int 		oldTMins;							// The previous updated total minutes.
	
	private bool 		timerActive;						// Flag that determines when the Timer should decrement time.
	private float 		timeLeft;							// The time left of the Game Timer.
	private float 		bonusTime;							// The amount of bonus time to be awarded to the player.
	private string 		formattedText = string.Empty;		// The new formatted time.
	private bool		finalTime;							// Flag for the magnification punch of the final seconds.
	private bool		timerExpired;						// Flag for the timer expiration.
	
	// The SFX sounds.
	private AudioClip sfx_CountdownTick;					// The count down tick(tock) sound.
	private AudioClip sfx_TimerAlarm;						// The timer alarm, used when time runs out.
	
	
	
	
	private bool		gameOver;
	
	private void Awake () {
		
		Init();
	}
	
	void Update () {
		if(timerActive){
			CountDown();
			// The timerActive check repeats the outer one on purpose: CountDown may have just
			// called TimerComplete, which clears it, so no tick plays once time has expired.
			if(timeLeft <= 11 && timerActive == true && finalTime == false){
				if(mgr_Game.s_Instance.isSFXActive){
					audio.clip = sfx_CountdownTick;
					audio.Play();
				}
				timerMat.color = littleTimeLeft;
				iTween.Stop(gameObject);
				FinalTime();
				// Set after FinalTime so the punch loop starts only once; IncrementComplete clears
				// it so new bonus time can reach hurry-up again.
				finalTime = true;
			}
		}
		if(timerExpired && !gameOver){
			// Game over waits until every fruit is checked back in, so fruit still in flight can
			// still pop balloons.
			if(mgr_Game.s_Instance.checkedOutFruits < 1){
				gameOver = true;
				StartCoroutine(GameComplete(1 * Time.timeScale));
			}
		}
	}
	
	private IEnumerator GameComplete (float theDelay) {
		yield return new WaitForSeconds(theDelay);
		// Checked again after the delay because BonusTime may have revived the timer meanwhile.
		if(timerExpired){
			timerMat.color = new Color(0.5f, 0.5f, 0.5f, 1);
			mgr_Game.s_Instance.GameOver();
		}
	}
	
	public void Init () {
		timerMat.color = new Color(0.5f, 0.5f, 0.5f, 1);
		finalTime = false;
		timerExpired = false;
		sfx_CountdownTick	= Resources.Load("sfx_CountdownTick") as AudioClip;
		sfx_TimerAlarm		= Resources.Load("sfx_TimerAlarm") as AudioClip;
	}
	
	public void StartTimer (float theTime) {
		timeLeft = theTime;
		timerActive = true;
	}
	
	public void SetText (string theText) {
		gameTimeHUD.Text = theText;
	}
	
	/// <summary>
	/// True pauses the countdown and false resumes it.
	/// </summary>
	public void PauseTimer (bool theState) {
		if(theState){
			timerActive = false;	
		}else{
			timerActive = true;	
		}
	}
	
	public void StopTimer(){
		timerActive = false;
		audio.Stop();
		audio.clip = null;
		iTween.Stop(gameObject);
		timeLeft = 0;
		bonusTime = 0;
	}
	
	public void TimerComplete(){
		timerActive = false;
		gameTimeHUD.Text = ":00";
		iTween.Stop(gameObject);
		iTween.Stop(gameTimeHUD.gameObject);
		gameTimeHUD.transform.localScale = new Vector3(1,1,1);
		timeLeft = 0;
		mgr_Game.s_Instance.TimerExpired();
		timerExpired = true;
	}
	
	/// <summary>
	/// Pauses the countdown, tweens the HUD from timeLeft to timeLeft plus bonus over half a
	/// second, and only adds the bonus to timeLeft in IncrementComplete. For example, 5 seconds
	/// left plus a 10 second bonus shows a count up to 0:15, then resumes from 15.
	/// </summary>
	public void BonusTime(float theTime){
		// Bonus time after expiry reopens play and clears gameOver so the Update check can end the
		// game again later.
		if(timerExpired){
			mgr_Game.s_Instance.ExtendedPlay();
			gameOver = false;
			timerExpired = false;
		}
		PauseTimer(true);
		timerMat.color = new Color(0.5f, 0.5f, 0.5f, 1);
		audio.Stop();
		audio.clip = null;
		iTween.Stop(gameObject);
		iTween.Stop(gameTimeHUD.gameObject);
		gameTimeHUD.transform.localScale = new Vector3(1,1,1);
		bonusTime = theTime;
		float endVal = timeLeft + bonusTime;
		iTween.ValueTo(gameObject, iTween.Hash( "from", timeLeft, 
												"to", endVal, 
												"time", 0.5f * Time.timeScale, 
												"onupdate", "IncrementBonus",
												"oncomplete", "IncrementComplete"));
	}
	
	private void IncrementBonus (float theValue) {
		gameTimeHUD.Text = FormatTime(theValue);
	}
	
	/// <summary>
	/// Resuming here, not in BonusTime, keeps timeLeft from ticking while the HUD is still counting
	/// up.
	/// </summary>
	private void IncrementComplete () {
		iTween.Stop(gameObject);
		iTween.PunchScale(gameTimeHUD.gameObject, new Vector3(2, 2, 0), 1 * Time.timeScale );
		timeLeft = timeLeft + bonusTime;
		finalTime = false;
		PauseTimer(false);
	}
	
	/// <summary>
	/// Each punch calls FinalTime again on completion, so it loops until iTween.Stop is called on
	/// the HUD.
	/// </summary>
	private void FinalTime () {
		iTween.PunchScale(gameTimeHUD.gameObject, iTween.Hash(	"amount", new Vector3(2, 2, 0),
																"time", 1 * Time.timeScale,
																"oncomplete", "FinalTime",
																"oncompletetarget", gameObject));
	}
	
	// This function is responsible for updating the timer and formatting it as a string.
	private void CountDown () {
		if (Time.timeScale > 0)
		{
			// Dividing by timeScale makes the countdown follow real time whatever the game speed,
			// and the guard skips a divide by zero when paused. At timeScale 0.5 and a 0.02 second
			// frame, 0.04 is taken off.
			timeLeft -= Time.deltaTime * (1.0f / Time.timeScale);
		}

		// Determine seconds remaining.
		timeLeft = Mathf.Max(0,timeLeft);
		
		// Format the time to a string.
		gameTimeHUD.Text = FormatTime(timeLeft);
		
		// The timer ends at one second left, not at zero.
		if(timeLeft <= 1){
			if(mgr_Game.s_Instance.isSFXActive){
				audio.Stop();
				audio.clip = null;
				audio.PlayOneShot(this.sfx_TimerAlarm);
			}
			TimerComplete();
		}
	}

	// This function is responsible for extracting the two-digit representations for minutes and seconds.
	private string FormatTime (float theTime) {
		tMins = Mathf.FloorToInt(theTime / 60f);
       	tSecs = Mathf.FloorToInt(theTime - (tMins * 60));
		
		// oldTSecs and oldTMins are never assigned, so this test passes whenever the time is not
		// 0:00; at 0:00 the last formatted text is returned.
		if(tSecs != oldTSecs || tMins != oldTMins){
			formattedText = string.Empty;
			if(tMins != 0){
				formattedText = tMins.ToString();	
			}
			formattedText += ":";
			formattedText += (tSecs < 10) ? "0" + tSecs.ToString() : tSecs.ToString();
		}
		
		return formattedText;
	}
}
