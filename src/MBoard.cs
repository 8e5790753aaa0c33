/// <summary>
/// The fruit ids that the serving board hands out, in the order killCounts uses.
/// </summary>
public class MBoard {
	
	public enum MyFruitTypes {
		Apple,
		Banana,
		Tomato,
		Cantaloupe,
		Pineapple,
		Strawberry,
		Figglecorn,
		Holiday,
		Special
	}
}
