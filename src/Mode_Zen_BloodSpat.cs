/*
 * Shows one reusable fruit-splat sprite. Spawn picks an animation for the fruit type, then a
 * random size, offset, fall distance, fade delay and easing, and grows the sprite. When the scale
 * animation completes, ScaleCompleted starts an alpha fade and, after the random delay, a downward
 * move with the chosen easing. Finishing that move deactivates the object so it can be spawned
 * again. All durations are multiplied by Time.timeScale, and Spawn relies on the PackedSprite
 * reference cached in Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[AddComponentMenu( "Scripts/MiniGame Zen/BloodSpat" )]
public class Mode_Zen_BloodSpat : MonoBehaviour
{
    /// <summary>
    /// This is the largest x and y offset, in whole units, from baseSpawnPoint, and both ends of
    /// the range can be chosen.
    /// </summary>
    public int maxUnitOffset = 10;
    public int minSize = 4;
    /// <summary>
    /// This is the upper bound for the random uniform scale; Spawn adds 1 so the value itself can
    /// be chosen.
    /// </summary>
    public int maxSizes = 20;
    public Vector3 baseSpawnPoint;
    public float lengthOfFall = 4.5f;
    /// <summary>
    /// These bound the random delay between the start of the fade and the start of the fall.
    /// </summary>
    public float minLengthOfAlphaStartBuffer = 0.1f;
    public float maxLengthOfAlphaStartBuffers = 0.2f;
    public int minFallDistance = 50;
    public int maxFallDistances = 145;
    public float scaleAnimLengths = 0.15f;
    
    
    private Transform myTransform;
    private PackedSprite mySprite;
    private float alphaBuffer;
    private int fallDistance;
    private int easeType;
    
    void Start()
    {
        myTransform = gameObject.transform;
        mySprite = gameObject.GetComponent<PackedSprite>();
    }

    public void Spawn(Mode_Zen_Fruit fruit)
    {
        gameObject.active = true;

        // Special shares animation 1 with Banana, and Holiday and Strawberry both use animation 5.
        switch(fruit.myType)
        {
            case Mode_Zen_Fruit.Type.Apple:
                mySprite.PlayAnim(0);
            break;
            case Mode_Zen_Fruit.Type.Banana:
                mySprite.PlayAnim(1);
            break;
            case Mode_Zen_Fruit.Type.Cantaloupe:
                mySprite.PlayAnim(3);
            break;
            case Mode_Zen_Fruit.Type.Figglecorn:
                mySprite.PlayAnim(6);
            break;
            case Mode_Zen_Fruit.Type.Holiday:
                mySprite.PlayAnim(5);
            break;
            case Mode_Zen_Fruit.Type.Pineapple:
                mySprite.PlayAnim(4);
            break;
            case Mode_Zen_Fruit.Type.Special:
                mySprite.PlayAnim(1);
            break;
            case Mode_Zen_Fruit.Type.Strawberry:
                mySprite.PlayAnim(5);
            break;
            case Mode_Zen_Fruit.Type.Tomato:
                mySprite.PlayAnim(2);
            break;
        }
        
        // Int Random.Range excludes its maximum, hence the + 1: with the defaults the size is 4 to
        // 20, each offset -10 to 10 and the fall 50 to 145.
        int sizeChoice = UnityEngine.Random.Range(minSize, maxSizes + 1);
        int xPosNew = UnityEngine.Random.Range(-maxUnitOffset, maxUnitOffset + 1);
        int yPosNew = UnityEngine.Random.Range(-maxUnitOffset, maxUnitOffset + 1);
        // Float Random.Range includes both ends, so with the defaults the delay is 0.1 to 0.2.
        alphaBuffer = UnityEngine.Random.Range(minLengthOfAlphaStartBuffer, maxLengthOfAlphaStartBuffers);
        fallDistance = UnityEngine.Random.Range(minFallDistance, maxFallDistances + 1);
        // count is the last enum member, so this picks one of the seven easings, 0 to 6, each
        // handled in StartSplatFade.
        easeType = UnityEngine.Random.Range(0, (int)EZGUI_IN_Interpolators.count);
        
        myTransform.localScale = new Vector3(sizeChoice, sizeChoice, sizeChoice);
        // Z is forced to 0 locally, whatever baseSpawnPoint.z holds.
        myTransform.localPosition = new Vector3(baseSpawnPoint.x + xPosNew, baseSpawnPoint.y + yPosNew, 0);
        
        // A zero-length fade to full opacity undoes the zero alpha left by this reused sprite's
        // previous fade.
        FadeSprite.Do(mySprite, EZAnimation.ANIM_MODE.To, new Color(1,1,1,1), EZAnimation.linear, 0.0f, 0.0f, null, null);

        AnimateScale.Do(gameObject, EZAnimation.ANIM_MODE.By, 
                        new Vector3(minSize, minSize, minSize), 
                        new Vector3(sizeChoice, sizeChoice, sizeChoice), 
                        EZAnimation.sinusIn, 
                        scaleAnimLengths * Time.timeScale, 0.0f, null, ScaleCompleted);
    }
    
    private void ScaleCompleted(EZAnimation anim)
    {
        FadeSpriteAlpha.Do(mySprite, EZAnimation.ANIM_MODE.FromTo,
                           new Color(1,1,1,1),
                           new Color(1,1,1,0.0f),
                           EZAnimation.sinusIn, 
                           lengthOfFall * Time.timeScale, 0.0f, null, null);
        
        // The fall starts alphaBuffer later than the fade but lasts as long, so the sprite is
        // fully transparent before it stops. With the defaults and a 0.15 delay, the 4.5 fade ends
        // 0.15 before the fall does.
        StartCoroutine(StartSplatFade(alphaBuffer * Time.timeScale));
    }
    
    private IEnumerator StartSplatFade(float delay)
    {
        yield return new WaitForSeconds(delay);
        
        switch(easeType)
        {
            case (int)EZGUI_IN_Interpolators.linear:
        
                // Each case targets the current local position moved down by fallDistance; only
                // the easing function differs between cases.
                AnimatePosition.Do(gameObject, EZAnimation.ANIM_MODE.To, 
                                    new Vector3(myTransform.localPosition.x, myTransform.localPosition.y - fallDistance, myTransform.localPosition.z), 
                                    EZAnimation.linear, 
                                    lengthOfFall * Time.timeScale, 0.0f, null, OnSplatComplete);
                
            break;
            
            case (int)EZGUI_IN_Interpolators.cubicIn:
                
                AnimatePosition.Do(gameObject, EZAnimation.ANIM_MODE.To, 
                                    new Vector3(myTransform.localPosition.x, myTransform.localPosition.y - fallDistance, myTransform.localPosition.z), 
                                    EZAnimation.cubicIn, 
                                    lengthOfFall * Time.timeScale, 0.0f, null, OnSplatComplete);
            
            break;
            
            case (int)EZGUI_IN_Interpolators.expIn:
                
                AnimatePosition.Do(gameObject, EZAnimation.ANIM_MODE.To, 
                                    new Vector3(myTransform.localPosition.x, myTransform.localPosition.y - fallDistance, myTransform.localPosition.z), 
                                    EZAnimation.expIn, 
                                    lengthOfFall * Time.timeScale, 0.0f, null, OnSplatComplete);
            
            break;
            
            case (int)EZGUI_IN_Interpolators.quadraticIn:
                
                AnimatePosition.Do(gameObject, EZAnimation.ANIM_MODE.To, 
                                    new Vector3(myTransform.localPosition.x, myTransform.localPosition.y - fallDistance, myTransform.localPosition.z), 
                                    EZAnimation.quadraticIn, 
                                    lengthOfFall * Time.timeScale, 0.0f, null, OnSplatComplete);
            
            break;
            
            case (int)EZGUI_IN_Interpolators.quarticIn:
                
                AnimatePosition.Do(gameObject, EZAnimation.ANIM_MODE.To, 
                                    new Vector3(myTransform.localPosition.x, myTransform.localPosition.y - fallDistance, myTransform.localPosition.z), 
                                    EZAnimation.quarticIn, 
                                    lengthOfFall * Time.timeScale, 0.0f, null, OnSplatComplete);
            
            break;
            
            case (int)EZGUI_IN_Interpolators.quinticIn:
                
                AnimatePosition.Do(gameObject, EZAnimation.ANIM_MODE.To, 
                                    new Vector3(myTransform.localPosition.x, myTransform.localPosition.y - fallDistance, myTransform.localPosition.z), 
                                    EZAnimation.quinticIn, 
                                    lengthOfFall * Time.timeScale, 0.0f, null, OnSplatComplete);
            
            break;
            
            case (int)EZGUI_IN_Interpolators.sinusIn:
                
                AnimatePosition.Do(gameObject, EZAnimation.ANIM_MODE.To, 
                                    new Vector3(myTransform.localPosition.x, myTransform.localPosition.y - fallDistance, myTransform.localPosition.z), 
                                    EZAnimation.sinusIn, 
                                    lengthOfFall * Time.timeScale, 0.0f, null, OnSplatComplete);
            
            break;
        
        
        }
    }
    
    private void OnSplatComplete(EZAnimation anim)
    {
        // Deactivating marks the splat as finished and free for another Spawn.
        gameObject.active = false;
    }
    
    //INTERPOLATORS
    private enum EZGUI_IN_Interpolators
    {
        linear,
        cubicIn,
        expIn,
        quadraticIn,
        quarticIn,
        quinticIn,
        sinusIn,
      
        /// <summary>
        /// count must stay last: its value equals the number of easings above and is the exclusive
        /// upper bound used in Spawn.
        /// </summary>
        count
    }

}
