// The Unity player's part: builds the scenes "MainScreen" and "GameScreen" with blank placeholder art and
// named sound clips, loads MainScreen and runs frames driven by the commands typed on standard input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program {
	public static void Main(string[] args) {
		for (int i = 0; i + 1 < args.Length; i += 2) {
			if (args[i] == "--screen") {
				var size = args[i + 1].Split('x');
				Screen.width = int.Parse(size[0]);
				Screen.height = int.Parse(size[1]);
			}
			if (args[i] == "--prefs") PlayerPrefs.path = args[i + 1];
		}
		Start();
		string line;
		while (!Player.quit && (line = Console.ReadLine()) != null) Command(line);
	}

	public static void Start() {
		Player.quit = false;
		Player.build = Build;
		Player.Load("MainScreen");
		Player.Frame();
	}

	public static void Command(string line) {
		var words = line.Trim().Split(' ', 2);
		switch (words[0]) {
		case "tap":
			var target = GameObject.Find(words.Last());
			if (target == null) Console.WriteLine("nothing named " + words.Last());
			else Player.Tap(Camera.main.WorldToScreenPoint(target.transform.position));
			break;
		case "escape":
			Player.Key(KeyCode.Escape);
			break;
		case "wait":
			Player.Run(float.Parse(words.Last(), CultureInfo.InvariantCulture));
			break;
		case "show":
			Console.WriteLine(Player.scene);
			foreach (var o in Player.objects.Where(o => o.activeSelf && o.GetComponent<Renderer>() is { enabled: true }))
				Console.WriteLine(o.name + " " + o.transform.position);
			break;
		default:
			Console.WriteLine("commands: tap NAME, escape, wait SECONDS, show");
			break;
		}
	}

	static void Build(string scene) {
		var camera = new GameObject { name = "Main Camera" };
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>().orthographicSize = 4.8f;
		if (scene == "MainScreen") {
			Show("background", 0, 0, 6.4f, 9.6f).AddComponent<Scale>();
			var sound = Show("sound", 0, -2, 1, 1, true);
			sound.AddComponent<Animator>().SetBool("soundEnabled", true);
			Show("bigone", 0, 3, 2.4f, 0.8f, true);
			Show("start", 0, 1.5f, 2.4f, 0.8f, true);
			Show("SMore", 0, 0.5f, 2.4f, 0.8f, true);
			Show("exit", 0, -0.5f, 2.4f, 0.8f, true);
			var menu = new GameObject { name = "StartGame" }.AddComponent<StartGame>();
			menu.backClip = Clip("back", 120);
			menu.soundBtn = sound;
			menu.soundOn = Art("sound_on", 1, 1);
			menu.soundOff = Art("sound_off", 1, 1);
		}
		else if (scene == "GameScreen") {
			Show("background_table", -1.2f, 0.6f, 3.6f, 7.2f, true).AddComponent<Scale>();
			Show("box_brick", 2, 3.3f, 1.6f, 1.2f);
			Show("box_score", 2, 1.8f, 1.6f, 0.6f);
			Show("box_best", 2, 0.8f, 1.6f, 0.6f);
			var pause = Show("pause_resume", 2, -0.6f, 0.8f, 0.8f, true);
			pause.AddComponent<Animator>();
			Show("exit", 2, -1.8f, 0.8f, 0.8f, true);
			Show("left", -2.6f, -3.9f, 1, 1, true);
			Show("right", -1.2f, -3.9f, 1, 1, true);
			Show("down", 0.2f, -3.9f, 1, 1, true);
			Show("circle", 2.2f, -3.9f, 1, 1, true);
			var game = new GameObject { name = "GameScreen" }.AddComponent<Manager>();
			game.speed = 1;
			game.levelValues = Enumerable.Range(0, 10).Select(i => i * 10).ToArray();
			game.isEndGame = false;
			game.items = Enumerable.Range(0, 7).Select(i => Prefab(Show("block" + i, 0, 0, 0.36f, 0.36f))).ToArray();
			foreach (var item in game.items) item.AddComponent<ScalePrefab>();
			game.gameObjectNumbers = "0123456789+".Select(c => Prefab(Show(c.ToString(), 0, 0, 0.2f, 0.3f))).ToArray();
			game.gameOver = Prefab(Show("gameOver", 0, 0, 3, 1));
			game.partical = Prefab(new GameObject { name = "partical" });
			game.startGameClip = Clip("start_game", 1.5f);
			game.gameOverClip = Clip("game_over", 2);
			game.rotageClip = Clip("rotate", 0.2f);
			game.moveClip = Clip("move", 0.2f);
			game.levelUpClip = Clip("level_up", 1);
			game.pauseClip = Clip("pause", 0.3f);
			game.unPauseClip = Clip("unpause", 0.3f);
			game.clearClip = Clip("clear", 0.5f);
			game.lockClip = Clip("lock", 0.2f);
			var control = new GameObject { name = "Control" }.AddComponent<Control>();
			control.pauseBtn = pause;
			control.spritePause = pause.GetComponent<SpriteRenderer>().sprite;
			control.spritePlay = Art("play", 0.8f, 0.8f);
		}
	}

	// a visible object with blank art of a set size; a collider where the scripts test for a tap
	static GameObject Show(string name, float x, float y, float width, float height, bool tapped = false) {
		var go = new GameObject { name = name };
		go.transform.position = new Vector3(x, y);
		go.AddComponent<SpriteRenderer>().sprite = Art(name, width, height);
		if (tapped) go.AddComponent<Collider>();
		return go;
	}

	// a prefab is an asset, not an object of the scene
	static GameObject Prefab(GameObject go) {
		Player.objects.Remove(go);
		return go;
	}

	static Sprite Art(string name, float width, float height) => new Sprite { name = name, size = new Vector2(width, height) };
	static AudioClip Clip(string name, float length) => new AudioClip { name = name, length = length };
}
