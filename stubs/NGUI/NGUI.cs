// Stand-in for the NGUI toolkit: the widgets, panels and helpers the game's scripts call. Nothing is
// drawn; sizes, colours, texts and layout are kept so that the scripts' logic runs as on a device.
using System;
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	protected int _width = 100;
	protected int _height = 100;

	public float alpha {
		get { return color.a; }
		set { color.a = value; }
	}

	public virtual int width {
		get { return _width; }
		set { _width = value; }
	}

	public virtual int height {
		get { return _height; }
		set { _height = value; }
	}

	public Vector2 localSize { get { return new Vector2(width, height); } }

	public void MarkAsChanged() { }
}

/// <summary>A text: its printed width follows the text length and the font size (half a size a character).</summary>
public class UILabel : UIWidget
{
	public string text = string.Empty;
	public int fontSize = 32;
	public Font trueTypeFont;
	public Material material;

	public Vector2 printedSize { get { return new Vector2((float)Math.Ceiling((text ?? string.Empty).Length * fontSize * 0.5f), fontSize); } }

	public override int width {
		get { return (int)printedSize.x; }
		set { }
	}

	public override int height {
		get { return fontSize; }
		set { }
	}
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIDrawCall
{
	public enum Clipping { None, SoftClip }
}

public class UIPanel : MonoBehaviour
{
	public Vector4 baseClipRegion;
	public UIDrawCall.Clipping clipping;
	public Vector2 clipSoftness;
	public Vector2 clipOffset;
	public void Refresh() { }
}

public class UIScrollView : MonoBehaviour
{
	public void ResetPosition()
	{
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) panel.clipOffset = Vector2.zero;
	}

	public void MoveRelative(Vector3 relative) { transform.localPosition += relative; }
}

/// <summary>Lays its children out in a row, itemSize apart, in the order of their names once sorted.</summary>
public class UIWrapContent : MonoBehaviour
{
	public int itemSize = 100;

	public void SortAlphabetically()
	{
		Transform[] sorted = transform.children.OrderBy(t => t.name, StringComparer.Ordinal).ToArray();
		transform.children.Clear();
		transform.children.AddRange(sorted);
	}

	public void WrapContent()
	{
		for (int i = 0; i < transform.childCount; i++) transform.GetChild(i).localPosition = new Vector3(i * itemSize, 0, 0);
	}
}

public class UISlider : MonoBehaviour
{
	public float value;
}

public class UIRoot : MonoBehaviour { }

public class UIAnchor : MonoBehaviour
{
	public Vector2 pixelOffset;
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject child = (GameObject)UnityEngine.Object.Instantiate(prefab);
		child.name = prefab.name;
		child.transform.parent = parent.transform;
		child.transform.localPosition = Vector3.zero;
		child.transform.localScale = Vector3.one;
		return child;
	}
}
