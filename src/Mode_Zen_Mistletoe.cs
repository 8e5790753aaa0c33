/*
 * Runs a mistletoe sequence in a chosen spawn zone: it poofs into view, holds a conversation with
 * the orange through static delegates, says a behold line, disappears, and then asks for a
 * stocking to start in a zone that differs from its own where the list allows. mgr_Zen starts it
 * with a list of valid zones and ends it zone by zone through ShutdownSystem, and the orange
 * reports finished lines back through MistletoeAudioComplete. The systemActive and stockingActive
 * flags and the two shutdown flags carry the shared state. Most coroutines check their flag both
 * before and after waiting, so a sequence cut short by a shutdown stops acting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Mode_Zen_Mistletoe : MonoBehaviour
{
	//Delegates
	public delegate void MistletoeAudioDelegate  (int convoIndex, bool dispatchCompleteEvent);
	/// <summary>
	/// Asks the orange to play the line for a convo index; the mistletoe passes false when the
	/// orange speaks first and true when the orange is replying to it.
	/// </summary>
	public static MistletoeAudioDelegate PlayMistletoeConvoAudio;
	public delegate void MistletoeStartGameplay (int spawnIndex);
	public static MistletoeStartGameplay StartGameplay;
	public delegate void MistletoeGameplay();
	public static MistletoeGameplay EndGamePlay;
	
	//Static Instance
	public static Mode_Zen_Mistletoe s_Instance;
	
	//Property Declaration
	public bool MistletoeSystemActive {
		get { 
			if(systemActive || stockingActive){
				return true;
			} else {
				return false;
			}
		}
	}
	
	/// <summary>
	/// True when nothing is running or once DespawnMistletoe has marked the talking done; during
	/// the stocking phase it is therefore already true.
	/// </summary>
	public bool SystemAudioComplete {
		get {
			if(!MistletoeSystemActive || 
				(MistletoeSystemActive && systemAudioComplete)){
				return true;
			}else {
				return false;
			}
		}
	}
	
	public int MistletoeSpawnIndex {
		get { return mistletoeSpawnIndex; }
	}
	
	public int StockingSpawnIndex {
		get { return stockingSpawnIndex; }
	}
	
	//Member Declaration
	public ParticleSystem poof;
	public Renderer meshRenderer;
	public Vector3[] poofParticlePositions;
	public Vector3[] spawnPositions;
	public Mode_Zen_Stocking stocking;
	public PackedSprite mySprite;
	//Audioo
	public AudioClip[] voOrangeInteraction;
	public AudioClip[] voBehold;
	//Convo
	private Dictionary<int, bool> mistletoeClipOrangeInitiation;
	private AudioClip currAudioClip;
	 
	//Transforms
	private Transform myTransform;
	private Transform poofTransform;
	
	//Active Variables
	private bool systemActive;
	private bool mistletoeShutdownActive;
	private bool stockingShutdownActive;
	private bool stockingActive;
	private bool systemAudioComplete;
	
	//State Variables
	private int currentConvoIndex;
	
	//Tweens
	private AnimatePosition animPos;
	
	//Spawn Variables
	private int mistletoeSpawnIndex;
	private int stockingSpawnIndex;
	
	//Event Registration ------------------------------------------------------------------------------------
	private void OnEnable(){
		//Orange delegate
		Mode_Zen_Orange.MistletoeAudioComplete += MistletoeAudioComplete;
		
		//Color configs
		mgr_Zen.StartMistletoeGamePlay += StartMistletoeGamePlay;
		mgr_Zen.EndMistletoeGamePlay += ShutdownSystem;
		
		//Stocking
		Mode_Zen_Stocking.EndGamePlay += StockingEndGamePlay;
	}
	
	private void OnDisable(){
		//Orange delegate
		Mode_Zen_Orange.MistletoeAudioComplete -= MistletoeAudioComplete;
		
		//Color configs
		mgr_Zen.StartMistletoeGamePlay -= StartMistletoeGamePlay;
		mgr_Zen.EndMistletoeGamePlay -= ShutdownSystem;
		
		//Stocking
		Mode_Zen_Stocking.EndGamePlay -= StockingEndGamePlay;
	}
	
	// Use this for initialization
	private void Start ()
	{
		//Transform
		myTransform = gameObject.transform;
		poofTransform = poof.gameObject.transform;
	}
	
	private void Awake(){
		s_Instance = this;
		
		//Audio
		mistletoeClipOrangeInitiation = new Dictionary<int, bool>();
		mistletoeClipOrangeInitiation.Add(0, true);
		mistletoeClipOrangeInitiation.Add(1, false);
		mistletoeClipOrangeInitiation.Add(2, false);
		mistletoeClipOrangeInitiation.Add(3, false);
	}
	
	//Event Subscription Delegates
	private void StartMistletoeGamePlay(int[] validSpawnIndexes){
		// A new start is ignored while any part of an earlier sequence or its shutdown is still
		// running.
		if(!systemActive && !stockingActive && !mistletoeShutdownActive && !stockingShutdownActive){
			if(validSpawnIndexes.Length == 1){
				mistletoeSpawnIndex = validSpawnIndexes[0];
				stockingSpawnIndex = validSpawnIndexes[0];
			} else if(validSpawnIndexes.Length > 1){
				
				// With two or more zones, the stocking index is redrawn until it differs from the
				// mistletoe's; for zones {2, 5}, if the mistletoe draws index 0 (zone 2), the
				// stocking must take index 1 (zone 5). With duplicate values in the list, both can
				// still land in the same zone.
				int mistIndex = Random.Range(0, validSpawnIndexes.Length);
				int stockIndex = Random.Range(0, validSpawnIndexes.Length);
				while(stockIndex == mistIndex){
					stockIndex = Random.Range(0, validSpawnIndexes.Length);
				}
				
				mistletoeSpawnIndex = validSpawnIndexes[mistIndex];
				stockingSpawnIndex = validSpawnIndexes[stockIndex];
				
			} else {
				//Shit out and return
				systemActive = false;
				// An empty list starts nothing and stops the bobbing and sound.
				animPos.Stop();
				audio.Stop();
				return;
			}
			
			// Cleared so that SystemAudioComplete reports false while this mistletoe talks.
			systemAudioComplete = false;
			systemActive = true;
			SpawnMistletoe();
		}
	}
	
	//New functions
	private void SpawnMistletoe(){
		if(systemActive){
			myTransform.localPosition = spawnPositions[mistletoeSpawnIndex];
			poofTransform.localPosition = poofParticlePositions[mistletoeSpawnIndex];
			
			if(mgr_Zen.s_Instance.isSpecialActive){
				poof.Play();
			}
			if(mgr_Zen.s_Instance.isSFXActive){
				poof.audio.Play();
			}
			
			// The mesh appears after an eighth of the poof's duration, and the conversation starts
			// at 30% of the poof sound's length, scaled.
			StartCoroutine(EnableMistletoe(poof.duration / 8.0f));
			StartCoroutine(KickoffConvo(poof.audio.clip.length * Time.timeScale * 0.3f));
		}
	}
	
	/// <summary>
	/// After the wait it marks the talking done, starts the exit poof 0.6 scaled seconds later and
	/// asks for the stocking straight away.
	/// </summary>
	private IEnumerator DespawnMistletoe(float delay){
		//Sanity check
		if(systemActive){
			yield return new WaitForSeconds(delay);
			//Do a sanity check
			if(systemActive){
				systemAudioComplete = true;
				mySprite.PlayAnim("ani_Mistletoe_Idle");
				poofTransform.localPosition = poofParticlePositions[mistletoeSpawnIndex];
				StartCoroutine(StartDisableMistletoe(0.6f * Time.timeScale));
				StartCoroutine(StartStockingSpawn(0.0f));
			}
		}
	}
	
	private void DespawnMistletoeDueToShutdown(){
		//Sanity check
		if(mistletoeShutdownActive){
			poofTransform.localPosition = poofParticlePositions[mistletoeSpawnIndex];
			
			if(mgr_Zen.s_Instance.isSpecialActive){
				poof.Play();
			}
			if(mgr_Zen.s_Instance.isSFXActive){
				poof.audio.Play();
			}
			
			StartCoroutine(DisableMistletoeDueToShutdown(poof.duration / 8.0f));
			StartCoroutine(PoofCompleteDueToShutdown(poof.audio.clip.length * Time.timeScale));
		}
	}
	
	//Coroutines
	IEnumerator EnableMistletoe(float delay){
		if(systemActive){
			yield return new WaitForSeconds(delay);
			meshRenderer.renderer.enabled = true;
			// Bobs the mistletoe 0.5 units up from its spawn point and back in a looping
			// ping-pong.
			animPos = AnimatePosition.Do(gameObject, 
				EZAnimation.ANIM_MODE.Loop, 
				myTransform.localPosition, new Vector3(myTransform.localPosition.x, myTransform.localPosition.y + 0.5f, myTransform.localPosition.z), 
				EZAnimation.linear, 
				-1.0f * Time.timeScale, 0.0f, 
				null, null);
			animPos.pingPong = true;
		}
	}
	
	IEnumerator KickoffConvo(float delay){
		//Sanity check
		if(systemActive){
			yield return new WaitForSeconds(delay);
			StartMistletoeDialog();
		}
	}
	
	IEnumerator StartDisableMistletoe(float delay){
		//Sanity check
		if(systemActive){
			yield return new WaitForSeconds(delay);
			//Do a sanity check
			if(systemActive){
				if(mgr_Zen.s_Instance.isSpecialActive){
					poof.Play();
				}
				if(mgr_Zen.s_Instance.isSFXActive){
					poof.audio.Play();
				}
				
				StartCoroutine(DisableMistletoe(poof.duration / 8.0f));
				StartCoroutine(PoofComplete(poof.audio.clip.length * Time.timeScale));
			}
		}
	}
	
	IEnumerator DisableMistletoe(float delay){
		//Sanity check
		if(systemActive){
			yield return new WaitForSeconds(delay);
			//Do a sanity check
			if(systemActive){
				animPos.Stop();
				meshRenderer.renderer.enabled = false;
			}
		}
	}
	
	IEnumerator DisableMistletoeDueToShutdown(float delay){
		//Sanity check
		if(mistletoeShutdownActive){
			yield return new WaitForSeconds(delay);
			//Do a sanity check
			if(mistletoeShutdownActive){
				animPos.Stop();
				audio.Stop();
				meshRenderer.renderer.enabled = false;
			}
		}
	}
	
	IEnumerator StartStockingSpawn(float delay){
		//Sanity check
		if(systemActive){
			yield return new WaitForSeconds(delay);
			//Do a sanity check
			if(systemActive){
				SpawnStocking();
			}
		}
	}
	
	IEnumerator PoofComplete(float delay){
		if(systemActive){
			yield return new WaitForSeconds(delay);
			//Do do a sanity check
			if(systemActive){
				systemActive = false;
				audio.Stop();
				// The mistletoe is parked at y 1000 rather than deactivated, so the GameObject
				// stays active.
				myTransform.localPosition = new Vector3(0.0f, 1000.0f, 0.0f);
			}
		}
	}
	
	IEnumerator PoofCompleteDueToShutdown(float delay){
		if(mistletoeShutdownActive){
			yield return new WaitForSeconds(delay);
			//Do do a sanity check
			if(mistletoeShutdownActive){
				myTransform.localPosition = new Vector3(0.0f, 1000.0f, 0.0f);
				// Clearing this flag is what lets StartMistletoeGamePlay accept the next start.
				mistletoeShutdownActive = false;
			}
		}
	}
	
	private void StartMistletoeDialog(){
		//Sanity check
		if(systemActive){
			currentConvoIndex = Random.Range(0, voOrangeInteraction.Length);
		
			if(mgr_Zen.s_Instance.isVOActive){
				if(mistletoeClipOrangeInitiation[currentConvoIndex]){
					//Send notification
					if(PlayMistletoeConvoAudio != null){
						PlayMistletoeConvoAudio(currentConvoIndex, false);
					}
				} else {
					StartCoroutine(PlayMistletoeAudio(0.5f, false));
				}
			} else {
				// Without voice there is no conversation, and the mistletoe despawns after 5.1
				// scaled seconds.
				StartCoroutine(DespawnMistletoe(5.1f * Time.timeScale));
			}
		}
	}
	
	IEnumerator PlayMistletoeAudio(float delay, bool dispatchComplete){
		//Sanity check
		if(systemActive){
			yield return new WaitForSeconds(delay * Time.timeScale);
			//Sanity check
			if(systemActive){
				//Interrupt other audio
				mgr_Audio_Zen.s_Instance.LowerAudioLevels();
				audio.Stop();
				audio.clip = voOrangeInteraction[currentConvoIndex];
				audio.Play();
				//switch to appropriate animation
				mySprite.PlayAnim("ani_Talk");
				StartCoroutine(DispatchMistletoeAudioCompleteEvent(audio.clip.length * Time.timeScale, dispatchComplete));
			}
		}
	}
	
	IEnumerator PlayMistletoeBehold(float delay){
		//Sanity check
		if(systemActive){
			yield return new WaitForSeconds(delay * Time.timeScale);
			//Sanity check
			if(systemActive){
				mgr_Audio_Zen.s_Instance.LowerAudioLevels();
				audio.Stop();
				int index = Random.Range(0, voBehold.Length);
				audio.clip = voBehold[index];
				audio.Play();
				mySprite.PlayAnim("ani_Behold");
				StartCoroutine(DespawnMistletoe(audio.clip.length * Time.timeScale));
			}
		}
	}
	
	IEnumerator DispatchMistletoeAudioCompleteEvent(float theDelay, bool complete){
		//Sanity check
		if(systemActive){
			yield return new WaitForSeconds(theDelay);
			//Sanity check
			if(systemActive){
				mySprite.PlayAnim("ani_Mistletoe_Idle");
				// True means both sides have spoken, so the behold line follows; false hands the
				// orange its cue to reply.
				if(complete){
					StartCoroutine(PlayMistletoeBehold(0.5f));
				} else {
					if(PlayMistletoeConvoAudio != null){
						PlayMistletoeConvoAudio(currentConvoIndex, true);
					}
				}
			}
		}
	}
	
	private void SpawnStocking(){
		//Sanity check
		if(systemActive && !stockingActive){
			stockingActive = true;
			if(StartGameplay != null){
				StartGameplay(stockingSpawnIndex);
			}
		}
	}
	
	private void ShutdownSystem(int zone){
		//We want to check to make sure that the event is intended for the mistletoe system
		if(mistletoeSpawnIndex == zone && systemActive && !mistletoeShutdownActive){
			systemActive = false;
			// animPos is still null when the shutdown comes before EnableMistletoe has run.
			if(animPos != null){
				animPos.Stop();
			}
			audio.Stop();
			mistletoeShutdownActive = true;
			DespawnMistletoeDueToShutdown();
		}
		
		// This does not clear stockingActive itself; it stays set until Mode_Zen_Stocking raises
		// its own EndGamePlay.
		if(stockingSpawnIndex == zone && stockingActive && !stockingShutdownActive){
			//This is what is supposed to kick off mgr_Zen_endgameplay
			stockingShutdownActive = true;
			if(EndGamePlay != null){
				EndGamePlay();
			}
		}
	}
	
	private void StockingEndGamePlay(){
		stockingActive = false;
		stockingShutdownActive = false;
	}
	
	/// <summary>
	/// False means the orange opened, so the mistletoe now plays its own line and then goes on to
	/// behold; true means the orange's reply is done, so it goes straight to behold with no delay.
	/// </summary>
	private void MistletoeAudioComplete(bool dispatchComplete){
		//Sanity check
		if(systemActive){
			if(!dispatchComplete){
				StartCoroutine(PlayMistletoeAudio(0.5f, true));
			} else {
				StartCoroutine(DispatchMistletoeAudioCompleteEvent(0.0f, dispatchComplete));
			}
		}
	} 
}
