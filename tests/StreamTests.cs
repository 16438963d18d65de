/*
 * Checks how the villager stream's controller switches its three villagers between shown, standby
 * and inactive as the dragon moves, and how it builds, loads and saves its item records. Each
 * check moves the dragon or calls the controller, then steps one frame so the controller's update
 * reacts before the asserts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class StreamTests : SceneTest
{
	StreamController stream { get { return scene.Villagers.GetComponent<StreamController>(); } }

	/// <summary>
	/// Shown means active with the renderer on; standby means active with the renderer off.
	/// </summary>
	static bool Shown(GameObject g) { return g.activeInHierarchy && g.GetComponent<Renderer>().enabled; }
	static bool OnStandby(GameObject g) { return g.activeInHierarchy && !g.GetComponent<Renderer>().enabled; }

	[Fact]
	public void StreamShowsStandsByOrHidesItsChildrenByDistanceOnceThePlayerTravels()
	{
		List<GameObject> villagers = scene.VillagerList;
		stream.ResetThisStream();
		Assert.All(villagers, v => Assert.False(v.activeSelf));
		scene.Dragon.transform.position = new Vector3(100, 0, 130);
		// The first frame after the reset is expected to leave all three inactive even with the
		// dragon near the first two.
		Frames(1);
		Assert.All(villagers, v => Assert.False(v.activeSelf));
		scene.Dragon.transform.position = new Vector3(100, 0, 20);
		// Along z, the villagers at 110 and 100 are about 90 and 80 away and shown, while the one
		// at 800, about 780 away, is only on standby.
		Frames(1);
		Assert.True(Shown(villagers[0]) && Shown(villagers[1]));
		Assert.True(OnStandby(villagers[2]));
		scene.Dragon.transform.position = new Vector3(100, 0, 1400);
		Frames(1);
		Assert.True(OnStandby(villagers[0]) && OnStandby(villagers[1]));
		scene.Dragon.transform.position = new Vector3(100, 0, 1700);
		Frames(1);
		Assert.False(villagers[0].activeSelf);
		Assert.True(OnStandby(villagers[2]));
	}

	[Fact]
	public void StreamRecordsItsItemsAndLoadsThemFromTheirBundles()
	{
		aStream created = stream.CreateStream();
		Assert.Equal("Villagers", created.Name);
		Assert.Equal(3, created.StreamItems.Count);
		Assert.All(created.StreamItems, i => Assert.Equal(StreamController.itemStatus.Loading, i.status));
		Assert.Equal(new[] { 110f, 100f, 800f }, created.StreamItems.Select(i => i.Position.z));

		// Only the first entry, whose name and type are both Villager, is expected to load; the
		// Rock type and the Missing name produce no object.
		var items = new List<aStreamItem> {
			new aStreamItem { Name = "Villager", Type = "Villager", status = StreamController.itemStatus.Dead, Position = new Vector3(5, 10, 5) },
			new aStreamItem { Name = "Villager", Type = "Rock", status = StreamController.itemStatus.Visible },
			new aStreamItem { Name = "Missing", Type = "Villager", status = StreamController.itemStatus.Waiting } };
		var parent = new GameObject("Loaded");
		stream.LoadItemsFromBundle(items, parent);
		GameObject loaded = parent.transform.Cast<Transform>().Single().gameObject;
		Assert.Equal("Villager(Clone)", loaded.name);
		Assert.Equal(10f, loaded.transform.position.y);
		stream.ResetItemPositions();
		Assert.Equal(0f, loaded.transform.position.y);

		// The three scene villagers come first, then the loaded item, which keeps its Dead status
		// and its reset height of 0.
		var saved = stream.UpdateStreamItems().StreamItems;
		Assert.Equal(new[] { StreamController.itemStatus.Visible, StreamController.itemStatus.Visible, StreamController.itemStatus.Waiting, StreamController.itemStatus.Dead },
			saved.Select(i => i.status));
		Assert.All(saved, i => Assert.Equal("Villager", i.Name));
		Assert.All(saved, i => Assert.Equal("Villager", i.Type));
		Assert.Equal(0f, saved[3].Position.y);
	}
}
