namespace WorkAround.IO {
	/// <summary>
	/// Text files in UTF-8, for the platforms whose own File class lacks these calls.
	/// </summary>
	public static class File {
		public static string ReadAllText(string path) {
			return System.IO.File.ReadAllText(path, System.Text.Encoding.UTF8);
		}

		public static void WriteAllText(string path, string contents) {
			System.IO.File.WriteAllText(path, contents, System.Text.Encoding.UTF8);
		}
	}
}
