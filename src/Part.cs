using UnityEngine;

/// <summary>
/// An item's sprite: a part stacked on the ice cream, or the item's button in the items panel.
/// </summary>
public class Part : MonoBehaviour {
	public const int ICE = 0;

	public UISprite sprite;
	public ItemsPanel panel;
	public int type;
	public int item;

	public void set(int type, int item) {
		this.type = type;
		this.item = item;
		sprite.spriteName = "Item_" + item;
	}

	void OnClick() {
		if (panel != null) panel.click(this);
	}
}
