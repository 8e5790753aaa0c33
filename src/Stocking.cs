/*
 * A holiday catch target that appears at one spawn slot when Mistletoe.StartGameplay fires, scores
 * fruit caught in it, and vanishes with a poof on shutdown. Catching follows a small state
 * machine: FruitCatch moves Wait to Slip, the next Update enters Bob through
 * StartStockingFruitCatch, and after fruitCatchLength seconds in Bob, StopStockingFruitCatch
 * returns to Wait and shuts the stocking down. The systemActive and shutdownActive flags keep
 * start and shutdown from overlapping. Each delayed coroutine checks its flag again after waiting.
 * PoofComplete finally moves the stocking away and fires the static EndGamePlay event.
 */
using UnityEngine;
using System.Collections;

public class Stocking : MonoBehaviour 
{
	/// <summary>
	/// Static, so one handler list is shared by every Stocking instance.
	/// </summary>
	public static StockingGameplay EndGamePlay;
	
	private const int stateWait = 1;
	private const int stateSlip = 2;
	private const int stateBob = 3;
	
	public Vector3[] spawnPositions;
	public Collider[] fruitTriggers;
	
	public Vector3[] poofParticlePositions;
	
	public Renderer meshRenderer;
	public ParticleSystem poof;
	
	/// <summary>
	/// Indexes spawnPositions, poofParticlePositions and fruitTriggers, so these arrays must line
	/// up slot for slot.
	/// </summary>
	private int currentSpawnIndex;
	
	public int myState;
	public Transform myFruitTarget;
	
	public AudioClip sfx_FruitCatch;
	public AudioClip sfx_CupHit;
	
	public float fruitCatchLength;
	private float startFruitCatchTime;
	private float currFruitCatchTime;

	public int multValue;
	public bool allowMultipleFruitToBeScored;
	private bool bankShot;
	
	public SpriteText fieldScore;
	public Transform fieldScoreTrans;
	public GameObject fieldScoreGO;
	
	private string fruitType;
	
	private Transform stockingTransform;
	
	private Transform poofTransform;
	
	private bool systemActive;
	private bool shutdownActive;
	
	private Fruit caughtFruit;
	
	public void OnEnable()
	{
		Mistletoe.StartGameplay += StartStockingGameplay;
		Mistletoe.EndGamePlay += SystemShutdown;
	}
	
	public void OnDisable()
	{
		Mistletoe.StartGameplay -= StartStockingGameplay;
		Mistletoe.EndGamePlay -= SystemShutdown;
	}

	public void Start () 
	{
		fieldScore.Text = string.Empty;
		stockingTransform = this.gameObject.transform;
		poofTransform = poof.gameObject.transform;
	}
	
	public void Update () {
	
		// Slip lasts only one frame: it exists so the Bob timer starts in Update rather than
		// inside the collision callback.
		if ( myState == stateSlip )
		{
			StartStockingFruitCatch();
		}	
		else if ( myState == stateBob )
		{
			currFruitCatchTime = Time.time - startFruitCatchTime;
			
			if ( currFruitCatchTime >= fruitCatchLength )
			{
				StopStockingFruitCatch();		
			}
		}

	}
	
	#region Public_Methods
	
	// This is used to reset STOCKING state machine for every new level
	public void Init() 
	{
		myState = stateWait;
	}
	
	// Main entry method for all fruit catching logic and Stocking state advancments	
	public void FruitCatch( GameObject fruit ) 
	{
		iTween.Stop(gameObject);
		
		// Resetting state machine based on fruit catch triggering
		if ( myState == stateSlip ) 
		{
			// A catch during Slip is dropped without scoring, but the iTween.Stop above has still
			// run.
			return;
		}
		
		if ( myState == stateBob ) 
		{
			// Restarting the Submit state on multiple fruit bounces inside stocking
			startFruitCatchTime = Time.time;
		}
		else if ( myState == stateWait ) 
		{
			// First scorable catch from Stocking idle Wait state
			myState = stateSlip;
		}
		
		if ( mgr_Game.s_Instance.isSFXActive )
		{
			audio.PlayOneShot( sfx_FruitCatch );
		}
		
		fruit.collider.enabled = false;
		
		Fruit scorableFruit = fruit.GetComponent<Fruit>();
		
		if ( caughtFruit != null )
		{
			// A fruit that was already held is reset before the new one replaces it.
			caughtFruit.ResetFruit();
		}
		
		caughtFruit = scorableFruit;
		
		scorableFruit.StockingKill( gameObject, myFruitTarget );
		
		if ( scorableFruit.lastHit != string.Empty )
		{
			// It counts as a bank shot if the fruit touched something first, and either touched
			// two or more distinct things or its last hit was not this stocking.
			if ( scorableFruit.uniqueHits >= 2 || scorableFruit.lastHit != gameObject.name )
			{
				bankShot = true;
			}
			else
			{
				bankShot = false;
			}
		}
		else
		{
			bankShot = false;
		}
	
		// long form this for debugging
		int thisScoreValue = scorableFruit.myScoreBasedOnLevel[mgr_Game.s_Instance.currLevel] * multValue;
		
		if ( bankShot )
		{
			thisScoreValue += (thisScoreValue / 2);
		}
		
		mgr_Game.s_Instance.ScoreFruit( thisScoreValue );
		// The tag is kept for StartStockingFruitCatch, which runs on the next frame.
		fruitType = fruit.tag;
		
		DisplayFieldScore( thisScoreValue );
		
		Orange.s_Instance.HolidayScore();
	}
	
	public void DisplayFieldScore( int theScore )
	{
		fieldScore.Text = theScore.ToString();
		
		// MoveFrom starts the score text 0.27 lower in local y and slides it back to its resting
		// spot. FieldScoreComplete on this object then clears the text.
		iTween.MoveFrom( fieldScoreGO, iTween.Hash("y", -0.27f, "time", 1.5f * Time.timeScale, "islocal", true, "oncomplete", "FieldScoreComplete", "oncompletetarget", gameObject ) );
	}
	
	public void FieldScoreComplete()
	{
		fieldScore.Text = string.Empty;
	}
	
	// Start the catching of fruit by pausing the game (just the orange's logic is frozen by the submit state)
	// used to help the player notice the catch and influence the timing their next catch
	public void StartStockingFruitCatch()
	{
		startFruitCatchTime = Time.time;
		myState = stateBob;
		Orange.s_Instance.StockingEnter( fruitType, bankShot );
	}
	
	public void FruitReset()
	{
		if( !allowMultipleFruitToBeScored )
		{
			// Unless several fruit may score, the current slot's trigger is switched off.
			fruitTriggers[ currentSpawnIndex ].gameObject.SetActiveRecursively(false);
		}
		
		caughtFruit = null;
	}
	
	public void StopStockingFruitCatch()
	{
		audio.Stop();
		audio.clip = null;
		
		// Resetting state machine
		myState = stateWait;
	
		// Shutdown only acts if the stocking is still active, so this does nothing after an
		// earlier shutdown.
		SystemShutdown();
	}
	
	#endregion
	
	#region Local_Methods
	
	private void RemoveActiveFruit()
	{
		if( caughtFruit != null )
		{
			caughtFruit.ResetFruit();
		}
	}
	
	#endregion
	
	#region Event Methods
	
	public void GameOver()
	{
		iTween.Stop(gameObject);
	}
	
	public void ChangeAudioLevel( float level )
	{
		audio.volume = level;
	}
	
	public void StockingHit()
	{
		if ( mgr_Game.s_Instance.isSFXActive )
		{
			audio.PlayOneShot( sfx_CupHit );
		}
	}
	
	private void SystemShutdown()
	{
		// The guard keeps a second shutdown from running while the poof sequence is in progress.
		if( systemActive && !shutdownActive )
		{
			RemoveActiveFruit();
			
			systemActive = false;
			shutdownActive = true;
			
			fieldScore.Text = string.Empty;
			
			poofTransform.localPosition = poofParticlePositions[ currentSpawnIndex ];
		
			if ( mgr_Game.s_Instance.isSpecialActive )
			{
				poof.Play();
			}
			
			if ( mgr_Game.s_Instance.isSFXActive )
			{
				poof.audio.Play();
			}
			
			// The trigger and mesh go off after one eighth of the poof duration. The final cleanup
			// waits for the poof clip's length, even when SFX are off and the clip was not played.
			StartCoroutine( DisableStocking( poof.duration / 8f ) ); 
			StartCoroutine( PoofComplete( poof.audio.clip.length * Time.timeScale ) );
		}
	}
	
	private void StartStockingGameplay( int spawnIndex )
	{
		// A start request is ignored while active or mid-shutdown; the spawnIndex chooses the slot
		// for position, poof and trigger.
		if( !systemActive && !shutdownActive )
		{
			systemActive = true;
			currentSpawnIndex = spawnIndex;
			myState = stateWait;
			
			stockingTransform.localPosition = spawnPositions[ currentSpawnIndex ];
			poofTransform.localPosition = poofParticlePositions[ currentSpawnIndex ];
			
			if ( mgr_Game.s_Instance.isSpecialActive )
			{
				poof.Play();
			}
			
			if ( mgr_Game.s_Instance.isSFXActive )
			{
				poof.audio.Play();
			}
			
			StartCoroutine( EnableStocking( poof.duration / 8f ) );
		}
	}
	
	
	IEnumerator EnableStocking( float delay )
	{
		if( systemActive )
		{
			yield return new WaitForSeconds( delay );
			
			// Checked again after the wait, so a shutdown during the delay keeps the stocking
			// hidden.
			if( systemActive )
			{
				for( int i = 0; i < spawnPositions.Length; i++ )
				{
					// Only the current slot's trigger is enabled; every other slot is switched
					// off.
					if( i != currentSpawnIndex )
					{
						fruitTriggers[ i ].gameObject.SetActiveRecursively(false);
					}
					else
					{
						fruitTriggers[ i ].gameObject.SetActiveRecursively(true);
					}
				}
				
				meshRenderer.renderer.enabled = true;
			}
		}
	}
	
	
	IEnumerator DisableStocking( float delay )
	{
		if( shutdownActive )
		{
			yield return new WaitForSeconds( delay );
			
			// Skipped if the shutdown state ended during the wait.
			if( shutdownActive )
			{
				fruitTriggers[ currentSpawnIndex ].gameObject.SetActiveRecursively(false);
				meshRenderer.renderer.enabled = false;
			}
		}
	}

	IEnumerator PoofComplete( float delay )
	{
		if ( shutdownActive )
		{
			yield return new WaitForSeconds( delay );
			
			if( shutdownActive )
			{
				shutdownActive = false;
				// Moves the stocking to local y 1000 before the end event fires.
				stockingTransform.localPosition = new Vector3( 0, 1000, 0 );
				
				if( EndGamePlay != null )
				{
					EndGamePlay();
				}
			}
		}
	}
	
	#endregion
	
	public delegate void StockingGameplay();
}
