using System.Collections;
using System.Collections.Generic;

namespace TrackingControl.Common.Model
{
    /// <summary>
    /// Stream parameters of one camera; the H.264 arrays hold channels 1 to 4 at index 0 to 3.
    /// </summary>
    public class MStreamParamDate
    {
        public ushort id;
        public string ip;
        public int audioIsOn;
        public bool[] H264TransmitIsOn;
        public int[] resolution;
        public int[] frameRate;

        /// <summary>
        /// Takes the first id and, when the address list holds it, its ip_address entry.
        /// </summary>
        public MStreamParamDate(ushort[] ids, Dictionary<ushort, ArrayList> addressList)
        {
            id = ids[0];
            ip = (addressList != null && addressList.ContainsKey(id)) ? addressList[id][0].ToString() : null;
            audioIsOn = 0;
            H264TransmitIsOn = new bool[4];
            resolution = new int[4];
            frameRate = new int[4];
        }
    }
}
