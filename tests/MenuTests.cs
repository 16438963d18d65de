/*
 * Drives the world menus through the scene's GUI messages, then checks the saved world files, the
 * rows listed and which menus are active.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
	GameObject Menu(string name) { return scene.Named[name]; }

	[Fact]
	public void WorldsAreSavedListedAndLoadedByTheirRows()
	{
		UILabel nameLabel = Menu("WorldNameLabel").GetComponent<UILabel>();
		// Each name typed into the label and followed by CreateNewWorld makes a world and selects
		// it, so the last one, Hills, is current and Vale is on disk as Vale.world.
		foreach (string name in new[] { "Vale", "Hills" })
		{
			nameLabel.text = name;
			scene.Gui.SendMessage("CreateNewWorld");
		}
		Assert.Equal("Hills", WorldManager.currentWorld.WorldName);
		Assert.True(File.Exists(Path.Combine(Worlds, "Vale.world")));

		scene.Gui.SendMessage("ShowLoadWorldMenu");
		Frames(1);
		GameObject list = Menu("WorldList");
		list.SendMessage("GetWorldsFromFile");
		// Only active children of the list are rows; clicking the second row, Vale, loads that
		// world, and loading an unknown name keeps the current one.
		var rows = list.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToArray();
		Assert.Equal(new[] { "Hills", "Vale" }, rows.Select(r => r.GetComponent<WorldListItem>().worldNameLabel.text));
		rows[1].gameObject.SendMessage("OnClick");
		Assert.Equal("Vale", WorldManager.currentWorld.WorldName);
		WorldManager.LoadWorld("Nowhere");
		Assert.Equal("Vale", WorldManager.currentWorld.WorldName);
	}

	[Fact]
	public void ShowMenuClosesTheOtherMenusAndOpensItsOwn()
	{
		string[] menus = { "RegionMenu", "WorldCreateMenu", "WorldLoadMenu", "WorldJoinMenu" };
		foreach (string show in new[] { "ShowNewWorldMenu", "ShowLoadWorldMenu", "ShowJoinWorldMenu", "ShowRegionSelectMenu" })
		{
			scene.Gui.SendMessage(show);
			Assert.Equal(new[] { show == "ShowRegionSelectMenu", show == "ShowNewWorldMenu", show == "ShowLoadWorldMenu", show == "ShowJoinWorldMenu" },
				menus.Select(m => Menu(m).activeSelf));
		}
	}
}
