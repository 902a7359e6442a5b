[System.Serializable]
public class SpellRankValues
{
	public float Damage;
	public float Radius;
	public float Cooldown;
	public float Duration;
	public float Slow; // fraction of speed taken away, 0..1
}
