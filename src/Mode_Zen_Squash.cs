/*
 * Plays a random line after the squash smash, lowering other audio and turning the talk animation
 * left or right by side. Update watches mouthMove, and when the clip stops it returns to idle,
 * raises the audio and tells the cutting board through SquashSmashAudioFinished.
 */
using UnityEngine;

public class Mode_Zen_Squash : MonoBehaviour
{
    public PackedSprite mySprite;
    public Vector3 leftBoardEndSmashPos;
    public Vector3 rightBoardEndSmashPos;
    public Vector3 leftBoardStartSmashPos;
    public Vector3 rightBoardStartSmashPos;
    public AudioClip[] voAfterSmashDialog;
    public Mode_Zen_CuttingBoard cuttingBoard;
    
    private Transform myTransform;
    private bool mouthMove = false;
    private AudioClip currAudioClip;
    
    // Use this for initialization
    void Start ()
    {
        myTransform = gameObject.transform;
    }
    
   public void Update()
   {
      if(mouthMove == true && audio.isPlaying == false)
      {
         currAudioClip = null;
         mouthMove = false;
         mySprite.PlayAnim("ani_Idle");
         mgr_Audio_Zen.s_Instance.RaiseAudioLevels();
         cuttingBoard.SquashSmashAudioFinished();
      }
   }
   
   public void PlaySmashEndClip(bool isLeftSide)
   {
      // The int Range excludes its upper bound, so every clip in voAfterSmashDialog can be picked.
      int tRand = Random.Range(0,voAfterSmashDialog.Length);
      currAudioClip = voAfterSmashDialog[tRand];
      
      mgr_Audio_Zen.s_Instance.LowerAudioLevels();
      
      audio.Stop();
      audio.clip = currAudioClip;
      audio.Play();
      
      if(isLeftSide == true)
      {
          mySprite.PlayAnim("ani_Talk_Left");
      }
      else
      {
          mySprite.PlayAnim("ani_Talk_Right");
      }
      
      mouthMove = true;
   }
}
