/*
 * Moves the serving board between its load and serve positions and passes each fruit through a
 * chain of iTween callbacks. LoadFruit returns the board to the load position if needed, and
 * ReadyForLoad parents and places the fruit and sets its type id. ServeFruit then slides the board
 * out, and ReadyForServe tells the game manager to serve and the host to welcome the fruit. The
 * oncomplete callbacks are invoked by name on this object, so renaming those methods breaks the
 * chain.
 */
using UnityEngine;

public class Mode_BalloonPop_ServingBoard : MonoBehaviour 
{
	public Vector3 myLoadPos;
	public Vector3 myServePos;
	public float serveTime;
	
	private GameObject currFruit;
	
	private int fruitID;
	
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
		iTween.MoveTo(gameObject,iTween.Hash("position",myServePos,"time",serveTime * Time.timeScale,"easetype","linear","oncomplete","ReadyForServe"));
	}
	
	public void LoadFruit(GameObject tFruit)
	{
		currFruit = tFruit;
		
		// If the board is already at the load position, the fruit is placed at once; otherwise a
		// 1/16-second tween, scaled by Time.timeScale, runs first.
		if(transform.position != myLoadPos)
		{
			iTween.MoveTo(gameObject,iTween.Hash("position",myLoadPos,"time",(1f/16f) * Time.timeScale,"oncomplete","ReadyForLoad"));
		}
		else
		{
			ReadyForLoad();
		}
	}
	
	public void WaveExpired()
	{
		iTween.MoveTo(gameObject,iTween.Hash("position",myLoadPos, "time", 2 * Time.timeScale));
	}
	
	public void GameOver(){
		iTween.MoveTo(gameObject,iTween.Hash("position",myLoadPos,"time",1 * Time.timeScale));
	}

	public void ReadyForServe(){
		mgr_BalloonPop.s_Instance.ServeFruit();
		Mode_BalloonPop_Orange.s_Instance.FruitServed(fruitID,currFruit);
	}
	
	/// <summary>
	/// Offsets are local to the board after reparenting. A tag matching none of the nine names
	/// leaves the fruit where reparenting put it and keeps the previous fruit's fruitID, which
	/// FruitServed then receives.
	/// </summary>
	public void ReadyForLoad(){
		currFruit.transform.parent = transform;
		string myTag = currFruit.gameObject.tag;
				
		if(myTag == "Apple"){
			currFruit.transform.localPosition = appleOffset;
			fruitID = (int)MBoard.MyFruitTypes.Apple;
		}else if(myTag == "Banana"){
			currFruit.transform.localPosition = bananaOffset;
			fruitID = (int)MBoard.MyFruitTypes.Banana;
		}else if(myTag == "Tomato"){
			currFruit.transform.localPosition = tomatoOffset;
			fruitID = (int)MBoard.MyFruitTypes.Tomato;
		}else if(myTag == "Cantaloupe"){
			currFruit.transform.localPosition = cantaloupeOffset;
			fruitID = (int)MBoard.MyFruitTypes.Cantaloupe;
		}else if(myTag == "Pineapple"){
			currFruit.transform.localPosition = pineappleOffset;
			fruitID = (int)MBoard.MyFruitTypes.Pineapple;
		}else if(myTag == "Strawberry"){
			currFruit.transform.localPosition = strawberryOffset;
			fruitID = (int)MBoard.MyFruitTypes.Strawberry;
		}else if(myTag == "Figglecorn"){
			currFruit.transform.localPosition = figglecornOffset;
			fruitID = (int)MBoard.MyFruitTypes.Figglecorn;
		}else if(myTag == "Holiday"){
			currFruit.transform.localPosition = holidayOffset;
			fruitID = (int)MBoard.MyFruitTypes.Holiday;
		}else if(myTag == "Special"){
			currFruit.transform.localPosition = specialOffset;
			fruitID = (int)MBoard.MyFruitTypes.Special;
		}
		
		ServeFruit();	
	}
}
