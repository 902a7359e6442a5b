/*
 * Four firing directions: the bottom pair is 0 and 1, and the top pair is 2 and 3.
 */
using UnityEngine;

public enum FiringDirections
{
	BottomLeft,
	BottomRight,
	TopLeft,
	TopRight
};
