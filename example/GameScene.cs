/*
 * Build clears the shared static state of the engine, the server, the game and the player, and
 * then Load makes every object through Make. Make records each name in Named and holds parentless
 * objects in roots until the last loop of Load turns them on. Load's order matters: the fire,
 * burning and food prefabs come first because the dragons and villagers point at them. Both
 * dragons come before MakeGui, which wires the player and the spawn prefab.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The game's scene and prefabs, built in code as the engine would load them: each object is built
/// inactive, set up, then activated; prefabs stay inactive and only their clones run. Art is a
/// blank placeholder: clips, sounds, textures and shaders have names and lengths only.
/// </summary>
public class GameScene
{
	public GameObject Dragon, NetworkedDragon, Villagers, Gui, Sky;
	public GameObject FirePuff, SpreadingFire, BurningEffect, Food, VillagerPrefab;
	/// <summary>
	/// Only the villagers placed under the Villagers stream, which Status reports on.
	/// </summary>
	public readonly List<GameObject> VillagerList = new List<GameObject>();
	/// <summary>The scene's objects by name, inactive ones too, for the host's commands.</summary>
	public readonly Dictionary<string, GameObject> Named = new Dictionary<string, GameObject>();
	/// <summary>
	/// Parentless objects that Load activates at its end. Prefabs are never added, so they stay
	/// inactive.
	/// </summary>
	readonly List<GameObject> roots = new List<GameObject>();

	/// <summary>Empties the engine, the server and the game's state, and loads the scene.</summary>
	public static GameScene Build()
	{
		Engine.Reset();
		PhotonServer.Reset();
		// This also sets Time.timeScale to 0, so the scene loads in the Paused state with time
		// stopped.
		GameManager.PauseGame();
		WorldManager.currentWorld = null;
		NetworkManager.isHost = false;
		// A fresh character on each build, so Health and Stamina start again at 100.
		CharacterManager.CurrentCharacter = new Character("Dragon", "Red");
		var scene = new GameScene();
		scene.Load();
		return scene;
	}

	void Load()
	{
		// DragonStates finds the ground through Terrain.activeTerrain, so the scene needs a
		// terrain before any body moves.
		Make("Terrain").AddComponent<Terrain>();

		// These are built before the dragons and villagers, whose fields point at these prefabs.
		FirePuff = Make("FirePuff", null, false);
		FirePuff.AddComponent<breathWeaponRules>();
		FirePuff.AddComponent<DamageOnce>().damageType = DamageType.fire;
		var puffCollider = FirePuff.AddComponent<SphereCollider>();
		puffCollider.isTrigger = true;
		puffCollider.radius = 1f;
		FirePuff.AddComponent<Light>().intensity = 0.6f;
		FirePuff.AddComponent<fire_c>();
		SpreadingFire = Make("SpreadingFire", null, false);
		SpreadingFire.AddComponent<DamageOverTime>();
		BurningEffect = Make("BurningEffect", null, false);
		Food = Make("Food", null, false);
		Food.AddComponent<Snack>();
		Dragon = MakeDragon(true);
		CharacterManager.PlayerOject = Dragon;
		// With player false it stays an inactive prefab under the same name. Named keeps the first
		// Dragon, the player, and MakeGui hands this one out as PlayerPrefab.
		NetworkedDragon = MakeDragon(false);

		Villagers = Make("Villagers");
		Villagers.AddComponent<StreamController>().StreamName = "Villagers";
		// One aggressive villager ahead of the dragon within breath range, a timid one beside it and
		// one far off.
		MakeVillager("Villager", Villagers.transform, 100, 110, true);
		MakeVillager("Villager", Villagers.transform, 130, 100, false);
		MakeVillager("Villager", Villagers.transform, 100, 800, true);
		// With no stream it becomes an inactive prefab at the origin and stays out of
		// VillagerList.
		VillagerPrefab = MakeVillager("Villager", null, 0, 0, true);
		// Keyed by the villager tag, which a stream item's Type uses to pick its bundle.
		BundleManager.AddBundle("Villager", new AssetBundle("Villager", VillagerPrefab));

		Sky = Make("Sky");
		Sky.AddComponent<RealisticSky.SkyRenderer>();
		Sky.AddComponent<TimeController>();

		MakeGui();
		// Roots turn on in creation order: Terrain, Dragon, Villagers, Sky, GUI. Their active
		// children come on with them.
		foreach (GameObject root in roots)
			root.SetActive(true);
	}

	/// <summary>A root is kept inactive until the scene is set up; a prefab stays inactive.</summary>
	GameObject Make(string name, Transform parent = null, bool active = true, float x = 0, float y = 0, float z = 0)
	{
		var g = new GameObject(name);
		if (parent == null)
		{
			g.SetActive(false);
			if (active)
				roots.Add(g);
		}
		else
		{
			// A child keeps its own flag but runs only once every parent is active.
			g.transform.parent = parent;
			g.SetActive(active);
		}
		// Set after parenting, so the offset is relative to the parent: Camera at (0, 3, -8) sits
		// above and behind the dragon at (100, 0, 100).
		g.transform.localPosition = new Vector3(x, y, z);
		// The first object of a name wins: of the two Dragons Named keeps the player, and "Index"
		// maps to the world row's label.
		if (!Named.ContainsKey(name))
			Named[name] = g;
		return g;
	}

	/// <summary>
	/// One asset per name, in order: "flap1", "flap2" give two 0.5 second clips.
	/// </summary>
	static T[] Assets<T>(System.Func<string, T> make, params string[] names)
	{
		var assets = new T[names.Length];
		for (int i = 0; i < names.Length; i++)
			assets[i] = make(names[i]);
		return assets;
	}

	GameObject MakeDragon(bool player)
	{
		// A root that turns on at load for the player. Otherwise it is a prefab left inactive.
		GameObject dragon = Make("Dragon", null, player, 100, 0, 100);
		dragon.tag = "Player";
		dragon.AddComponent<DragonStates>();
		var attack = dragon.AddComponent<AttackStates>();
		attack.fireBreath = FirePuff.transform;
		// Breath starts 1 up and 2 ahead of the body.
		attack.breathOrigin = Make("BreathOrigin", dragon.transform, true, 0, 1, 2).transform;
		attack.ClawAttackDamage = 20f;
		attack.ClawAttackDamageType = DamageType.physical;
		attack.ClawAttackDurration = 0.5f;
		attack.ClawAttackDelay = 0.3f;
		var audio = dragon.AddComponent<AudioController>();
		audio.FlyingAudio = Assets(n => new AudioClip(n, 0.5f), "flap1", "flap2");
		audio.FireAudio = new AudioClip("fire", 2f);
		audio.RoarAudio = new AudioClip("roar", 1.5f);
		audio.BackgroundMusic = Assets(n => new AudioClip(n, 60f), "track1", "track2");
		dragon.AddComponent<DragonInput>();
		var animate = dragon.AddComponent<DragonAnimate>();
		// Each clip is named after its field, without "Animation": walkAnimation plays "walk".
		foreach (FieldInfo f in typeof(DragonAnimate).GetFields())
			if (f.FieldType == typeof(AnimationClip))
				f.SetValue(animate, new AnimationClip(f.Name.Replace("Animation", ""), 1f));
		dragon.AddComponent<CharacterController>().radius = 1f;
		GameObject claw = Make("Claw", dragon.transform, true, 0, 0.5f, 1.5f);
		claw.AddComponent<BoxCollider>().isTrigger = true;
		claw.AddComponent<DamageToggle>().parentDepth = 1;
		dragon.AddComponent<PhotonView>();
		GameObject mesh = Make("DragonMesh", dragon.transform);
		mesh.AddComponent<Renderer>().material = new Material(new Shader { name = "Diffuse" });
		// The names match the texture names passed to SetCurrentTexture, such as the character's
		// "Red".
		mesh.AddComponent<TextureChanger>().textures = Assets(n => new Texture { name = n }, "Green", "Red");
		GameObject camera = Make("Camera", dragon.transform, true, 0, 3, -8);
		// The tag that Camera.main looks up.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		// The body already turns with Mouse X: the camera only looks up and down.
		camera.AddComponent<MouseLook_tc>().axes = MouseLook_tc.RotationAxes.MouseY;
		camera.AddComponent<GrayscaleEffect>().shader = new Shader { name = "Grayscale" };
		camera.AddComponent<ColorCorrectionEffect>().shader = new Shader { name = "ColorCorrection" };
		camera.AddComponent<EdgeDetectEffect>().shader = new Shader { name = "EdgeDetect" };
		return dragon;
	}

	GameObject MakeVillager(string name, Transform stream, float x, float z, bool aggressive)
	{
		// With no stream the villager is a prefab: inactive, with no parent.
		GameObject villager = Make(name, stream, stream != null, x, 0, z);
		villager.tag = "Villager";
		// Villagers run at 6 against the default 16.
		villager.AddComponent<DragonStates>().runningSpeed = 6f;
		var attack = villager.AddComponent<AttackStates>();
		attack.ClawAttackDurration = 0.5f;
		attack.ClawAttackDelay = 0.3f;
		var ai = villager.AddComponent<AI>();
		ai.aggressive = aggressive;
		ai.foodAmount = 2;
		ai.foodObject = Food;
		villager.AddComponent<itemState>().fireSpreadingRadius = SpreadingFire.GetComponent<DamageOverTime>();
		var animation = villager.AddComponent<Animation>();
		foreach (string clip in new[] { "idle", "walk1", "run", "die", "prepare spear", "attack spear" })
			animation.AddClip(new AnimationClip(clip, 1f), clip);
		villager.AddComponent<VillagerAnimate>().burningEffect = BurningEffect.transform;
		villager.AddComponent<NetworkAiRPC>();
		villager.AddComponent<PhotonView>();
		villager.AddComponent<CharacterController>().radius = 1f;
		villager.AddComponent<Renderer>();
		// Only placed villagers are listed, so the prefab never shows in Status.
		if (stream != null)
			VillagerList.Add(villager);
		return villager;
	}

	T Widget<T>(string name, Transform parent, bool active = true) where T : Component
	{
		// Returns the component so that the caller can wire it into a controller's field.
		return Make(name, parent, active).AddComponent<T>();
	}

	void MakeGui()
	{
		Gui = Make("GUI");
		Transform gui = Gui.transform;
		Gui.AddComponent<GUIGameController>();
		Gui.AddComponent<GUICharacterController>().PlayerOject = Dragon;
		Gui.AddComponent<GUIRegionController>().regionSelectMenu = Make("RegionMenu", gui);
		var world = Gui.AddComponent<GUIWorldController>();
		// The menus start hidden, and ShowMenu opens one at a time.
		world.worldCreateMenu = Make("WorldCreateMenu", gui, false);
		world.newWorldNameLabel = Widget<UILabel>("WorldNameLabel", world.worldCreateMenu.transform);
		world.worldLoadMenu = Make("WorldLoadMenu", gui, false);
		world.worldJoinMenu = Make("WorldJoinMenu", gui, false);

		var worldList = Widget<WorldList>("WorldList", world.worldLoadMenu.transform);
		worldList.Dataleng = 3;
		// On the same object as the list, where the click command looks for AdvenceListContent.
		worldList.scrollContent = worldList.gameObject.AddComponent<AdvenceListContent>();
		// The row is inactive, so the click command, which counts only active children, never
		// takes it for a row.
		var worldRow = Widget<WorldListItem>("WorldRow", worldList.transform, false);
		worldRow.indexLabel = Widget<UILabel>("Index", worldRow.transform);
		worldRow.worldNameLabel = Widget<UILabel>("WorldName", worldRow.transform);
		worldList.scrollContent.itemTemplate = worldRow;

		var joinList = Widget<JoinList>("JoinList", world.worldJoinMenu.transform);
		joinList.scrollContent = joinList.gameObject.AddComponent<AdvenceListContent>();
		var joinRow = Widget<JoinListItem>("JoinRow", joinList.transform, false);
		joinRow.indexLabel = Widget<UILabel>("Index", joinRow.transform);
		joinRow.roomNameLabel = Widget<UILabel>("RoomName", joinRow.transform);
		joinRow.userCount = Widget<UILabel>("UserCount", joinRow.transform);
		joinRow.maxUserCount = Widget<UILabel>("MaxUserCount", joinRow.transform);
		joinList.scrollContent.itemTemplate = joinRow;

		var network = Gui.AddComponent<GUINetworkController>();
		network.NetworkInfo = Widget<UILabel>("NetworkInfo", gui);
		network.GameInfo = Widget<UILabel>("GameInfo", gui);
		network.JoinInfo = Widget<UILabel>("JoinInfo", gui);
		network.chatPannel = Make("ChatPanel", gui);
		network.chatMessages = Widget<UITextList>("ChatMessages", network.chatPannel.transform);
		network.chatInput = Widget<UIInput>("ChatInput", network.chatPannel.transform);
		network.PlayerPrefab = NetworkedDragon;
		// Program's player command sends the SpawnPlayer RPC through this view.
		Gui.AddComponent<PhotonView>();
	}
}
