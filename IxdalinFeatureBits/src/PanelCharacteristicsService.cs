/*
 * Decodes panel characteristic bitmasks into flags and per-format command support. Only the
 * command mask is stored, in the constructor; GetFeatures, DecodePies and DecodeProtocols each
 * decode an array passed to them. GetSupportedCommands yields one row for every format of every
 * PanelCommands entry, asking GetSupportedFormatsForCommand which formats have their bit set. Bits
 * are numbered 1 to 8 from the most significant bit, so bit 1 is 0x80 and bit 8 is 0x01.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Enumerations;

namespace Ixdalin.FeatureBits
{
	public class PanelCharacteristicsService
	{
		private readonly byte[] _commandsBitMask;

		public PanelCharacteristicsService(byte[] commandsBitMask)
		{
			_commandsBitMask = commandsBitMask;
		}

		public List<CommandSupport> GetSupportedCommands()
		{
			// GetSupportedFormatsForCommand runs again for each format row, rebuilding its padded
			// byte array every time.
			var supportedCommands = Enumeration
				.Enumerate<PanelCommands>()
				.SelectMany(c => c.CommandFormats.Select(f => new CommandSupport
				{
					Supported = GetSupportedFormatsForCommand(c.CommandCode).Any(x => x.FormatNumber == f.FormatNumber),
					Category = c.CommandGroup,
					Name = c.Name,
					CommandCode = string.Format("0x{0:X2}", c.Id),
					FormatNumber = f.FormatNumber,
					ByteNumber = f.ByteNumber,
					BitNumber = f.BitNumber,
					Description = f.Description,
				}))
				.ToList();

			return supportedCommands;
		}

		public PanelFeaturesDto GetFeatures(byte[] featuresBitMask)
		{
			var dto = new PanelFeaturesDto();
			// A missing or empty mask falls back to no UTF-8 and a 234-byte packet size.
			if (featuresBitMask == null || featuresBitMask.Length == 0)
			{
				dto.UsesUtf8 = false;
				dto.MaxPacketSize = 234;
			}
			else
			{
				dto.UsesUtf8 = featuresBitMask[0].IsBitOn(1);

				// Bit 3 outranks bit 2: 0x20 or 0x60 gives 1460, 0x40 gives 512, and 0x80 alone
				// sets UTF-8 with 234.
				if (featuresBitMask[0].IsBitOn(3))
				{
					dto.MaxPacketSize = 1460;
				}
				else if (featuresBitMask[0].IsBitOn(2))
				{
					dto.MaxPacketSize = 512;
				}
				else
				{
					dto.MaxPacketSize = 234;
				}
			}

			return dto;
		}

		/// <summary>
		/// Needs at least one byte; the second byte is optional and only adds the last five flags.
		/// </summary>
		public Pies DecodePies(byte[] pieBitMask)
		{
			if (pieBitMask == null)
				throw new ArgumentNullException("pieBitMask");

			if (pieBitMask.Length == 0)
				throw new ArgumentException("pieBitMask cannot be empty");

			// Flags accumulate by OR; for example, a first byte of 0x81 sets ConfidenceMessages
			// and DoorState.
			var pies = Pies.None;
			if (pieBitMask[0].IsBitOn(1))
				pies |= Pies.ConfidenceMessages;

			if (pieBitMask[0].IsBitOn(2))
				pies |= Pies.EventSummaries;

			if (pieBitMask[0].IsBitOn(3))
				pies |= Pies.EventLogs;

			if (pieBitMask[0].IsBitOn(4))
				pies |= Pies.ConfigurationChanges;

			if (pieBitMask[0].IsBitOn(5))
				pies |= Pies.AreaState;

			if (pieBitMask[0].IsBitOn(6))
				pies |= Pies.ReadyToArmState;

			if (pieBitMask[0].IsBitOn(7))
				pies |= Pies.OutputState;

			if (pieBitMask[0].IsBitOn(8))
				pies |= Pies.DoorState;

			// Bits 6 to 8 of the second byte, and any later bytes, are ignored.
			if (pieBitMask.Length > 1)
			{
				if (pieBitMask[1].IsBitOn(1))
					pies |= Pies.PointState;

				if (pieBitMask[1].IsBitOn(2))
					pies |= Pies.RequestWalkTest;

				if (pieBitMask[1].IsBitOn(3))
					pies |= Pies.SystemState;

				if (pieBitMask[1].IsBitOn(4))
					pies |= Pies.WirelessLeareMode;

				if (pieBitMask[1].IsBitOn(5))
					pies |= Pies.ExtendedPointState;
			}

			return pies;
		}

		public Mode2Protocols DecodeProtocols(byte[] protocolBitMask)
		{
			// Only the top five bits of the first byte count; 0xA0 decodes to CommandsAndResponses
			// with Batch.
			var protocol = Mode2Protocols.None;

			if (protocolBitMask == null)
				throw new ArgumentNullException("protocolBitMask");

			if (protocolBitMask.Length == 0)
				throw new ArgumentException("protocolBitMask cannot be empty");

			if (protocolBitMask[0].IsBitOn(1)) protocol |= Mode2Protocols.CommandsAndResponses;
			if (protocolBitMask[0].IsBitOn(2)) protocol |= Mode2Protocols.PIEs;
			if (protocolBitMask[0].IsBitOn(3)) protocol |= Mode2Protocols.Batch;
			if (protocolBitMask[0].IsBitOn(4)) protocol |= Mode2Protocols.ExtendedCommands;
			if (protocolBitMask[0].IsBitOn(5)) protocol |= Mode2Protocols.ExtendedBatch;

			return protocol;
		}

		public List<CommandFormat> GetSupportedFormatsForCommand(CommandCodes commandCode)
		{
			var list = new List<CommandFormat>();

			// The leading zero byte shifts indexing, so ByteNumber 1 reads that always-zero byte
			// and the stored mask starts at ByteNumber 2. A format placed on byte 1 therefore
			// never reads as supported.
			byte[] fullPanelFeaturesBytesUsingReserved = new byte[] {0}.Concat(_commandsBitMask).ToArray();
			var commandFormats = Enumeration.Enumerate<PanelCommands>().FirstOrDefault(c => c.Name == commandCode.ToString())?.CommandFormats;
			foreach (var commandFormat in (commandFormats ?? new List<CommandFormat>()))
			{
				// The length includes the added byte: a 3-byte mask gives 4, so formats on
				// ByteNumber 5 or beyond are skipped.
				if (fullPanelFeaturesBytesUsingReserved.Length < commandFormat.ByteNumber)
					continue;

				var b = fullPanelFeaturesBytesUsingReserved[commandFormat.ByteNumber - 1];
				if (b.IsBitOn(commandFormat.BitNumber))
				{
					list.Add(commandFormat);
				}
			}

			return list;
		}
	}
}
