using UnityEngine;

public class Mode_Zen_Lime : MonoBehaviour
{
	/// <summary>
	/// The parent is what moves and gets reset; this transform only spins.
	/// </summary>
	public Transform myParentTrans;
	private Vector3 myStartPos;
	private float currSpeed = 0.5f;
	public Vector2 middleRowXStart;
	public Vector2 backRowXStart;
	public float middleRowZPos;
	public float backRowZPos;
	private bool moveActive;
	private int myDir;
	public GameObject micro;
	private AudioClip sfx_LimeHit;
	private int limesInQueue;
	private bool isQueueWorking;
	
	/// <summary>
	/// The start position is captured in Awake, before Start runs, so that ResetLime can always
	/// send the lime back here.
	/// </summary>
	private void Awake(){
		myStartPos = myParentTrans.position;
	}
	
	// Use this for initialization
	private void Start ()
	{
		Init();
	}
	
	// Update is called once per frame
	private void Update ()
	{
		// Do we have any limes queued up?
		if(!isQueueWorking && limesInQueue > 0){
			isQueueWorking = true;
			PlaceLime();
		}
		
		if(moveActive){
			//Check to see if the x position is less than 12.5
			if(myParentTrans.position.x < 12.5f){
				//Check to see if the x position is more than -12.5
				if(myParentTrans.position.x > -12.5f){
					//Transform the x position by the speed
					float moveVal =  Time.deltaTime * currSpeed * myDir;
					myParentTrans.Translate(moveVal,0,0);
					//Rotate the lime
					int rotSpeed = ((myDir * -1) * 22);
					transform.Rotate(Vector3.forward, (Time.deltaTime * rotSpeed), Space.Self);
				} else {
					// Reset the position as it's outside the boundary
					ResetLime();
				}
			} else {
				//Reset the position as it's outside the boundary
				ResetLime();
			}
		}
	}
	
	/// <summary>
	/// Any trigger contact counts as a hit: it charges the micro and consumes this queued lime.
	/// </summary>
	private void OnTriggerEnter(Collider other){
		if(mgr_Zen.s_Instance.isSFXActive){
			audio.PlayOneShot(sfx_LimeHit);
		}
		micro.SendMessage("AddPower");
		ResetLime();
	}
	
	//Private Methods	
	private void Init(){
		sfx_LimeHit = (AudioClip)Resources.Load("vo_Lime_Yelp");
		
		moveActive = false;
		limesInQueue = 0;
		isQueueWorking = false;
	}
	
	private void PlaceLime(){
		// Check that a move isn't currently active
		if(!moveActive){
			//Work out if the lime is placed on the middleRow or the backRow
			if(Random.Range(0, 2) == 1){
				PlaceOnMiddleRow();
			} else {
				PlaceOnBackRow();
			}
			//Fire the limes trajectory
			MoveLime();
		}
	}
	
	private void PlaceOnMiddleRow(){
		// Work out which side of the screen the lime is placed
		if(Random.Range(0, 2) == 1){
			myParentTrans.position = new Vector3(middleRowXStart.x, -4.4f, middleRowZPos);
		} else {
			myParentTrans.position = new Vector3(middleRowXStart.y, -4.4f, middleRowZPos);
		}
	}
	
	private void PlaceOnBackRow(){
		// Work out which side of the screen the lime is placed
		if(Random.Range(0, 2) == 1){
			myParentTrans.position = new Vector3(backRowXStart.x, -4.4f, backRowZPos);
		} else {
			myParentTrans.position = new Vector3(backRowXStart.y, -4.4f, backRowZPos);
		}
	}
	
	private void MoveLime(){
		// The speed has to be restored here because ResetLime zeroes it.
		currSpeed = 0.5f;
		// Check to see what direction to move the lime towards.
		// x less than 0, go right, x more than 0, go left
		if(myParentTrans.position.x < 0){
			myDir = 1;
		} else {
			myDir = -1;
		}
		
		moveActive = true;
	}
	
	private void ResetLime(){
		moveActive = false;
		currSpeed = 0.0f;
		myParentTrans.position = myStartPos;
		// Each reset consumes exactly one lime, whether it was hit or ran out of bounds.
		DequeueLime(1);
	}
	
	public void EnqueueLime(int limesToAdd){
		limesInQueue += limesToAdd;
	}
	
	/// <summary>
	/// Clearing the flag lets Update start the next queued lime on the following frame.
	/// </summary>
	public void DequeueLime(int limesToRemove){
		limesInQueue -= limesToRemove;
		isQueueWorking = false;
	}
}
