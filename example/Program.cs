// The start: starts the promo servers' stand-in on 127.0.0.1, points the game's web requests at it,
// loads the Intro scene and runs the frames, taking typed commands on standard input.
using System;
using System.IO;
using System.Linq;
using PromoServerStandIn;
using UnityEngine;
using UnityHost;

public static class Program
{
	/// <summary>
	/// Printed once after the first frames have run and again whenever an unknown command word is
	/// typed.
	/// </summary>
	private const string HELP = "commands: click NAME | escape | wait SECONDS | pause | resume | screen | quit";

	public static int Main(string[] args)
	{
		// IndexOf gives -1 when the flag is absent; otherwise the argument right after "--data"
		// becomes the save folder, set before any scene runs.
		int data = Array.IndexOf(args, "--data");
		if (data >= 0) Application.persistentDataPath = args[data + 1];
		// The using block disposes the server on every way out of Main: a "quit" command, the game
		// quitting, or the end of input.
		using (PromoServer server = new PromoServer(Path.Combine(AppContext.BaseDirectory, "promo")).Start()) {
			Environment.SetEnvironmentVariable("http_proxy", server.ProxyUrl);
			Console.WriteLine("promo servers' stand-in on " + server.ProxyUrl + "; saves in " + Application.persistentDataPath);
			// Scenes are registered first so that Host.Load can find "Intro" by name.
			Scenes.Register();
			Host.Load("Intro");
			Host.Run(0.5f);
			Console.WriteLine(HELP);
			for (string line = Console.ReadLine(); line != null; line = Console.ReadLine()) {
				// A count of 2 keeps everything after the first space as one word, so "click Pause
				// Button" passes "Pause Button"; a blank line gives one empty word and reaches the
				// empty case.
				string[] words = line.Trim().Split(' ', 2);
				switch (words[0]) {
					case "click":
						if (!Host.Click(words.Length > 1 ? words[1] : string.Empty)) Console.WriteLine("nothing to click by that name");
						// Each input is followed by 0.1 s of frames so its effect shows up before
						// the next command is read.
						Host.Run(0.1f);
						break;
					case "escape":
						Host.Press(KeyCode.Escape);
						Host.Run(0.1f);
						break;
					case "wait":
						// A missing or unparsable number waits one second; "wait 2.5" runs 2.5 s
						// of frames.
						Host.Run(words.Length > 1 && float.TryParse(words[1], out float s) ? s : 1f);
						break;
					case "pause":
						Host.Pause(true);
						Host.Run(0.1f);
						break;
					case "resume":
						Host.Pause(false);
						Host.Run(0.1f);
						break;
					case "screen":
						Console.Write(Screen());
						break;
					case "quit":
						return 0;
					case "":
						break;
					default:
						Console.WriteLine(HELP);
						break;
				}
				// Checked after every command, so a quit the game asks for ends the program at
				// once.
				if (Application.quitRequested) {
					Console.WriteLine("the game quit");
					return 0;
				}
			}
		}
		return 0;
	}

	/// <summary>The scene, the active stage, and the visible labels and clickable objects.</summary>
	public static string Screen()
	{
		GameObject[] shown = Host.Objects().Where(g => g.activeInHierarchy).ToArray();
		// Several stages may be active together; their names are joined with commas, or shown as
		// "-" when none is.
		string stages = string.Join(", ", shown.Where(g => g.GetComponent<Stages>() != null).Select(g => g.name));
		string text = "scene " + Host.CurrentScene + "; stage " + (stages.Length > 0 ? stages : "-") + "\n";
		foreach (GameObject go in shown) {
			UILabel label = go.GetComponent<UILabel>();
			if (label != null && !string.IsNullOrEmpty(label.text)) text += "  label " + go.name + ": " + label.text.Replace("\n", " / ") + "\n";
		}
		// The names listed here are the ones "click" accepts; objects that carry a Stages
		// component are left out.
		string clickable = string.Join(" ", shown.Where(g => g.GetComponent<BoxCollider>() != null && g.GetComponent<BoxCollider>().enabled
			&& g.GetComponent<Stages>() == null).Select(g => g.name));
		return text + "  click: " + clickable + "\n";
	}
}
