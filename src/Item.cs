/// <summary>
/// Looks up an item's name under res_item_ plus its number, e.g. res_item_7.
/// </summary>
public static class Item {
	public static string getItemName(int id) {
		return TextManager.GetText("res_item_" + id);
	}
}
