// The host's input calls: what a player does, and what the screen shows. Used by Program and by the tests.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Play
{
	// A fresh run: the saved progress in that file, the scenes registered, MainMenu loaded.
	public static void Start(string prefsPath)
	{
		PlayerPrefs.FilePath = prefsPath;
		ReadDataController.ds = null;
		Time.timeScale = 1;
		Scenes.Register();
		Load("MainMenu");
	}

	public static void Load(string scene) { EngineHost.LoadScene(scene); }

	// The k-th active object of that name, in tree order ("name" or "name#k").
	public static GameObject Find(string name, int k = 1)
	{
		int hash = name.LastIndexOf('#');
		if (hash > 0) { k = int.Parse(name.Substring(hash + 1)); name = name.Substring(0, hash); }
		return EngineHost.SceneObjects().Where(go => go.activeInHierarchy && go.name == name).Skip(k - 1).FirstOrDefault();
	}

	// A touch on the object: its button's click, else OnMouseDown. A disabled collider takes no touch.
	public static void Click(string name)
	{
		var go = Find(name);
		var box = go == null ? null : go.GetComponent<BoxCollider>();
		if (go == null || (box != null && !box.enabled)) { Console.WriteLine("nothing to press: " + name); return; }
		var item = go.GetComponent<tk2dUIItem>();
		if (item != null) EngineHost.Step(item.SimulateClick); else EngineHost.Step(() => go.SendMessage("OnMouseDown"));
	}

	static Gesture Gesture(float x)
	{
		return new Gesture { fingerIndex = 0, touchCount = 1, position = new Vector2(x, Screen.height / 2f),
			pickedObject = GameObject.FindGameObjectWithTag("MainCamera") };
	}
	public static void Touch(string side)
	{
		var g = Gesture(side == "left" ? Screen.width * 0.15f : Screen.width * 0.85f);
		EngineHost.Step(() => EasyTouch.RaiseTouchDown(g));
	}
	public static void Release() { EngineHost.Step(() => EasyTouch.RaiseTouchUp(Gesture(Screen.width / 2f))); }
	public static void Swipe(float dx)
	{
		var g = Gesture(Screen.width / 2f);
		g.swipeVector = new Vector2(dx, 0);
		EngineHost.Step(() => EasyTouch.RaiseSwipe(g));
	}
	public static void Key(string key) { EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), key)); EngineHost.Step(); }
	public static void Wait(float seconds) { EngineHost.Run(seconds); }

	// The active objects that show a text or a sprite, in tree order, indented by depth.
	public static string Look()
	{
		var sb = new StringBuilder();
		foreach (var root in EngineHost.Roots.ToList()) Look(root, 0, sb);
		return sb.ToString();
	}
	static void Look(GameObject go, int depth, StringBuilder sb)
	{
		if (!go.activeSelf) return;
		var renderer = go.GetComponent<MeshRenderer>();
		bool shown = renderer == null || renderer.enabled;
		string text = go.GetComponent<tk2dTextMesh>()?.text ?? go.GetComponent<TMPro.TextMeshPro>()?.text;
		string sprite = go.GetComponent<tk2dBaseSprite>()?.spriteName;
		// A Spine character shows its animation and where it stands.
		var spine = go.GetComponent<SkeletonAnimation>();
		if (spine != null && spine.AnimationName != null) sprite = spine.AnimationName + " at x " + go.transform.position.x.ToString("0.0", CultureInfo.InvariantCulture);
		if (shown && (!string.IsNullOrEmpty(text) || !string.IsNullOrEmpty(sprite)))
			sb.Append(new string(' ', depth * 2)).Append(go.name)
				.Append(string.IsNullOrEmpty(sprite) ? "" : " [" + sprite + "]")
				.Append(string.IsNullOrEmpty(text) ? "" : ": " + text.Replace("\n", " / ")).Append('\n');
		foreach (Transform child in go.transform) Look(child.gameObject, depth + 1, sb);
	}
}
