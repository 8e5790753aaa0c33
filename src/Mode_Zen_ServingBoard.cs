/*
 * Moves the serving board between a load position and a serve position with iTween and hands each
 * fruit from loading to serving. LoadFruit records the fruit and moves the board back to myLoadPos
 * if needed; ReadyForLoad then parents the fruit to the board at its type's offset, records its
 * type in fruitID and calls ServeFruit. When the serve tween ends, iTween calls ReadyForServe on
 * this object, which tells mgr_Zen to serve and the orange to welcome the fruit.
 */
using UnityEngine;

public class Mode_Zen_ServingBoard : MonoBehaviour
{
   public Vector3 myLoadPos;
   public Vector3 myServePos;
   public float serveTime;
   
   private GameObject currFruit;
   /// <summary>
   /// Set by ReadyForLoad from the fruit's tag; an unrecognised tag leaves the previous value, 0 at
   /// first.
   /// </summary>
   private int fruitID = 0;
   
   public Vector3 appleOffset;
   public Vector3 bananaOffset;
   public Vector3 cantaloupeOffset;
   public Vector3 pineappleOffset;
   public Vector3 strawberryOffset;
   public Vector3 tomatoOffset;
   public Vector3 holidayOffset;
   public Vector3 figglecornOffset;
   public Vector3 specialOffset;
   
   
   public void Awake()
   {
      Init();
   }
   
   public void Init()
   {
      transform.position = myLoadPos;
   }
   
   public void ServeFruit()
   {
      // serveTime is scaled by Time.timeScale like the other tween times here. The oncomplete name
      // is called on this object, so ReadyForServe must keep its name.
      iTween.MoveTo(gameObject, iTween.Hash("position", myServePos, "time", (serveTime * Time.timeScale), "easetype", "linear", "oncomplete", "ReadyForServe"));
   }
   
   /// <summary>
   /// The pub funct to prepare servingboard for new fruit
   /// </summary>
   /// <param name='tFruit'>
   /// T fruit.
   /// </param>
   public void LoadFruit(GameObject tFruit)
   {
      currFruit = tFruit;
      
      // When the board is already at the load position no tween is needed, so ReadyForLoad runs at
      // once.
      if(transform.position != myLoadPos)
      {
         iTween.MoveTo(gameObject, iTween.Hash("position", myLoadPos, "time", (0.5f * Time.timeScale), "oncomplete", "ReadyForLoad"));
      }
      else
      {
         ReadyForLoad();
      }
   }
   
   public void TimerExpired()
   {
      iTween.MoveTo(gameObject, iTween.Hash("position", myLoadPos, "time", (2.0f*Time.timeScale)));
   }
   
   public void GameOver()
   {
      iTween.MoveTo(gameObject, iTween.Hash("position", myLoadPos, "time", (1.0f*Time.timeScale)));  
   }
   
   public void ReadyForServe()
   {
       mgr_Zen.s_Instance.ServeFruit();
       Mode_Zen_Orange.s_Instance.FruitServed(fruitID, currFruit);
   }
   
   public void ReadyForLoad()
   {   
      // Parenting makes the fruit ride along with the board's tween; the localPosition set below
      // is relative to the board.
      currFruit.transform.parent = transform;
      
      string theTag = currFruit.gameObject.tag;
      
      // Each tag maps to a placement offset and a MBoard.MyFruitTypes value; an unmatched tag
      // keeps the fruit's current local position and the previous fruitID, and the board still
      // serves.
      if(theTag == "Apple")
      {
         currFruit.transform.localPosition = appleOffset;
         fruitID = (int)MBoard.MyFruitTypes.Apple;
      }
      else if(theTag == "Banana")
      {
         currFruit.transform.localPosition = bananaOffset;
         fruitID = (int)MBoard.MyFruitTypes.Banana;
      }
      else if(theTag == "Tomato")
      {
         currFruit.transform.localPosition = tomatoOffset;
         fruitID = (int)MBoard.MyFruitTypes.Tomato;
      }
      else if(theTag == "Cantaloupe")
      {
         currFruit.transform.localPosition = cantaloupeOffset;
         fruitID = (int)MBoard.MyFruitTypes.Cantaloupe;
      }
      else if(theTag == "Pineapple")
      {
         currFruit.transform.localPosition = pineappleOffset;
         fruitID = (int)MBoard.MyFruitTypes.Pineapple;
      }
      else if(theTag == "Strawberry")
      {
         currFruit.transform.localPosition = strawberryOffset;
         fruitID = (int)MBoard.MyFruitTypes.Strawberry;
      }
      else if(theTag == "Figglecorn")
      {
         currFruit.transform.localPosition = figglecornOffset;
         fruitID = (int)MBoard.MyFruitTypes.Figglecorn;
      }
      else if(theTag == "Holiday")
      {
         currFruit.transform.localPosition = holidayOffset;
         fruitID = (int)MBoard.MyFruitTypes.Holiday;
      }
      else if(theTag == "Special")
      {
         currFruit.transform.localPosition = specialOffset;
         fruitID = (int)MBoard.MyFruitTypes.Special;
      }
      
      ServeFruit();
   }
}
