namespace UI
{
	// The arena scripts import this namespace; an empty namespace compiles to nothing, so it holds this.
	internal static class UINamespace { }
}
