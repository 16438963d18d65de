/// <summary>
/// Whether a breath weapon is blowing. Empty is the default.
/// </summary>
public enum BreathingState {
	Empty,
	Blowing
}
