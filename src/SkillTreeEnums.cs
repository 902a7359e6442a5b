/*
 * Lists skill-tree defense upgrades as one enum nested in a static class, in four regions of eight
 * per tower, so arrow values are 0 to 7, cannon 8 to 15, poison 16 to 23 and tesla 24 to 31.
 */
using UnityEngine;

public static class SkillTreeEnums
{
	public enum Defense
	{
		#region Arrow
		arrow_Fletching,
		arrow_ThumbRing,
		arrow_Smelting,
		arrow_PiercingArrows,
		arrow_Discipline,
		arrow_Carpentry,
		arrow_OakWood,
		arrow_RecurveBow,
		#endregion
		#region Cannon
		cannon_Gunpowder,
		cannon_Gunnery,
		cannon_BlastFurnace,
		cannon_Sharpnels,
		cannon_Pulleys,
		cannon_ImprovedSmelting,
		cannon_Precision,
		cannon_Reinforced,
		#endregion
		#region Poison
		poison_Gutpipes,
		poison_Cauldron,
		poison_PoisonousMushrooms,
		poison_Brimbstone,
		poison_Chemistry,
		poison_Quicklime,
		poison_IronNozzle,
		poison_ScorchedEarth,
		#endregion
		#region Tesla
		tesla_CopperWires,
		tesla_Science,
		tesla_ElectricShock,
		tesla_TeslaCoil,
		tesla_IronCore,
		tesla_Insulation,
		tesla_Ground,
		tesla_ElectricField,
		#endregion
		/// <summary>
		/// Sits last at 32, after all thirty-two upgrades.
		/// </summary>
		None
	}
}
