using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds objects as a scene would: every unset field of an engine type (or of one of the view
/// types named) gets a child object holding that component, wired the same way; arrays get three.
/// Objects are laid out as on a canvas, with a RectTransform. The game's art fields get blank
/// placeholders named after the field, five to an array.
/// </summary>
public static class Scene
{
	const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	public static T Add<T>(string name, Component parent = null, params Type[] views) where T : Component => Add<T>(name, parent, null, views);

	/// <summary>As Add, with the fields that preset sets wired first.</summary>
	public static T Add<T>(string name, Component parent, Action<T> preset, params Type[] views) where T : Component
	{
		var go = new GameObject(name, typeof(RectTransform));
		if (parent)
			go.transform.SetParent(parent.transform, false);
		var component = go.GetComponent<T>() ?? go.AddComponent<T>();
		preset?.Invoke(component);
		return Wire(component, views);
	}

	public static T Wire<T>(T component, params Type[] views) where T : Component
	{
		for (var type = component.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
			foreach (var field in type.GetFields(Fields | BindingFlags.DeclaredOnly).Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && f.GetValue(component) == null))
			{
				var fieldType = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
				Func<int, object> make = null;
				var count = 3;
				if ((fieldType == typeof(Sprite) || fieldType == typeof(Mesh)) && type.Assembly != typeof(GameObject).Assembly)
				{
					make = i => typeof(Resources).GetMethod(nameof(Resources.Load)).MakeGenericMethod(fieldType).Invoke(null, new object[] { field.Name + (field.FieldType.IsArray ? i.ToString() : "") });
					count = 5;
				}
				else if (fieldType == typeof(GameObject))
					make = i => Add<Transform>(field.Name, component).gameObject;
				else if (typeof(Component).IsAssignableFrom(fieldType) && (fieldType.Assembly == typeof(GameObject).Assembly || views.Contains(fieldType)))
					make = i => typeof(Scene).GetMethods().Single(m => m.Name == nameof(Add) && m.GetParameters().Length == 4).MakeGenericMethod(fieldType).Invoke(null, new object[] { field.Name + (i > 0 ? i.ToString() : ""), component, null, views });
				else if (fieldType.IsSerializable && fieldType.IsClass && fieldType != typeof(string) && !fieldType.IsGenericType && !typeof(Delegate).IsAssignableFrom(fieldType))
					make = i => Activator.CreateInstance(fieldType);
				if (make == null)
					continue;
				if (field.FieldType.IsArray)
				{
					var array = Array.CreateInstance(fieldType, count);
					for (var i = 0; i < count; i++)
						array.SetValue(make(i), i);
					field.SetValue(component, array);
				}
				else
					field.SetValue(component, make(0));
			}
		return component;
	}

	/// <summary>Sets a serialized field, private ones included, as a scene file does.</summary>
	public static void Set(Component component, string field, object value) => component.GetType().GetField(field, Fields).SetValue(component, value);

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
