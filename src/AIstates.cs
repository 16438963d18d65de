/// <summary>
/// What an AI is doing. Milling comes first, so a new AI mills.
/// </summary>
public enum AIstates {
	milling,
	escaping,
	attacking,
	melee
}
