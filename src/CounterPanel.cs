using UnityEngine;

/// <summary>
/// Sent and missed orders against the day's totals.
/// </summary>
public class CounterPanel : MonoBehaviour {
	public UILabel sent;
	public UILabel missed;

	public void refresh() {
		sent.text = GameManager.orderSended + "/" + GameManager.totalOrders;
		missed.text = GameManager.orderMissed + "/" + GameManager.MAX_MISSED;
	}
}
