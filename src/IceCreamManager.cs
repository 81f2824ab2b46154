using System.Collections.Generic;

/// <summary>
/// The current order, and the item that it needs next (0 once it is complete).
/// </summary>
public static class IceCreamManager {
	public static List<int> order = new List<int>();
	private static int _next;

	public static void setOrder(List<int> items) {
		order = items;
		_next = 0;
	}

	public static int currentItem {
		get { return _next < order.Count ? order[_next] : 0; }
	}

	public static void next() {
		_next++;
	}
}
