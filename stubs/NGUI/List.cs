// Stand-in for the list package that the game's world and join lists use with NGUI (not the
// package): one row per item, cloned from a row template.
using System.Collections.Generic;
using UnityEngine;

public class ListItemData
{
	public string name;
	public int clickCount;
}

public class BaseListItem : MonoBehaviour
{
	public virtual void OnSetItemData(int index, object data) { }
	public virtual void OnStopedList() { }
}

public class AdvenceListContent : MonoBehaviour
{
	/// <summary>The row template, kept inactive.</summary>
	public BaseListItem itemTemplate;
	readonly List<BaseListItem> rows = new List<BaseListItem>();

	/// <summary>Shows one row per item, under this object, replacing the rows of an earlier call.</summary>
	public void setData(List<object> data)
	{
		foreach (BaseListItem row in rows)
			DestroyImmediate(row.gameObject);
		rows.Clear();
		for (int i = 0; i < data.Count; i++)
		{
			var row = (BaseListItem)Instantiate(itemTemplate, transform.position, transform.rotation);
			row.transform.parent = transform;
			row.OnSetItemData(i, data[i]);
			rows.Add(row);
		}
	}
}
