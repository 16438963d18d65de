using UnityEngine;

/// <summary>
/// Whether the game is running. A game starts paused, in the menus; a paused game's time stands
/// still.
/// </summary>
public static class GameManager {
	public enum GameState {
		Paused,
		Running
	}

	public static GameState CurrentState = GameState.Paused;

	public static void PauseGame() {
		CurrentState = GameState.Paused;
		Time.timeScale = 0f;
	}

	public static void UnPauseGame() {
		CurrentState = GameState.Running;
		Time.timeScale = 1f;
	}
}
