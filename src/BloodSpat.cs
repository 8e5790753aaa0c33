using UnityEngine;
using System.Collections;

/// <summary>
/// BloodSpat:  Appears when a fruit is destroyed (Catch, Fling, Tease), plays an animation.
/// </summary>
public class BloodSpat : MonoBehaviour 
{
	//-----------------------------------------------------------------------
	// Custom Vars
	//-----------------------------------------------------------------------
    public Vector3 baseSpawnPoint;
	
	public int maxUnitOffset = 10;	// Max Offset From Center(DEFAULT)
	public int minSize = 4;			// Min Size Uniform Scale
	public int maxSizes = 20;       // Max Size Uniform Scale
	
	public float lengthOfFall = 4.5f;   // Seconds spent falling/fading
	
	public float minLengthOfAlphaStartBuffer = 0.1f;   // Min/Max in seconds before fall starts and fade starts
	public float maxLengthOfAlphaStartBuffers = 0.2f;

	public int minFallDistance = 50;
	public int maxFallDistances = 145;
	
	public float scaleAnimLengths = 0.15f;  
	
	// Easing type.  If you add or remove one, be sure to adjust 'EZGUI_IN_Interpolators' enum
	private enum EZGUI_IN_Interpolators
	{
		linear = 0,
		cubicIn,
		expIn,
		quadraticIn,
		quarticIn,
		quinticIn,
		sinusIn,
		
		count
	};
	
	
	private Transform myTransform;
	private PackedSprite mySprite;
	
	private float alphaBuffer;  // Seconds until it starts to fade, will be randomly set in Spawn() with min/max
	private int fallDistance;   // How far the fade falls
	private int easeType;   // EZGUI_IN_Interpolators We randomize what type of easing it uses for fun on the fall
	
	
	//-----------------------------------------------------------------------
    // Methods
    //-----------------------------------------------------------------------
	private void Start()
	{
		myTransform = gameObject.transform;
		mySprite = gameObject.GetComponent<PackedSprite>();
	}
	
	// Colled by mgr_Game:  Used by FruitDestroy (Catch, Tease, Fling) it's used to spawn a blood spat.
	public void Spawn(Fruit fruit)
	{
		gameObject.active = true;
		
		// Set the appropriate sprite for the fruit passed in
		switch(fruit.myType)
		{
			case Fruit.Type.Apple:
				mySprite.PlayAnim(0);
				break;
			case Fruit.Type.Banana:
				mySprite.PlayAnim(1);
				break;
			case Fruit.Type.Cantaloupe:
				mySprite.PlayAnim(3);
				break;
			case Fruit.Type.Figglecorn:
				mySprite.PlayAnim(6);
				break;
			case Fruit.Type.Holiday:
				mySprite.PlayAnim(5);
				break;
			case Fruit.Type.Pineapple:
				mySprite.PlayAnim(4);
				break;
			case Fruit.Type.Special:
				mySprite.PlayAnim(1);
				break;
			case Fruit.Type.Strawberry:
				mySprite.PlayAnim(5);
				break;
			case Fruit.Type.Tomato:
				mySprite.PlayAnim(2);
				break;
		}
		
		
		// Determine Size Randomly based on variables set
		int size = Random.Range(minSize, maxSizes + 1);   // + 1 because exclusive at top end
		
		// Calculate Offset based on variables and vectors set (Splat won't be in the same position, it varies)
		int xOffset = Random.Range(-maxUnitOffset, maxUnitOffset + 1);  // + 1 because exclusive at top end
		int yOffset = Random.Range(-maxUnitOffset, maxUnitOffset + 1);
		
		// Time until we start to fade, in seconds
		alphaBuffer = Random.Range(minLengthOfAlphaStartBuffer, maxLengthOfAlphaStartBuffers);
		
		// How far the splat will fall as it animates.
		fallDistance = Random.Range(minFallDistance, maxFallDistances + 1);
		
		// Ease Type random, 'EZGUI_IN_Interpolators' to know what setting is what.
		easeType = Random.Range(0, (int)EZGUI_IN_Interpolators.count);
		
		// Set Scale Size and Position
		myTransform.localScale = new Vector3(size, size, size);  // Set Scale To Random Size
		myTransform.localPosition = new Vector3(baseSpawnPoint.x + xOffset, baseSpawnPoint.y + yOffset, 0);   // Set the Random Offset
		
		// Set the initial full color for fade, will get changed after the Scale Animations are complete
		FadeSprite.Do(mySprite, EZAnimation.ANIM_MODE.To, new Color(1, 1, 1, 1), EZAnimation.linear, 0.0f, 0.0f, null, null);
		
		// Animate the scale into view.  Then we call for the alpha animation to start. 
		AnimateScale.Do(gameObject, EZAnimation.ANIM_MODE.FromTo, new Vector3(minSize, minSize, minSize), new Vector3(size, size, size), 
		                                                          EZAnimation.sinusIn,
		                                                          scaleAnimLengths * Time.timeScale, 0.0f, null, ScaleCompleted);
	}
	
	// Called by EZAnimation via Spawn:  Starts the Alpha / Falling animation, StartSplatFade is called after our our predefined delay.
	private void ScaleCompleted(EZAnimation anim)
	{
		// The fade starts as soon as the scale animation ends; the fall starts alphaBuffer seconds
		// later and ends the splat.
		FadeSpriteAlpha.Do(mySprite, EZAnimation.ANIM_MODE.FromTo, new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), EZAnimation.sinusIn, 
		                                                      lengthOfFall * Time.timeScale, 0.0f, null, null);
		
		StartCoroutine(StartSplatFade(alphaBuffer * Time.timeScale));
	}
	
	// Called from ScaleCompleted to start the Predefined delay for the fade, then it starts the actual fall / fade animations at the same time
	private IEnumerator StartSplatFade(float delay)
	{
		// Fall distance is subtracted from the local y at this moment, once the delay has passed.
		yield return new WaitForSeconds(delay);
		
		switch(easeType)   // Mix it up gameplay teste revealed this was a bit funly, "How splats meet the floor".  Judgement call.
		{
			case 0:
				AnimatePosition.Do(gameObject, EZAnimation.ANIM_MODE.To, 
                   	new Vector3(myTransform.localPosition.x, myTransform.localPosition.y - fallDistance, myTransform.localPosition.z),
			       	EZAnimation.linear, lengthOfFall * Time.timeScale, 0.0f, null, OnSplatComplete);
				break;
			case 1:
				AnimatePosition.Do(gameObject, EZAnimation.ANIM_MODE.To, 
                   	new Vector3(myTransform.localPosition.x, myTransform.localPosition.y - fallDistance, myTransform.localPosition.z),
			       	EZAnimation.cubicIn, lengthOfFall * Time.timeScale, 0.0f, null, OnSplatComplete);
				break;
			case 2:
				AnimatePosition.Do(gameObject, EZAnimation.ANIM_MODE.To, 
                   	new Vector3(myTransform.localPosition.x, myTransform.localPosition.y - fallDistance, myTransform.localPosition.z),
			       	EZAnimation.expIn, lengthOfFall * Time.timeScale, 0.0f, null, OnSplatComplete);
				break;
			case 3:
				AnimatePosition.Do(gameObject, EZAnimation.ANIM_MODE.To, 
                   	new Vector3(myTransform.localPosition.x, myTransform.localPosition.y - fallDistance, myTransform.localPosition.z),
			       	EZAnimation.quadraticIn, lengthOfFall * Time.timeScale, 0.0f, null, OnSplatComplete);
				break;
			case 4:
				AnimatePosition.Do(gameObject, EZAnimation.ANIM_MODE.To, 
                   	new Vector3(myTransform.localPosition.x, myTransform.localPosition.y - fallDistance, myTransform.localPosition.z),
			       	EZAnimation.quarticIn, lengthOfFall * Time.timeScale, 0.0f, null, OnSplatComplete);
				break;
			case 5:
				AnimatePosition.Do(gameObject, EZAnimation.ANIM_MODE.To, 
                   	new Vector3(myTransform.localPosition.x, myTransform.localPosition.y - fallDistance, myTransform.localPosition.z),
			       	EZAnimation.quinticIn, lengthOfFall * Time.timeScale, 0.0f, null, OnSplatComplete);
				break;
			case 6:
				AnimatePosition.Do(gameObject, EZAnimation.ANIM_MODE.To, 
                   	new Vector3(myTransform.localPosition.x, myTransform.localPosition.y - fallDistance, myTransform.localPosition.z),
			       	EZAnimation.sinusIn, lengthOfFall * Time.timeScale, 0.0f, null, OnSplatComplete);
				break;
		}
	}
	
	// Called by EZAnimation via StartSplatFade:  Deactivates the splat when the animation is complete, gets called by a random choice of fall animations
	private void OnSplatComplete(EZAnimation anim)
    {		
        // Deactivating rather than destroying lets Spawn reuse this splat.
        gameObject.active = false;
    }
}
