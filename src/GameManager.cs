/// <summary>
/// Whether the game is running. A game starts paused, in the menus.
/// </summary>
public static class GameManager {
	public enum GameState {
		Paused,
		Running
	}

	public static GameState CurrentState = GameState.Paused;

	public static void PauseGame() {
		CurrentState = GameState.Paused;
	}

	public static void UnPauseGame() {
		CurrentState = GameState.Running;
	}
}
