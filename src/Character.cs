using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A playable character: its name, its texture and its vitals, Health and Stamina, each starting
/// full at 100.
/// </summary>
public class Character {
	public string Name;
	public string CurrentTexture;
	private Dictionary<string, CharacterVital> vitals = new Dictionary<string, CharacterVital>();

	public Character(string name, string texture) {
		Name = name;
		CurrentTexture = texture;
		vitals["Health"] = new CharacterVital(100f);
		vitals["Stamina"] = new CharacterVital(100f);
	}

	// The character stands where the player's object stands.
	public Vector3 CurrentPosition {
		get { return CharacterManager.PlayerOject.transform.position; }
	}

	public CharacterVital Vital(string name) {
		return vitals[name];
	}
}
