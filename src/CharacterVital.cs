/// <summary>
/// One of a character's vitals, such as Health. It never drops below 0.
/// </summary>
public class CharacterVital {
	public float Current { get; private set; }

	public CharacterVital(float max) {
		Current = max;
	}

	public void DecreaseVital(float amount) {
		Current = Current > amount ? Current - amount : 0f;
	}
}
