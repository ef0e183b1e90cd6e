/*
 * Carries decoded panel traits: per-format command support, protocol and Pies flags, UTF-8 use and
 * packet size.
 */
using System.Collections.Generic;
using Enumerations;

namespace Ixdalin.FeatureBits
{
	public class PanelCharacteristicsDto
	{
		public List<CommandSupport> Commands { get; set; }
		public Mode2Protocols Mode2Protocols { get; set; }
		public Pies Pies { get; set; }
		public bool UsesUtf8 { get; set; }
		public int PacketSize { get; set; }
	}
}
