/*
 * Holds one pan-tilt camera's settings and its general calibration: a 5x5 grid of pan and tilt
 * positions stored as four-digit hex strings, plus quadratic coefficients fitted from that grid
 * and from a per-model table of zoom view angles. The constructor fills the grid from the camera's
 * XML file when the id is nonzero and the file reads, and from built-in factory angle tables
 * otherwise. SetCameraModelNumber loads the view-angle table for the model and then runs both
 * fits; coefficients are fitted only there and in SetDataForGeneralCalibration. That method takes
 * confirmed marker readings, fills unconfirmed inner points from factory angles plus measured
 * offsets, refits, writes the grid back to the XML file and clears its per-call flags and offsets.
 * All angle conversion goes through angleToString and hexToAnglebyString, and every fit goes
 * through the same normal-equation and Cramer's rule helpers.
 */
using System;
using System.Windows;
using System.IO;
using System.Xml;

namespace CACSDK
{
    public class PTZCameraData
    {
        /// <summary>
        /// Model strings compared by exact, case-sensitive equality in LoadDefautViewAngle to
        /// choose a view-angle table; a model string that matches none of the listed groups gets
        /// the LoadViewAngleDataForHE130 table.
        /// </summary>
        private const String CAMERA_AW_HE_130 = "AW-HE130";
        private const String CAMERA_AW_HR_140 = "AW-HR140";
        private const String CAMERA_AW_UE_150 = "AW-UE150";
        private const String CAMERA_AW_UE_155 = "AW-UE155";
        private const String CAMERA_AW_UE_100 = "AW-UE100";
        private const String CAMERA_AW_HE_40 = "AW-HE40";
        private const String CAMERA_AW_HE_42 = "AW-HE42";
        private const String CAMERA_AW_HE_65 = "AW-HE65";
        private const String CAMERA_AW_HE_68 = "AW-HE68";
        private const String CAMERA_AW_HE_70 = "AW-HE70";
        private const String CAMERA_AW_HE_75 = "AW-HE75";
        private const String CAMERA_AW_UE_70 = "AW-UE70";
        private const String CAMERA_AW_UE_4 = "AW-UE4";
        private const String CAMERA_AW_HE_145 = "AW-HE145";
        private const String CAMERA_AW_UE_80 = "AW-UE80";
        private const String CAMERA_AW_UE_50 = "AW-UE50";
        private const String CAMERA_AW_UE_40 = "AW-UE40";

        /// <summary>
        /// Address, port, model, install position and the two view sizes are stored and returned by
        /// the accessors below; of these only the model and the install position feed the
        /// calibration math in this class.
        /// </summary>
        private string PtzIPAddress;
        private string PtzPortNum;
        private string CameraModelNumber;
        /// <summary>
        /// Calibration state built by the constructor: the 25 pan and 25 tilt hex strings, the fit
        /// sample coordinates and the fitted coefficients, all refreshed in place by later calls.
        /// </summary>
        private CalibrationData calibrationData;
        /// <summary>
        /// Selects the factory tables: 1 and -1 pick the two tables in hAngleFactoryData and
        /// vAngleFactoryData, while any other value, including the default 0 before
        /// SetCameraInstallPosition runs, makes every factory lookup return 0.
        /// </summary>
        private int CameraInstallPosition;
        private double PtzWidth;
        private double PtzLength;
        private double SubWidth;
        private double SubLength;
        /// <summary>
        /// Set by CalibrationConfirmAtButton for inner markers 7, 8, 9, 12, 13, 14, 17, 18 and 19
        /// and cleared at the end of every SetDataForGeneralCalibration call, so each call only
        /// sees the markers confirmed in its own input.
        /// </summary>
        private Boolean isConfirmBtn7;
        private Boolean isConfirmBtn8;
        private Boolean isConfirmBtn9;

        private Boolean isConfirmBtn12;
        private Boolean isConfirmBtn13;
        private Boolean isConfirmBtn14;

        private Boolean isConfirmBtn17;
        private Boolean isConfirmBtn18;
        private Boolean isConfirmBtn19;

        /// <summary>
        /// Holds the centre marker's raw angle rather than a difference; both factory tables give 0
        /// at position 13, so it still serves as the centre's offset from factory.
        /// </summary>
        private double diffHToReference;
        private double diffVToReference;

        /// <summary>
        /// Offsets of marker 14 (Right), 18 (Lower), 12 (Left) and 8 (Upper) from their factory
        /// angles for the install position held at confirmation time; they reset to 0 after each
        /// calibration call.
        /// </summary>
        private double diffHRight;
        private double diffVRight;

        private double diffHLower;
        private double diffVLower;

        private double diffHLeft;
        private double diffVLeft;

        private double diffHUpper;
        private double diffVUpper;

        /// <summary>
        /// Chooses the file CameraGeneralCalibrationData_&lt;id&gt;.xml under rootPath; 0 means no
        /// file is read at construction.
        /// </summary>
        private UInt16 cameraId;

        private string rootPath;

        /// <summary>
        /// Builds the grid before anything can fit it: XML values for a nonzero id, then factory
        /// defaults for whichever list is still null. Pan and tilt are loaded and defaulted
        /// separately, so a file that yields a PanValue element but no TiltValue element leaves
        /// file pan values beside factory tilt values.
        /// </summary>
        public PTZCameraData(UInt16 cameraId, string rootFolder)
        {
            this.cameraId = cameraId;
            this.rootPath = rootFolder;
            calibrationData = new CalibrationData();
            calibrationData.viewAngleData = new ViewAngleData();
            calibrationData.panTiltData = new PanTiltData();


            // With id 0 both lists stay null here and only defaults are used; a later
            // setNormalCameraId changes the id but does not come back to load the file.
            if (cameraId != 0)
            {
                calibrationData.panTiltData.panData = getListPanFromXML();
                calibrationData.panTiltData.tiltData = getListTiltFromXML();
            }


            // Defaults always use install position 1, whatever position is set later. Index i
            // holds position i + 1, so index 0 gets hAngleFactoryData(1, 1) = 42, which
            // angleToString turns into 32768 + 121.35 * 42 = 37864.7, rounded to 37865 and written
            // "93E9".
            if (calibrationData.panTiltData.panData == null)
            {
                calibrationData.panTiltData.panData = new string[25];
                for (int i = 0; i < 25; i++)
                {
                    calibrationData.panTiltData.panData[i] = angleToString(hAngleFactoryData(i + 1, 1));
                }
            }

            if (calibrationData.panTiltData.tiltData == null)
            {
                // Same pattern for tilt; position 1 gives -18.45, so 32768 - 2238.9 = 30529.09
                // rounds to 30529, written "7741".
                calibrationData.panTiltData.tiltData = new string[25];
                for (int i = 0; i < 25; i++)
                {
                    calibrationData.panTiltData.tiltData[i] = angleToString(vAngleFactoryData(i + 1, 1));
                }
            }

            // Fixed sample coordinates for the 3x3 fit: GenerateCoefficient9Regular subtracts 384
            // from each x and 216 from each y before dividing by 100, so the middle values land on
            // 0 and the outer ones at equal distances on either side.
            calibrationData.m_x1 = 192;
            calibrationData.m_x2 = 384;
            calibrationData.m_x3 = 576;

            calibrationData.m_y1 = 108;
            calibrationData.m_y2 = 216;
            calibrationData.m_y3 = 324;

            // The pan-fit coefficients start at 0 and hold that value until the first
            // GenerateCoefficient9Regular run replaces them.
            calibrationData.a0_H2 = 0;
            calibrationData.a1_H2 = 0;
            calibrationData.a2_H2 = 0;

            calibrationData.a0_H3 = 0;
            calibrationData.a1_H3 = 0;
            calibrationData.a2_H3 = 0;

            calibrationData.a0_H4 = 0;
            calibrationData.a1_H4 = 0;
            calibrationData.a2_H4 = 0;
        }

        public void SetIpAddressOfPTZCamera(String ipAddress)
        {
            PtzIPAddress = ipAddress;
        }

        public String GetIpAddressOfPTZCamera()
        {
            return PtzIPAddress;
        }

        public void SetPortNumOfPTZCamera(String portNum)
        {
            PtzPortNum = portNum;
        }

        public String GetPortNumOfPTZCamera()
        {
            return PtzPortNum;
        }

        /// <summary>
        /// Order matters here: the view-angle table must be loaded before
        /// GenerateCoefficientViewAngle reads it. The grid fit uses whatever pan and tilt strings
        /// are present at the time, so calling this again after a calibration refits from the
        /// calibrated grid, and an unparsable grid string makes it throw.
        /// </summary>
        public void SetCameraModelNumber(String ModelNumber)
        {
            CameraModelNumber = ModelNumber;

            LoadDefautViewAngle(CameraModelNumber);
            GenerateCoefficient9Regular();
            GenerateCoefficientViewAngle();
        }

        public String GetCameraModelNumber()
        {
            return CameraModelNumber;
        }

        /// <summary>
        /// Set this before SetDataForGeneralCalibration: offsets and rebuilt points are computed
        /// against the factory tables for the value held at call time, and only 1 and -1 give
        /// nonzero factory angles.
        /// </summary>
        public void SetCameraInstallPosition(int Position)
        {
            CameraInstallPosition = Position;
        }

        public int GetCameraInstallPosition()
        {
            return CameraInstallPosition;
        }

        public void SetViewSizeOfPtzCamera(double Width, double Length)
        {
            PtzWidth = Width;
            PtzLength = Length;
        }

        /// <summary>
        /// Returns a new two-element array, width then length, so changing it leaves the stored
        /// values untouched; the sub-camera getter below uses the same layout.
        /// </summary>
        public double[] GetViewSizeOfPtzCamera()
        {
            return new double[] { PtzWidth, PtzLength };
        }

        public void SetViewSizeOfSubCamera(double Width, double Length)
        {
            SubWidth = Width;
            SubLength = Length;
        }

        public double[] GetViewSizeOfSubCamera()
        {
            return new double[] { SubWidth, SubLength };
        }

        /*
         * Moi marktet chua thong tin data (index) cga pan/tilt cung 
         * trang thai cua ConfirmButton, neu ConfirmButton != false thi can tinh 
         * data cho cac marketss con lai.

         * Unit Pan/Tilt la HEX: 0xFF
         * QUAN TRONG:
         * calibration.cpp co thu tu pan/tilt luu data:
         *              1| 2| 3| 4| 5|
         *              6| 7| 8| 9|10|
         *             11|12|13|14|15|
         *             16|17|18|19|20|
         *             21|22|23|24|25|
         *
         * Tuy nhien, index cua marktest thi lai bat dau 
         * tu vi tri so 7 cua calibration core:
         *              1| 2| 3| 4| 5|
         *              6|7*| 8| 9|10|
         *             11|12|13|14|15|
         *             16|17|18|19|20|
         *             21|22|23|24|25|
         *
         * Mapping giua index marktest va xAxis, yAxis:
         *      7 | 8 | 9 |
         *     12 |13*| 14|
         *     17 | 18| 19|
         */
        public String SetDataForGeneralCalibration(CalibrationMarketsData marketsData)
        {
            // The first pass hands every confirmed marker to CalibrationConfirmAtButton with its
            // 1-based number; only inner markers 7 to 9, 12 to 14 and 17 to 19 change anything,
            // and the other sixteen confirmations are ignored. marketsData.marketsData must hold
            // at least 25 entries, and confirmed pan and tilt strings must be hex text that
            // hexToAnglebyString can parse.
            Console.WriteLine("SetDataForGeneralCalibration");
            String resultString = null;

            for (int index = 0; index < 25; index++)
            {
                if (marketsData.marketsData[index].isConfirm)
                {
                    Console.WriteLine("confirm at market: " + (index + 1));

                    CalibrationConfirmAtButton(index + 1, marketsData.marketsData[index].panValue, marketsData.marketsData[index].tiltValue);
                }

            }

            // All nine inner points confirmed: the measured values are used as they stand,
            // refitted, and the grid is written.
            if (isConfirmBtn7 && isConfirmBtn8 && isConfirmBtn9 &&
                isConfirmBtn12 && isConfirmBtn13 && isConfirmBtn14 &&
                    isConfirmBtn17 && isConfirmBtn18 && isConfirmBtn19)
            {
                saveCalibration9();


                // This file is what the constructor reads back the next time an instance is built
                // with the same id and root folder.
                resultString = writeCalibrationDataToXML(calibrationData.panTiltData.panData, calibrationData.panTiltData.tiltData);
            }
            else
            {
                // Only the centre confirmed: every inner point, the centre included, becomes
                // factory angle plus the centre's angle. Example with install 1 and centre pan
                // "8079": 0x8079 = 32889, (32889 - 32768) / 121.35 = 0.997, so marker 7 becomes 24
                // + 0.997 = 24.997, i.e. 32768 + 3033.4 rounded to 35801, written "8BD9"; the
                // centre itself comes back as "8079".
                if (!isConfirmBtn7 && !isConfirmBtn8 && !isConfirmBtn9 &&
                !isConfirmBtn12 && isConfirmBtn13 && !isConfirmBtn14 &&
                 !isConfirmBtn17 && !isConfirmBtn18 && !isConfirmBtn19)
                {
                    // Both lists are rebuilt before the refit, because saveCalibration9 reads the
                    // strings as they stand at that moment.
                    changeByCenterHDifference(); changeByCenterVDifference();
                    saveCalibration9();
                }
                else if (isConfirmBtn8 && isConfirmBtn13 && isConfirmBtn18 &&
                !isConfirmBtn12 && !isConfirmBtn14)
                {
                    // Top row: markers 7 and 9 take marker 8's offset, the middle row takes the
                    // centre's angle and the bottom row takes marker 18's offset.
                    calibrationData.panTiltData.panData[6] = addDifferenceH(diffHUpper, 7, CameraInstallPosition);
                    calibrationData.panTiltData.panData[8] = addDifferenceH(diffHUpper, 9, CameraInstallPosition);

                    calibrationData.panTiltData.panData[11] = addDifferenceH(diffHToReference, 12, CameraInstallPosition);
                    calibrationData.panTiltData.panData[13] = addDifferenceH(diffHToReference, 14, CameraInstallPosition);

                    calibrationData.panTiltData.panData[16] = addDifferenceH(diffHLower, 17, CameraInstallPosition);
                    calibrationData.panTiltData.panData[18] = addDifferenceH(diffHLower, 19, CameraInstallPosition);

                    // Tilt is rebuilt row by row with the matching vertical offsets.
                    calibrationData.panTiltData.tiltData[6] = addDifferenceV(diffVUpper, 7, CameraInstallPosition);
                    calibrationData.panTiltData.tiltData[8] = addDifferenceV(diffVUpper, 9, CameraInstallPosition);

                    calibrationData.panTiltData.tiltData[11] = addDifferenceV(diffVToReference, 12, CameraInstallPosition);
                    calibrationData.panTiltData.tiltData[13] = addDifferenceV(diffVToReference, 14, CameraInstallPosition);

                    calibrationData.panTiltData.tiltData[16] = addDifferenceV(diffVLower, 17, CameraInstallPosition);
                    calibrationData.panTiltData.tiltData[18] = addDifferenceV(diffVLower, 19, CameraInstallPosition);
                    saveCalibration9();
                }
                else if (!isConfirmBtn8 && !isConfirmBtn18 &&
                        isConfirmBtn12 && isConfirmBtn13 && isConfirmBtn14)
                {
                    // Left column (7, 17) from marker 12's offset, middle column (8, 18) from the
                    // centre's angle, right column (9, 19) from marker 14's offset.
                    calibrationData.panTiltData.panData[6] = addDifferenceH(diffHLeft, 7, CameraInstallPosition);
                    calibrationData.panTiltData.panData[7] = addDifferenceH(diffHToReference, 8, CameraInstallPosition);
                    calibrationData.panTiltData.panData[8] = addDifferenceH(diffHRight, 9, CameraInstallPosition);

                    calibrationData.panTiltData.panData[16] = addDifferenceH(diffHLeft, 17, CameraInstallPosition);
                    calibrationData.panTiltData.panData[17] = addDifferenceH(diffHToReference, 18, CameraInstallPosition);
                    calibrationData.panTiltData.panData[18] = addDifferenceH(diffHRight, 19, CameraInstallPosition);


                    // Tilt follows the same column assignment with the vertical offsets.
                    calibrationData.panTiltData.tiltData[6] = addDifferenceV(diffVLeft, 7, CameraInstallPosition);
                    calibrationData.panTiltData.tiltData[7] = addDifferenceV(diffVToReference, 8, CameraInstallPosition);
                    calibrationData.panTiltData.tiltData[8] = addDifferenceV(diffVRight, 9, CameraInstallPosition);

                    calibrationData.panTiltData.tiltData[16] = addDifferenceV(diffVLeft, 17, CameraInstallPosition);
                    calibrationData.panTiltData.tiltData[17] = addDifferenceV(diffVToReference, 18, CameraInstallPosition);
                    calibrationData.panTiltData.tiltData[18] = addDifferenceV(diffVRight, 19, CameraInstallPosition);
                    saveCalibration9();
                }
                else if (isConfirmBtn8 && isConfirmBtn12 && isConfirmBtn13 && isConfirmBtn14 && isConfirmBtn18)
                {
                    // Each side offset already holds the centre's shift, so a corner takes it once.
                    double diffHUpperleft = diffHLeft + diffHUpper - diffHToReference;
                    double diffHUpperRight = diffHRight + diffHUpper - diffHToReference;

                    double diffHLowerLeft = diffHLeft + diffHLower - diffHToReference;
                    double diffHLowerRight = diffHRight + diffHLower - diffHToReference;

                    // Indices 6, 8, 16 and 18 are markers 7, 9, 17 and 19; the edge points and the
                    // centre keep their confirmed values.
                    calibrationData.panTiltData.panData[6] = addDifferenceH(diffHUpperleft, 7, CameraInstallPosition);
                    calibrationData.panTiltData.panData[8] = addDifferenceH(diffHUpperRight, 9, CameraInstallPosition);

                    calibrationData.panTiltData.panData[16] = addDifferenceH(diffHLowerLeft, 17, CameraInstallPosition);
                    calibrationData.panTiltData.panData[18] = addDifferenceH(diffHLowerRight, 19, CameraInstallPosition);


                    // Vertical corner offsets combine the same way from the side, upper, lower and
                    // centre tilt readings.
                    double diffVUpperLeft = diffVLeft + diffVUpper - diffVToReference;
                    double diffVUpperRight = diffVRight + diffVUpper - diffVToReference;

                    double diffVLowerLeft = diffVLeft + diffVLower - diffVToReference;
                    double diffVLowerRight = diffVRight + diffVLower - diffVToReference;

                    calibrationData.panTiltData.tiltData[6] = addDifferenceV(diffVUpperLeft, 7, CameraInstallPosition);
                    calibrationData.panTiltData.tiltData[8] = addDifferenceV(diffVUpperRight, 9, CameraInstallPosition);

                    calibrationData.panTiltData.tiltData[16] = addDifferenceV(diffVLowerLeft, 17, CameraInstallPosition);
                    calibrationData.panTiltData.tiltData[18] = addDifferenceV(diffVLowerRight, 19, CameraInstallPosition);
                    saveCalibration9();
                }

                else
                {
                    // No pattern matched: if any inner marker was confirmed, the grid is refitted
                    // from the confirmed values with every other point unchanged; with none
                    // confirmed the fit is skipped but the file below is still written.
                    if (isConfirmBtn7 || isConfirmBtn8 || isConfirmBtn9 ||
                      isConfirmBtn12 || isConfirmBtn13 || isConfirmBtn14 ||
                        isConfirmBtn17 || isConfirmBtn18 || isConfirmBtn19)
                    {
                        saveCalibration9();
                    }
                }

                // Both outer branches write the file, so the return value is the XML path unless
                // parsing or writing throws, and this method catches neither.
                resultString = writeCalibrationDataToXML(calibrationData.panTiltData.panData, calibrationData.panTiltData.tiltData);
            }

            // Clearing flags and offsets makes each call independent; the pan/tilt grid and the
            // coefficients carry over to the next call.
            isConfirmBtn12 = false;
            isConfirmBtn13 = false;
            isConfirmBtn14 = false;
            isConfirmBtn17 = false;
            isConfirmBtn18 = false;
            isConfirmBtn19 = false;
            isConfirmBtn7 = false;
            isConfirmBtn8 = false;
            isConfirmBtn9 = false;
            diffHLeft = 0;
            diffHLower = 0;
            diffHRight = 0;
            diffHToReference = 0;
            diffHUpper = 0;
            diffVLeft = 0;
            diffVLower = 0;
            diffVToReference = 0;
            diffVUpper = 0;

            return resultString;
        }

        public void SetDataForPartialCalibration()
        {

        }

        public void GetDataOfPartialCalibration()
        {

        }

        public CalibrationData GetDataOfGeneralCalibration()
        {
            return calibrationData;
        }

        /// <summary>
        /// Copies the 25 pan and tilt strings into a fresh array in grid order, index 0 being
        /// marker 1; only panValue and tiltValue are filled.
        /// </summary>
        public CalibrationMarketsData GetDataOfGeneralCalibrationAsMarketsData()
        {
            Console.WriteLine("GetDataOfGeneralCalibrationAsMarketsData");
            CalibrationMarketsData marketsData = new CalibrationMarketsData();
            marketsData.marketsData = new MarketPointData[25];

            for (int index = 0; index < 25; index++)
            {
                // Only string references are copied, and strings are immutable, so later grid
                // updates replace entries in calibrationData without affecting this copy.
                marketsData.marketsData[index].panValue = calibrationData.panTiltData.panData[index];
                marketsData.marketsData[index].tiltValue = calibrationData.panTiltData.tiltData[index];
            }

            return marketsData;
        }

        /// <summary>
        /// The id changes only once, from 0 to a positive value, and a nonzero id is never
        /// replaced. The grid is not reloaded, but every later write goes to the file named after
        /// the new id.
        /// </summary>
        public void setNormalCameraId(UInt16 cameraId)
        {
            if(this.cameraId == 0 &&  cameraId > 0)
            {
                Console.WriteLine("set normal cameraId from " + this.cameraId + " to " + cameraId);
                this.cameraId = cameraId;
            }
        }

        /// <summary>
        /// Returns the 25 attributes of the first PanValue element, read by position, so they must
        /// appear in the order writeCalibrationDataToXML writes them. Returns null when the file is
        /// missing, has no PanValue element, or throws while being read, which includes an element
        /// with fewer than 25 attributes.
        /// </summary>
        private String[] getListPanFromXML()
        {
            String[] listPan = new String[25];
            // A null rootPath becomes "", and Path.Combine then yields the bare file name, so the
            // file is looked up relative to the current directory.
            String fileGen = Path.Combine(rootPath ?? "", "CameraGeneralCalibrationData_" + cameraId + ".xml");


            if (!System.IO.File.Exists(fileGen))
            {
                return null;
            }
            else
            {
                try
                {
                    using (XmlReader xmlReader = XmlReader.Create(fileGen))
                    {
                        while (xmlReader.Read())
                        {
                            // Logs the name of every node read, not only the matching element.
                            Console.WriteLine(xmlReader.Name);
                            if ((xmlReader.NodeType == XmlNodeType.Element) && (xmlReader.Name == "PanValue"))
                            {

                                for (int i = 0; i < 25; i++)
                                {
                                    listPan[i] = xmlReader.GetAttribute(i);
                                }
                                return listPan;
                            }
                        }
                    }

                }
                catch
                {
                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Same reading as getListPanFromXML, but for the TiltValue element; the file is opened and
        /// scanned a second time.
        /// </summary>
        private String[] getListTiltFromXML()
        {
            String[] listTilt = new String[25];
            String fileGen = Path.Combine(rootPath ?? "", "CameraGeneralCalibrationData_" + cameraId + ".xml");
            if (!System.IO.File.Exists(fileGen))
            {
                return null;
            }
            else
            {
                try
                {
                    using (XmlReader xmlReader = XmlReader.Create(fileGen))
                    {
                        while (xmlReader.Read())
                        {
                            Console.WriteLine(xmlReader.Name);
                            if ((xmlReader.NodeType == XmlNodeType.Element) && (xmlReader.Name == "TiltValue"))
                            {

                                for (int i = 0; i < 25; i++)
                                {
                                    listTilt[i] = xmlReader.GetAttribute(i);
                                }
                                return listTilt;
                            }
                        }
                    }

                }
                catch
                {
                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Creates or overwrites the file with one CalibrationData root holding a PanValue element
        /// with attributes pan0, pan1 and so on, then a TiltValue element with tilt0, tilt1 and so
        /// on, each in array order, which is the order the two readers depend on. Errors from
        /// XmlWriter reach the caller; the return value is the path written.
        /// </summary>
        private String writeCalibrationDataToXML(string[] listPan, string[] listTilt)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;

            String fileGen = Path.Combine(rootPath ?? "", "CameraGeneralCalibrationData_" + cameraId + ".xml");
            XmlWriter writer = XmlWriter.Create(fileGen, settings);

            writer.WriteStartDocument();
            writer.WriteStartElement("CalibrationData");

            //pan list
            writer.WriteStartElement("PanValue");
            for (int i = 0; i < listPan.Length; i++)
            {
                writer.WriteAttributeString("pan" + i, listPan[i]);
            }
            writer.WriteEndElement();

            //tilt list
            writer.WriteStartElement("TiltValue");
            for (int i = 0; i < listPan.Length; i++)
            {
                writer.WriteAttributeString("tilt" + i, listTilt[i]);
            }
            writer.WriteEndElement();

            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Flush();

            writer.Close();

            return fileGen;
        }


        /// <summary>
        /// Each loader sets five horizontal and five vertical view angles, listed for zoom
        /// positions 0, 0.25, 0.5, 0.75 and 1 as viewAngleCoefficient* pairs them; in every table
        /// the values fall as the position rises.
        /// </summary>
        private void LoadViewAngleDataForHE40()
        {
            Console.WriteLine("Load ViewAngle HE40");
            calibrationData.viewAngleData.zoomHViewAngle1 = 60.0;
            calibrationData.viewAngleData.zoomHViewAngle2 = 39.0;
            calibrationData.viewAngleData.zoomHViewAngle3 = 22.1;
            calibrationData.viewAngleData.zoomHViewAngle4 = 9.2;
            calibrationData.viewAngleData.zoomHViewAngle5 = 2.2;

            calibrationData.viewAngleData.zoomVViewAngle1 = 35.2;
            calibrationData.viewAngleData.zoomVViewAngle2 = 22.0;
            calibrationData.viewAngleData.zoomVViewAngle3 = 12.0;
            calibrationData.viewAngleData.zoomVViewAngle4 = 5.1;
            calibrationData.viewAngleData.zoomVViewAngle5 = 1.5;
        }

        /// <summary>
        /// Table used for every model string that LoadDefautViewAngle does not match.
        /// </summary>
        private void LoadViewAngleDataForHE130()
        {
            Console.WriteLine("Load ViewAngle HE130");
            calibrationData.viewAngleData.zoomHViewAngle1 = 58.9;
            calibrationData.viewAngleData.zoomHViewAngle2 = 38.8;
            calibrationData.viewAngleData.zoomHViewAngle3 = 22.0;
            calibrationData.viewAngleData.zoomHViewAngle4 = 9.4;
            calibrationData.viewAngleData.zoomHViewAngle5 = 3.0;

            calibrationData.viewAngleData.zoomVViewAngle1 = 33.5;
            calibrationData.viewAngleData.zoomVViewAngle2 = 22.0;
            calibrationData.viewAngleData.zoomVViewAngle3 = 11.8;
            calibrationData.viewAngleData.zoomVViewAngle4 = 3.8;
            calibrationData.viewAngleData.zoomVViewAngle5 = 1.2;
        }

        /// <summary>
        /// Shared by the four model constants in the second branch of LoadDefautViewAngle.
        /// </summary>
        private void LoadViewAngleDataForUE70()
        {
            Console.WriteLine("Load ViewAngle UE70");
            calibrationData.viewAngleData.zoomHViewAngle1 = 63.3;
            calibrationData.viewAngleData.zoomHViewAngle2 = 39.9;
            calibrationData.viewAngleData.zoomHViewAngle3 = 23.2;
            calibrationData.viewAngleData.zoomHViewAngle4 = 9.8;
            calibrationData.viewAngleData.zoomHViewAngle5 = 3.4;

            calibrationData.viewAngleData.zoomVViewAngle1 = 37.6;
            calibrationData.viewAngleData.zoomVViewAngle2 = 22.7;
            calibrationData.viewAngleData.zoomVViewAngle3 = 12.5;
            calibrationData.viewAngleData.zoomVViewAngle4 = 5.4;
            calibrationData.viewAngleData.zoomVViewAngle5 = 1.9;
        }

        /// <summary>
        /// Shared by the three model constants in the third and fourth branches of
        /// LoadDefautViewAngle.
        /// </summary>
        private void LoadViewAngleDataForUE150()
        {
            Console.WriteLine("Load ViewAngle UE150");
            calibrationData.viewAngleData.zoomHViewAngle1 = 74.1;
            calibrationData.viewAngleData.zoomHViewAngle2 = 46.5;
            calibrationData.viewAngleData.zoomHViewAngle3 = 26.8;
            calibrationData.viewAngleData.zoomHViewAngle4 = 12.2;
            calibrationData.viewAngleData.zoomHViewAngle5 = 4.1;

            calibrationData.viewAngleData.zoomVViewAngle1 = 44.5;
            calibrationData.viewAngleData.zoomVViewAngle2 = 25.7;
            calibrationData.viewAngleData.zoomVViewAngle3 = 14.6;
            calibrationData.viewAngleData.zoomVViewAngle4 = 6.6;
            calibrationData.viewAngleData.zoomVViewAngle5 = 2.2;
        }

        /// <summary>
        /// Converts all 25 strings to angles, though only the inner nine (indices 6 to 8, 11 to 13
        /// and 16 to 18) enter the fits; an unparsable string anywhere in the grid throws. Pan is
        /// fitted down each inner column against the row coordinate, giving H2, H3 and H4 for the
        /// left, middle and right columns, and tilt across each inner row against the column
        /// coordinate, giving V2, V3 and V4 for the top, middle and bottom rows.
        /// </summary>
        private void GenerateCoefficient9Regular()
        {
            double[] panArr = new double[25];
            double[] tiltArr = new double[25];

            for (int i = 0; i < 25; i++)
            {
                panArr[i] = hexToAnglebyString(calibrationData.panTiltData.panData[i]);
                tiltArr[i] = hexToAnglebyString(calibrationData.panTiltData.tiltData[i]);
                Console.WriteLine(String.Format("pan:{0} tilt:{1}", panArr[i], tiltArr[i]));
            }

            // The row offsets are -108, 0 and 108 before the division by 100.
            double yAxis1 = (calibrationData.m_y1 - 216) / 100;
            double yAxis2 = (calibrationData.m_y2 - 216) / 100;
            double yAxis3 = (calibrationData.m_y3 - 216) / 100;

            // Three points and three coefficients make the least-squares system square, so the fit
            // passes exactly through the column's three pan values whenever the three row
            // coordinates differ.
            calibrationData.a0_H2 = secondEquationA0(yAxis1, panArr[6], yAxis2, panArr[11], yAxis3, panArr[16]);
            calibrationData.a1_H2 = secondEquationA1(yAxis1, panArr[6], yAxis2, panArr[11], yAxis3, panArr[16]);
            calibrationData.a2_H2 = secondEquationA2(yAxis1, panArr[6], yAxis2, panArr[11], yAxis3, panArr[16]);

            calibrationData.a0_H3 = secondEquationA0(yAxis1, panArr[7], yAxis2, panArr[12], yAxis3, panArr[17]);
            calibrationData.a1_H3 = secondEquationA1(yAxis1, panArr[7], yAxis2, panArr[12], yAxis3, panArr[17]);
            calibrationData.a2_H3 = secondEquationA2(yAxis1, panArr[7], yAxis2, panArr[12], yAxis3, panArr[17]);

            calibrationData.a0_H4 = secondEquationA0(yAxis1, panArr[8], yAxis2, panArr[13], yAxis3, panArr[18]);
            calibrationData.a1_H4 = secondEquationA1(yAxis1, panArr[8], yAxis2, panArr[13], yAxis3, panArr[18]);
            calibrationData.a2_H4 = secondEquationA2(yAxis1, panArr[8], yAxis2, panArr[13], yAxis3, panArr[18]);

            // The column offsets are -192, 0 and 192 before the division by 100.
            double xAxis1 = (calibrationData.m_x1 - 384) / 100;
            double xAxis2 = (calibrationData.m_x2 - 384) / 100;
            double xAxis3 = (calibrationData.m_x3 - 384) / 100;

            // Indices 6, 7 and 8 are markers 7, 8 and 9 of the top row; V3 and V4 use the middle
            // and bottom rows the same way.
            calibrationData.a0_V2 = secondEquationA0(xAxis1, tiltArr[6], xAxis2, tiltArr[7], xAxis3, tiltArr[8]);
            calibrationData.a1_V2 = secondEquationA1(xAxis1, tiltArr[6], xAxis2, tiltArr[7], xAxis3, tiltArr[8]);
            calibrationData.a2_V2 = secondEquationA2(xAxis1, tiltArr[6], xAxis2, tiltArr[7], xAxis3, tiltArr[8]);

            calibrationData.a0_V3 = secondEquationA0(xAxis1, tiltArr[11], xAxis2, tiltArr[12], xAxis3, tiltArr[13]);
            calibrationData.a1_V3 = secondEquationA1(xAxis1, tiltArr[11], xAxis2, tiltArr[12], xAxis3, tiltArr[13]);
            calibrationData.a2_V3 = secondEquationA2(xAxis1, tiltArr[11], xAxis2, tiltArr[12], xAxis3, tiltArr[13]);

            calibrationData.a0_V4 = secondEquationA0(xAxis1, tiltArr[16], xAxis2, tiltArr[17], xAxis3, tiltArr[18]);
            calibrationData.a1_V4 = secondEquationA1(xAxis1, tiltArr[16], xAxis2, tiltArr[17], xAxis3, tiltArr[18]);
            calibrationData.a2_V4 = secondEquationA2(xAxis1, tiltArr[16], xAxis2, tiltArr[17], xAxis3, tiltArr[18]);
        }

        /// <summary>
        /// Fits each axis's five view angles as a quadratic in zoom position t from 0 to 1, so a0 +
        /// a1 * t + a2 * t * t approximates the horizontal (HVA) or vertical (VVA) angle at t. The
        /// table read here is whatever the last LoadDefautViewAngle call loaded.
        /// </summary>
        private void GenerateCoefficientViewAngle()
        {
            calibrationData.a0_HVA = viewAngleCoefficientA0
                (calibrationData.viewAngleData.zoomHViewAngle1,
                calibrationData.viewAngleData.zoomHViewAngle2,
                calibrationData.viewAngleData.zoomHViewAngle3,
                calibrationData.viewAngleData.zoomHViewAngle4,
                calibrationData.viewAngleData.zoomHViewAngle5);
            calibrationData.a1_HVA = viewAngleCoefficientA1
                (calibrationData.viewAngleData.zoomHViewAngle1,
                calibrationData.viewAngleData.zoomHViewAngle2,
                calibrationData.viewAngleData.zoomHViewAngle3,
                calibrationData.viewAngleData.zoomHViewAngle4,
                calibrationData.viewAngleData.zoomHViewAngle5);
            calibrationData.a2_HVA = viewAngleCoefficientA2
                (calibrationData.viewAngleData.zoomHViewAngle1,
                calibrationData.viewAngleData.zoomHViewAngle2,
                calibrationData.viewAngleData.zoomHViewAngle3,
                calibrationData.viewAngleData.zoomHViewAngle4,
                calibrationData.viewAngleData.zoomHViewAngle5);

            calibrationData.a0_VVA = viewAngleCoefficientA0
                (calibrationData.viewAngleData.zoomVViewAngle1,
                calibrationData.viewAngleData.zoomVViewAngle2,
                calibrationData.viewAngleData.zoomVViewAngle3,
                calibrationData.viewAngleData.zoomVViewAngle4,
                calibrationData.viewAngleData.zoomVViewAngle5);
            calibrationData.a1_VVA = viewAngleCoefficientA1
                (calibrationData.viewAngleData.zoomVViewAngle1,
                calibrationData.viewAngleData.zoomVViewAngle2,
                calibrationData.viewAngleData.zoomVViewAngle3,
                calibrationData.viewAngleData.zoomVViewAngle4,
                calibrationData.viewAngleData.zoomVViewAngle5);
            calibrationData.a2_VVA = viewAngleCoefficientA2
                (calibrationData.viewAngleData.zoomVViewAngle1,
                calibrationData.viewAngleData.zoomVViewAngle2,
                calibrationData.viewAngleData.zoomVViewAngle3,
                calibrationData.viewAngleData.zoomVViewAngle4,
                calibrationData.viewAngleData.zoomVViewAngle5);
        }

        /// <summary>
        /// Only exact string matches count: a null, differently cased or unknown model falls
        /// through to the else branch and gets the LoadViewAngleDataForHE130 table.
        /// </summary>
        private void LoadDefautViewAngle(String cameraModel)
        {
            if ((cameraModel == CAMERA_AW_HE_40) || (cameraModel == CAMERA_AW_HE_65) || (cameraModel == CAMERA_AW_HE_70))
            {
                LoadViewAngleDataForHE40();
            }

            else if ((cameraModel == CAMERA_AW_UE_70) || (cameraModel == CAMERA_AW_HE_42) || (cameraModel == CAMERA_AW_HE_68) || (cameraModel == CAMERA_AW_HE_75))
            {
                LoadViewAngleDataForUE70();
            }

            else if ((cameraModel == CAMERA_AW_UE_150) || (cameraModel == CAMERA_AW_UE_155))
            {
                LoadViewAngleDataForUE150();
            }
            else if (cameraModel == CAMERA_AW_UE_100)
            {
                LoadViewAngleDataForUE150();
            }
            else
            {
                LoadViewAngleDataForHE130();
            }
        }


        /// <summary>
        /// Refits the grid and view-angle coefficients together; every calibration branch that
        /// changes points calls this after the change.
        /// </summary>
        private void saveCalibration9()
        {
            GenerateCoefficient9Regular();
            GenerateCoefficientViewAngle();
        }

        /// <summary>
        /// Rebuilds all nine inner pan values as the factory angle for the current install position
        /// plus the centre's angle; with an install position other than 1 or -1 the factory part is
        /// 0, so each point becomes the centre angle itself.
        /// </summary>
        private void changeByCenterHDifference()
        {
            calibrationData.panTiltData.panData[6] = angleToString(hAngleFactoryData(7, CameraInstallPosition) + diffHToReference);
            calibrationData.panTiltData.panData[7] = angleToString(hAngleFactoryData(8, CameraInstallPosition) + diffHToReference);
            calibrationData.panTiltData.panData[8] = angleToString(hAngleFactoryData(9, CameraInstallPosition) + diffHToReference);
            calibrationData.panTiltData.panData[11] = angleToString(hAngleFactoryData(12, CameraInstallPosition) + diffHToReference);
            calibrationData.panTiltData.panData[12] = angleToString(hAngleFactoryData(13, CameraInstallPosition) + diffHToReference);
            calibrationData.panTiltData.panData[13] = angleToString(hAngleFactoryData(14, CameraInstallPosition) + diffHToReference);
            calibrationData.panTiltData.panData[16] = angleToString(hAngleFactoryData(17, CameraInstallPosition) + diffHToReference);
            calibrationData.panTiltData.panData[17] = angleToString(hAngleFactoryData(18, CameraInstallPosition) + diffHToReference);
            calibrationData.panTiltData.panData[18] = angleToString(hAngleFactoryData(19, CameraInstallPosition) + diffHToReference);
        }

        /// <summary>
        /// Tilt counterpart of changeByCenterHDifference, using vAngleFactoryData and
        /// diffVToReference.
        /// </summary>
        private void changeByCenterVDifference()
        {
            calibrationData.panTiltData.tiltData[6] = angleToString(vAngleFactoryData(7, CameraInstallPosition) + diffVToReference);
            calibrationData.panTiltData.tiltData[7] = angleToString(vAngleFactoryData(8, CameraInstallPosition) + diffVToReference);
            calibrationData.panTiltData.tiltData[8] = angleToString(vAngleFactoryData(9, CameraInstallPosition) + diffVToReference);
            calibrationData.panTiltData.tiltData[11] = angleToString(vAngleFactoryData(12, CameraInstallPosition) + diffVToReference);
            calibrationData.panTiltData.tiltData[12] = angleToString(vAngleFactoryData(13, CameraInstallPosition) + diffVToReference);
            calibrationData.panTiltData.tiltData[13] = angleToString(vAngleFactoryData(14, CameraInstallPosition) + diffVToReference);
            calibrationData.panTiltData.tiltData[16] = angleToString(vAngleFactoryData(17, CameraInstallPosition) + diffVToReference);
            calibrationData.panTiltData.tiltData[17] = angleToString(vAngleFactoryData(18, CameraInstallPosition) + diffVToReference);
            calibrationData.panTiltData.tiltData[18] = angleToString(vAngleFactoryData(19, CameraInstallPosition) + diffVToReference);
        }

        /// <summary>
        /// index is the 1-based marker number, and the confirmed strings are stored unchanged at
        /// index - 1. Markers 8, 12, 14 and 18 also record offset = measured angle minus factory
        /// angle, marker 13 records its raw angle, corners 7, 9, 17 and 19 only store, and any
        /// other number does nothing. Example with install 1: marker 14 pan "7519" is 29977, giving
        /// -23.0, minus factory -24 yields diffHRight = 1.0.
        /// </summary>
        private void CalibrationConfirmAtButton(int index, String lastPan, String lastTilt)
        {
            switch (index)
            {
                case 7:
                    isConfirmBtn7 = true;
                    calibrationData.panTiltData.panData[6] = lastPan;
                    calibrationData.panTiltData.tiltData[6] = lastTilt;
                    break;
                case 8:
                    isConfirmBtn8 = true;
                    calibrationData.panTiltData.panData[7] = lastPan;
                    calibrationData.panTiltData.tiltData[7] = lastTilt;

                    diffHUpper = hexToAnglebyString(lastPan) - hAngleFactoryData(8, CameraInstallPosition);
                    diffVUpper = hexToAnglebyString(lastTilt) - vAngleFactoryData(8, CameraInstallPosition);
                    break;
                case 9:
                    isConfirmBtn9 = true;
                    calibrationData.panTiltData.panData[8] = lastPan;
                    calibrationData.panTiltData.tiltData[8] = lastTilt;
                    break;
                case 12:
                    isConfirmBtn12 = true;
                    calibrationData.panTiltData.panData[11] = lastPan;
                    calibrationData.panTiltData.tiltData[11] = lastTilt;


                    diffHLeft = hexToAnglebyString(lastPan) - hAngleFactoryData(12, CameraInstallPosition);
                    diffVLeft = hexToAnglebyString(lastTilt) - vAngleFactoryData(12, CameraInstallPosition);
                    break;
                case 13:
                    isConfirmBtn13 = true;
                    calibrationData.panTiltData.panData[12] = lastPan;
                    calibrationData.panTiltData.tiltData[12] = lastTilt;
                    diffHToReference = hexToAnglebyString(lastPan);
                    diffVToReference = hexToAnglebyString(lastTilt);
                    break;
                case 14:
                    isConfirmBtn14 = true;
                    calibrationData.panTiltData.panData[13] = lastPan;
                    calibrationData.panTiltData.tiltData[13] = lastTilt;

                    diffHRight = hexToAnglebyString(lastPan) - hAngleFactoryData(14, CameraInstallPosition);
                    diffVRight = hexToAnglebyString(lastTilt) - vAngleFactoryData(14, CameraInstallPosition);
                    break;
                case 17:
                    isConfirmBtn17 = true;
                    calibrationData.panTiltData.panData[16] = lastPan;
                    calibrationData.panTiltData.tiltData[16] = lastTilt;
                    break;
                case 18:
                    isConfirmBtn18 = true;
                    calibrationData.panTiltData.panData[17] = lastPan;
                    calibrationData.panTiltData.tiltData[17] = lastTilt;

                    diffHLower = hexToAnglebyString(lastPan) - hAngleFactoryData(18, CameraInstallPosition);
                    diffVLower = hexToAnglebyString(lastTilt) - vAngleFactoryData(18, CameraInstallPosition);
                    break;
                case 19:
                    isConfirmBtn19 = true;
                    calibrationData.panTiltData.panData[18] = lastPan;
                    calibrationData.panTiltData.tiltData[18] = lastTilt;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Factory pan angle for a grid position. With install 1 the columns run 42, 24, 0, -24,
        /// -42 from left to right, so position 14, in the fourth column, gives -24; the -1 table
        /// runs from -42 in the left column to 42 in the right. Any other install value returns 0
        /// at once, and a position outside 1 to 25 gives 0.
        /// </summary>
        private double hAngleFactoryData(int position, int install)
        {
            double angle = 0;

            if (install != -1)
            {
                if (install != 1)
                {
                    // wrong preset
                    return angle;
                }

                switch (position)
                {
                    case 1:
                        angle = 42.0f;
                        break;
                    case 6:
                        angle = 42.0f;
                        break;
                    case 11:
                        angle = 42.0f;
                        break;
                    case 16:
                        angle = 42.0f;
                        break;
                    case 21:
                        angle = 42.0f;
                        break;

                    case 2:
                        angle = 24.0f;
                        break;
                    case 7:
                        angle = 24.0f;
                        break;
                    case 12:
                        angle = 24.0f;
                        break;
                    case 17:
                        angle = 24.0f;
                        break;
                    case 22:
                        angle = 24.0f;
                        break;

                    case 3:
                        angle = 0.0f;
                        break;
                    case 8:
                        angle = 0.0f;
                        break;
                    case 13:
                        angle = 0.0f;
                        break;
                    case 18:
                        angle = 0.0f;
                        break;
                    case 23:
                        angle = 0.0f;
                        break;

                    case 4:
                        angle = -24.0f;
                        break;
                    case 9:
                        angle = -24.0f;
                        break;
                    case 14:
                        angle = -24.0f;
                        break;
                    case 19:
                        angle = -24.0f;
                        break;
                    case 24:
                        angle = -24.0f;
                        break;

                    case 5:
                        angle = -42.0f;
                        break;
                    case 10:
                        angle = -42.0f;
                        break;
                    case 15:
                        angle = -42.0f;
                        break;
                    case 20:
                        angle = -42.0f;
                        break;
                    case 25:
                        angle = -42.0f;
                        break;
                    default:
                        angle = 0.0f;
                        break;
                }

            }
            else
            {
                // Table for install -1, with the column signs running the opposite way to the
                // install 1 table.
                switch (position)
                {
                    case 1:
                        angle = -42.0f;
                        break;
                    case 6:
                        angle = -42.0f;
                        break;
                    case 11:
                        angle = -42.0f;
                        break;
                    case 16:
                        angle = -42.0f;
                        break;
                    case 21:
                        angle = -42.0f;
                        break;

                    case 2:
                        angle = -24.0f;
                        break;
                    case 7:
                        angle = -24.5f;
                        break;
                    case 12:
                        angle = -24.0f;
                        break;
                    case 17:
                        angle = -24.0f;
                        break;
                    case 22:
                        angle = -24.0f;
                        break;

                    case 3:
                        angle = 0.0f;
                        break;
                    case 8:
                        angle = 0.0f;
                        break;
                    case 13:
                        angle = 0.0f;
                        break;
                    case 18:
                        angle = 0.0f;
                        break;
                    case 23:
                        angle = 0.0f;
                        break;

                    case 4:
                        angle = 24.0f;
                        break;
                    case 9:
                        angle = 24.5f;
                        break;
                    case 14:
                        angle = 24.0f;
                        break;
                    case 19:
                        angle = 24.5f;
                        break;
                    case 24:
                        angle = 24.5f;
                        break;

                    case 5:
                        angle = 42.0f;
                        break;
                    case 10:
                        angle = 42.0f;
                        break;
                    case 15:
                        angle = 42.0f;
                        break;
                    case 20:
                        angle = 42.0f;
                        break;
                    case 25:
                        angle = 42.0f;
                        break;
                    default:
                        angle = 0.0f;
                        break;
                }
            }

            return angle;
        }

        /// <summary>
        /// Maps an angle to an uppercase hex count centred on 32768 at 121.35 counts per unit,
        /// rounded to nearest with halves to even (the Math.Round default). Example: 24 gives 32768
        /// + 2912.4 = 35680.4, rounded to 35680 and written "8B60", while 0 gives "8000". Angles
        /// between about -270 and 270 keep the value within four hex digits.
        /// </summary>
        private String angleToString(double angle)
        {
            UInt32 valueTmp = (UInt32)Math.Round(32768 + 121.35 * angle);

            return valueTmp.ToString("X4");

        }

        /// <summary>
        /// Factory tilt angle per position. With install 1 the top row is negative (-18.45 to
        /// -22.9), the middle row is 0 and the bottom row is positive (up to 21.6); with -1 the top
        /// row is positive and the bottom row negative. Other install values return 0, as do
        /// positions outside 1 to 25.
        /// </summary>
        private double vAngleFactoryData(int position, int install)  //index start from 1
        {
            double angle = 0;

            if (install != -1)
            {
                if (install != 1)
                {
                    // wrong preset
                    return angle;
                }

                switch (position)
                {
                    case 1:
                        angle = -18.45;
                        break;
                    case 6:
                        angle = -11.4;
                        break;
                    case 11:
                        angle = 0.0;
                        break;
                    case 16:
                        angle = 9.4;
                        break;
                    case 21:
                        angle = 15.8;
                        break;

                    case 2:
                        angle = -21.0;
                        break;
                    case 7:
                        angle = -13.0;
                        break;
                    case 12:
                        angle = 0.0;
                        break;
                    case 17:
                        angle = 11.8;
                        break;
                    case 22:
                        angle = 19.6;
                        break;

                    case 3:
                        angle = -22.9;
                        break;
                    case 8:
                        angle = -13.5;
                        break;
                    case 13:
                        angle = 0.0;
                        break;
                    case 18:
                        angle = 13.2;
                        break;
                    case 23:
                        angle = 21.6;
                        break;

                    case 4:
                        angle = -21.8;
                        break;
                    case 9:
                        angle = -13.5;
                        break;
                    case 14:
                        angle = -0.0;
                        break;
                    case 19:
                        angle = 11.8;
                        break;
                    case 24:
                        angle = 19.3;
                        break;

                    case 5:
                        angle = -19.0;
                        break;
                    case 10:
                        angle = -12.2;
                        break;
                    case 15:
                        angle = 0.0;
                        break;
                    case 20:
                        angle = 8.9;
                        break;
                    case 25:
                        angle = 15.3;
                        break;
                    default:
                        angle = 0.0;
                        break;
                }
            }
            else
            {
                switch (position)
                {
                    case 1:
                        angle = 15.3;
                        break;
                    case 6:
                        angle = 8.9;
                        break;
                    case 11:
                        angle = 0;
                        break;
                    case 16:
                        angle = -12.2;
                        break;
                    case 21:
                        angle = -19.0;
                        break;

                    case 2:
                        angle = 19.3;
                        break;
                    case 7:
                        angle = 11.8;
                        break;
                    case 12:
                        angle = 0.0;
                        break;
                    case 17:
                        angle = -13.5;
                        break;
                    case 22:
                        angle = -21.8;
                        break;

                    case 3:
                        angle = 21.6;
                        break;
                    case 8:
                        angle = 13.2;
                        break;
                    case 13:
                        angle = 0.0;
                        break;
                    case 18:
                        angle = -13.5;
                        break;
                    case 23:
                        angle = -22.9;
                        break;

                    case 4:
                        angle = 19.6;
                        break;
                    case 9:
                        angle = 11.8;
                        break;
                    case 14:
                        angle = 0.0;
                        break;
                    case 19:
                        angle = -13.0;
                        break;
                    case 24:
                        angle = -21.0;
                        break;

                    case 5:
                        angle = 15.8;
                        break;
                    case 10:
                        angle = 9.4;
                        break;
                    case 15:
                        angle = 1.5;
                        break;
                    case 20:
                        angle = -11.4;
                        break;
                    case 25:
                        angle = -18.45;
                        break;
                    default:
                        angle = 0.0;
                        break;
                }
            }

            return angle;
        }

        /// <summary>
        /// position is truncated to int before the lookup; the result is the hex string of factory
        /// pan plus diffH for that position and install value.
        /// </summary>
        private String addDifferenceH(double diffH, double position, int instPos)
        {
            return angleToString(hAngleFactoryData((int)position, instPos) + diffH);
        }

        /// <summary>
        /// Tilt counterpart of addDifferenceH, using vAngleFactoryData.
        /// </summary>
        private String addDifferenceV(double diffV, double position, int instPos)
        {
            return angleToString(vAngleFactoryData((int)position, instPos) + diffV);
        }

        /// <summary>
        /// Inverse of angleToString up to rounding: the unsigned subtraction wraps below 32768, and
        /// in the default unchecked context the cast to int turns the wrapped value back into a
        /// negative count. Example: "7519" is 29977, the subtraction wraps, the cast gives -2791,
        /// and dividing by 121.35 gives about -23.0. A round trip loses a little: 24 becomes "8B60"
        /// and comes back as 2912 / 121.35 = 23.997.
        /// </summary>
        private double hexToAnglebyString(String Data)
        {
            UInt32 valueTmp = hexToDec(Data);
            return (int)(valueTmp - 32768u) / 121.35;
        }

        /// <summary>
        /// Parses the string as base 16 and truncates the result to 32 bits; text that is not valid
        /// hex makes Convert throw a FormatException.
        /// </summary>
        private UInt32 hexToDec(String Data)
        {
            return (UInt32)Convert.ToInt64(Data, 16);
        }

        // Use least squares method to approximate the function y=f(x)=a0+a1x+a2x*x
        // Let A = [j] is 3x3 array with A[j][k] = Sum(x[k]*x[j]), where k=0,1,2, j=0,1,2 for i=1 to 3
        // and let B. = [Bj] is one dimensional array with B[j] = Sum( y * x[j] ), j=0,1,2
        //then maoto find the value for unknown variables a0,a1,and a2, we are solving the matrix problem
        //A*[ak] = B[k] where equation form can be shown below:
        //| 3   Sum(y)   Sum(y*y)   |  |a0|    =     | Sum(z)   |
        //| Sum(y)  Sum(y*y)  Sum(y*y*y)   |  |a1|   =    | Sum(Z*Y)   |
        //| Sum(y*y) Sum(y*y*y) Sum(y*y*y*y) |  |a2|    =     | Sum(Z*Y*Y)  |
        // where A*[ak] = B[k] can be implemented using Cramer's rule
        private double secondEquationA0(double y1, double z1, double y2, double z2, double y3, double z3)
        {
            double eleA00 = 3, eleA01 = y1 + y2 + y3, eleA02 = Math.Pow(y1, 2) + Math.Pow(y2, 2) + Math.Pow(y3, 2);
            double eleA10 = y1 + y2 + y3, eleA11 = Math.Pow(y1, 2) + Math.Pow(y2, 2) + Math.Pow(y3, 2), eleA12 = Math.Pow(y1, 3) + Math.Pow(y2, 3) + Math.Pow(y3, 3);
            double eleA20 = Math.Pow(y1, 2) + Math.Pow(y2, 2) + Math.Pow(y3, 2), eleA21 = Math.Pow(y1, 3) + Math.Pow(y2, 3) + Math.Pow(y3, 3), eleA22 = Math.Pow(y1, 4) + Math.Pow(y2, 4) + Math.Pow(y3, 4);
            double eleB0 = z1 + z2 + z3, eleB1 = y1 * z1 + y2 * z2 + y3 * z3, eleB2 = Math.Pow(y1, 2) * z1 + Math.Pow(y2, 2) * z2 + Math.Pow(y3, 2) * z3;

            double A = determinate3(eleA00, eleA01, eleA02, eleA10, eleA11, eleA12, eleA20, eleA21, eleA22);
            double A0 = determinate3(eleB0, eleA01, eleA02, eleB1, eleA11, eleA12, eleB2, eleA21, eleA22);

            return A0 / A; //a0
        }

        /// <summary>
        /// Same matrix with column 1 replaced by B; for the example points that column becomes a
        /// row of zeros in the middle, so the determinant is 0 and a1 = 0.
        /// </summary>
        private double secondEquationA1(double y1, double z1, double y2, double z2, double y3, double z3)
        {
            double eleA00 = 3, eleA01 = y1 + y2 + y3, eleA02 = Math.Pow(y1, 2) + Math.Pow(y2, 2) + Math.Pow(y3, 2);
            double eleA10 = y1 + y2 + y3, eleA11 = Math.Pow(y1, 2) + Math.Pow(y2, 2) + Math.Pow(y3, 2), eleA12 = Math.Pow(y1, 3) + Math.Pow(y2, 3) + Math.Pow(y3, 3);
            double eleA20 = Math.Pow(y1, 2) + Math.Pow(y2, 2) + Math.Pow(y3, 2), eleA21 = Math.Pow(y1, 3) + Math.Pow(y2, 3) + Math.Pow(y3, 3), eleA22 = Math.Pow(y1, 4) + Math.Pow(y2, 4) + Math.Pow(y3, 4);
            double eleB0 = z1 + z2 + z3, eleB1 = y1 * z1 + y2 * z2 + y3 * z3, eleB2 = Math.Pow(y1, 2) * z1 + Math.Pow(y2, 2) * z2 + Math.Pow(y3, 2) * z3;

            double A = determinate3(eleA00, eleA01, eleA02, eleA10, eleA11, eleA12, eleA20, eleA21, eleA22);
            double A1 = determinate3(eleA00, eleB0, eleA02, eleA10, eleB1, eleA12, eleA20, eleB2, eleA22);

            return A1 / A; //a1

        }

        /// <summary>
        /// Same matrix with column 2 replaced by B; the example points give 8 / 4 = 2, so their fit
        /// is z = 2 * y * y.
        /// </summary>
        private double secondEquationA2(double y1, double z1, double y2, double z2, double y3, double z3)
        {
            double eleA00 = 3, eleA01 = y1 + y2 + y3, eleA02 = Math.Pow(y1, 2) + Math.Pow(y2, 2) + Math.Pow(y3, 2);
            double eleA10 = y1 + y2 + y3, eleA11 = Math.Pow(y1, 2) + Math.Pow(y2, 2) + Math.Pow(y3, 2), eleA12 = Math.Pow(y1, 3) + Math.Pow(y2, 3) + Math.Pow(y3, 3);
            double eleA20 = Math.Pow(y1, 2) + Math.Pow(y2, 2) + Math.Pow(y3, 2), eleA21 = Math.Pow(y1, 3) + Math.Pow(y2, 3) + Math.Pow(y3, 3), eleA22 = Math.Pow(y1, 4) + Math.Pow(y2, 4) + Math.Pow(y3, 4);
            double eleB0 = z1 + z2 + z3, eleB1 = y1 * z1 + y2 * z2 + y3 * z3, eleB2 = Math.Pow(y1, 2) * z1 + Math.Pow(y2, 2) * z2 + Math.Pow(y3, 2) * z3;

            double A = determinate3(eleA00, eleA01, eleA02, eleA10, eleA11, eleA12, eleA20, eleA21, eleA22);
            double A2 = determinate3(eleA00, eleA01, eleB0, eleA10, eleA11, eleB1, eleA20, eleA21, eleB2);

            return A2 / A; //a2
        }

        /// <summary>
        /// Rule of Sarrus on a row-major 3x3 matrix: three products along the down-right diagonals
        /// minus three along the down-left ones. Example: rows (3, 0, 2), (0, 2, 0), (2, 0, 2) give
        /// 12 + 0 + 0 - 0 - 0 - 8 = 4.
        /// </summary>
        private double determinate3(double a11, double a12, double a13, double a21, double a22, double a23, double a31, double a32, double a33)
        {
            return (a11 * a22 * a33 + a31 * a12 * a23 + a13 * a21 * a32 - a11 * a32 * a23 - a21 * a12 * a33 - a31 * a22 * a13);
        }

        /// <summary>
        /// Pairs the five table values with zoom positions 0, 0.25, 0.5, 0.75 and 1, in that order.
        /// </summary>
        private double viewAngleCoefficientA0(double z1, double z2, double z3, double z4, double z5)
        {
            return secondEquation5A0(0.0, z1, 0.25, z2, 0.5, z3, 0.75, z4, 1.0, z5);

        }

        private double viewAngleCoefficientA1(double z1, double z2, double z3, double z4, double z5)
        {
            return secondEquation5A1(0.0, z1, 0.25, z2, 0.5, z3, 0.75, z4, 1.0, z5);
        }

        private double viewAngleCoefficientA2(double z1, double z2, double z3, double z4, double z5)
        {
            return secondEquation5A2(0.0, z1, 0.25, z2, 0.5, z3, 0.75, z4, 1.0, z5);
        }

        /// <summary>
        /// Five-point form of the same normal equations: eleA00 is the point count 5, the other
        /// entries are power sums of the positions, and a0 comes from replacing column 0 by B. With
        /// five points and three coefficients this is a true least-squares fit that need not pass
        /// through every value. For positions 0 to 1 the sums are 2.5, 1.875, 1.5625 and 1.3828125,
        /// and with five distinct positions the matrix determinant is nonzero.
        /// </summary>
        private double secondEquation5A0(double y1, double z1,
                                           double y2, double z2,
                                           double y3, double z3,
                                           double y4, double z4,
                                           double y5, double z5)
        {
            double eleA00 = 5;
            double eleA01 = y1 + y2 + y3 + y4 + y5;
            double eleA02 = Math.Pow(y1, 2) + Math.Pow(y2, 2) + Math.Pow(y3, 2) + Math.Pow(y4, 2) + Math.Pow(y5, 2);

            double eleA10 = y1 + y2 + y3 + y4 + y5;
            double eleA11 = Math.Pow(y1, 2) + Math.Pow(y2, 2) + Math.Pow(y3, 2) + Math.Pow(y4, 2) + Math.Pow(y5, 2);
            double eleA12 = Math.Pow(y1, 3) + Math.Pow(y2, 3) + Math.Pow(y3, 3) + Math.Pow(y4, 3) + Math.Pow(y5, 3);

            double eleA20 = Math.Pow(y1, 2) + Math.Pow(y2, 2) + Math.Pow(y3, 2) + Math.Pow(y4, 2) + Math.Pow(y5, 2);
            double eleA21 = Math.Pow(y1, 3) + Math.Pow(y2, 3) + Math.Pow(y3, 3) + Math.Pow(y4, 3) + Math.Pow(y5, 3);
            double eleA22 = Math.Pow(y1, 4) + Math.Pow(y2, 4) + Math.Pow(y3, 4) + Math.Pow(y4, 4) + Math.Pow(y5, 4);

            double eleB0 = z1 + z2 + z3 + z4 + z5;
            double eleB1 = y1 * z1 + y2 * z2 + y3 * z3 + y4 * z4 + y5 * z5;
            double eleB2 = Math.Pow(y1, 2) * z1 + Math.Pow(y2, 2) * z2 + Math.Pow(y3, 2) * z3 + Math.Pow(y4, 2) * z4 + Math.Pow(y5, 2) * z5;

            double A = determinate3(eleA00, eleA01, eleA02, eleA10, eleA11, eleA12, eleA20, eleA21, eleA22);
            double A0 = determinate3(eleB0, eleA01, eleA02, eleB1, eleA11, eleA12, eleB2, eleA21, eleA22);

            return A0 / A; //a0
        }

        /// <summary>
        /// Same five-point matrix with column 1 replaced by B, giving the linear coefficient.
        /// </summary>
        private double secondEquation5A1(double y1, double z1,
                                           double y2, double z2,
                                           double y3, double z3,
                                           double y4, double z4,
                                           double y5, double z5)
        {
            double eleA00 = 5;
            double eleA01 = y1 + y2 + y3 + y4 + y5;
            double eleA02 = Math.Pow(y1, 2) + Math.Pow(y2, 2) + Math.Pow(y3, 2) + Math.Pow(y4, 2) + Math.Pow(y5, 2);

            double eleA10 = y1 + y2 + y3 + y4 + y5;
            double eleA11 = Math.Pow(y1, 2) + Math.Pow(y2, 2) + Math.Pow(y3, 2) + Math.Pow(y4, 2) + Math.Pow(y5, 2);
            double eleA12 = Math.Pow(y1, 3) + Math.Pow(y2, 3) + Math.Pow(y3, 3) + Math.Pow(y4, 3) + Math.Pow(y5, 3);

            double eleA20 = Math.Pow(y1, 2) + Math.Pow(y2, 2) + Math.Pow(y3, 2) + Math.Pow(y4, 2) + Math.Pow(y5, 2);
            double eleA21 = Math.Pow(y1, 3) + Math.Pow(y2, 3) + Math.Pow(y3, 3) + Math.Pow(y4, 3) + Math.Pow(y5, 3);
            double eleA22 = Math.Pow(y1, 4) + Math.Pow(y2, 4) + Math.Pow(y3, 4) + Math.Pow(y4, 4) + Math.Pow(y5, 4);

            double eleB0 = z1 + z2 + z3 + z4 + z5;
            double eleB1 = y1 * z1 + y2 * z2 + y3 * z3 + y4 * z4 + y5 * z5;
            double eleB2 = Math.Pow(y1, 2) * z1 + Math.Pow(y2, 2) * z2 + Math.Pow(y3, 2) * z3 + Math.Pow(y4, 2) * z4 + Math.Pow(y5, 2) * z5;

            double A = determinate3(eleA00, eleA01, eleA02, eleA10, eleA11, eleA12, eleA20, eleA21, eleA22);
            double A1 = determinate3(eleA00, eleB0, eleA02, eleA10, eleB1, eleA12, eleA20, eleB2, eleA22);

            return A1 / A; //a1
        }

        /// <summary>
        /// Same five-point matrix with column 2 replaced by B, giving the squared-term coefficient
        /// of the zoom fit.
        /// </summary>
        private double secondEquation5A2(double y1, double z1,
                                           double y2, double z2,
                                           double y3, double z3,
                                           double y4, double z4,
                                           double y5, double z5)
        {
            double eleA00 = 5;
            double eleA01 = y1 + y2 + y3 + y4 + y5;
            double eleA02 = Math.Pow(y1, 2) + Math.Pow(y2, 2) + Math.Pow(y3, 2) + Math.Pow(y4, 2) + Math.Pow(y5, 2);

            double eleA10 = y1 + y2 + y3 + y4 + y5;
            double eleA11 = Math.Pow(y1, 2) + Math.Pow(y2, 2) + Math.Pow(y3, 2) + Math.Pow(y4, 2) + Math.Pow(y5, 2);
            double eleA12 = Math.Pow(y1, 3) + Math.Pow(y2, 3) + Math.Pow(y3, 3) + Math.Pow(y4, 3) + Math.Pow(y5, 3);

            double eleA20 = Math.Pow(y1, 2) + Math.Pow(y2, 2) + Math.Pow(y3, 2) + Math.Pow(y4, 2) + Math.Pow(y5, 2);
            double eleA21 = Math.Pow(y1, 3) + Math.Pow(y2, 3) + Math.Pow(y3, 3) + Math.Pow(y4, 3) + Math.Pow(y5, 3);
            double eleA22 = Math.Pow(y1, 4) + Math.Pow(y2, 4) + Math.Pow(y3, 4) + Math.Pow(y4, 4) + Math.Pow(y5, 4);

            double eleB0 = z1 + z2 + z3 + z4 + z5;
            double eleB1 = y1 * z1 + y2 * z2 + y3 * z3 + y4 * z4 + y5 * z5;
            double eleB2 = Math.Pow(y1, 2) * z1 + Math.Pow(y2, 2) * z2 + Math.Pow(y3, 2) * z3 + Math.Pow(y4, 2) * z4 + Math.Pow(y5, 2) * z5;

            double A = determinate3(eleA00, eleA01, eleA02, eleA10, eleA11, eleA12, eleA20, eleA21, eleA22);
            double A2 = determinate3(eleA00, eleA01, eleB0, eleA10, eleA11, eleB1, eleA20, eleA21, eleB2);

            return A2 / A; //a2
        }
    }
}
