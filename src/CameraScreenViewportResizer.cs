using UnityEngine;

/// <summary>
/// CameraScreenViewportResizer: Ensures that the art in viewable, as non stretched as possible
/// </summary>
public class CameraScreenViewportResizer : MonoBehaviour
{
	//-----------------------------------------------------------------------
	// Custom Vars
	//-----------------------------------------------------------------------
    private Camera _camera;
    public float _origScreenWidth = 320.0f;
    public float _origScreenHeight = 480.0f;


	//-----------------------------------------------------------------------
	// Methods
	//-----------------------------------------------------------------------
    // only apply this script to an object that has the camera component on it or one of its children
    private void Start()
    {
        if (Platforms.platform == Platform.iPad || Platforms.platform == Platform.iPadRetina)
        {
            _origScreenWidth = 768.0f;
            _origScreenHeight = 1024.0f;
        }
        
        _camera = this.gameObject.GetComponent<Camera>();
        if (_camera == null)
            Debug.LogError("ERROR: (" + this.gameObject.name + ") failed to find attached camera");

        // Example: 320 by 480 gives a ratio of 0.667, while a 640 by 960 screen matches it and
        // fills the whole screen.
        float origRatio = _origScreenWidth / _origScreenHeight;
        float newRatio = (float)Screen.width / (float)Screen.height;
		
        Rect r;
        r = new Rect();
        float wExtra = 0;
        float hExtra = 0;
        if (newRatio > origRatio)
        {
            // On a screen wider than the art, pillarbox it: full height and a centred width. For
            // 1024 by 768 with a 0.667 ratio, the width is 512 pixels, giving a viewport width of
            // 0.5 and an x of 0.25.
            wExtra = Screen.height * origRatio;
            r.height = 1.0f;
            r.width = wExtra / Screen.width;
            r.y = 0.0f;
            r.x = (1.0f - r.width) / 2.0f;
        }
        else
        {
            // On a screen narrower or taller than the art, letterbox it with full width and a
            // centred height.
            hExtra = Screen.width / origRatio;
            r.width = 1.0f;
            r.height = hExtra / Screen.height;
            r.x = 0.0f;
            r.y = (1.0f - r.height) / 2.0f;
        }
        _camera.rect = r;
    }


	//-----------------------------------------------------------------------
	// Events
	//-----------------------------------------------------------------------
    private void OnApplicationPause(bool paused)
    {
        if (!paused)
        {
            // EtceteraAndroid has a bug where after exiting the app the PROGRESS meter is stuck up on re-enter
            // in order to fix this issue we need to do a show and hide
            EtceteraAndroid.showProgressDialog("", "");
            EtceteraAndroid.hideProgressDialog();
        }
    }
}
