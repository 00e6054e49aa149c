using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Extension helpers for transforms, lists, strings, components, NGUI widgets and colours.
/// </summary>
public static class MyExtention
{
	#region Transform
	/// <summary>
	/// Components T on every descendant (children, grandchildren, ...) in hierarchy order; the
	/// object itself is left out. includeInactive also takes objects that are inactive in the
	/// hierarchy.
	/// </summary>
	public static List<T> GetAllChildren<T>(this Transform self, bool includeInactive) where T : Component
	{
		return self.GetComponentsInChildren<T>(includeInactive).Where(component => component.transform != self).ToList();
	}
	#endregion

	#region List / string
	/// <summary>
	/// Same length and the same elements in the same order.
	/// </summary>
	public static bool ListEqual<T>(this List<T> self, List<T> other)
	{
		if (self == null || other == null) return self == other;
		return self.Count == other.Count && self.SequenceEqual(other);
	}

	/// <summary>
	/// True when the string contains any one of the values.
	/// </summary>
	public static bool MultipleContains(this string self, params string[] values)
	{
		return values.Any(value => self.Contains(value));
	}
	#endregion

	#region Active / Color
	/// <summary>
	/// Turns the component's whole GameObject on or off.
	/// </summary>
	public static void SetActive(this Component self, bool value)
	{
		self.gameObject.SetActive(value);
	}

	/// <summary>
	/// iscolor: the widget stays active and is shown or hidden by its alpha (1 or 0), its
	/// collider following, so a hidden widget takes no tap. Otherwise the GameObject is turned
	/// on or off.
	/// </summary>
	public static void SetActive(UIWidget widget, bool iscolor, bool value)
	{
		if (iscolor)
		{
			Color color = widget.color;
			color.a = value ? 1f : 0f;
			widget.color = color;
			Collider2D coll = widget.GetComponent<Collider2D>();
			if (coll != null) coll.enabled = value;
		}
		else
		{
			widget.gameObject.SetActive(value);
		}
	}
	#endregion
}
