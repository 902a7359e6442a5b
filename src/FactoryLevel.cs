/*
 * Three factory levels numbered 0 to 2, so level1 casts to 0.
 */
using UnityEngine;

public enum FactoryLevel
{
	level1,
	level2,
	level3
};
