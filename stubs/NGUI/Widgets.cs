// Stand-in for NGUI (not the library, nothing is drawn): the labels, text list, input and click
// listener that the game's GUI uses.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
	/// <summary>Drawn: its object is active and it is enabled.</summary>
	public bool isVisible { get { return gameObject.activeInHierarchy && enabled; } }
}

public class UITextList : MonoBehaviour
{
	/// <summary>The lines added, in order.</summary>
	public readonly List<string> lines = new List<string>();
	public void Add(string text) { lines.Add(text); }
}

public class UIInput : MonoBehaviour
{
	public string value = "";
	public bool isSelected;
}

/// <summary>A click reaches it as the message "OnClick".</summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public VoidDelegate onClick;

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		return listener != null ? listener : go.AddComponent<UIEventListener>();
	}

	void OnClick()
	{
		if (onClick != null)
			onClick(gameObject);
	}
}
