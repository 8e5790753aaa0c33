/*
 * Fades a blast material from clear to opaque and back to clear, with Update stepping a
 * three-state machine and calling NukeComplete on mgr_Zen when the fade-out ends. FadeIn is
 * private and is reached by message, such as the one the microwave sends when cooking finishes.
 */
using UnityEngine;

public class Mode_Zen_NukeBlast : MonoBehaviour
{
	//Nested Enum
	public enum States{
		Inactive,
		FadeIn,
		FadeOut
	}
		
	public States myState;
	public GameObject objWithRenderer;
	private Material NukeMat;
	private float alphaTarget;
	
	public float alphaBuffer;
	/// <summary>
	/// Working colour; only its alpha changes, and the RGB stays white.
	/// </summary>
	private Color currColor = new Color(1,1,1,0);
	private Color opaque = new Color(1,1,1,1);
	private Color trans = new Color(1,1,1,0);
	private Color mid = new Color(1,1,1,0.85f);
	
	public float fadeInTime;
	public float fadeOutTime;
	
	private float myStartTime;
	private float myFinishTime;
	
	//Scaling
	private Vector3 ipadRentinaScale = new Vector3(1.2f, 1.2f, 1.2f);
	
	// Use this for initialization
	private void Start ()
	{
		//Scaling
		if(Platforms.platform == Platform.iPadRetina){
			objWithRenderer.gameObject.transform.localScale = ipadRentinaScale;
		}
		
		// Colour changes go to the shared material, so every renderer using it fades together.
		NukeMat = objWithRenderer.renderer.sharedMaterial;
		Transition();
	}
	
	private void FadeIn(){
		NukeMat.color = trans;
		currColor.a = NukeMat.color.a;
		myStartTime = Time.time;
		myFinishTime = myStartTime + fadeInTime;
		myState = States.FadeIn;
	}
	
	private void FadeOut(){
		NukeMat.color = opaque;
		currColor.a = NukeMat.color.a;
		myStartTime = Time.time;
		myFinishTime = myStartTime + fadeOutTime;
		myState = States.FadeOut;
	}
	
	private void Paused(){
		NukeMat.color = mid;
		currColor.a = NukeMat.color.a;
	}
	
	private void Transition(){
		NukeMat.color = trans;
		currColor.a = NukeMat.color.a;
	}
	
	private void Resumed(){
		NukeMat.color = trans;
		currColor.a = NukeMat.color.a;
	}
	
	// Update is called once per frame
	private void Update ()
	{
		if(myState == States.FadeIn){
			if(currColor.a < opaque.a - alphaBuffer){
				// The blend starts from the material's current alpha, which moves every frame, so
				// it eases rather than runs linearly; for example, at fraction 0.5 with alpha 0.4,
				// the new alpha is 0.5 × (1 − 0.4) + 0.4 = 0.7. Once within alphaBuffer of opaque,
				// FadeOut snaps the alpha to 1 and starts the fade back.
				float fraction = (Time.time - myStartTime) / (myFinishTime - myStartTime);
				float value = fraction * (opaque.a - NukeMat.color.a) + NukeMat.color.a;
				currColor.a = value;
				NukeMat.color = currColor;
			} else {
				myState = States.Inactive;
				FadeOut();
			}
		} else if(myState == States.FadeOut){
			if(currColor.a > trans.a + alphaBuffer){
				float fraction = (Time.time - myStartTime) / (myFinishTime - myStartTime);
				float value = fraction * (trans.a - NukeMat.color.a) + NukeMat.color.a;
				currColor.a = value;
				NukeMat.color = currColor;
			} else {
				myState = States.Inactive;
				//Blast on Mircowave is waiting for a complete event
				mgr_Zen.s_Instance.NukeComplete();
			}
		}
	}
}
