public class ObjCAppDescription {
	/// <summary>
	/// Indices into PluginScript's ad list.
	/// </summary>
	public static class pubEvent {
		public const int QUIT = 1;
	}
}
