/// <summary>
/// The damage kinds: fire for the fire puff, physical for claws.
/// </summary>
public enum DamageType {
	physical,
	fire
}
