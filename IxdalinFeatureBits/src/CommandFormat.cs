/*
 * Names one command format and the 1-based feature byte and bit that signal it.
 */
using Enumerations;

namespace Ixdalin.FeatureBits
{
	public class CommandFormat
	{
		public int FormatNumber { get; set; }
		public string Description { get; set; }
		public int ByteNumber { get; set; }
		public int BitNumber { get; set; }
	}
}
