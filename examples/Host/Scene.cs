using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds objects as a scene would: every unset field of an engine type (or of one of the view
/// types named) gets a child object holding that component, wired the same way; arrays get three.
/// Objects are laid out as on a canvas, with a RectTransform.
/// </summary>
public static class Scene
{
	const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	public static T Add<T>(string name, Component parent = null, params Type[] views) where T : Component
	{
		var go = new GameObject(name, typeof(RectTransform));
		if (parent)
			go.transform.SetParent(parent.transform, false);
		return Wire(go.GetComponent<T>() ?? go.AddComponent<T>(), views);
	}

	public static T Wire<T>(T component, params Type[] views) where T : Component
	{
		for (var type = component.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
			foreach (var field in type.GetFields(Fields | BindingFlags.DeclaredOnly).Where(f => f.GetValue(component) == null))
			{
				var fieldType = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
				Func<int, object> make = null;
				if (fieldType == typeof(GameObject))
					make = i => Add<Transform>(field.Name, component).gameObject;
				else if (typeof(Component).IsAssignableFrom(fieldType) && (fieldType.Assembly == typeof(GameObject).Assembly || views.Contains(fieldType)))
					make = i => typeof(Scene).GetMethod(nameof(Add)).MakeGenericMethod(fieldType).Invoke(null, new object[] { field.Name + (i > 0 ? i.ToString() : ""), component, views });
				else if (fieldType.IsSerializable && fieldType.IsClass && fieldType != typeof(string) && !fieldType.IsGenericType && !typeof(Delegate).IsAssignableFrom(fieldType))
					make = i => Activator.CreateInstance(fieldType);
				if (make == null)
					continue;
				if (field.FieldType.IsArray)
				{
					var array = Array.CreateInstance(fieldType, 3);
					for (var i = 0; i < 3; i++)
						array.SetValue(make(i), i);
					field.SetValue(component, array);
				}
				else
					field.SetValue(component, make(0));
			}
		return component;
	}

	/// <summary>An inactive holder: what is made under it stays a template, as a prefab does.</summary>
	public static Transform Prefabs()
	{
		var holder = new GameObject("Prefabs");
		holder.SetActive(false);
		return holder.transform;
	}

	public static Sprite[] Sprites(string prefix, int count) =>
		Enumerable.Range(0, count).Select(i => Resources.Load<Sprite>(prefix + i)).ToArray();
}
