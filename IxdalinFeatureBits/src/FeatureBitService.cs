/*
 * Decodes a panel's feature-bit array against the formats listed by the PanelCommands enumeration.
 * The array is captured once in the constructor and read by every method. A format's ByteNumber N
 * maps to index N-1, and BitNumber 1 is the most significant bit. GetSupportedMessageInfo reads
 * only the first byte. DecodeFeatureBits pairs that result with one support row per command
 * format, calling GetSupportedFormats once for each format.
 */
using System.Collections.Generic;
using System.Linq;
using Enumerations;

namespace Ixdalin.FeatureBits
{
	public class FeatureBitService
	{
		private readonly byte[] _featureBits;

		public FeatureBitService(byte[] featureBits)
		{
			_featureBits = featureBits;
		}

		public List<CommandFormat> GetSupportedFormats(CommandCodes commandCode)
		{
			var list = new List<CommandFormat>();

			// Commands are matched by comparing the enum's ToString to each entry's Name, so an
			// unmatched code gives null and then an empty list.
			var commandFormats = Enumeration.Enumerate<PanelCommands>().FirstOrDefault(c => c.Name == commandCode.ToString())?.CommandFormats;
			foreach (var commandFormat in commandFormats ?? new List<CommandFormat>())
			{
				// A format whose byte lies past the end of the array counts as unsupported instead
				// of throwing.
				if (_featureBits.Length < commandFormat.ByteNumber)
					continue;

				var b = _featureBits[commandFormat.ByteNumber - 1];
				if (b.IsBitOn(commandFormat.BitNumber))
				{
					list.Add(commandFormat);
				}
			}

			return list;
		}

		public SupportedMessageInfo GetSupportedMessageInfo()
		{
			var dto = new SupportedMessageInfo();
			byte sendReceiveBits = _featureBits[0];
			dto.CommandsAndResponses = sendReceiveBits.IsBitOn(1);
			dto.AsynchoronousPanelMessages = sendReceiveBits.IsBitOn(2);
			dto.BatchCommands = sendReceiveBits.IsBitOn(3);
			dto.ExtendedCommandsAndResponses = sendReceiveBits.IsBitOn(4);
			dto.ExtendedBatchCommands = sendReceiveBits.IsBitOn(5);

			// Bit 8 outranks bit 7: a first byte of 0x03 sets both and gives 1460, 0x02 gives 512,
			// and 0x00 gives 234.
			if (sendReceiveBits.IsBitOn(8))
			{
				dto.MaxPacketSize = 1460;
			}
			else if (sendReceiveBits.IsBitOn(7))
			{
				dto.MaxPacketSize = 512;
			}
			else
			{
				dto.MaxPacketSize = 234;
			}

			return dto;
		}

		public PanelFeatures DecodeFeatureBits(byte[] featureBits)
		{
			var dto = new PanelFeatures();
			dto.SupportedMessageInfo = this.GetSupportedMessageInfo();

			// A format is marked supported when its FormatNumber appears among the formats whose
			// bits are set for its command.
			dto.Commands = Enumeration
				.Enumerate<PanelCommands>()
				.SelectMany(c => c.CommandFormats.Select(f => new CommandSupport
				{
					Supported = GetSupportedFormats(c.CommandCode).Any(x => x.FormatNumber == f.FormatNumber),
					Category = c.CommandGroup,
					Name = c.Name,
					CommandCode = string.Format("0x{0:X2}", c.Id),
					FormatNumber = f.FormatNumber,
					ByteNumber = f.ByteNumber,
					BitNumber = f.BitNumber,
					Description = f.Description,
				}))
				.ToList();

			return dto;
		}
	}
}
