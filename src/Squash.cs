using UnityEngine;

public class Squash : MonoBehaviour {
	
	public PackedSprite mySprite;

	// these values must be called off editor side 
	public Vector3 leftBoardEndSmashPos;
	public Vector3 rightBoardEndSmashPos;
	public Vector3 leftBoardStartSmashPos;
	public Vector3 rightBoardStartSmashPos;
	
	public AudioClip[] voAfterSmashDialog;
	
	public CuttingBoard cuttingBoard;

	private Transform myTransform;
	
	private bool mouthMove;
	
	private AudioClip currAudioClip;
	
	#region State_Methods
	
	void Start( ) 
	{
		myTransform = gameObject.transform;
	}
	
	/// <summary>
	/// The clip is treated as finished once the source stops playing. Audio levels are then
	/// restored and the cutting board is told.
	/// </summary>
	public void Update()
	{
		// Use this to track when the Audio clip for Squash has finished, if so move to idle posizion
        if ( mouthMove && !audio.isPlaying )
        {
			currAudioClip = null;
			mouthMove = false;
			mySprite.PlayAnim( "ani_Idle" );
			mgr_Audio.s_Instance.RaiseAudioLevels();
			cuttingBoard.SquashSmashAudioFinished();
        }
	}
	
	public void PlaySmashEndClip( bool isLeftSide )
	{
		// The int overload of Random.Range excludes the upper bound, so the index stays within the
		// array.
		int rndClip = Random.Range( 0, voAfterSmashDialog.Length );
		currAudioClip = voAfterSmashDialog[ rndClip ];
		mgr_Audio.s_Instance.LowerAudioLevels();
		
		// Stopping first cuts off any clip already playing, so only the new line is heard.
		audio.Stop();
		audio.clip = currAudioClip;
		audio.Play();
		
		if( isLeftSide )
		{
			mySprite.PlayAnim( "ani_Talk_Left" );
		}
		else
		{
			mySprite.PlayAnim( "ani_Talk_Right" );
		}
		
		mouthMove = true;
	}
	
	#endregion
}
