// Scene-builder helpers: one line an object, a button, a text, a sprite or a prefab. Art is blank.
using UnityEngine;

public static class SceneBuilder
{
	public static GameObject Obj(string name, GameObject parent = null, string tag = null, float x = 0, float y = 0)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		if (tag != null) go.tag = tag;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

	// A pressable object: its click is sent to target's method.
	public static tk2dUIItem Button(string name, GameObject parent, GameObject target, string method)
	{
		var item = Add<tk2dUIItem>(Obj(name, parent));
		item.sendMessageTarget = target;
		item.SendMessageOnClickMethodName = method;
		return item;
	}

	public static tk2dTextMesh Text(string name, GameObject parent, string text = "")
	{
		var t = Add<tk2dTextMesh>(Obj(name, parent));
		t.text = text;
		return t;
	}

	public static tk2dSprite Sprite(string name, GameObject parent, string sprite = "")
	{
		var s = Add<tk2dSprite>(Obj(name, parent));
		s.spriteName = sprite;
		return s;
	}

	public static TMPro.TextMeshPro Tmp(string name, GameObject parent, string text = "")
	{
		var t = Add<TMPro.TextMeshPro>(Obj(name, parent));
		t.text = text;
		return t;
	}

	// An object that starts hidden.
	public static GameObject Hidden(GameObject go) { go.SetActive(false); return go; }
	public static GameObject Hidden(string name, GameObject parent) { return Hidden(Obj(name, parent)); }

	public static GameObject Prefab(string name) { return EngineHost.CreateAsset(name); }
}
