// Stand-in for 2D Toolkit (tk2d) UI: only the members that the game's scripts use,
// plus the host members target, onClickMethod and Click() that stand for the
// message target set in the editor and for a touch on the button.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	// Host: object whose MonoBehaviours get the click message.
	public GameObject target;

	// Host: name of the method called on the target when clicked.
	public string onClickMethod;

	// Host: a touch on the button. A toggle button on this object flips first; then
	// every MonoBehaviour on target with a method named onClickMethod (public or not,
	// declared on its class or a base class) gets it, with this item as argument when
	// the method takes one tk2dUIItem, without arguments when it takes none.
	public void Click()
	{
		tk2dUIToggleButton toggle = GetComponent<tk2dUIToggleButton>();
		if (toggle != null)
		{
			toggle.IsOn = !toggle.IsOn;
		}

		if (target == null || string.IsNullOrEmpty(onClickMethod))
		{
			return;
		}

		foreach (MonoBehaviour behaviour in target.GetComponents<MonoBehaviour>())
		{
			if (behaviour == null)
			{
				continue;
			}
			MethodInfo method = FindMethod(behaviour.GetType(), onClickMethod);
			if (method == null)
			{
				continue;
			}
			object[] args = method.GetParameters().Length == 1 ? new object[] { this } : new object[0];
			try
			{
				method.Invoke(behaviour, args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}

	private static MethodInfo FindMethod(Type type, string name)
	{
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (Type t = type; t != null; t = t.BaseType)
		{
			foreach (MethodInfo method in t.GetMethods(flags))
			{
				if (method.Name != name || method.IsGenericMethodDefinition)
				{
					continue;
				}
				ParameterInfo[] parameters = method.GetParameters();
				if (parameters.Length == 0 || (parameters.Length == 1 && parameters[0].ParameterType.IsAssignableFrom(typeof(tk2dUIItem))))
				{
					return method;
				}
			}
		}
		return null;
	}
}

public class tk2dUIToggleButton : MonoBehaviour
{
	/// <summary>
	/// Setting IsOn here only stores the value; in tk2d the setter also updates the button's look
	/// and raises OnToggle.
	/// </summary>
	public bool IsOn { get; set; }
}
