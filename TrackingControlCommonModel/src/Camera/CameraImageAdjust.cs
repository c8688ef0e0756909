/*
 * Carries a camera's image-adjust state. Each of focus, iris, gain, white balance, shutter and ND
 * filter has a flag and a current value. Gain, white balance, shutter and ND filter also have a
 * list of choices. Power, AV mute, run time, SD record and zoom capability values sit alongside
 * them. The constructor is the only code, and it gives all fields a starting value.
 */
using System;
using System.Collections.Generic;

namespace TrackingControl.Common.Model.Camera
{
    public class CameraImageAdjust
    {
        public Object id;
        public bool focus;
        public string focusValue;
        public bool focusMode;
        public int focusModeValue;
        public bool iris;
        public string irisValue;
        public bool irisMode;
        public int irisModeValue;
        public bool gain;
        public List<int> gainList;
        public int gainValue;
        public bool wb;
        public int wbValue;
        public List<int> wbList;
        public bool awb;
        public bool abb;
        public bool shutter;
        public List<int> shutterList;
        public int shutterValue;
        public bool ndFilter;
        public List<int> ndFilterList;
        public int ndFilterValue;
        public int sdRecordValue;
        public int power;
        public int avMute;
        public int runTime;
        public bool zoomPosCapability;
        public bool zoomSpeedCapability;

        /// <summary>
        /// Starting values are as follows. Flags are false, except that both zoom capabilities are
        /// true. Strings and id are null, and numeric settings are int.MinValue. Power, avMute and
        /// runTime are int.MaxValue. Lists start empty rather than null, so callers can add to them
        /// straight away.
        /// </summary>
        public CameraImageAdjust()
        {
            id = null;
            focus = false;
            focusValue = null;
            focusMode = false;
            focusModeValue = int.MinValue;
            iris = false;
            irisValue = null;
            irisMode = false;
            irisModeValue = int.MinValue;
            gain = false;
            gainList = new List<int>();
            gainValue = int.MinValue;
            wb = false;
            wbList = new List<int>();
            wbValue = int.MinValue;
            awb = false;
            abb = false;
            shutter = false;
            shutterList = new List<int>();
            shutterValue = int.MinValue;
            ndFilter = false;
            ndFilterList = new List<int>();
            ndFilterValue = int.MinValue;

            sdRecordValue = int.MinValue;
            power = int.MaxValue;
            avMute = int.MaxValue;
            runTime = int.MaxValue;
            zoomPosCapability = true;
            zoomSpeedCapability = true;
        }
    }
}
