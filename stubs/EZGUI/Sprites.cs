// Stand-in for the UI kit's (EZ GUI) sprites, a renderer that is not rebuilt: SpriteText keeps its
// text and colour, PackedSprite keeps its current animation.
using UnityEngine;

public class SpriteRoot : MonoBehaviour
{
	public Color color = Color.white;
	public float width, height;

	public virtual void SetColor(Color c) { color = c; }
	public void SetSize(float w, float h) { width = w; height = h; }
	public void SetCamera() { }
}

public class PackedSprite : SpriteRoot
{
	/// <summary>The sprite's animations by index, as the scene lists them.</summary>
	public string[] animations = new string[0];
	string current;

	public string CurAnimName { get { return current; } }
	public void PlayAnim(string name) { current = name; }
	public void PlayAnim(int index) { PlayAnim(index < animations.Length ? animations[index] : "anim" + index); }
	/// <summary>The animation holds its frame; its name stays current.</summary>
	public void PauseAnim() { }
	public void StopAnim() { current = null; }
}

public class SpriteText : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;

	public string Text { get { return text; } set { text = value; } }
	public void SetColor(Color c) { color = c; }
}
