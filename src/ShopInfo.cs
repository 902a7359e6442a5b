namespace ShopInfo
{
	// The views import this namespace; an empty namespace compiles to nothing, so it holds this.
	internal static class ShopInfoNamespace { }
}
