/*
 * Shows and hides an alert popup with iTween alpha fades, placing it at one of two layouts chosen
 * by whether an encrypted prefs key holds 1. ShowAlert moves the popup off screen, activates it
 * and fades it to alpha 0 in 0.1s. The completion callback then moves it on screen and fades it in
 * over 0.5s. HideAlert fades it out over 0.5s and moves it off screen once that fade ends.
 */
using UnityEngine;

public class AlertPopup : MonoBehaviour {

	public GameObject alertPopup;
	public PackedSprite bg;
	
	public Vector3 bgPurchasePos;
	public Vector3 bgNotPurchasePos;
		
	public UIButton cancel;
	
	public Vector3 cancelPurchasePos;
	public Vector3 cancelNotPurchasePos;
		
	public SpriteText cancelTxt;
	
	public Vector3 cancelTxtPurchasePos;
	public Vector3 cancelTxtNotPurchasePos;
		
	public UIButton fullVersion;
	
	public Vector3 fullVersionPurchasePos;
	public Vector3 fullVersionNotPurchasePos;
		
	public SpriteText fullVersionTxt;
	
	public Vector3 fullVersionTxtPurchasePos;
	public Vector3 fullVersionTxtNotPurchasePos;
	
	public SpriteText description1;
	
	public SpriteText title;
	
	public Vector3 alertOffScreenPurchasePos;
	public Vector3 alertOnScreenPurchasePos;
	
	public Vector3 alertOffScreenNotPurchasePos;
	public Vector3 alertOnScreenNotPurchasePos;
	
	public float bg_X_Size_Purchased;
	public float bg_Y_Size_Purchased;
	
	public float bg_X_Size_NotPurchased;
	public float bg_Y_Size_NotPurchased;
	
	/// <summary>
	/// Hidden from the Inspector; it flips as soon as ShowAlert or HideAlert is called, before any
	/// fade has finished.
	/// </summary>
	[HideInInspector]
	public bool isShowing = false;
	
	public void ShowAlert()
	{		
		isShowing = true;
		
		SetupAlert();	
	}
	
	public void HideAlert()
	{
		FadeOutAlertPopup();
		
		isShowing = false;	
	}
	
	/// <summary>
	/// Only a stored value of exactly 1 counts as purchased; a missing key or any other value picks
	/// the not-purchased positions.
	/// </summary>
	void SetupAlert()
	{
		bool isPurchased = false;
		
		if(EncryptedPlayerPrefs.HasKey("AOKCLT_IAP_REMADS Purchased"))
		{
			if(EncryptedPlayerPrefs.GetInt("AOKCLT_IAP_REMADS Purchased") != 1)
			{ isPurchased = false; }
			else
			{ isPurchased = true; }
		}
		else
		{ isPurchased = false; }
		
		if(isPurchased)
		{ alertPopup.gameObject.transform.localPosition = alertOffScreenPurchasePos; }
		
		else
		{ alertPopup.gameObject.transform.localPosition = alertOffScreenNotPurchasePos; }
		
		alertPopup.SetActiveRecursively(true);
		
		// The quick fade to 0 hides the popup before it is moved on screen. "ignoretimescale" lets
		// the fade run while time scale is 0, and "oncompletetarget" sends the callback to this
		// component's object, not to alertPopup.
		iTween.FadeTo(alertPopup, iTween.Hash("alpha", 0f, "time", 0.1f, "oncomplete", "SetupAlertComplete", "oncompletetarget", gameObject, "ignoretimescale", true));
	}
	
	/// <summary>
	/// Repeats the prefs check so the on-screen position matches the layout SetupAlert picked, then
	/// starts the fade in.
	/// </summary>
	void SetupAlertComplete()
	{
		bool isPurchased = false;
		
		if(EncryptedPlayerPrefs.HasKey("AOKCLT_IAP_REMADS Purchased"))
		{
			if(EncryptedPlayerPrefs.GetInt("AOKCLT_IAP_REMADS Purchased") != 1)
			{ isPurchased = false; }
			else
			{ isPurchased = true; }
		}
		else
		{ isPurchased = false; }
		
		if(isPurchased)
		{ alertPopup.gameObject.transform.localPosition = alertOnScreenPurchasePos; }
		else
		{ alertPopup.gameObject.transform.localPosition = alertOnScreenNotPurchasePos; }
	
		FadeInAlertPopup();
	}
	
	/// <summary>
	/// Takes the purchase flag as an argument instead of reading prefs, and moves both buttons to
	/// that layout's positions.
	/// </summary>
	void SetupButtons(bool purchased)
	{
		if(purchased)
		{
			fullVersion.gameObject.transform.localPosition = fullVersionPurchasePos;
			cancel.gameObject.transform.localPosition = cancelPurchasePos;
		}
		else
		{
			fullVersion.gameObject.transform.localPosition = fullVersionNotPurchasePos;
			cancel.gameObject.transform.localPosition = cancelNotPurchasePos;
		}
	}
	
	/// <summary>
	/// The purchased layout hides description1 and the not-purchased layout reactivates it, so
	/// switching layouts restores it.
	/// </summary>
	void SetupText(bool purchased)
	{
		if(purchased)
		{
			title.Text = "UPGRADE TO THE FULL VERSION";
			
			description1.gameObject.SetActiveRecursively(false);
			
			cancelTxt.gameObject.transform.localPosition = cancelTxtPurchasePos;
			fullVersionTxt.gameObject.transform.localPosition = fullVersionTxtPurchasePos;
		}
		else
		{
			title.Text = "SELECT AN UPGRADE PACKAGE";
			
			description1.gameObject.SetActiveRecursively(true);
						
			cancelTxt.gameObject.transform.localPosition = cancelTxtNotPurchasePos;
			fullVersionTxt.gameObject.transform.localPosition = fullVersionTxtNotPurchasePos;
		}
	}
	
	/// <summary>
	/// Moves and resizes the background sprite to the width and height stored for the given layout.
	/// </summary>
	void ResizeAlertPopup(bool purchased)
	{
		if(purchased)
		{
			bg.gameObject.transform.localPosition = bgPurchasePos;
			bg.SetSize(bg_X_Size_Purchased, bg_Y_Size_Purchased);
		}
		else
		{
			bg.gameObject.transform.localPosition = bgNotPurchasePos;
			bg.SetSize(bg_X_Size_NotPurchased, bg_Y_Size_NotPurchased);
		}
			
		bg.SetCamera();
	}
	
	void FadeOutAlertPopup()
	{
		// The popup stays active; FadeOutAlertComplete only moves it off screen after this 0.5s
		// fade ends.
		iTween.FadeTo(alertPopup, iTween.Hash("alpha", 0f, "time", 0.5f, "oncomplete", "FadeOutAlertComplete", "oncompletetarget", gameObject, "ignoretimescale", true));
	}	
	
	void FadeOutAlertComplete()
	{
		bool isPurchased = false;
		
		if(EncryptedPlayerPrefs.HasKey("AOKCLT_IAP_REMADS Purchased"))
		{
			if(EncryptedPlayerPrefs.GetInt("AOKCLT_IAP_REMADS Purchased") != 1)
			{ isPurchased = false; }
			else
			{ isPurchased = true; }
		}
		else
		{ isPurchased = false; }
		
		if(isPurchased)
		{ alertPopup.gameObject.transform.localPosition = alertOffScreenPurchasePos; }
		else
		{ alertPopup.gameObject.transform.localPosition = alertOffScreenNotPurchasePos; }
	}	
	
	/// <summary>
	/// This fade has no callback, so nothing happens when it completes.
	/// </summary>
	void FadeInAlertPopup()
	{
		iTween.FadeTo(alertPopup.gameObject, iTween.Hash("alpha", 1f, "time", 0.5f, "ignoretimescale", true));
	}
}
