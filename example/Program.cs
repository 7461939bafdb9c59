// The start: does the host's part. It builds the objects that the scene would hold, runs frames,
// takes typed commands and prints what shows.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Build is shared by this console start and by the tests, which call Scene.Build once for each new
/// scene.
/// </summary>
public static class Scene {
	/// <summary>
	/// The GameObject constructor already adds the new object to Host.objects, so setting
	/// transform.parent is all it takes for Transform.Find and "parent/child" paths to reach the
	/// child.
	/// </summary>
	static GameObject Child(GameObject parent, string name) {
		var child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}
	/// <summary>
	/// Creates a named child, puts one T on it and returns that component, so the caller can store
	/// it in a public field and still reach the object through .gameObject.
	/// </summary>
	static T Add<T>(GameObject parent, string name) where T : Component, new() => Child(parent, name).AddComponent<T>();

	// The scene's objects, named as the scripts look them up, with their public fields set.
	public static HelloWorld Build() {
		// Camera.main picks the first active object tagged "MainCamera", so the tag, not the name,
		// makes this the main camera.
		var camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		// The test for going back to the menu expects the camera to end at this height,
		// (0,12.2,-10), again.
		camera.transform.position = new Vector3(0, 12.2f, -10);
		// The AudioSource is on the child "button_2" under a root "Audio", so the path
		// "Audio/button_2" finds it; only the child carries the "Audio" tag.
		Add<AudioSource>(new GameObject("Audio"), "button_2").gameObject.tag = "Audio";

		var script = new GameObject("Script");
		script.AddComponent<Main>();
		// Main, GameUI, AdvertMode and TimeMode share the one "Script" object, so each is reached
		// as GameObject.Find("Script").GetComponent<...>().
		var ui = script.AddComponent<GameUI>();
		ui.playerUI = new GameObject("PlayerUI");
		ui.musicMark = new GameObject("MusicMark");
		script.AddComponent<AdvertMode>().introduce = new GameObject("Introduce");
		var time = script.AddComponent<TimeMode>();
		time.timeUI = new GameObject("TimeUI");
		time.timeText = Add<Text>(time.timeUI, "TimeText");
		// These panels start inactive, and Find skips inactive objects, so Shows leaves them out
		// until something calls SetActive(true) on them.
		foreach (var panel in new[] { ui.playerUI, time.timeUI, script.GetComponent<AdvertMode>().introduce }) panel.SetActive(false);

		var screen = new GameObject("HelloWorld");
		var hello = screen.AddComponent<HelloWorld>();
		// ShopListener gets its own root object and keeps the HelloWorld it hides the dialog and
		// shows the menu on after a paid purchase.
		new GameObject("ShopListener").AddComponent<ShopListener>().helloWorld = hello;
		// "Line" is stored in no field and is reached only by the path "HelloWorld/Line".
		Child(screen, "Line");
		hello.bg = Add<Image>(screen, "bg");
		hello.cbg = Add<Image>(screen, "cbg");
		hello.tap = Add<Image>(screen, "tap");
		hello.tapedge = Add<Image>(screen, "tapedge");
		hello.title = Child(screen, "title");
		// One title child per language; the menu test expects exactly one of the three to be
		// active at a time.
		foreach (var name in new[] { "en_title", "zht_title", "zh_title" }) Child(hello.title, name);
		hello.lockChallengeModeImage = Child(screen, "lockChallengeMode");
		hello.lockTimeModeImage = Child(screen, "lockTimeMode");
		hello.EndlessBtn = Add<Button>(screen, "EndlessBtn");
		hello.AdvertBtn = Add<Button>(screen, "AdvertBtn");
		hello.TimeBtn = Add<Button>(screen, "TimeBtn");
		hello.SkinBtn = Add<Button>(screen, "SkinBtn");
		// A Sprite here carries nothing but its name, which the tests compare.
		hello.challengeImage = new Sprite { name = "challenge" };
		hello.timeImage = new Sprite { name = "time" };

		var dialog = hello.ResponderDialog = Child(screen, "ResponderDialog");
		foreach (var name in new[] { "MenuButton", "RetryButton", "LINE", "Image" }) Child(dialog, name);
		// Graphic.color is a plain field, so .color.a = 0 changes the component's own color: these
		// texts start fully transparent.
		foreach (var name in new[] { "WordText", "Words", "Price" }) Add<Text>(dialog, name).color.a = 0;
		Add<Image>(dialog, "GetBtn").color.a = 0;
		// The backdrop carries both an Image and a Button; the dialog test reads the Button's
		// enabled flag and the Image's alpha.
		Add<Image>(dialog, "bgbutton").gameObject.AddComponent<Button>();
		// Deactivating the dialog hides all its children too, since activeInHierarchy checks every
		// parent.
		dialog.SetActive(false);

		var sprite = new GameObject("Sprite");
		sprite.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "block" };
		// The shadow test expects a child "shadow" at localPosition (0.1,-0.1,0) with color
		// (0,0,0,0.5).
		var shadow = sprite.AddComponent<GameObjectShadow>();
		shadow.position = new Vector3(0.1f, -0.1f, 0);
		shadow.alpha = 0.5f;

		var dots = new GameObject("LoadingDots").AddComponent<LoadingDotMotion>();
		dots.dot0 = Child(dots.gameObject, "dot0");
		dots.dot1 = Child(dots.gameObject, "dot1");
		dots.dot2 = Child(dots.gameObject, "dot2");
		return hello;
	}

	// One line of what shows: mode, camera, active panels, buttons and overlays, the dialog's words, the time left.
	public static string Shows() {
		// Each name is matched against all objects at any depth, and Find returns null for an
		// inactive object or one under an inactive parent, so only what is visible gets listed.
		var shown = new[] { "PlayerUI", "Introduce", "TimeUI", "EndlessBtn", "AdvertBtn", "TimeBtn", "SkinBtn",
			"lockChallengeMode", "lockTimeMode", "MusicMark", "ResponderDialog" }.Where(name => GameObject.Find(name) != null);
		// This needs an active "Script" object and a camera tagged "MainCamera". The dialog's
		// words appear only while "ResponderDialog/Words" is active, and the time only while
		// "TimeUI/TimeText" is active.
		return $"mode {GameObject.Find("Script").GetComponent<Main>().mode} camera {Camera.main.transform.position} shows {string.Join(" ", shown)}"
			+ (GameObject.Find("ResponderDialog/Words") is GameObject words ? $" dialog \"{words.GetComponent<Text>().text}\"" : "")
			+ (GameObject.Find("TimeUI/TimeText") is GameObject left ? $" time {left.GetComponent<Text>().text}" : "");
	}

	static void Main(string[] args) {
		// With a folder argument, saved data goes there: CreateDirectory makes the folder if it is
		// missing and returns it as it is if it exists.
		if (args.Length > 0) Application.persistentDataPath = System.IO.Directory.CreateDirectory(args[0]).FullName;
		var hello = Build();
		// The first frame runs Start on every MonoBehaviour of an active object, so Main.Start
		// loads the saved data before the first print.
		Host.Frame();
		Console.WriteLine(Shows());
		// Reads one command per line until end of input, when ReadLine gives null.
		for (string line; (line = Console.ReadLine()) != null;) {
			var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			// Only public instance methods written on HelloWorld itself are found, so inherited
			// ones such as Invoke or GetComponent can't be run as commands. "tap" and "wait" are
			// checked first and win over any method of those names.
			var method = typeof(HelloWorld).GetMethod(words[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			if (words[0] == "tap") Host.Click();
			else if (words[0] == "wait" && words.Length > 1 && float.TryParse(words[1], out var seconds)) Host.Run(seconds);
			else if (method != null && method.GetParameters().Length == 0) method.Invoke(hello, null);
			else { Console.WriteLine("commands: tap, wait N, or a method of HelloWorld such as ShowMenu"); continue; }
			// 1.5 s is 90 frames at 1/60 s, which lets tweens and Invokes started by the command
			// run before printing; "wait 2" thus advances 3.5 s in all.
			Host.Run(1.5f);
			Console.WriteLine(Shows());
		}
	}
}
