/*
 * Slides two results pages between their start and end local positions to flip between the summary
 * and the wave breakdown, using one transition length for both. Only the first page's tween
 * carries callbacks: it sets the UI manager's blockInput at the start and clears it on completion,
 * so taps are ignored while the pages move. Durations are multiplied by Time.timeScale.
 */
using UnityEngine;

public class WaveStatsTransitionController : MonoBehaviour 
{
	public float lengthOfTransition;
	public GameObject page1Content;
	public GameObject page2Content;
	public Vector3 page1StartPos;
	public Vector3 page1EndPos;
	public Vector3 page2StartPos;
	public Vector3 page2EndPos;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	private void OnWaveBreakdownPressed()
	{
		iTween.MoveTo(page1Content, iTween.Hash("position",page1EndPos, "time", lengthOfTransition*Time.timeScale, "easetype", iTween.EaseType.easeInOutBounce, "islocal",true, "onstart", "BlockInput", "onstarttarget", gameObject, "oncomplete", "UnblockInput", "oncompletetarget", gameObject));
		iTween.MoveTo(page2Content, iTween.Hash("position",page2EndPos, "time", lengthOfTransition*Time.timeScale, "islocal", true, "easetype", iTween.EaseType.easeInOutBounce));
	}
	
	private void OnBackToPage1()
	{
		iTween.MoveTo(page1Content, iTween.Hash("position",page1StartPos, "time", lengthOfTransition*Time.timeScale, "easetype", iTween.EaseType.easeInOutBounce, "islocal",true, "onstart", "BlockInput", "onstarttarget", gameObject, "oncomplete", "UnblockInput", "oncompletetarget", gameObject));
		iTween.MoveTo(page2Content, iTween.Hash("position",page2StartPos, "time", lengthOfTransition*Time.timeScale, "islocal", true, "easetype", iTween.EaseType.easeInOutBounce));
	}
	
	private void BlockInput()
	{
		UIManager.instance.blockInput = true;
	}
	
	private void UnblockInput()
	{
		UIManager.instance.blockInput = false;
	}
}
