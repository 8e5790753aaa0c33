using UnityEngine;
using System.Collections;

/// <summary>
/// Holiday scoring target. State 1 waits for fruit, 2 means a fruit was just caught, 3 times the
/// catch window; systemActive and shutdownActive together gate appearing and vanishing.
/// </summary>
public class Mode_Zen_Stocking : MonoBehaviour {

	/// <summary>
	/// Raised once a shutdown's poof has finished and the stocking has been moved away.
	/// </summary>
	public static StockingGameplay EndGamePlay;
	
	
	//=============================================================================
	// VARIABLES
	//=============================================================================	
	public Vector3[] spawnPositions;
	
	 
	// Fruit Triggers
	public Collider[] fruitTriggers;
	
	//=============================================================================
	// SCRIPT INTERACTION VARIABLES
	//=============================================================================	
	private int currentSpawnIndex = 0;
		
	// Current Game State
	public int myState = 0;
	
	// Fruit target
	public Transform myFruitTarget;
	
	// Other Items
	public Vector3[] poofParticlePositions;
	public AudioClip sfx_FruitCatch;
	public AudioClip sfx_CupHit;
	public float fruitCatchLength;
	
	// Mesh Renderer
	public Renderer meshRenderer;
	
	
	//=============================================================================
	// STOCKING VARIABLES
	//=============================================================================
	public ParticleSystem poof;
	private float startFruitCatchTime;
	private float currFruitCatchTime;
	
	public int multValue;
	public bool allowMultipleFruitToBeScored = false;
	
	/// <summary>
	/// Set by every scored catch and passed on when state 3 begins.
	/// </summary>
	private bool bankShot = false;

	public SpriteText fieldScore;
	public Transform fieldScoreTrans;
	public GameObject fieldScoreGO;
	private string fruitType;
	
	private Transform stockingTransform;
	private Transform poofTransform;
	
	private bool systemActive = false;
	private bool shutdownActive = false;
	
	private Mode_Zen_Fruit caughtFruit = null;
	
	//=============================================================================
	//=============================================================================
	// EVENT HANDLING START
	//=============================================================================
	//=============================================================================	
	public void OnEnable() {
		// Appearing and vanishing are driven from Mode_Zen_Mistletoe, so the stocking only reacts
		// while enabled.
		Mode_Zen_Mistletoe.StartGameplay += StartStockingGameplay;
		Mode_Zen_Mistletoe.EndGamePlay += SystemShutdown;
	}

	//=============================================================================
	// Unsubscribe from events
	//=============================================================================
	public void OnDisable() {
		Mode_Zen_Mistletoe.StartGameplay -= StartStockingGameplay;
		Mode_Zen_Mistletoe.EndGamePlay -= SystemShutdown;
	} 
	
	//=============================================================================
	// EVENTS END
	//=============================================================================
	
	//=============================================================================
	//=============================================================================
	// MONOBEHAVIOUR START
	//=============================================================================
	//=============================================================================	
	/* @ Start */
	//=============================================================================	
	public void Start() {
		// Prep Score Text
		fieldScore.Text = string.Empty;
		
		// Cache Position
		stockingTransform = this.gameObject.transform;
		
		// Cache Poof Transform
		poofTransform = poof.gameObject.transform;
	}
	
	//=============================================================================	
	/* @ Update */
	//=============================================================================	
	public void Update() {
		if(myState == 2) {
			StartStockingFruitCatch();
		}
		else if(myState == 3) {
			// Measured from the latest catch, since each further catch in state 3 restarts the
			// window.
			currFruitCatchTime = Time.time - startFruitCatchTime;
			if(currFruitCatchTime >= fruitCatchLength) {
				StopStockingFruitCatch();
			}
		}
	}
	
	//=============================================================================
	//=============================================================================
	// MONOBEHAVIOUR END
	//=============================================================================
	//=============================================================================	
	public void Init() {
		myState = 1;
	}

	public void FruitCatch(GameObject fruit) {
		// Stops any tween running on the stocking itself before the catch is scored.
		iTween.Stop(this.gameObject);
		
		// A catch in state 2 is ignored; Update moves state 2 to 3 on the next frame.
		if(myState != 2) {
			if(myState == 3) {
				// Catching again in state 3 extends the catch window rather than changing state.
				startFruitCatchTime = Time.time;
			}	
			else if(myState == 1) {
				myState = 2;	
			}
			
			// Play a sound
			if(mgr_Zen.s_Instance.isSFXActive) {
				audio.PlayOneShot(sfx_FruitCatch);
			}
			
			// Turn off the fruit's collider
			fruit.collider.enabled = false;
			
			// Cache a reference to the fruit
			Mode_Zen_Fruit tempFruit = fruit.GetComponent<Mode_Zen_Fruit>();
			
			// Make sure the fruit is reset
			if(caughtFruit != null) {
				// Only one fruit is held at a time, so any earlier one is reset before it is
				// replaced.
				caughtFruit.ResetFruit();
			}
			
			// Hold a reference to the current fruit
			caughtFruit = tempFruit;
			
			// Kill the fruit
			tempFruit.StockingKill(this.gameObject, myFruitTarget);
			
				// Checking for a Bank Shot
				if(tempFruit.lastHit != string.Empty) {
					// Checking unique hits
					if(tempFruit.uniqueHits >= 2 || tempFruit.lastHit != this.gameObject.name) {
				        // Counts as a bank shot if the fruit touched at least two distinct things
				        // or last touched something other than this stocking.
				        bankShot = true;
			        }
					else {
						bankShot = false;	
					}
				}
				else {
					bankShot = false;	
				}
			
			// Calculate Score
			int fruitScore = tempFruit.myScoreBasedOnConfig[(int)mgr_Zen.s_Instance.currentConfig] * multValue;
			
			if(bankShot) {
				// Integer half bonus, so 10 becomes 15 and 7 becomes 10.
				fruitScore += fruitScore / 2;
			}
			
			// Score Fruit
			mgr_Zen.s_Instance.ScoreFruit(fruitScore);
			
			// Set the fruit's type
			fruitType = fruit.tag;
			
			// Play field score
			DisplayFieldScore(fruitScore);
			
			// Holiday Score
			Mode_Zen_Orange.s_Instance.HolidayScore();
		}	
	}
	
	public void DisplayFieldScore(int theScore) {
		// Set the text
		fieldScore.Text = theScore.ToString();
		
		// Run the iTween
		iTween.MoveFrom(fieldScoreGO, iTween.Hash("y", -0.27f, "time", 1.5f * Time.timeScale, "islocal", true, "oncomplete", "FieldScoreComplete", "oncompletetarget", this.gameObject));
	}
	
	public void FieldScoreComplete() {
		fieldScore.Text = string.Empty;
	}
		
	public void StartStockingFruitCatch() {
		// Update the State
		startFruitCatchTime = Time.time;
		myState = 3;
		
		// Change the top states if needed
		Mode_Zen_Orange.s_Instance.StockingEnter(fruitType, bankShot);
	}
	
	public void FruitReset() {
		if(!allowMultipleFruitToBeScored) {
			// Unless multiple fruit may score, the trigger is shut once its fruit resets.
			fruitTriggers[currentSpawnIndex].gameObject.SetActiveRecursively(false);
		}
		caughtFruit = null;
	}
	
	public void StopStockingFruitCatch() {
		audio.Stop();
		audio.clip = null;
		// Goes back to waiting before shutting down; shutdown does nothing unless the stocking is
		// active.
		myState = 1;
		SystemShutdown();
	}
	
	private void RemoveActiveFruit() {
		if(caughtFruit != null) {
			caughtFruit.ResetFruit();
		}
	}
	
	//=============================================================================
	/* @ GameOver */
	/** 
	 * @brief when the game is over the stocking no longer animates
	 */
	//=============================================================================
	public void GameOver() {	
		iTween.Stop(this.gameObject);
	}
	
	//=============================================================================
	/* @ Change Audio Level */
	/** 
	* @brief changes the audio level of the stocking
	* @param level: ranges from 0 - 1
	*/
	//=============================================================================
	public void ChangeAudioLevel(float level) {
		audio.volume = level;
	}

	//=============================================================================
	/* @ Hit */
	/** 
	 * @brief plays the hit sound of the stocking
	 */
	//=============================================================================	
	public void StockingHit() {	
		if(mgr_Zen.s_Instance.isSFXActive) {
			audio.PlayOneShot(sfx_CupHit);
		}
	}
	
	private void SystemShutdown() {
		// Runs once per appearance: a second end event while a shutdown is pending is ignored.
		if(systemActive && !shutdownActive) {
			// Close Any Fruit Active fruit
			RemoveActiveFruit();
			
			// Prevent fruit from being hit
			systemActive = false;
			// Stays set until PoofComplete, which also blocks a new appearance during the poof.
			shutdownActive = true;
			
			// Clear Field Score
			fieldScore.Text = string.Empty;
			
			// Move Poof
			poofTransform.localPosition = poofParticlePositions[currentSpawnIndex];
			
			// Poof!
			if(mgr_Zen.s_Instance.isSpecialActive) {
				poof.Play();
			}
			if(mgr_Zen.s_Instance.isSFXActive) {
				poof.audio.Play();
			}
			
			// Start Coroutines
			// Disable Stocking
			StartCoroutine(DisableStocking(poof.duration / 8f));

			// Poof Complete
			StartCoroutine(PoofComplete(poof.audio.clip.length * Time.timeScale));
		}
	}
	
	private void StartStockingGameplay(int spawnIndex) {
		
		// Ignored while already shown or still vanishing, so spawnIndex must index both position
		// arrays and fruitTriggers.
		if(!systemActive && !shutdownActive) {
			systemActive = true;
			
			currentSpawnIndex = spawnIndex;
			myState = 1;
			
			// Move Stocking
			stockingTransform.localPosition = spawnPositions[currentSpawnIndex];
			
			// Move Poof
			poofTransform.localPosition = poofParticlePositions[currentSpawnIndex];
			
			// Poof!
			if(mgr_Zen.s_Instance.isSpecialActive) {
				poof.Play();
			}
			if(mgr_Zen.s_Instance.isSFXActive) {
				poof.audio.Play();
			}
			
			// Enable Stocking
			StartCoroutine(EnableStocking(poof.duration / 8f));
		}
	}
	
	// Enable Stocking
	private IEnumerator EnableStocking(float delay) {
		// Each flag is checked again after the wait because a shutdown may have begun or finished
		// in between.
		if(systemActive) {
			// Wait
			yield return new WaitForSeconds(delay);
			
			// Enable - End Coroutines can override this.
			if(systemActive) {
				// Only the trigger for the current spawn point stays active; fruitTriggers needs
				// at least as many entries as spawnPositions.
				for(int i = 0; i < spawnPositions.Length; i++) {
					if(i != currentSpawnIndex) {
						fruitTriggers[i].gameObject.SetActiveRecursively(false);
					}
					else {
						fruitTriggers[i].gameObject.SetActiveRecursively(true);
					}
				}
				
				meshRenderer.renderer.enabled = true;
			}
		}
	}
	
	// Disable Stocking
	private IEnumerator DisableStocking(float delay) {
		if(shutdownActive) {
			// Wait 
			yield return new WaitForSeconds(delay);
			
			// Disable Stocking
			if(shutdownActive) {
				fruitTriggers[currentSpawnIndex].gameObject.SetActiveRecursively(false);
				meshRenderer.renderer.enabled = false;
			}
		}
	}
	
	// Poof Complete
	private IEnumerator PoofComplete(float delay) {
		if(shutdownActive) {
			// Let Poof Complete
			yield return new WaitForSeconds(delay);
			
			// Allow SystemShutdown to be called
			if(shutdownActive) {
				shutdownActive = false;
				
				// Move Stocking
				stockingTransform.localPosition = new Vector3(0f, 1000f, 0f);

				if(EndGamePlay != null) {
					EndGamePlay();
				}
			}
		}
	}

    public delegate void StockingGameplay();
}
