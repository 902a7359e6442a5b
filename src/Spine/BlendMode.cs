/*
 * Spine blend modes: normal is 0, additive 1, multiply 2 and screen 3.
 */
namespace Spine {
	public enum BlendMode {
		normal, additive, multiply, screen
	}
}
