using System;
using ServiceModel.Interfaces;

namespace Mode2Protocol.PanelService
{
    public class SequenceNumberGenerator : ISequenceNumberGenerator
    {
        public SequenceNumberGenerator()
        {
            var generator = new Random();
            LastUsedSequenceNumber = (byte) generator.Next(1, 255);
        }

        /// <summary>
        /// Stores one less than the requested number so the first NextSequenceNumber returns it;
        /// values of 1 or less start at 255 so the first number is 1.
        /// </summary>
        public SequenceNumberGenerator(int initialSequenceNumber)
        {
            if (initialSequenceNumber <= 1)
            {
                LastUsedSequenceNumber = 255;
            }
            else
            {
                LastUsedSequenceNumber = initialSequenceNumber - 1;
            }
        }

        public int NextSequenceNumber
        {
            get
            {
                // Numbers cycle through 1 to 255 and skip 0; after 255 comes 1.
                if (LastUsedSequenceNumber >= 255)
                {
                    LastUsedSequenceNumber = 1;
                }
                else
                {
                    LastUsedSequenceNumber++;
                }
                return LastUsedSequenceNumber;
            }
        }

        public int LastUsedSequenceNumber { get; private set; }
    }
}
