/*
 * Fades the alpha of a shared material for the nuke flash. FadeIn ramps alpha toward 1 over
 * fadeInTime, then FadeOut ramps it back to 0 over fadeOutTime and reports NukeComplete to
 * mgr_Game. Paused, Resumed and Transition set fixed alphas.
 */
using UnityEngine;

public class NukeBlast : MonoBehaviour
{
	public enum States
	{
		Inactive,
		FadeIn,
		FadeOut
	};

	public States myState;
	public GameObject objWithRenderer;

	/// <summary>
	/// Only the alpha of this colour changes; it mirrors the material's alpha at each step.
	/// </summary>
	private Color currColor = new Color(1f, 1f, 1f, 0f);
	private Color opaque = new Color(1f, 1f, 1f, 1f);
	private Color trans = new Color(1f, 1f, 1f, 0f);
	private Color mid = new Color(1f, 1f, 1f, .85f);
	private Material NukeMat;
	float alphaTarget;
	public float alphaBuffer;
	public float fadeInTime;
	public float fadeOutTime;
	float myStartTime;
	float myFinishTime;

	Vector3 ipadRentinaScale = new Vector3(1.2f, 1.2f, 1.2f);

	void Start()
	{
		// iPad Retina enlarges the flash object to 1.2 on every axis.
		if (Platforms.platform == Platform.iPadRetina)
		{
			objWithRenderer.gameObject.transform.localScale = ipadRentinaScale;
		}

		// Because this is the shared material, alpha changes show on every renderer that uses it.
		NukeMat = objWithRenderer.renderer.sharedMaterial;
		Transition();
	}
	void FadeIn()
	{
		NukeMat.color =trans;
 		currColor.a = NukeMat.color.a;
		
		myStartTime = Time.time;
		myFinishTime = myStartTime + fadeInTime;
		
		myState = States.FadeIn;
	}

	void FadeOut()
	{
		NukeMat.color = opaque;
		currColor.a = NukeMat.color.a;
		
		myStartTime = Time.time;
		myFinishTime = myStartTime + fadeOutTime;
		
		myState = States.FadeOut;
	}
	/// <summary>
	/// These set alpha but leave myState alone, so a running fade carries on from the new alpha
	/// next frame.
	/// </summary>
	void Paused()
	{
 		NukeMat.color = mid;
		currColor.a = NukeMat.color.a;
	}
	void Transition()
	{
		NukeMat.color = trans;
		currColor.a = NukeMat.color.a;
	}
	void Resumed()
	{
 		NukeMat.color = trans;
		currColor.a = NukeMat.color.a;
	}
	void Update()
	{
		if (myState == States.FadeIn)
		{	
			// Fade-in stops once alpha reaches 1 - alphaBuffer, e.g. 0.95 with a buffer of 0.05.
			if (currColor.a < opaque.a - alphaBuffer)
			{
				float elapsedTime = Time.time - myStartTime;
				float totalTime = myFinishTime - myStartTime;
				float currPerc = elapsedTime / totalTime;
 				// The base is the material's current alpha, which updates every frame, so the ramp
 				// eases; e.g. with fadeInTime 1, alpha 0.4 at 0.5 s gives 0.5 × 0.6 + 0.4 = 0.7.
 				float alphaAmt = currPerc * (opaque.a - NukeMat.color.a) + NukeMat.color.a;
 				currColor.a = alphaAmt;
 				NukeMat.color = currColor;
			}
			else
			{
 				myState = States.Inactive;
				// FadeOut starts from full opacity, so any gap left by alphaBuffer is closed at
				// once.
				FadeOut();
			}
 		}
		else if (myState == States.FadeOut)
		{
 			if (currColor.a > trans.a + alphaBuffer)
			{
 				float elapsedTime = Time.time - myStartTime;
				float totalTime = myFinishTime - myStartTime;
 				float currPerc = elapsedTime / totalTime;
 				float alphaAmt = currPerc * (trans.a - NukeMat.color.a) + NukeMat.color.a;
 				currColor.a = alphaAmt;
 				NukeMat.color = currColor;
 			}
			else
			{
 				myState = States.Inactive;
 				// mgr_Game hears of completion only after the fade-out ends.
 				mgr_Game.s_Instance.NukeComplete();
 			}
 		}
	}
} //class
