using UnityEngine;

/// <summary>
/// CameraLetterBox:  This is the camera that houses our background for the walled off area.
/// </summary>
public class CameraLetterBox : MonoBehaviour 
{

    private void Awake()
    {
		// Set Depth Appropriately So It Happens Before Our Screen Is Drawn
        camera.depth = Camera.main.depth - 1;  
    }
	
	private void Start()
	{
	}
}
