using System;

/// <summary>
/// Score encoding, and the legacy cipher of the server data. Scores are kept encoded as Enc(x) = Factor * x:
/// linear, so encoded scores keep their order, add up, and 0 stays 0.
/// </summary>
public static class Security
{
	const double Factor = 7;

	// The server data is hidden in a format and key this project does not hold: there is no decoder, and the
	// callers fall back to the bundled data.
	public static string DecryptText(string text, string key = null)
	{
		throw new NotSupportedException("hidden server data is not readable here");
	}

	// Adds value to the encoded score: target = Enc(Dec(target) + value).
	public static void SetBijectiveValue(double value, ref double target)
	{
		target = (GetBijectiveValue(target) + value) * Factor;
	}

	public static double GetBijectiveValue(double value)
	{
		return value / Factor;
	}
}
