/*
 * A flat row saying whether one command format is supported, with its category, name, hex command
 * code and feature-bit position.
 */
namespace Ixdalin.FeatureBits
{
	public class CommandSupport
	{
		public bool Supported { get; set; }
		public CommandGroups Category { get; set; }
		public string Name { get; set; }
		public string CommandCode { get; set; }
		public int FormatNumber { get; set; }
		public int ByteNumber { get; set; }
		public int BitNumber { get; set; }
		public string Description { get; set; }
	}
}
