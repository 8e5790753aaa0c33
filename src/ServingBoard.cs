/*
 * Moves a board between a load position and a serve position with iTween and passes fruit along.
 * LoadFruit stores the fruit and, if needed, tweens the board back to myLoadPos first.
 * ReadyForLoad then parents the fruit to the board, sets its offset and type id from its tag, and
 * calls ServeFruit. When the serve tween arrives, iTween calls ReadyForServe by name, which
 * notifies mgr_Game and Orange. The method names passed as "oncomplete" must match these method
 * names.
 */
using UnityEngine;

public class ServingBoard : MonoBehaviour {	
	public Vector3 myLoadPos;
	public Vector3 myServePos;
	public float serveTime;
	
	private GameObject currFruit;
	/// <summary>
	/// Set only in ReadyForLoad. A tag that matches no branch keeps the previous id.
	/// </summary>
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
		// The duration is multiplied by Time.timeScale; at a timeScale of 0.5, a serveTime of 2
		// becomes a 1-second tween value.
		iTween.MoveTo( gameObject, iTween.Hash( "position", myServePos, "time", serveTime * Time.timeScale, "easetype", "linear", "oncomplete", "ReadyForServe") );
	}
	
	public void LoadFruit( GameObject tFruit )
	{
		currFruit = tFruit;
		
		// This is an exact Vector3 comparison. When the board already sits at myLoadPos, loading
		// happens at once, without a tween.
		if ( transform.position != myLoadPos )
		{
			iTween.MoveTo( gameObject, iTween.Hash( "position", myLoadPos, "time", 0.5f * Time.timeScale, "oncomplete", "ReadyForLoad") );
		}
		else
		{
			ReadyForLoad();	
		}
	}
	
	public void TimerExpired()
	{
		// Unlike the load tween, this move and the one in GameOver set no oncomplete, so the board
		// returns without serving.
		iTween.MoveTo( gameObject, iTween.Hash( "position", myLoadPos, "time", 2f * Time.timeScale) );	
	}
	
	public void GameOver()
	{
		iTween.MoveTo( gameObject, iTween.Hash( "position", myLoadPos, "time", 1f * Time.timeScale) );	
	}
	
	public void ReadyForServe()
	{
		mgr_Game.s_Instance.ServeFruit();
		Orange.s_Instance.FruitServed( fruitID, currFruit );
	}
	
	public void ReadyForLoad()
	{
		// The fruit is parented first, so each offset below is a local position relative to the
		// board.
		currFruit.transform.parent = transform;
		
		// The tag decides both the offset and the id. A tag that matches no branch leaves the
		// fruit's position as it was after parenting, and the old fruitID still goes to Orange.
		string fruitName = currFruit.gameObject.tag;
		
		if ( fruitName == "Apple" )
		{
			currFruit.transform.localPosition = appleOffset;
			fruitID = (int)MBoard.MyFruitTypes.Apple;
		}
		else if ( fruitName == "Banana" )
		{
			currFruit.transform.localPosition = bananaOffset;
			fruitID = (int)MBoard.MyFruitTypes.Banana;
		}
		else if ( fruitName == "Tomato" )
		{
			currFruit.transform.localPosition = tomatoOffset;
			fruitID = (int)MBoard.MyFruitTypes.Tomato;
		}
		else if ( fruitName == "Cantaloupe" )
		{
			currFruit.transform.localPosition = cantaloupeOffset;
			fruitID = (int)MBoard.MyFruitTypes.Cantaloupe;
		}
		else if ( fruitName == "Pineapple" )
		{
			currFruit.transform.localPosition = pineappleOffset;
			fruitID = (int)MBoard.MyFruitTypes.Pineapple;
		}
		else if ( fruitName == "Strawberry" )
		{
			currFruit.transform.localPosition = strawberryOffset;
			fruitID = (int)MBoard.MyFruitTypes.Strawberry;
		}
		else if ( fruitName == "Figglecorn" )
		{
			currFruit.transform.localPosition = figglecornOffset;
			fruitID = (int)MBoard.MyFruitTypes.Figglecorn;
		}	 
		else if ( fruitName == "Holiday" )
		{
			currFruit.transform.localPosition = holidayOffset;
			fruitID = (int)MBoard.MyFruitTypes.Holiday;
		}
		else if ( fruitName == "Special" )
		{
			currFruit.transform.localPosition = specialOffset;
			fruitID = (int)MBoard.MyFruitTypes.Special;
		}
		
		ServeFruit();
	}
}
