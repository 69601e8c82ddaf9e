// Stand-in for the 2D Toolkit sprites and text: no art is drawn, a sprite is the name the code set.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	public string spriteName;
	public Color color = new Color(1, 1, 1, 1);
	public int SortingOrder;

	public void SetSprite(string name) { spriteName = name; }
}

public class tk2dSprite : tk2dBaseSprite { }

// ClipRect: the part of the sprite shown, in 0..1 of its size.
public class tk2dClippedSprite : tk2dBaseSprite
{
	public Rect ClipRect = new Rect(0, 0, 1, 1);
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
	public Vector2 dimensions;
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
}
