using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is global: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts with no saved world and from a fresh scene of the start's, with the
/// game started from the region menu and run two frames, so that the villagers, which the stream
/// shows in the first, have started; it drives the scene through the engine stand-in's loop and
/// input.</summary>
public abstract class SceneTest
{
	protected readonly GameScene scene;
	protected static readonly string Worlds = Path.Combine(Application.persistentDataPath, "Worlds");

	protected SceneTest()
	{
		if (Directory.Exists(Worlds))
			Directory.Delete(Worlds, true);
		scene = GameScene.Build();
		UnityEngine.Random.seed = 1;
		scene.Gui.SendMessage("LoadFoothillsOfMahr");
		Engine.Step(2);
	}

	protected static void Frames(int n) { Engine.Step(n); }
	protected static void Hold(string button) { Input.SetButton(button, true); }
	protected static void Release(string button) { Input.SetButton(button, false); }
	protected static float Vital(string name) { return CharacterManager.CurrentCharacter.Vital(name).Current; }
	protected DragonStates States { get { return scene.Dragon.GetComponent<DragonStates>(); } }
	protected Animation DragonAnimation { get { return scene.Dragon.GetComponent<Animation>(); } }
	protected static GameObject[] Named(string name)
	{
		return GameObject.FindGameObjectsWithTag("Untagged").Where(g => g.name == name).ToArray();
	}
}
