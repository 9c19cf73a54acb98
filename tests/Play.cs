using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// starts the game as the example does, on its own PlayerPrefs file, and types commands to it
public class Play {
	readonly StringWriter output = new();

	public Play(int width = 320, int height = 480, int piece = 0, string prefs = null) {
		PlayerPrefs.path = Path.GetTempFileName();
		if (prefs != null) File.WriteAllText(PlayerPrefs.path, prefs);
		Screen.width = width;
		Screen.height = height;
		UnityEngine.Random.source = piece == 0 ? new System.Random(1) : new Always(piece);
		Control.isNew = false;
		Console.SetOut(output);
		Program.Start();
	}

	// what the game has said since the last call
	public string Type(params string[] lines) {
		foreach (var line in lines) Program.Command(line);
		var said = output.ToString();
		output.GetStringBuilder().Clear();
		return said;
	}

	public static GameObject[] Blocks() => Player.objects.Where(o => o.activeSelf && o.name.StartsWith("block")).ToArray();
	public static GameObject[] Named(string name) => Player.objects.Where(o => o.name == name).ToArray();

	// the digits drawn at a box, read from left to right
	public static string Digits(string box) => string.Concat(Player.objects
		.Where(o => o.name.Length == 8 && o.name.EndsWith("(Clone)") && o.transform.position.y == GameObject.Find(box).transform.position.y)
		.OrderBy(o => o.transform.position.x).Select(o => o.name[0]));

	class Always : System.Random {
		readonly int piece;
		public Always(int piece) => this.piece = piece;
		public override int Next(int min, int max) => piece;
	}
}
