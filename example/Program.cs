using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: loads the game's scene and runs its frames from typed commands, one a line, doing the
/// engine's part and no more.
/// </summary>
public static class Program
{
	const string Help = "commands: hold|release <button or key>, axis <name> <value>, frames <n>, send <object> <method> [<text>], type <object> <text>, click <list object> <row>, room <name> <max players>, player <name>, leave <name>, show <object>, quit";

	public static void Main()
	{
		// The scene's first frame runs as it loads, before any command.
		GameScene scene = GameScene.Build();
		Engine.Step();
		Console.WriteLine(Help);
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
			Run(scene, line.Trim());
	}

	static void Run(GameScene scene, string line)
	{
		string[] words = line.Split(' ', 2);
		string rest = words.Length > 1 ? words[1] : "";
		int lastSpace = rest.LastIndexOf(' ');
		GameObject target;
		KeyCode key;
		switch (words[0])
		{
			case "":
				return;
			case "hold":
			case "release":
				if (Enum.TryParse(rest, out key))
					Input.SetKey(key, words[0] == "hold");
				else
					Input.SetButton(rest, words[0] == "hold");
				return;
			case "axis":
				float value;
				if (lastSpace <= 0 || !float.TryParse(rest.Substring(lastSpace + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
					break;
				Input.SetAxis(rest.Substring(0, lastSpace), value);
				return;
			case "frames":
				int frames;
				if (!int.TryParse(rest, out frames))
					break;
				Engine.Step(frames);
				Console.WriteLine(Status(scene));
				return;
			case "send":
				// The object, the method, and the text that an input sends on Enter, if any.
				string[] parts = rest.Split(' ', 3);
				if (parts.Length < 2 || parts[1] == "")
					break;
				if (Find(scene, parts[0], out target))
					target.SendMessage(parts[1], parts.Length > 2 ? parts[2] : null);
				return;
			case "type":
				int space = rest.IndexOf(' ');
				if (space <= 0)
					break;
				string text = rest.Substring(space + 1);
				if (Find(scene, rest.Substring(0, space), out target))
				{
					if (target.GetComponent<UILabel>() != null)
						target.GetComponent<UILabel>().text = text;
					else if (target.GetComponent<UIInput>() != null)
						target.GetComponent<UIInput>().value = text;
					else
						Console.WriteLine(target.name + " takes no text");
				}
				return;
			case "click":
				int row;
				if (lastSpace <= 0 || !int.TryParse(rest.Substring(lastSpace + 1), out row))
					break;
				if (Find(scene, rest.Substring(0, lastSpace), out target))
				{
					AdvenceListContent list = target.GetComponent<AdvenceListContent>();
					// The list's rows are the active children of its content.
					Transform[] rows = list == null ? new Transform[0] : list.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToArray();
					if (row >= 0 && row < rows.Length)
						rows[row].gameObject.SendMessage("OnClick");
					else
						Console.WriteLine(target.name + " has no row " + row);
				}
				return;
			case "room":
				int maxPlayers;
				if (lastSpace <= 0 || !int.TryParse(rest.Substring(lastSpace + 1), out maxPlayers))
					break;
				PhotonServer.AddRoom(rest.Substring(0, lastSpace), maxPlayers);
				return;
			case "player":
				if (rest == "")
					break;
				if (PhotonNetwork.room == null)
				{
					Console.WriteLine("Not in a room: no player can join it");
					return;
				}
				PhotonPlayer joined = PhotonServer.AddPlayer(PhotonNetwork.room, rest);
				// The SpawnPlayer RPC that its client sends on joining: its first view, beside this player.
				PhotonView.Get(scene.Gui).RPC("SpawnPlayer", PhotonTargets.AllBuffered, joined.ID * 1000 + 1,
					CharacterManager.PlayerOject.transform.position + new Vector3(3, 0, 0), "Green");
				return;
			case "leave":
				PhotonPlayer leaving = PhotonNetwork.room == null ? null
					: PhotonNetwork.room.players.FirstOrDefault(p => p.name == rest && p != PhotonNetwork.player);
				if (leaving == null)
					Console.WriteLine("Unknown player: " + rest);
				else
					PhotonServer.RemovePlayer(PhotonNetwork.room, leaving);
				return;
			case "show":
				if (Find(scene, rest, out target))
					Show(target.transform, 0);
				return;
		}
		Console.WriteLine("Unknown command: " + line + " (" + Help + ")");
	}

	static bool Find(GameScene scene, string name, out GameObject target)
	{
		if (!scene.Named.TryGetValue(name, out target))
			Console.WriteLine("Unknown object: " + name);
		return target != null;
	}

	/// <summary>What the screen shows of the object and its children, one a line, indented by depth:
	/// whether it is shown, and a label's text, an input's value or a text list's lines.</summary>
	static void Show(Transform t, int depth)
	{
		GameObject g = t.gameObject;
		UILabel label = g.GetComponent<UILabel>();
		UIInput input = g.GetComponent<UIInput>();
		UITextList list = g.GetComponent<UITextList>();
		string text = label != null ? label.text : input != null ? input.value : list != null ? string.Join(" | ", list.lines) : null;
		Console.WriteLine(new string(' ', 2 * depth) + g.name + (g.activeInHierarchy ? " shown" : " hidden") + (text == null ? "" : ": " + text));
		foreach (Transform child in t)
			Show(child, depth + 1);
	}

	/// <summary>One line: time, game state, the player's state, vitals and breath, the villagers
	/// and the food they dropped, the sky's second, the room and the last chat line.</summary>
	public static string Status(GameScene scene)
	{
		GameObject player = CharacterManager.PlayerOject;
		DragonStates states = player.GetComponent<DragonStates>();
		Character character = CharacterManager.CurrentCharacter;
		string villagers = string.Join(", ", scene.VillagerList.Select(v => {
			itemState item = v.GetComponent<itemState>();
			return item.getHP() + (item.isDead() ? " dead" : "") + (item.burning ? " burning" : "");
		}));
		int food = GameObject.FindGameObjectsWithTag("Untagged").Count(g => g.GetComponent<Snack>() != null);
		UITextList chat = scene.Gui.GetComponent<GUINetworkController>().chatMessages;
		return string.Format(CultureInfo.InvariantCulture,
			"t={0:F2} game={1} dragon={2} forward={3} at {4} health={5} stamina={6} breath={7} villagers=[{8}] food={12} sky={9} room={10} chat={11}",
			Time.time, GameManager.CurrentState, states.CurrentDragonState, states.CurrentForwardState, player.transform.position,
			character.Vital("Health").Current, character.Vital("Stamina").Current, player.GetComponent<AttackStates>().currentBreathingState,
			villagers, scene.Sky.GetComponent<RealisticSky.SkyRenderer>().localTime.Second,
			PhotonNetwork.room == null ? "none" : PhotonNetwork.room.name, chat.lines.LastOrDefault() ?? "none", food);
	}
}
