using UnityEngine;

/// <summary>
/// The tutorial's hand, pointing at the button of the item the order needs next.
/// </summary>
public class TutoHand : MonoBehaviour {
	public ItemsPanel items;

	public void showAt(int item) {
		Part button = items.button(item);
		if (button == null) return;
		gameObject.SetActive(true);
		transform.localPosition = button.transform.localPosition;
	}

	public void hide() {
		gameObject.SetActive(false);
	}
}
