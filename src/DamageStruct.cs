//Used to depict an amount of damage and its type
public struct DamageStruct {
	public float amount;
	public DamageType damageType;
}
