/// <summary>
/// The body states of DragonStates. Walking is the Idle state moving forward, so the two share a
/// value.
/// </summary>
public enum DragonState {
	Idle,
	Walking = Idle,
	Running,
	Stalking,
	Flying,
	Glide,
	Falling,
	Sleeping
}
