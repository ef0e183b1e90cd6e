using System;

namespace ServiceModel
{
    public static class ByteArrayExtensions
    {
        /// <summary>
        /// Decodes a panel event timestamp: four bytes, low byte first, packing the same fields the
        /// panel clock uses (year after 2000, month, day, hour, minute) plus seconds:
        /// bits 31-26 year, 25-22 month, 21-17 day, 16-12 hour, 11-6 minute, 5-0 second.
        /// Hour 24 is read as 0 on the same date, as the panel clock reply is.
        /// </summary>
        public static DateTime ToDateTime(this byte[] fourBytes)
        {
            var value = (uint)(fourBytes[0] | fourBytes[1] << 8 | fourBytes[2] << 16 | fourBytes[3] << 24);
            var hour = (int)(value >> 12) & 0x1F;
            return new DateTime(2000 + (int)(value >> 26), (int)(value >> 22) & 0x0F, (int)(value >> 17) & 0x1F,
                hour == 24 ? 0 : hour, (int)(value >> 6) & 0x3F, (int)value & 0x3F);
        }
    }
}
