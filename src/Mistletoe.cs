/*
 * Runs a mistletoe event followed by a stocking event, linked through static delegates and events.
 * mgr_Game's start event picks spawn zones, and SpawnMistletoe poofs the mistletoe in, shows and
 * bobs it, and starts the dialog. The mistletoe and Orange take turns through
 * PlayMistletoeConvoAudio and MistletoeAudioComplete until a behold line plays. After that
 * DespawnMistletoe starts the stocking through StartGameplay and poofs the mistletoe out. Most
 * coroutines check systemActive before and after waiting, so clearing it, as PoofComplete and
 * ShutdownSystem do, drops their pending steps. Stocking shutdown uses its own flags, which clear
 * only when Stocking raises EndGamePlay.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Mistletoe : MonoBehaviour 
{
  	public delegate void MistletoeAudioDelegate(int convoIndex, bool dispatchCompleteEvent);
  	public delegate void MistletoeGameplay();
  	public delegate void MistletoeStartGameplay(int spawnIndex);
	
  	/// <summary>
  	/// Static hooks assigned by other code; each one is null-checked before it is invoked.
  	/// </summary>
  	public static MistletoeAudioDelegate PlayMistletoeConvoAudio;
  	public static MistletoeStartGameplay StartGameplay;
  	public static MistletoeGameplay EndGamePlay;

	public ParticleSystem poof;
	public Renderer meshRenderer;
	
	public UnityEngine.Vector3[] poofParticlePositions;
	public UnityEngine.Vector3[] spawnPositions;

	public Stocking stocking;
	public PackedSprite mySprite;

	public AudioClip[] voOrangeInteraction;
	public AudioClip[] voBehold;

	public static Mistletoe	s_Instance;
	
	/// <summary>
	/// Keyed by convo index; true means Orange speaks first. Awake adds only keys 0 to 3, with only
	/// key 0 true, so voOrangeInteraction must hold at most four clips.
	/// </summary>
	private Dictionary<int, bool> mistletoeClipOrangeInitiation;
	private AudioClip currAudioClip;
	private Transform myTransform;
	private Transform poofTransform;
	/// <summary>
	/// systemActive covers only the mistletoe phase and stockingActive covers the stocking, so the
	/// two overlap while the mistletoe poofs away.
	/// </summary>
	private bool systemActive = false;
	private bool mistletoeShutdownActive = false;
	
	private bool stockingShutdownActive = false;
	private bool stockingActive = false;
	private bool systemAudioComplete = false;
	private int currentConvoIndex = 0;
	private AnimatePosition animPos;
	private int mistletoeSpawnIndex = 0;
	private int stockingSpawnIndex = 0;
	
  	public bool MistletoeSystemActive
  	{
		get
		{
			// The stocking can keep this true after PoofComplete has cleared systemActive.
			if (systemActive || stockingActive)
			{
				return true;
			}
	    	else
		    {
		    	return false;
		    }
  		}
  	}
  	public bool SystemAudioComplete
  	{
		get
		{
			// Reduces to !MistletoeSystemActive || systemAudioComplete: true when idle, or once
			// DespawnMistletoe has marked the dialog done.
			if (!MistletoeSystemActive || (MistletoeSystemActive && systemAudioComplete))
			{
				return true;
			}
	    	else
		    {
		    	return false;
		    }
  		}
  	}
  	public int MistletoeSpawnIndex
  	{
		get
		{
			return mistletoeSpawnIndex;
		}
  	}
  	public int StockingSpawnIndex
  	{
		get
		{
			return stockingSpawnIndex;
		}
  	}

	// --------------------------------------------------
	// --------------------------------------------------
	void OnEnable()
	{
		// These are static events, so OnDisable removes the same handlers to keep a disabled
		// instance from being called.
		Orange.MistletoeAudioComplete += MistletoeAudioComplete;
		
		mgr_Game.StartMistletoeGamePlay += StartMistletoeGamePlay;
		mgr_Game.EndMistletoeGamePlay += ShutdownSystem;
		
		Stocking.EndGamePlay += StockingEndGamePlay;
	}
	// --------------------------------------------------
	// --------------------------------------------------
	void OnDisable()
	{
		Orange.MistletoeAudioComplete -= MistletoeAudioComplete;
		
		mgr_Game.StartMistletoeGamePlay -= StartMistletoeGamePlay;
		mgr_Game.EndMistletoeGamePlay -= ShutdownSystem;
		
		Stocking.EndGamePlay -= StockingEndGamePlay;
	}
	// --------------------------------------------------
	// --------------------------------------------------
	void Start()
	{
		myTransform = this.gameObject.transform;
		poofTransform = poof.gameObject.transform;
	}
	// --------------------------------------------------
	// --------------------------------------------------
 	void Awake()
	{
		s_Instance = this;
		mistletoeClipOrangeInitiation = new Dictionary<int, bool>();
		mistletoeClipOrangeInitiation.Add(0, true);
		mistletoeClipOrangeInitiation.Add(1, false);
		mistletoeClipOrangeInitiation.Add(2, false);
		mistletoeClipOrangeInitiation.Add(3, false);
	}
	// --------------------------------------------------
	// --------------------------------------------------
 	private void StartMistletoeGamePlay(int[] validSpawnIndexes)
	{
		// A new run is refused while either part is active or still shutting down.
		if (!systemActive && !stockingActive && !mistletoeShutdownActive && !stockingShutdownActive)
		{
			if (validSpawnIndexes.Length == 1)
			{
				// With one zone, the mistletoe and stocking share it, so one ShutdownSystem call
				// for that zone stops both.
				mistletoeSpawnIndex = validSpawnIndexes[0];
				stockingSpawnIndex = validSpawnIndexes[0];
			}
			else if (validSpawnIndexes.Length > 1)
			{
				// Draws again until the second index differs, giving distinct zones; e.g. zones
				// {2, 5, 7} with draws 2 and 0 put the mistletoe at 7 and the stocking at 2.
				int index1 = UnityEngine.Random.Range(0, validSpawnIndexes.Length);
				int index2 = UnityEngine.Random.Range(0, validSpawnIndexes.Length);
				
				while (index2 == index1)
				{
					index2 = UnityEngine.Random.Range(0, validSpawnIndexes.Length);
				}
				mistletoeSpawnIndex = validSpawnIndexes[index1];
				stockingSpawnIndex = validSpawnIndexes[index2];
			}
			else
			{
				// An empty list starts nothing; it only stops any bob and audio.
				systemActive = false;
				if (animPos != null)
				{
					animPos.Stop();
				}
				audio.Stop();
				return;
			}
			
			systemAudioComplete = false;
			systemActive = true;
			SpawnMistletoe();
		}
	}
	// --------------------------------------------------
	// --------------------------------------------------
 	private void SpawnMistletoe()
 	{
	    if (systemActive)
		{
		    myTransform.localPosition = this.spawnPositions[mistletoeSpawnIndex];
		    poofTransform.localPosition = this.poofParticlePositions[mistletoeSpawnIndex];
		    if (mgr_Game.s_Instance.isSpecialActive)
			{
				poof.Play();
			}
			if (mgr_Game.s_Instance.isSFXActive)
			{
				poof.audio.Play();
			}
	    	// The mesh appears after an eighth of the poof duration, and the dialog starts at 30%
	    	// of the poof sound's length.
	    	StartCoroutine(this.EnableMistletoe(poof.duration / 8.0f));
	    	StartCoroutine(this.KickoffConvo(poof.audio.clip.length * Time.timeScale * 0.3f));
  		}
  	}
	// --------------------------------------------------
	// --------------------------------------------------
 	private IEnumerator DespawnMistletoe(float delay)
 	{
		// If systemActive is false on entry, the wait is skipped and the second check fails too;
		// if it is cleared during the wait, the step is dropped.
		if (this.systemActive)
		{
			yield return new WaitForSeconds(delay);
		}
		if (this.systemActive)
		{
		    // Marks the dialog done for SystemAudioComplete. The stocking starts at once, while
		    // the mistletoe poofs out after 0.6 s scaled.
		    systemAudioComplete = true;
		    mySprite.PlayAnim("ani_Mistletoe_Idle");
		    poofTransform.localPosition = this.poofParticlePositions[mistletoeSpawnIndex];
	    	StartCoroutine(this.StartDisableMistletoe(0.6f * Time.timeScale));
			// spawn stocking while mistletoe is disappearing
			StartCoroutine(this.StartStockingSpawn(0.0f));
		}
	}
	// --------------------------------------------------
	// --------------------------------------------------
	private void DespawnMistletoeDueToShutdown()
	{
		// Follows the same poof-out steps as StartDisableMistletoe but depends on
		// mistletoeShutdownActive, because ShutdownSystem has already cleared systemActive.
		if (mistletoeShutdownActive)
		{
    		poofTransform.localPosition = this.poofParticlePositions[mistletoeSpawnIndex];
		    if (mgr_Game.s_Instance.isSpecialActive)
			{
				poof.Play();
			}
			if (mgr_Game.s_Instance.isSFXActive)
			{
				poof.audio.Play();
			}
    		StartCoroutine(this.DisableMistletoeDueToShutdown(poof.duration / 8.0f));
	    	StartCoroutine(this.PoofCompleteDueToShutdown(poof.audio.clip.length * Time.timeScale));
		}
	}
	// --------------------------------------------------
	// --------------------------------------------------
 	private IEnumerator EnableMistletoe(float delay)
 	{
		if (this.systemActive)
		{
			yield return new WaitForSeconds(delay);
    		meshRenderer.renderer.enabled = true;
    		// Moves it by 0.5 on local y from its spawn point with ping-pong on; DisableMistletoe
    		// or a shutdown stops it.
    		animPos = AnimatePosition.Do(this.gameObject, EZAnimation.ANIM_MODE.By, this.myTransform.localPosition, new Vector3(0.0f, 0.5f, 0.0f), EZAnimation.linear, 1.0f / -1.0f * Time.timeScale, 0.0f, null, null);
    		animPos.pingPong = true;
		}
	}
	// --------------------------------------------------
	// --------------------------------------------------
 	private IEnumerator KickoffConvo(float delay)
 	{
		if (systemActive)
		{
			yield return new WaitForSeconds(delay);
			this.StartMistletoeDialog();
		}
 	}
	// --------------------------------------------------
	// --------------------------------------------------
 	private IEnumerator StartDisableMistletoe(float delay)
 	{
		if (this.systemActive)
		{
			yield return new WaitForSeconds(delay);
		}
		if (systemActive)
		{
		    if (mgr_Game.s_Instance.isSpecialActive)
			{
				poof.Play();
			}
			if (mgr_Game.s_Instance.isSFXActive)
			{
				poof.audio.Play();
			}
	    	// Hides the mesh an eighth of the way into the poof; PoofComplete ends the mistletoe
	    	// phase after the poof sound's length.
	    	StartCoroutine(this.DisableMistletoe(poof.duration / 8.0f));
	    	StartCoroutine(this.PoofComplete(poof.audio.clip.length * Time.timeScale));
		}
	}
	// --------------------------------------------------
	// --------------------------------------------------
 	private IEnumerator DisableMistletoe(float delay)
 	{
		if (this.systemActive)
		{
			yield return new WaitForSeconds(delay);
		}
		if (systemActive)
		{
	   	 	animPos.Stop();
	    	meshRenderer.renderer.enabled = false;
		}
  	}
	// --------------------------------------------------
	// --------------------------------------------------
 	private IEnumerator DisableMistletoeDueToShutdown(float delay)
 	{
		if (mistletoeShutdownActive)
		{
			yield return new WaitForSeconds(delay);
		}
		if (mistletoeShutdownActive)
		{
	   	 	animPos.Stop();
			audio.Stop();
	    	meshRenderer.renderer.enabled = false;
		}
  	}
	// --------------------------------------------------
	// --------------------------------------------------
	private IEnumerator StartStockingSpawn(float delay)
	{
		if (this.systemActive)
		{
			yield return new WaitForSeconds(delay);
		}
		if (systemActive)
		{
			SpawnStocking();
		}
	}
	// --------------------------------------------------
	// --------------------------------------------------
	private IEnumerator PoofComplete(float delay)
  	{
		if (this.systemActive)
		{
			yield return new WaitForSeconds(delay);
		}
		if (systemActive)
		{
	    	// Ends the mistletoe phase and parks the mistletoe at local y 1000.
	    	systemActive = false;
		    audio.Stop();
		    myTransform.localPosition = new Vector3(0.0f, 1000.0f, 0.0f);
		}
  	}
	// --------------------------------------------------
	// --------------------------------------------------
  	private IEnumerator PoofCompleteDueToShutdown(float delay)
  	{
		if (mistletoeShutdownActive)
		{
			yield return new WaitForSeconds(delay);
		}
		if (mistletoeShutdownActive)
		{
		    myTransform.localPosition = new Vector3(0.0f, 1000.0f, 0.0f);
			// Clearing this flag lets StartMistletoeGamePlay accept a new run once the stocking is
			// also done.
			mistletoeShutdownActive = false;
		}
	}
	// --------------------------------------------------
	// --------------------------------------------------
 	private void StartMistletoeDialog()
 	{
		if (systemActive)
		{
		    // The integer Random.Range excludes its upper bound, so the index runs from 0 to
		    // Length - 1.
		    currentConvoIndex = UnityEngine.Random.Range(0, this.voOrangeInteraction.Length);
		    if (mgr_Game.s_Instance.isVOActive)
			{
				// Orange-first clips go to the PlayMistletoeConvoAudio hook. Other clips open with
				// the mistletoe's own line after 0.5 s, flagged false so that Orange's turn
				// follows.
				if (mistletoeClipOrangeInitiation[currentConvoIndex])
				{
				    if (PlayMistletoeConvoAudio != null)
					{
						PlayMistletoeConvoAudio(currentConvoIndex, false);
				    }
				}
				else
				{
				    StartCoroutine(this.PlayMistletoeAudio(0.5f, false));
				}
		    }
			else
			{
				// With voice off there is no dialog, and the mistletoe despawns after 5.1 s
				// scaled.
				StartCoroutine(this.DespawnMistletoe(5.1f * Time.timeScale));
		    }
		}
	}
	// --------------------------------------------------
	// --------------------------------------------------
	private IEnumerator PlayMistletoeAudio(float delay, bool dispatchComplete)
	{
		if (systemActive)
		{
			// This method and PlayMistletoeBehold scale the delay themselves, so callers pass
			// unscaled seconds; the other coroutines get delays their callers have already scaled.
			yield return new WaitForSeconds(delay * Time.timeScale);
		}
		if (systemActive)
		{
	    	mgr_Audio.s_Instance.LowerAudioLevels();
		    audio.Stop();
	    	audio.clip = voOrangeInteraction[currentConvoIndex];
	    	audio.Play();
			mySprite.PlayAnim("ani_Talk");
	    	// Once the clip ends, the dispatcher either moves on to behold (flag true) or hands
	    	// the turn to Orange (flag false).
	    	StartCoroutine(this.DispatchMistletoeAudioCompleteEvent(audio.clip.length * Time.timeScale, dispatchComplete));
		}
	}
	// --------------------------------------------------
	// --------------------------------------------------
	private IEnumerator PlayMistletoeBehold(float delay)
	{
		if (systemActive)
		{
			yield return new WaitForSeconds(delay * Time.timeScale);
		}
		if (systemActive)
		{
	    	mgr_Audio.s_Instance.LowerAudioLevels();
		    audio.Stop();
	    	// Picks a random behold clip and despawns the mistletoe when that clip ends.
	    	int index = UnityEngine.Random.Range(0, voBehold.Length);
	    	audio.clip = voBehold[index];
	    	audio.Play();
			mySprite.PlayAnim("ani_Behold");
	   	 	StartCoroutine(this.DespawnMistletoe(audio.clip.length * Time.timeScale));
		}
  	}
	// --------------------------------------------------
	// --------------------------------------------------
  	private IEnumerator DispatchMistletoeAudioCompleteEvent(float theDelay, bool complete)
  	{
		if (systemActive)
		{
			yield return new WaitForSeconds(theDelay);
		}
		if (systemActive)
		{
			mySprite.PlayAnim("ani_Mistletoe_Idle");
			if (complete)
			{
	    		StartCoroutine(this.PlayMistletoeBehold(0.5f));
			}
			else if (PlayMistletoeConvoAudio != null)
			{
			    // Orange's reply after the mistletoe's opening line, flagged true; a
			    // MistletoeAudioComplete(true) then leads to behold.
			    PlayMistletoeConvoAudio(currentConvoIndex, true);
			}
		}
	}
	// --------------------------------------------------
	// --------------------------------------------------
	private void SpawnStocking()
	{
		if (systemActive)
		{
			if (!stockingActive)
			{
				// Set before StartGameplay, so later spawn calls are ignored until
				// StockingEndGamePlay clears it.
				stockingActive = true;
				if (StartGameplay != null)
				{
					StartGameplay(stockingSpawnIndex);
				}
			}
		}
	}
	// --------------------------------------------------
	// --------------------------------------------------
	private void ShutdownSystem(int zone)
	{
		// The two zones are checked separately, so a zone holding both parts shuts both down in
		// one call.
		if (mistletoeSpawnIndex == zone)
	  	{
			if (systemActive)
			{ // shutdown mistletoe
				// Clearing systemActive drops the pending normal-path coroutines; the shutdown
				// path then runs on mistletoeShutdownActive.
				if (!mistletoeShutdownActive)
				{
				    // call shutdown for mistletoe
				    systemActive = false;
				    // animPos is still null when the shutdown comes before EnableMistletoe has run.
				    if (animPos != null)
				    {
				    	animPos.Stop();
				    }
				    audio.Stop();
				    mistletoeShutdownActive = true;
				    DespawnMistletoeDueToShutdown();
			    }
		    }
		}
		if (stockingSpawnIndex == zone)
		{
			if (stockingActive)
			{ // shutdown stocking
				if (!stockingShutdownActive)
				{
					// Blocks repeat EndGamePlay calls until StockingEndGamePlay clears the flag.
					stockingShutdownActive = true;
					if (EndGamePlay != null)
					{
						EndGamePlay();
					}
				}
			}
		}
	}
	// --------------------------------------------------
	// --------------------------------------------------
	private void StockingEndGamePlay()
	{
		// Raised by Stocking when its run ends; clearing both flags lets a new run start.
		stockingActive = false;
		stockingShutdownActive = false;
	}
	// --------------------------------------------------
	// --------------------------------------------------
	private void MistletoeAudioComplete(bool dispatchComplete)
	{
		// False means the mistletoe still owes its line, which plays after 0.5 s and is followed
		// by behold; true goes straight to behold.
		if (systemActive)
		{
			if (!dispatchComplete)
			{
				StartCoroutine(PlayMistletoeAudio(0.5f, true));
			}
			else
			{
				StartCoroutine(DispatchMistletoeAudioCompleteEvent(0.0f, dispatchComplete));		
			}
		}
	}
}
