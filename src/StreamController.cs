/*
 * Streams this object's child items by their distance from the main camera. Each item sits in one
 * of four lists: Loading (hidden), Waiting (on standby), Visible (active) or Dead (killed,
 * awaiting a random respawn). FixedUpdate runs the checks only after the character has moved
 * refreshDistance, in the order Loading, death clock, Waiting, Visible. Items learn of each change
 * through an optional itemState component. The lists can be saved as an aStream of names,
 * positions, tags and statuses, and rebuilt from asset bundles keyed by tag.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class StreamController : MonoBehaviour {

	public string StreamName;
	bool respawning;

	public enum itemStatus
	{
		Visible,
		Waiting,
		Loading,
		Dead
	}

	public aStream myStream;

	
	public bool SetItemsOnLand = true;
	
	float visibleDistance = 512f;
	float waitingDistance = 1024f;
	float refreshDistance = 64f;
	
	// All the items that are visible to the player
	List<GameObject> Visible = new List<GameObject>();
	// All the items that arent visible but are in the process of becoming active
	List<GameObject> Waiting = new List<GameObject>();
	// All the items that are hidden and inactive
	List<GameObject> Loading = new List<GameObject>();
	// All the items that are no longer visible
	List<GameObject> Dead = new List<GameObject>();
	
	Vector3 LastUpdatePosition = new Vector3(0,0,0);
	
	float respawnTime = 5f;
	
	void Start()
	{
		// A stream named "Terrains" uses 4096 for the visible range and 8192 for the waiting
		// range, instead of 512 and 1024.
		if(StreamName == "Terrains")
		{
			visibleDistance = 4096f;
			waitingDistance = 8192f;
		}
		// Every child starts in Loading and is deactivated, so nothing is shown before the first
		// refresh pass.
		ResetThisStream();
		
	}
	
	/// <summary>
	/// Used as a membership test: it returns the same object if the given list holds it and null
	/// otherwise, by a linear scan.
	/// </summary>
	public GameObject getItem(GameObject item, itemStatus status)
	{
		switch(status)
		{
			case itemStatus.Visible:
				return Visible.Where(i=>i==item).FirstOrDefault();
			case itemStatus.Waiting:
				return Waiting.Where(i=>i==item).FirstOrDefault();
			case itemStatus.Loading:
				return Loading.Where(i=>i==item).FirstOrDefault();
			case itemStatus.Dead:
				return Dead.Where(i=>i==item).FirstOrDefault();
		}
		
		return null;
	}
	
	/// <summary>
	/// Promotes Waiting items within visibleDistance to Visible and resets them. Items are gathered
	/// first and removed after the loop, since a list cannot change while foreach runs over it.
	/// </summary>
	void checkVisibleList()
	{
		List<GameObject> removeWaiting = new List<GameObject>();
		foreach(GameObject g in Waiting)
		{
			float distance = Vector3.Distance(g.transform.position, Camera.main.transform.position);
			if(distance <= visibleDistance)
				{
				if(getItem(g, itemStatus.Visible)==null)
										{
										removeWaiting.Add(g);
										Visible.Add(g);
										activateItem(g);
										}
			}
		}
		
		Waiting.RemoveAll(i=>removeWaiting.Contains(i));
	}
	
	void activateItem(GameObject item)
	{
		itemState iState = item.GetComponent<itemState>();
		if(iState != null)
		{
			iState.Reset();
		}
	}
	
	void standbyItem(GameObject item)
	{
		itemState iState = item.GetComponent<itemState>();
		if(iState != null)
		{
			iState.Standby();
		}
	}
	
	void deactivateItem(GameObject item)
	{
		itemState iState = item.GetComponent<itemState>();
		if(iState != null)
		{
			iState.Deactivate();
		}
	}
	
	void destroyItem(GameObject item)
	{
		Dead.Remove(item);
		Destroy(item);
	}
	
	/// <summary>
	/// At exactly 512 an item meets both the &gt;= test here and the &lt;= test in
	/// checkVisibleList. Because this check runs first in a pass, it goes Visible, then Waiting
	/// (standby), then back to Visible (reset) in one pass.
	/// </summary>
	void checkWaitingList()
	{
		
		List<GameObject> removeVisible = new List<GameObject>();
		foreach(GameObject g in Visible)
		{
			float distance = Vector3.Distance(g.transform.position, 
				Camera.main.transform.position);
			if(distance >= visibleDistance)
			{
				if(getItem(g, itemStatus.Waiting)==null)
										{
										removeVisible.Add(g);
										Waiting.Add(g);
										standbyItem(g);
										}
			}
		}
		
		Visible.RemoveAll(i=>removeVisible.Contains(i));

		
		
		// A Loading item at 300 moves to Waiting here, and checkVisibleList moves it on to Visible
		// in the same pass.
		List<GameObject> removeLoading = new List<GameObject>();
		foreach(GameObject g in Loading)
		{
			float distance = Vector3.Distance(g.transform.position, 
				Camera.main.transform.position);
			if(distance <= waitingDistance)
			{
				if(getItem(g, itemStatus.Waiting)==null)
										{
										removeLoading.Add(g);
										Waiting.Add(g);
										standbyItem(g);
				}
			}
		}
		
		Loading.RemoveAll(i=>removeLoading.Contains(i));
	}
	
	void checkDeathClock()
	{
		// The flag allows only one pending timer at a time; respawnDead clears it, so a new timer
		// can start only after it has run.
		if(!respawning)
		{
			respawning = true;
			StartCoroutine( Timers.TimedEvent(respawnTime, respawnDead));
		}
		
		
	}
	
	void respawnDead()
	{
		if(Dead.Count > 0)
		{
			// Random.Range with int arguments excludes the maximum, so the index is always in 0 to
			// Count-1. One item is revived per run.
			GameObject g = Dead[ Random.Range(0, Dead.Count) ];
			// The item is removed from Dead only. setDead never takes an item out of the other
			// lists.
			Dead.Remove(g);
			itemState iState = g.GetComponent<itemState>();
			if(iState != null)
				iState.Reset();
		}
		
		respawning = false;
	}
	
	/// <summary>
	/// Tells the item to die and adds it to Dead once; a repeat call still calls Die but adds no
	/// duplicate.
	/// </summary>
	public void setDead(GameObject item)
	{
		itemState iState = item.GetComponent<itemState>();
		if(iState != null)
		{
			iState.Die();
		}
		
		if(!Dead.Contains(item))
			Dead.Add(item);
	}
	
	/// <summary>
	/// Waiting items at or beyond waitingDistance go back to Loading and are switched off with
	/// SetActive(false).
	/// </summary>
	void checkLoadingList()
	{	
		List<GameObject> removeWaiting = new List<GameObject>();
		foreach(GameObject g in Waiting)
		{
			float distance = Vector3.Distance(g.transform.position, 
				Camera.main.transform.position);
			if(distance >= waitingDistance)
			{
				if(getItem(g, itemStatus.Loading)==null)
										{
										removeWaiting.Add(g);
										Loading.Add(g);
										g.SetActive(false);				
										}
			}
		}
		
		Waiting.RemoveAll(i=>removeWaiting.Contains(i));
		
	}
	
	void FixedUpdate()
	{
		// Passes are throttled. With LastUpdatePosition at the origin, the first pass waits until
		// the character is at least 64 units from it.
		float distance = Vector3.Distance(LastUpdatePosition, CharacterManager.CurrentCharacter.CurrentPosition);
			if(distance >= refreshDistance)
			{
				checkLoadingList();
				
				checkDeathClock();
				
				checkWaitingList();
				
				checkVisibleList();
				
				// The next pass is measured from the camera position saved here to the character's
				// position.
				LastUpdatePosition = Camera.main.transform.position;
			}
	}
	
	/// <summary>
	/// Strips every "(clone)" or "(Clone)" from the name, for example "Tree(Clone)" becomes "Tree".
	/// </summary>
	public string CleanSaveName(string SaveName)
	{
		string cleanName = SaveName;
		cleanName = cleanName.Replace("(clone)", string.Empty);
		cleanName = cleanName.Replace("(Clone)", string.Empty);
		
		return cleanName;
	}
	
	public void ResetThisStream()
	{
		Loading.Clear();
		Waiting.Clear();
		Visible.Clear();
		Dead.Clear();
		
		// Enumerating a Transform yields only its direct children, not deeper descendants.
		foreach(Transform t in this.transform)
		{
			Loading.Add(t.gameObject);
			deactivateItem(t.gameObject);
		}
	}
	
	/// <summary>
	/// The snapshot copies this stream's settings and lists each tagged direct child as Loading.
	/// Untagged children are skipped because the tag becomes Type, which LoadItemsFromBundle uses
	/// as the bundle key.
	/// </summary>
	public aStream CreateStream()
	{	
		aStream nStream = new aStream();
		nStream.Name = CleanSaveName(StreamName);
		nStream.refreshDistance = refreshDistance;
		nStream.DestroyRespawnRate = respawnTime;
		nStream.SetItemsOnLand = SetItemsOnLand;
		nStream.visibleDistance = visibleDistance;
		nStream.waitingDistance = waitingDistance;
		
		nStream.StreamItems = new List<aStreamItem>();
		foreach(Transform t in this.transform)
		{
			if(t.tag != "Untagged")
			{
			aStreamItem itm = new aStreamItem();
			
			itm.Name = t.name;
			itm.Position = t.position;
			itm.status = itemStatus.Loading;
			itm.Type = t.tag;
			
			nStream.StreamItems.Add(itm);
			}
		}
		
		return nStream;
	}
	
	/// <summary>
	/// Records every item in all four lists with its cleaned name, position, tag and current
	/// status, in the order Loading, Visible, Waiting, Dead. Distance and respawn settings are not
	/// copied.
	/// </summary>
	public aStream UpdateStreamItems()
	{
		aStream newStream = new aStream();
		newStream.StreamItems.Clear();
		
		foreach(GameObject g in Loading)
		{
			aStreamItem itm = new aStreamItem();
			itm.Name = CleanSaveName(g.name);
			itm.Position = g.transform.position;
			itm.status = itemStatus.Loading;
			itm.Type = g.tag;
			
			newStream.StreamItems.Add(itm);
		}
		foreach(GameObject g in Visible)
		{
			aStreamItem itm = new aStreamItem();
			itm.Name = CleanSaveName(g.name);
			itm.Position = g.transform.position;
			itm.status = itemStatus.Visible;
			itm.Type = g.tag;
			
			newStream.StreamItems.Add(itm);
		}
		foreach(GameObject g in Waiting)
		{
			aStreamItem itm = new aStreamItem();
			itm.Name = CleanSaveName(g.name);
			itm.Position = g.transform.position;
			itm.status = itemStatus.Waiting;
			itm.Type = g.tag;
			
			newStream.StreamItems.Add(itm);
		}
		foreach(GameObject g in Dead)
		{
			aStreamItem itm = new aStreamItem();
			itm.Name = CleanSaveName(g.name);
			itm.Position = g.transform.position;
			itm.status = itemStatus.Dead;
			itm.Type = g.tag;
			
			newStream.StreamItems.Add(itm);
		}
		
		return newStream;
	}
	
	public void LoadItemsFromBundle(List<aStreamItem> items, GameObject Parent)
	{
		foreach(aStreamItem itm in items)
		{
			// Items whose Type has no bundle are skipped silently.
			AssetBundle bnd = BundleManager.GetBundle(itm.Type);
			if(bnd != null)
			{
				try
				{	
					// A failed load or instantiate throws inside the try block; the error is
					// logged and the loop moves on to the next item.
					GameObject loadItem = GameObject.Instantiate(bnd.Load(itm.Name), itm.Position, Quaternion.identity) as GameObject;
								
					loadItem.transform.parent = Parent.transform;
					
					// Statuses other than Visible, Waiting and Dead, including Loading, put the
					// item in Loading.
					switch(itm.status)
					{
						case itemStatus.Visible:
							Visible.Add(loadItem);
							break;
						case itemStatus.Waiting:
							Waiting.Add(loadItem);
							break;
						case itemStatus.Dead:
							Dead.Add(loadItem);
							break;
						default:
							Loading.Add(loadItem);
							break;
					}
				}
				catch(System.Exception e)
				{
					Debug.Log("Could not load " + itm.Name + " from " + itm.Type + " " + e);
				}
			}
		}
	}
	
	/// <summary>
	/// When SetItemsOnLand is true, each item in every list has the value of Distance.DistanceDown
	/// subtracted from its y position, while x and z are kept.
	/// </summary>
	public void ResetItemPositions()
	{
		foreach(GameObject g in Loading)
		{
			if(SetItemsOnLand)
			{
				g.transform.position = new Vector3(g.transform.position.x, g.transform.position.y - Distance.DistanceDown(g.transform), g.transform.position.z);
			}
		}
		foreach(GameObject g in Visible)
		{
			if(SetItemsOnLand)
			{
				g.transform.position = new Vector3(g.transform.position.x, g.transform.position.y - Distance.DistanceDown(g.transform), g.transform.position.z);
			}
		}
		foreach(GameObject g in Waiting)
		{
			if(SetItemsOnLand)
			{
				g.transform.position = new Vector3(g.transform.position.x, g.transform.position.y - Distance.DistanceDown(g.transform), g.transform.position.z);
			}
		}
		foreach(GameObject g in Dead)
		{
			if(SetItemsOnLand)
			{
				g.transform.position = new Vector3(g.transform.position.x, g.transform.position.y - Distance.DistanceDown(g.transform), g.transform.position.z);
			}
		}
	}
}
