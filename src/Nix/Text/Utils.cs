namespace Nix.Text {
	public class Utils {
		/// <summary>
		/// Four digits, zero-padded: 7 gives "0007".
		/// </summary>
		public static string int2String0000(int value) {
			return value.ToString("0000");
		}
	}
}
