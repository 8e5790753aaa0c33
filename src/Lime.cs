/*
 * Drives a lime target that slides along one of two rows toward the centre while spinning. It
 * returns to its recorded start when it passes x = ±12.5 or when a collider enters it. A hit plays
 * a yelp if SFX is on and sends AddPower to the micro object. PlaceLime starts a run only while
 * none is active: it picks a row and a side at random, then MoveLime points the lime toward x = 0.
 */
using UnityEngine;

public class Lime : MonoBehaviour 
{
	public Transform myParentTrans;
	Vector3 myStartPos;
	public Vector2 middleRowXStart;
	public Vector2 backRowXStart;
	public float middleRowZPos;
	public float backRowZPos;
	bool moveActive;
	int myDir;
	public GameObject micro;
	float currSpeed = 0.5f;
	AudioClip sfx_LimeHit;

	// Use this for initialization
	void Awake()
	{
		// Recorded in Awake, before any placement moves the parent, so ResetLime always has the
		// scene position to return to.
		myStartPos = myParentTrans.position;
	}
	void Start () 
	{
		Init();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (moveActive)
		{
			// Outside (-12.5, 12.5) the lime resets; e.g. moving right at 0.5 units/s from x = 10,
			// it reaches 12.5 after 5 seconds.
			if (myParentTrans.position.x < 12.5f && myParentTrans.position.x > -12.5f)
			{
				float distance = Time.deltaTime * currSpeed * myDir;
				myParentTrans.Translate(distance, 0.0f, 0.0f);

				// Spins against its travel direction at 22 degrees per second about world Z.
				int rotSpeed = 22 * (myDir * -1);
				transform.Rotate(Vector3.forward, Time.deltaTime * rotSpeed, Space.World);
			}
			else
			{
				ResetLime();
			}
		}
	}
	void OnTriggerEnter(Collider other)
	{
		if (mgr_Game.s_Instance.isSFXActive)
		{
			audio.PlayOneShot(sfx_LimeHit);
		}

		micro.SendMessage("AddPower");
		ResetLime();
	}
	void Init()
	{
		sfx_LimeHit = (AudioClip)Resources.Load("vo_Lime_Yelp");
		moveActive = false;
	}
	void PlaceLime()
	{
		if (!moveActive)
		{
			if (Random.Range(0,2) == 1)
			{
				PlaceOnMiddleRow();
			}
			else
			{
				PlaceOnBackRow();
			}
			
			MoveLime();
		}
	}
	void PlaceOnMiddleRow()
	{
		if (Random.Range(0,2) == 1)
		{
			myParentTrans.position = new Vector3(middleRowXStart.x, -4.4f, middleRowZPos);
		}
		else
		{
			myParentTrans.position = new Vector3(middleRowXStart.y, -4.4f, middleRowZPos);
		}
	}
	void PlaceOnBackRow()
	{
		if (Random.Range(0,2) == 1)
		{
			myParentTrans.position = new Vector3(backRowXStart.x, -4.4f, backRowZPos);
		}
		else
		{
			myParentTrans.position = new Vector3(backRowXStart.y, -4.4f, backRowZPos);
		}
	}
	void MoveLime()
	{
		currSpeed = 0.5f;
		if (myParentTrans.position.x < 0)
		{
			myDir = 1;
		}
		else
		{
			myDir = -1;
		}
		
		moveActive = true;
	}
	public void ResetLime()
	{
		moveActive = false;
		// Speed is zeroed here, and MoveLime restores 0.5 on the next run.
		currSpeed = 0;
		myParentTrans.position = myStartPos;
	}
}
