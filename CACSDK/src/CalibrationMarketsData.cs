/*
 * Carries an array of pan/tilt points, each holding a confirmation flag and string-typed values.
 */
namespace CACSDK
{
    public struct CalibrationMarketsData
    {
        public MarketPointData[] marketsData;
    }

    public struct MarketPointData
    {
        public bool isConfirm;
        public string panValue;
        public string tiltValue;

    }
}
