/// <summary>
/// The enemy templates of Enemies, in the same order.
/// </summary>
public enum EnemyType
{
	Elf,
	Grinder,
	Paladin,
	Ram
};
