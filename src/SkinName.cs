/*
 * Three skins numbered 0 to 2, so Skin1 casts to 0.
 */
using UnityEngine;

public enum SkinName
{
	Skin1,
	Skin2,
	Skin3
};
