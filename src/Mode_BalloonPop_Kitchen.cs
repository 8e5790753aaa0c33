/*
 * Holds the kitchen scene's animation, buddy, vent and score references, and plays hit sounds for
 * the scene. Init must run before anything reads s_Instance, because the singleton is assigned
 * there and not in Awake or Start. Start only fetches the vent splatter material from the material
 * manager and logs when it is missing. VentHit and DoorHit share the object's AudioSource and play
 * only when the manager's sound-effect flag is on.
 */
using UnityEngine;

public class Mode_BalloonPop_Kitchen : MonoBehaviour {
	
	// Singleton reference
	public static Mode_BalloonPop_Kitchen s_Instance;
	
	public Animation myAnim;
	public int myState;
	private int currCabinet;
	
	public GameObject myBuddy;
	public Vector2[] buddyLeftCabPos;
	public Vector2[] buddyRightCabPos;
	
	public PackedSprite myBuddyAnim;
	
	public string[] aniBuddyNormal;
	public string[] aniBuddyTalk;
	
	public string[] voBuddyTalk;
	public string[] voPearTalk;
	public string[] voMarshmallowTalk;
	public string[] voGPawLemmonTalk;
	public string[] voPassionTalk;
	public string[] voMidgetAppleTalk;
	public string[] voGrapefruitTalk;
	
	public GameObject dishes;
	private bool ventOpen;
	public GameObject ventTrigger;
	public Transform ventFruitTarget;
	
	public Color[] ventSplatterColors;
	public ParticleEmitter ventSplatterLeft;
	public ParticleEmitter ventSplatterRight;
	
	AudioClip currAudioClip;	
	
	public GameObject myCam;
	
	public SpriteText fieldScore;
	public Transform fieldScoreTrans;
	public GameObject fieldScoreGO;
	
	Material matVentSplatter;
	
	//--------------------------------------------------
	//Setup
	//--------------------------------------------------
	void Start () {
		Material tempVentMat = Prop_MaterialManager.Instance.MaterialForKey("mat_VentSplatter");
		if(tempVentMat != null)
		{
			matVentSplatter = tempVentMat;
		}
		else
		{
			Debug.Log("ventMat is null!");
		}
	}
	
	/// <summary>
	/// Sets a speed for each clip. For example, the cabinet knock and open clips run at half speed
	/// and the close clips at 1.5x. Both cap clips go on layer 1 so they can play over layer-0
	/// clips instead of stopping them.
	/// </summary>
	public void Init(){
		s_Instance = this;
		
		myAnim["idle"].speed = 1f;
		myAnim["cabinet_ir_knock"].speed = 0.5f;
		myAnim["cabinet_ir_close"].speed = 1.5f;
		myAnim["cabinet_ir_open"].speed = 0.5f;
		myAnim["cabinet_il_knock"].speed = 0.5f;
		myAnim["cabinet_il_close"].speed = 1.5f;
		myAnim["cabinet_il_open"].speed = 0.5f;
		myAnim["cap_open"].speed = 0.5f;
		myAnim["cap_close"].speed = 2f;
		myAnim["cap_open"].layer = 1;
		myAnim["cap_close"].layer = 1;
		
		fieldScore.Text = string.Empty;
		
		myState = 1;
	}
	
	/// <summary>
	/// Skipped while any clip is playing, so rapid hits don't stack sounds. The clip is reloaded
	/// from Resources on each call.
	/// </summary>
	public void VentHit(){
		if(!gameObject.audio.isPlaying && mgr_BalloonPop.s_Instance.isSFXActive){
			currAudioClip = (AudioClip)Resources.Load("sfx_VentHit");
			gameObject.audio.PlayOneShot(currAudioClip);
		}
	}
	
	public void DoorHit(){
		if(!gameObject.audio.isPlaying && mgr_BalloonPop.s_Instance.isSFXActive){
			currAudioClip = (AudioClip)Resources.Load("sfx_DoorHit");
			gameObject.audio.PlayOneShot(currAudioClip);
		}
	}
}
