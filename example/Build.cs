// Helpers the scene builders use to lay out objects the way Unity's scene files held them.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Build
{
	// Roots are built inactive, so that every field is set before Awake, as when Unity loads a scene.
	static List<GameObject> s_Roots = new List<GameObject>();

	public static GameObject Root(string name, float x = 0, float y = 0)
	{
		// Later, Activate takes the root from s_Roots and switches it on; until then every object
		// under it is inactive in the hierarchy.
		GameObject go = new GameObject(name);
		go.SetActive(false);
		go.transform.position = new Vector3(x, y, 0);
		s_Roots.Add(go);
		return go;
	}

	public static GameObject Child(string name, GameObject parent, float x = 0, float y = 0, bool active = true)
	{
		GameObject go = new GameObject(name);
		// A child is active by default, but it only wakes once its root is activated, because the
		// root above it is still inactive.
		go.transform.SetParent(parent.transform);
		go.transform.localPosition = new Vector3(x, y, 0);
		go.SetActive(active);
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component
	{
		return go.AddComponent<T>();
	}

	// Sets a [SerializeField] private field, as the inspector did.
	public static void Set(object obj, string field, object value)
	{
		// With these flags, GetField finds only public fields and non-private inherited fields,
		// not private fields declared on a base type; a wrong name gives a null FieldInfo and
		// SetValue then throws NullReferenceException.
		obj.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(obj, value);
	}

	public static tk2dTextMesh Text(string name, GameObject parent, string text = "")
	{
		tk2dTextMesh mesh = Add<tk2dTextMesh>(Child(name, parent));
		mesh.text = text;
		return mesh;
	}

	public static tk2dSprite Sprite(string name, GameObject parent, bool active = true)
	{
		return Add<tk2dSprite>(Child(name, parent, 0, 0, active));
	}

	public static tk2dUIItem Button(string name, GameObject parent, Component target, string method)
	{
		tk2dUIItem item = Add<tk2dUIItem>(Child(name, parent));
		// The button stores the target's GameObject, not the component, together with the name of
		// the method to call.
		item.target = target.gameObject;
		item.onClickMethod = method;
		return item;
	}

	public static tk2dUIToggleButton Toggle(string name, GameObject parent, Component target, string method)
	{
		tk2dUIItem item = Button(name, parent, target, method);
		// The toggle is added to the same object as the button's tk2dUIItem, so that object
		// carries both.
		return Add<tk2dUIToggleButton>(item.gameObject);
	}

	public static BoxCollider Box(GameObject go, float w, float h)
	{
		BoxCollider box = Add<BoxCollider>(go);
		box.size = new Vector3(w, h, 1);
		return box;
	}

	public static BoxCollider2D Box2D(GameObject go, float w, float h)
	{
		BoxCollider2D box = Add<BoxCollider2D>(go);
		box.size = new Vector2(w, h);
		return box;
	}

	public static ScaleTween Scale(GameObject go, float duration)
	{
		ScaleTween tween = Add<ScaleTween>(go);
		// The tween grows the object from zero scale to full scale over duration seconds.
		tween.m_From = Vector3.zero;
		tween.m_To = Vector3.one;
		tween.m_Duration = duration;
		return tween;
	}

	public static GameObject Camera()
	{
		GameObject go = Root("Main Camera", 0, 0);
		// The camera sits at z -10, so objects built at z 0 lie in front of it.
		go.transform.position = new Vector3(0, 0, -10);
		Add<Camera>(go);
		Add<tk2dCamera>(go);
		return go;
	}

	// Activates the roots in the order they were built, like a loaded scene.
	public static void Activate(params GameObject[] hidden)
	{
		List<GameObject> roots = s_Roots;
		// The list is swapped out before the loop, so roots built while these ones wake go to the
		// next Activate call and do not change the list being iterated.
		s_Roots = new List<GameObject>();
		foreach (GameObject go in hidden)
		{
			// Hidden objects are switched off before any root wakes, so their components do not
			// wake with the scene.
			go.SetActive(false);
		}
		foreach (GameObject root in roots)
		{
			// The check skips roots that are already destroyed, such as a duplicate kept object
			// that destroyed itself in an earlier root's Awake.
			if (root)
			{
				root.SetActive(true);
			}
		}
	}
}
