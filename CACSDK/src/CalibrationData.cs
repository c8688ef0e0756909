/*
 * Holds calibration values as public fields: a view-angle table, a pan/tilt table and many scalar
 * doubles, most in triples named a0, a1 and a2 per suffix. Nothing here computes them. Being a
 * struct, it is copied whole on assignment.
 */
namespace CACSDK
{
    public struct CalibrationData
    {
        public ViewAngleData viewAngleData;
        public PanTiltData panTiltData;
        public double m_x1;
        public double m_x2;
        public double m_x3;
        public double m_y1;
        public double m_y2;
        public double m_y3;
        /// <summary>
        /// The a0/a1/a2 triples repeat for each suffix (H2–H4, V2–V4, HVA, VVA).
        /// </summary>
        public double a0_H2;
        public double a1_H2;
        public double a2_H2;
        public double a0_H3;
        public double a1_H3;
        public double a2_H3;
        public double a0_H4;
        public double a1_H4;
        public double a2_H4;
        public double a0_V2;
        public double a1_V2;
        public double a2_V2;
        public double a0_V3;
        public double a1_V3;
        public double a2_V3;
        public double a0_V4;
        public double a1_V4;
        public double a2_V4;
        public double a0_HVA;
        public double a1_HVA;
        public double a2_HVA;
        public double a0_VVA;
        public double a1_VVA;
        public double a2_VVA;
    }
}
