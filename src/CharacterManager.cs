using UnityEngine;

/// <summary>
/// The player's object and the character being played, which the game's start sets.
/// </summary>
public static class CharacterManager {
	public static GameObject PlayerOject;
	public static Character CurrentCharacter;
}
