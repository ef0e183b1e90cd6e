/*
 * Builds log text for panel commands and hands out rolling sequence numbers. Each formatting
 * overload wraps the base "Seq: NNN - bytes" text, adding an info line before it or an
 * encoded-bytes line after it. The generator stores the last number used and steps it through 1 to
 * 255, going from 255 back to 1.
 */
using ServiceModel.Interfaces;
using Ssi.Utility;
using System;

namespace RpsProtocol.PanelService
{
    public static class OperationHelper
    {
        public static string FormatPanelCommand(int sequenceNumber, byte[] actualMessage)
        {
            // The 000 format pads to three digits, so 7 prints as "Seq: 007".
            return string.Format("Seq: {0:000} - {1}", sequenceNumber, Utilities.PrintableByteArray(actualMessage));
        }

        public static string FormatPanelCommand(int sequenceNumber, byte[] actualMessage, byte[] encryptedMessage)
        {
            return string.Format("{0}\nEncoded: {1}", FormatPanelCommand(sequenceNumber, actualMessage), Utilities.PrintableByteArray(encryptedMessage));
        }

        public static string FormatPanelCommand(string info, int sequenceNumber, byte[] actualMessage)
        {
            return string.Format("{0}\n{1}", info, FormatPanelCommand(sequenceNumber, actualMessage));
        }
        public static string FormatPanelCommand(string info, int sequenceNumber, byte[] actualMessage, byte[] encryptedMessage)
        {
            return string.Format("{0}\n{1}", info, FormatPanelCommand(sequenceNumber, actualMessage, encryptedMessage));
        }
    }

    public class SequenceNumberGenerator : ISequenceNumberGenerator
    {
        public SequenceNumberGenerator()
        {
            var randomGenerator = new Random();
            // The upper bound is exclusive, so the start is 1 to 254 and the first number handed
            // out is 2 to 255.
            this.LastUsedSequenceNumber = (byte)randomGenerator.Next(1, 255);
        }

        public SequenceNumberGenerator(int initialSequenceNumber)
        {
            // The stored value is one below the wanted first number, so 10 stores 9 and the first
            // call returns 10. Values of 1 or less store 255, so the first call wraps to 1.
            if(initialSequenceNumber <= 1)
            {
                this.LastUsedSequenceNumber = 255;
            }
            else
            {
                this.LastUsedSequenceNumber = initialSequenceNumber - 1;
            }
        }

        public int NextSequenceNumber
        {
            get
            {
                // Any stored value of 255 or more resets to 1, so after 255 the next number is 1.
                if (this.LastUsedSequenceNumber >= 255)
                    this.LastUsedSequenceNumber = 1;
                else
                    this.LastUsedSequenceNumber++;

                return this.LastUsedSequenceNumber;
            }
        }

        public int LastUsedSequenceNumber { get; private set; }
    }
}
