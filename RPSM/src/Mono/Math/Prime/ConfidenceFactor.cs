using System;
using System.Numerics;

namespace Mono.Math.Prime
{
	/// <summary>
	/// Confidence factor to use when checking for primality.
	/// </summary>
	enum ConfidenceFactor
	{
		/// <summary>
		/// Values rise with confidence, so levels can be compared numerically; Provable is highest.
		/// </summary>
		ExtraLow  = 0,
		Low       = 1,
		Medium    = 2,
		High      = 3,
		ExtraHigh = 4,
		Provable  = 5
	}

	// Delegate
	delegate bool PrimalityTest(BigInteger bi, ConfidenceFactor confidence);
}
