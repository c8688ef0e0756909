using System;

namespace TrackingControl.Common.Helper
{
    /// <summary>
    /// Converts between pan/tilt angles and the 16-bit hex values, with 32768 as zero degrees and
    /// 121.35 units per degree.
    /// </summary>
    public class cmnParsingRawData
    {
        public cmnParsingRawData()
        {
        }
        public double hexToAngle(uint raw)
        {
            // The subtraction wraps as uint, and the Int32 cast restores the sign: 0x7000 (28672)
            // gives -4096 / 121.35 ≈ -33.75 degrees.
            return ((Int32)(raw - 32768)) / 121.35;
        }
        public double hexToAnglebyString(string hex)
        {
            return ((Int32)(hexToDec(hex) - 32768)) / 121.35;
        }
        internal uint angleToUnsignedLong(Double angle)
        {
            return (uint)Math.Round(32768 + 121.35 * angle);
        }
        public string angleToString(Double angle)
        {
            // Always at least four hex digits: 10 degrees gives round(32768 + 1213.5) = 33982 =
            // "84BE"; roughly ±270 degrees fit in 0..0xFFFF.
            return ((uint)Math.Round(32768 + 121.35 * angle)).ToString("X4");
        }
        public uint hexToDec(string hex)
        {
            // Parsed as Int64 and then truncated to uint, so inputs wider than 32 bits lose their
            // high bits.
            return (uint)Convert.ToInt64(hex, 16);
        }

    }//end class
}
