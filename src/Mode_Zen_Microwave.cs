/*
 * Drives a microwave that charges through AddPower calls, opens once fully charged, catches one
 * fruit, cooks it and then calls NukeBoard on the shared mgr_Zen instance. Power rises by one per
 * call up to three, and OpenDoor only opens at three, resets the power and enables the catch
 * trigger. A catch then runs a chain of timed coroutines: CatchTimeout closes the door and calls
 * SetMicroTimer, MicroTimer calls CookFruit, and CookTime sends FadeIn to the blast and nukes the
 * board. ScoreNuke turns a nuke multiplier into points and shows them in a floating label.
 */
using UnityEngine;
using System.Collections;

public class Mode_Zen_Microwave : MonoBehaviour
{
	public int myState;
	/// <summary>
	/// Charge level from 0 to 3; AddPower stops at 3 and OpenDoor only acts at exactly 3, after
	/// which it goes back to 0.
	/// </summary>
	private int microPower;
	/// <summary>
	/// True while the door is open; it blocks AddPower and a second OpenDoor, and gates FruitCatch
	/// and CloseDoor.
	/// </summary>
	private bool isActive;
	public Animation myAnim;
	public GameObject myTrigger;
	public PackedSprite nukeButtonAnim;
	public GameObject blast;
	private GameObject myFruit;
	//Fruit Positions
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
	public float openLength;
	private float startOpenTime;
	private float currOpenTime;
	//Audio
	public AudioClip sfx_MicroButton_Inactive;
	public AudioClip sfx_MicroButton_Activated;
	public AudioClip sfx_MicroBeep;
	public AudioClip sfx_MicroCooking;
	public AudioClip sfx_Nuke;
	public AudioClip sfx_DoorOpen;
	public AudioClip sfx_DoorClose;
	//Scoreing
	public SpriteText fieldScore;
	public Transform fieldScoreTrans;
	public GameObject fieldScoreGO;
	public int[] myScoreBasedOnConfig;
		
	// Use this for initialization
	private void Start ()
	{
		Init();
	}
	
	// Update is called once per frame
	private void Update ()
	{
	}
	
	public void Init(){
		fieldScore.Text = string.Empty;
		
		myAnim.animation["idle"].speed = 4.0f;
		myAnim.animation["open"].speed = 2.0f;
		myAnim.animation["close"].speed = 4.0f;
		myAnim.animation["shake"].speed = 4.0f;
		// Looping keeps the shake going for the whole cook until CookTime switches back to idle.
		myAnim.animation["shake"].wrapMode = WrapMode.Loop;
		
		// The catch trigger stays off until OpenDoor turns it on.
		myTrigger.active = false;
	}
	
	public void AddPower(){
		// Three calls play sprite frames 1, 2 and then 4 rather than 3 for the charged look;
		// further calls do nothing until OpenDoor resets the power.
		if(!isActive && microPower < 3){
			microPower++;
			if(mgr_Zen.s_Instance.isSFXActive){
				audio.PlayOneShot(sfx_MicroButton_Activated);
			}
			if(microPower == 3){ //Active
				nukeButtonAnim.PlayAnim(4);
			} else {
				nukeButtonAnim.PlayAnim(microPower);
			}
		}
	}
	
	public void OpenDoor(){
		if(!isActive && microPower == 3){
			mgr_Zen.s_Instance.MicrowaveDoorOpened();
			
			if(mgr_Zen.s_Instance.isSFXActive){
				audio.PlayOneShot(sfx_DoorOpen);
			}
			microPower = 0;
			nukeButtonAnim.PlayAnim(microPower);
			myAnim.Play("open");
			myTrigger.active = true;
			isActive = true;
			Mode_Zen_Orange.s_Instance.MicroOpen();
			
			// If no fruit is caught, the door closes on its own after this timeout; an earlier
			// opening's timeout is cancelled so it cannot close this one.
			StopCoroutine("MicroTimeout");
			StartCoroutine("MicroTimeout", 10.0f * Time.timeScale);
		}
		// After a successful open isActive is true, so this sound only plays when the door stayed
		// shut because power was below three; with the door already open neither sound plays.
		if(!isActive && mgr_Zen.s_Instance.isSFXActive){
			audio.PlayOneShot(sfx_MicroButton_Inactive);
		}
	}
	
	IEnumerator MicroTimeout(float waitTime){
		yield return new WaitForSeconds(waitTime);
		CloseDoor();
	}
	
	private void CloseDoor(){
		if(isActive){
			if(mgr_Zen.s_Instance.isSFXActive){
				audio.PlayOneShot(sfx_DoorClose);
			}
			isActive = false;
			myTrigger.active = false;
			myAnim.Play("close");
			// mgr_Zen hears about the close only after the close animation's length has passed.
			StartCoroutine(MicrowaveDoorClosed(myAnim["close"].length * Time.timeScale));
		}
	}
	
	private IEnumerator MicrowaveDoorClosed(float delay){
		yield return new WaitForSeconds(delay);
		mgr_Zen.s_Instance.MicrowaveDoorClosed();
	}
	
	/// <summary>
	/// Only one fruit is caught per opening, because the trigger is switched off at once and later
	/// calls fail the isActive check while the door closes.
	/// </summary>
	public void FruitCatch(GameObject fruit){
		if(isActive){
			myFruit = fruit;
			myTrigger.active = false;
			
			string itemTag = fruit.tag;
			
			if(itemTag == "Apple"){
				// Each tag nudges fruitPos by its own offset, and some also turn it; a tag that
				// matches none of these leaves fruitPos at its base pose.
				fruitPos.transform.position += appleOffset;
			
			} else if(itemTag == "Banana"){
				fruitPos.transform.position += bananaOffset;
				fruitPos.transform.eulerAngles = new Vector3(0,0,90);
			
			} else if(itemTag == "Tomato"){
				fruitPos.transform.position += tomatoOffset;
			
			} else if(itemTag == "Cantaloupe"){
				
				fruitPos.transform.position += cantaloupeOffset;
			
			} else if(itemTag == "Pineapple"){
				fruitPos.transform.position += pineappleOffset;
				fruitPos.transform.eulerAngles = new Vector3(0,0,90);
			
			} else if(itemTag == "Strawberry"){
				fruitPos.transform.position += strawberryOffset;
				fruitPos.transform.eulerAngles = new Vector3(0,0,-60);
			
			} else if(itemTag == "Figglecorn"){
				fruitPos.transform.position += figglecornOffset;
				fruitPos.transform.eulerAngles = new Vector3(0,0,90);
			
			} else if(itemTag == "Holiday"){
				fruitPos.transform.position += holidayOffset;
			}
			
			fruit.SendMessage("MicroKill", fruitPos);
			
			// SendMessage runs MicroKill right away, so it sees the offset pose; fruitPos then
			// goes back to its base so the next catch starts from the same place.
			fruitPos.transform.localPosition = new Vector3(0,0,0);
			fruitPos.transform.eulerAngles = new Vector3(0,0,0);
			mgr_Zen.s_Instance.MicroActive(true); 
			
			// Half a second after the catch the door closes and the cooking timer starts.
			StartCoroutine(CatchTimeout(0.5f * Time.timeScale));
		}
	}
		
	IEnumerator CatchTimeout(float waitTime){
		yield return new WaitForSeconds(waitTime);
		CloseDoor();
		SetMicroTimer();
	}
	
	public void SetMicroTimer(){
		// With voice on, the wait matches the beep clip's length; otherwise it is a fixed second.
		if(mgr_Zen.s_Instance.isVOActive){
			StartCoroutine(MicroTimer(sfx_MicroBeep.length * Time.timeScale));
			audio.PlayOneShot(sfx_MicroBeep);
		} else {
			StartCoroutine(MicroTimer(1.0f * Time.timeScale));
		}
	}
	
	IEnumerator MicroTimer(float time){
		yield return new WaitForSeconds(time);
		CookFruit();
	}
	
	public void CookFruit(){
		if(mgr_Zen.s_Instance.isSFXActive){
			audio.PlayOneShot(sfx_MicroCooking);
		}
		myAnim.Play("shake");
		// myFruit is only set by FruitCatch, so CookFruit needs a catch to have happened first.
		myFruit.SendMessage("ResetFruit");
		StartCoroutine(CookTime(3.0f * Time.timeScale));
	}
	
	IEnumerator CookTime(float cookTime){
		yield return new WaitForSeconds(cookTime);
		myAnim.Play("idle");
		blast.SendMessage("FadeIn");
		mgr_Zen.s_Instance.NukeBoard();
		if(mgr_Zen.s_Instance.isSFXActive){
			audio.PlayOneShot(sfx_Nuke);
		}
		mgr_Zen.s_Instance.isMicroActive = false;
		mgr_Zen.s_Instance.nukesThisGame++;
	}
	
	public void ScoreNuke(int nukeMultiplier){
		// Points are 500 times the factor for the current config times the multiplier; for
		// example, a factor of 2 and a multiplier of 3 give 3000. The config value is cast to an
		// index, so the array needs an entry for each config.
		int fruitScore = 500 * myScoreBasedOnConfig[(int)mgr_Zen.s_Instance.currentConfig] * nukeMultiplier;
		mgr_Zen.s_Instance.ScoreFruit(fruitScore);
		DisplayFieldScore(fruitScore);
	}
	
	public void DisplayFieldScore(int theScore){
		fieldScore.Text = theScore.ToString();
		//Animate it
		iTween.MoveFrom(fieldScoreGO, iTween.Hash("y", -0.2f, "time", 1.5f * Time.timeScale, "oncomplete", "FieldScoreComplete", "oncompletetarget", gameObject));
		myAnim.Play("idle");
	}
	
	public void FieldScoreComplete(){
		fieldScore.Text = string.Empty;
	}

}
