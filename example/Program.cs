// The example host: plays Unity's part on the stand-in engine: builds the scenes, runs frames, turns typed lines into clicks.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Runs the game without an engine loop. Main sets Build as the scene builder, then for each typed
/// line calls Do and then Run, which steps frames and prints every object.
/// </summary>
public static class Program
{
	public static void Main ()
	{
		// sceneLoader must be set before the first frame. LoadLevel only queues scene 0, and the
		// first Application.Frame inside Run calls sceneLoader to build it.
		Application.sceneLoader = Build;
		Application.LoadLevel (0);
		// Because the loop starts with an empty line, the first pass only runs frames and prints
		// the menu. The loop ends when ReadLine returns null at the end of input.
		for (string line = ""; line != null; line = Console.ReadLine ()) {
			Do (line);
			Run ();
		}
	}

	/// <summary>
	/// Scene numbers: 0 is the main menu, 1 level select, 2 and 4 the level screen (loadLevel
	/// queues 2, loadStoryLevel queues 4), and 3 the story map. Any other number builds nothing.
	/// </summary>
	public static void Build (int scene)
	{
		if (scene == 0) {
			Make ("Music").AddComponent<AudioSource> ().gameObject.AddComponent<MusicController> ();
			MainMenuManager menu = Make ("MainMenu").AddComponent<MainMenuManager> ();
			foreach (string name in new[] { "MusicText", "SoundText" })
				Label (name);
			foreach (string name in new[] { "RemoveAds", "EmailButton", "MoreGames" })
				Make (name);
			// The reward panel starts 700 below the origin. The tests read its y to tell whether
			// it was brought in (0) or slid away (-700).
			GameObject reward = menu.dailyRewardScreen = Make ("DailyReward");
			reward.transform.localPosition = new Vector3 (0, -700);
			foreach (string name in new[] { "Box1", "Box2", "Box3" })
				Make (name, reward);
			menu.dailyRewardText = Make ("RewardText", reward);
			// Run prints a zero x scale as "scale 0", so the dump shows whether this text was ever
			// grown.
			menu.dailyRewardText.AddComponent<TextMeshProUGUI> ().transform.localScale = Vector3.zero;
			Make ("coinBurst", reward).AddComponent<ParticleSystem> ();
		} else if (scene == 1) {
			LevelSelectManager select = Make ("LevelSelect").AddComponent<LevelSelectManager> ();
			select.coinsLabel = Label ("Coins");
			select.levelLabel = Label ("Level");
			select.levelStatusLabel = Label ("LevelStatus");
			select.playButtonLabel = Label ("PlayLabel");
			select.background = Make ("Background");
			select.background.AddComponent<Image> ();
			// Panels are named from 1 (Panel1 for level 0), while textures are indexed from 0.
			// Each backgrounds/background{i}.png must exist: Resources.Load gives null for a
			// missing file, and texture.width would then throw.
			int levels = SSGameManager.instance.numberOfLevels;
			select.textures = new Texture2D[levels];
			select.panels = new GameObject[levels];
			for (int i = 0; i < levels; ++i) {
				Texture2D texture = select.textures [i] = (Texture2D)Resources.Load ("backgrounds/background" + i);
				GameObject panel = select.panels [i] = Make ("Panel" + (i + 1));
				Make ("Frame", panel);
				Make ("PanelBackground", Make ("Picture", panel)).AddComponent<Image> ().sprite = Sprite.Create (texture, new Rect (0, 0, texture.width, texture.height), new Vector2 (0, 0));
				Make ("Lock", panel);
			}
		} else if (scene == 2 || scene == 4) {
			// The board object outlives scenes, so its score is zeroed each time a level screen is
			// built.
			JMFUtils.gm.score = 0;
			PlayAreaManager area = Make ("PlayArea").AddComponent<PlayAreaManager> ();
			area.background = Make ("background");
			area.background.AddComponent<SpriteRenderer> ();
			area.coinsLabel = Label ("Coins");
			Make ("GameManagerPanel").AddComponent<AudioPlayer> ();
			Make ("TopHUD");
			GameObject popup = Make ("Popup");
			popup.AddComponent<PopInScript> ();
			foreach (string name in new[] { "EndLevelTitle", "Text1", "Text2" })
				Label (name, popup).transform.localScale = Vector3.zero;
			// GetChild(0) is EndLevelTitle because children come back in creation order.
			popup.transform.GetChild (0).GetComponent<Text> ().text = "Level Complete";
			Make ("Particle", popup).AddComponent<ParticleSystem> ();
			Make ("RoundedMask 1", popup);
		} else if (scene == 3) {
			for (int i = 0; i < 3; ++i) {
				GameObject card = Make ("Card" + (i + 1));
				card.AddComponent<MapItemController> ().thisLevel = i;
				GameObject mask = Make ("Mask", card);
				foreach (string name in new[] { "cover1", "cover2", "cover3" })
					Make (name, mask);
			}
		}
	}

	static GameObject Make (string name, GameObject parent = null)
	{
		GameObject made = new GameObject (name);
		if (parent != null)
			made.transform.parent = parent.transform;
		return made;
	}

	static GameObject Label (string name, GameObject parent = null)
	{
		return Make (name, parent).AddComponent<Text> ().gameObject;
	}

	/// <summary>
	/// The first word is the command. A second word, if given, must parse as an int or nothing
	/// runs, and any words after the second are ignored.
	/// </summary>
	public static void Do (string line)
	{
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		int number = 0;
		// The popup is looked up before the command runs, so won and lost only act where an active
		// Popup exists.
		PopInScript popup = GameObject.Find ("Popup")?.GetComponent<PopInScript> ();
		if (words.Length == 0)
			return;
		if (words.Length > 1 && !int.TryParse (words [1], out number)) {
			Console.WriteLine ("not a whole number: " + words [1]);
		} else if (words [0] == "drag") {
			// The pointer presses at x 400, moves in five steps to 400 + number, and releases on
			// the sixth frame. Integer division truncates, so drag 7 visits 400, 401, 402, 404,
			// 405 and 407. Only the first frame sees the press, because Frame clears both button
			// flags after every frame.
			Input.buttonDown = true;
			for (int i = 0; i <= 5; ++i) {
				Input.mousePosition = new Vector3 (400 + number * i / 5, 300);
				Input.buttonUp = i == 5;
				Application.Frame ();
			}
		} else if (words [0] == "score") {
			JMFUtils.gm.score = number;
		} else if ((words [0] == "won" || words [0] == "lost") && popup != null) {
			popup.playerWon = words [0] == "won";
			popup.init ();
		} else if (words [0] == "story") {
			SSLevelManager.instance.loadStoryLevel ();
		} else {
			// Any other word names a public method declared on a script's own class, taking no
			// argument or one int. Active objects are tried in creation order, only the first
			// MonoBehaviour on each is checked, and only the first match runs.
			object[] arguments = words.Length > 1 ? new object[] { number } : new object[0];
			foreach (MonoBehaviour script in GameObject.all.Where (o => o.activeInHierarchy).Select (o => o.GetComponent<MonoBehaviour> ())) {
				// DeclaredOnly keeps inherited members such as GetComponent from matching a
				// command.
				MethodInfo method = script?.GetType ().GetMethod (words [0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				if (method != null && method.GetParameters ().Length == arguments.Length) {
					method.Invoke (script, arguments);
					return;
				}
			}
			Console.WriteLine ("no script on this screen has " + line);
		}
	}

	public static void Run ()
	{
		// At the fixed 0.02 step this is about 250 frames, or five seconds of game time. Tweens
		// and queued loads of up to that length finish before anything is printed.
		for (int frame = 0; frame < 5 / Time.deltaTime; ++frame)
			Application.Frame ();
		Console.WriteLine ("scene " + Application.loadedLevel);
		// Each printed line holds the object's path and its text with newlines flattened. It adds
		// "hidden" when the object is inactive in the hierarchy and "at x, y" when either value is
		// nonzero.
		foreach (GameObject o in GameObject.all) {
			string line = Path (o.transform);
			string text = o.GetComponent<Text> ()?.text ?? o.GetComponent<TextMeshProUGUI> ()?.text;
			Vector3 p = o.transform.localPosition;
			if (text != null)
				line += " \"" + text.Replace ("\n", " ") + "\"";
			if (!o.activeInHierarchy)
				line += " hidden";
			if (o.transform.localScale.x == 0)
				line += " scale 0";
			if (p.x != 0 || p.y != 0)
				line += " at " + p.x + ", " + p.y;
			Console.WriteLine (line);
		}
	}

	/// <summary>
	/// Builds the path from the root down, joined by '/', for example DailyReward/Box1.
	/// </summary>
	static string Path (Transform t)
	{
		return t.parent == null ? t.gameObject.name : Path (t.parent) + "/" + t.gameObject.name;
	}
}
