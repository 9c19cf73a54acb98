// The Unity player's part: loads the first scene of the build, the menu, by its place in the list ("0") and runs
// frames driven by the commands typed on standard input. The scripts keep the names they look for encoded, and
// nothing here decodes them: the menu holds only the camera, the background and the object that runs StartGame.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program {
	public static void Main(string[] args) {
		// Arguments are read in pairs, so a lone last argument is ignored; "--screen 320x480" sets
		// width 320 and height 480.
		for (int i = 0; i + 1 < args.Length; i += 2) {
			if (args[i] == "--screen") {
				var size = args[i + 1].Split('x');
				Screen.width = int.Parse(size[0]);
				Screen.height = int.Parse(size[1]);
			}
		}
		Start();
		string line;
		while (!Player.quit && (line = Console.ReadLine()) != null) Command(line);
	}

	public static void Start() {
		// Cleared so Start can run again after an earlier run quit, as each test does.
		Player.quit = false;
		Player.build = Build;
		Player.Load("0");
		Player.Frame();
	}

	public static void Command(string line) {
		// Split in two at most: a bare "wait" has "wait" as its last word, fails the parse and
		// prints the help.
		var words = line.Trim().Split(' ', 2);
		switch (words[0]) {
		case "escape":
			Player.Key(KeyCode.Escape);
			break;
		case "wait" when float.TryParse(words.Last(), NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds):
			Player.Run(seconds);
			break;
		case "show":
			Console.WriteLine(Player.scene);
			foreach (var o in Player.objects.Where(o => o.activeSelf))
				Console.WriteLine(o.name + " " + o.transform.position + " scale " + o.transform.localScale);
			break;
		default:
			Console.WriteLine("commands: escape, wait SECONDS, show");
			break;
		}
	}

	// a scene asked for by a name other than the first scene's is built empty
	static void Build(string scene) {
		if (scene != "0") return;
		var camera = new GameObject { name = "camera" };
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>();
		new GameObject { name = "background" }.AddComponent<Scale>();
		new GameObject { name = "menu" }.AddComponent<StartGame>();
	}
}
