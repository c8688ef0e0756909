/*
 * Turns clicks on a camera preview into pan and tilt targets for a pan-tilt-zoom camera, and
 * fetches start and snapshot images from it over HTTP. Address, model, install position, view
 * sizes and calibration data are held in the PTZCameraData object built in the constructor, and
 * the click methods read them from there, so they must be set before clicks are computed. A click
 * on the PTZ view is scaled into a fixed frame and turned into an angle offset from the current
 * pan or tilt using a zoom-dependent view angle, then compensated per model, clamped and returned
 * as four-digit hex strings. A click on the sub view instead goes through quadratic surfaces
 * fitted from calibration points. The two-tap variants derive a zoom value from the tapped box and
 * then reuse the single-click methods on its centre.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace CACSDK
{
    public class PTZCamera
    {
        /// <summary>
        /// Status codes returned by the public setters and click methods; ERROR_NO_ERROR means
        /// success, and each other value names the check that failed.
        /// </summary>
        private const UInt32 ERROR_NO_ERROR = 0x0;
        private const UInt32 ERROR_SET_IP_SUB = 0x1101;
        private const UInt32 ERROR_SET_IP_PTZ = 0x3a01;
        private const UInt32 ERROR_GET_SUB_JPEG = 0x1301;
        private const UInt32 ERROR_GET_PTZ_JPEG = 0x3c01;
        private const UInt32 ERROR_SET_MODEL_NUMBER = 0x3101;
        private const UInt32 ERROR_SET_INSTALL_POSITION = 0x3201;
        private const UInt32 ERROR_WRONG_ZOOM = 0x3502;
        private const UInt32 ERROR_WRONG_COORDINATION = 0x3503;
        private const UInt32 ERROR_CLICK_SUB = 0x3601;
        private const UInt32 ERROR_CLICK_SUB_TWO_POINTS = 0x3801;
        private const UInt32 ERROR_GENERAL_CALI = 0x3901;
        private const UInt32 ERROR_CLICK_TWO_POINTS = 0x3701;

        /// <summary>
        /// Model strings accepted by setModelNumber; CompensateAndLimitPan and
        /// CompensateAndLimitTilt compare the stored model against some of them to choose a branch.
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
        private const String CAMERA_AG_UCK_20 = "AG-UCK20";
        private const String CAMERA_AG_MDC_20 = "AG-MDC20";
        private const String CAMERA_AG_UMR_20 = "AG-UMR20";
        private const String CAMERA_AG_MDR_25 = "AG-MDR25";

        /// <summary>
        /// Format strings whose single placeholder receives the stored IP address; no port number
        /// is inserted.
        /// </summary>
        private const String URL_CAMERA_GET_IMAGE = "http://{0}/cgi-bin/view.cgi?action=snapshot&n=1";
        private const String URL_START_CAMERA = "http://{0}/cgi-bin/view.cgi?action=start";

        /// <summary>
        /// Sent as NetworkCredential with both HTTP requests, so they must be set, here or through
        /// setBasicAuthentication, before PTZStartService or GetJPEGFile is called.
        /// </summary>
        public string userName;
        public string passWord;

        /// <summary>
        /// Holds every setting and calibration value this class reads; all getters and setters
        /// below pass through to it.
        /// </summary>
        private PTZCameraData PtzCameraData;
        public PTZCamera(UInt16 cameraId, string dataFolder)
        {
            // The camera id and data folder go straight to PTZCameraData, which owns how they are
            // used.
            PtzCameraData = new PTZCameraData(cameraId, dataFolder);
        }

        public void setNormalCameraId(UInt16 cameraId)
        {
            // Passes the id to the shared data object without checking it.
            PtzCameraData.setNormalCameraId(cameraId);
        }


        private Boolean IsIPAddress(String ipStr)
        {
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"^([1-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])(\.([0-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])){3}$");
            bool isCorrect = false;

            // The empty string is rejected before the regex runs; a null string reaches
            // Regex.IsMatch, which throws ArgumentNullException.
            if (ipStr == "")
            {
                isCorrect = false;
            }
            else
            {
                isCorrect = reg.IsMatch(ipStr);
            }

            return isCorrect;
        }

        public UInt32 SetIpAddressOfPTZCamera(String ipAddress)
        {
            // Only an address that passes IsIPAddress is stored, so a rejected one leaves the
            // previous address in place.
            if (IsIPAddress(ipAddress))
            {
                PtzCameraData.SetIpAddressOfPTZCamera(ipAddress);
                return ERROR_NO_ERROR;
            }
            else
            {
                return ERROR_SET_IP_PTZ;

            }

        }

        public String GetIpAddressOfPTZCamera()
        {
            return PtzCameraData.GetIpAddressOfPTZCamera();
        }

        public UInt32 SetPortNumOfPTZCamera(String portNum)
        {
            // The port string is stored without any check, so this call always reports
            // ERROR_NO_ERROR.
            PtzCameraData.SetPortNumOfPTZCamera(portNum);
            return ERROR_NO_ERROR;
        }

        public String GetPortNumOfPTZCamera()
        {
            return PtzCameraData.GetPortNumOfPTZCamera();
        }

        public UInt32 setModelNumber(String modelNumber)
        {
            // The match is exact and case-sensitive against the 21 model constants; anything else
            // leaves the stored model unchanged.
            if (checkModelNumber(modelNumber))
            {
                PtzCameraData.SetCameraModelNumber(modelNumber);
                return ERROR_NO_ERROR;
            }
            else
            {
                return ERROR_SET_MODEL_NUMBER;
            }
        }

        public String getModelNumber()
        {
            return PtzCameraData.GetCameraModelNumber();
        }

        public UInt32 SetInstallPosition(int position)
        {
            // Only 1 and -1 pass; the sign later decides the direction in which pan and tilt
            // offsets are applied.
            if (CheckInstallationPosition(position))
            {
                PtzCameraData.SetCameraInstallPosition(position);
                return ERROR_NO_ERROR;
            }
            else
            {
                return ERROR_SET_INSTALL_POSITION;
            }
        }

        public int GetInstallPosition()
        {
            return PtzCameraData.GetCameraInstallPosition();
        }

        /// <summary>
        /// 设置PTZ相机视野大小。
        /// </summary>
        /// <param name="width">PTZ相机视野大小的宽度。</param>
        /// <param name="length">PTZ相机视野大小的长度。</param>
        public void SetViewSizeOfPTZCamera(double width, double length)
        {
            // This size is the divisor when ClickPTZCamera scales click coordinates, so it must be
            // set to the real view size in the caller's units before any PTZ click.
            PtzCameraData.SetViewSizeOfPtzCamera(width, length);
        }

        /// <summary>
        /// 设置sub相机视野大小。
        /// </summary>
        /// <param name="width">sub相机视野大小的宽度。</param>
        /// <param name="length">sub相机视野大小的长度。</param>
        public void SetViewSizeOfSubCamera(double width, double length)
        {
            // Used the same way by ClickSubCamera and ClickSubCameraTwoPoints to scale sub-view
            // coordinates.
            PtzCameraData.SetViewSizeOfSubCamera(width, length);
        }

        /// <summary>
        /// 点击PTZ相机界面，返回pan，tilt值。
        /// </summary>
        /// <param name="currentPan">当前相机pan值。</param>
        /// <param name="currentTilt">当前相机tilt值</param>
        /// <param name="in_ptz_cx">单击鼠标在相机视野中的X位置。</param>
        /// <param name="in_ptz_cy">单击鼠标在相机视野中的Y位置。</param>
        /// <param name="zoomHex">当前相机zoom值。</param>
        /// <param name="result">鼠标单击后返回的计算结果。</param>
        /// <returns></returns>
        public UInt32 ClickPTZCamera(UInt32 currentPan, UInt32 currentTilt, double in_ptz_cx, double in_ptz_cy,
            UInt32 zoomHex, ref String[] result)
        {
            // 先计算zoom的比率值。
            double[] viewSize = PtzCameraData.GetViewSizeOfPtzCamera();
            // Maps the zoom value onto 0 to 1: 1365 gives 0, 2730 gives 0.5 and 4095 gives 1, and
            // a ratio outside that range returns ERROR_WRONG_ZOOM.
            double zoomRatio = (zoomHex - 1365) / 2730.0;
            if (zoomRatio < 0 || zoomRatio > 1)
            {
                result = null;
                return ERROR_WRONG_ZOOM;
            }
            // Both coordinates must lie strictly inside the view, so a click exactly on an edge or
            // at zero is rejected with result set to null.
            if (in_ptz_cx > 0 && in_ptz_cx < viewSize[0])
            {
                if (in_ptz_cy > 0 && in_ptz_cy < viewSize[1])
                {
                }
                else
                {
                    result = null;
                    return ERROR_WRONG_COORDINATION;
                }
            }
            else
            {
                result = null;
                return ERROR_WRONG_COORDINATION;
            }

            // Scales the click into a 762 by 426 frame; with a 1524 by 852 view, a click at (1143,
            // 639) becomes (571.5, 319.5).
            double x = in_ptz_cx * (762 / viewSize[0]);
            double y = in_ptz_cy * (426 / viewSize[1]);
            // Horizontal and vertical view angles both come from the calibrated quadratic in the
            // zoom ratio, each with its own three coefficients.
            double hAngle = viewAngleByZoomRatioAndA0A1A2(zoomRatio, PtzCameraData.GetDataOfGeneralCalibration().a0_HVA,
                PtzCameraData.GetDataOfGeneralCalibration().a1_HVA, PtzCameraData.GetDataOfGeneralCalibration().a2_HVA);
            double vAngle = viewAngleByZoomRatioAndA0A1A2(zoomRatio, PtzCameraData.GetDataOfGeneralCalibration().a0_VVA,
                PtzCameraData.GetDataOfGeneralCalibration().a1_VVA, PtzCameraData.GetDataOfGeneralCalibration().a2_VVA);

            // The offset is measured from centre 386 across a width of 768, and the install
            // position sets whether it is added to or subtracted from the current pan.
            UInt32 pan = panToCenterByViewAngle(x, currentPan, 386, hAngle,
                768, PtzCameraData.GetCameraInstallPosition());
            UInt32 tilt = tiltToCenterByViewAngle(y, currentTilt, 213, vAngle,
                432, PtzCameraData.GetCameraInstallPosition());
            unchecked
            {
                pan = CompensateAndLimitPan(currentPan, pan, PtzCameraData.GetCameraModelNumber(),
                    PtzCameraData.GetCameraInstallPosition());
                tilt = CompensateAndLimitTilt(currentTilt, tilt, PtzCameraData.GetCameraModelNumber(),
                    PtzCameraData.GetCameraInstallPosition());
            }
            // Converts device units to degrees and back so each value becomes exactly four
            // uppercase hex digits, for example 0x2D08 gives about -175.03 degrees and then
            // "2D08".
            String panStr = angleToString(hexToAngle(pan));
            String tiltStr = angleToString(hexToAngle(tilt));
            Console.WriteLine(String.Format("pan: {0}, tilt: {1}", panStr, tiltStr));
            // The caller must pass an array with at least two slots; only the error paths replace
            // it with null.
            result[0] = panStr;
            result[1] = tiltStr;
            return ERROR_NO_ERROR;
        }
        /// <summary>
        /// 点击sub相机界面，根据单击坐标求出pan，tilt值。
        /// </summary>
        /// <param name="currentPan">当前相机pan值。</param>
        /// <param name="currentTilt">当前相机tilt值。</param>
        /// <param name="in_sub_cx">单击鼠标在相机视野中的X位置。</param>
        /// <param name="in_sub_cy">单击鼠标在相机视野中的Y位置。</param>
        /// <param name="result">鼠标单击位置经过计算后返回的pan，tilt值。</param>
        /// <returns></returns>
        public UInt32 ClickSubCamera(UInt32 currentPan, UInt32 currentTilt, double in_sub_cx, double in_sub_cy,
            ref String[] result)
        {
            double[] viewSize = PtzCameraData.GetViewSizeOfSubCamera();
            // X must lie strictly between 0 and the view width, while Y is accepted from 0 up to
            // and including the view height.
            if (in_sub_cx > 0 && in_sub_cx < viewSize[0])
            {
                if (in_sub_cy < 0 || in_sub_cy > viewSize[1])
                {
                    result = null;
                    return ERROR_WRONG_COORDINATION;
                }
            }
            else
            {
                result = null;
                return ERROR_WRONG_COORDINATION;
            }
            // The sub view is scaled into a 768 by 432 frame, the same frame whose centre 384, 216
            // the calibration surfaces use.
            double x = in_sub_cx * (768 / viewSize[0]);
            double y = in_sub_cy * (432 / viewSize[1]);
            Console.WriteLine(String.Format("click at: {0}:{1}", x, y));
            // Pan and tilt come only from the click position and the calibration surfaces, not
            // from the current position, which is used just in the compensation step below.
            UInt32 pan = panByXYPosition9(x, y);
            UInt32 tilt = tiltByXYPosition9(x, y);
            unchecked
            {
                pan = CompensateAndLimitPan(currentPan, pan, PtzCameraData.GetCameraModelNumber(), PtzCameraData.GetCameraInstallPosition());
                tilt = CompensateAndLimitTilt(currentTilt, tilt, PtzCameraData.GetCameraModelNumber(), PtzCameraData.GetCameraInstallPosition());
            }
            String panStr = angleToString(hexToAngle(pan));
            String tiltStr = angleToString(hexToAngle(tilt));
            Console.WriteLine(String.Format("pan: {0}, tilt: {1}", panStr, tiltStr));
            result[0] = panStr;
            result[1] = tiltStr;
            return ERROR_NO_ERROR;
        }

        public UInt32 ClickSubCameraTwoPoints(UInt32 currentPan, UInt32 currentTilt, Double x1, Double y1, Double x2,
            Double y2, ref Double zoomValue, ref String[] result)
        {
            // Only negative coordinates are rejected here; the range check is left to
            // ClickSubCamera, whose error code is passed on.
            if (x1 < 0 || x2 < 0 || y1 < 0 || y2 < 0)
            {
                return ERROR_CLICK_SUB_TWO_POINTS;
            }
            else
            {
                double[] markerSize = MakeMarkerByTwoTaps(x1, y1, x2, y2);
                // A marker width equal to the full sub view width maps to 95°, taken as the sub
                // view's horizontal angle. For example a marker half the view wide gives 47.5°.
                double currentHAngle = 95 * markerSize[0] / PtzCameraData.GetViewSizeOfSubCamera()[0];
                // The horizontal angle is inverted back to a zoom ratio from 0 to 1 using the same
                // calibration coefficients that ClickPTZCamera uses for the forward direction.
                zoomValue = zoomRatioByhAngle(currentHAngle, PtzCameraData.GetDataOfGeneralCalibration().a0_HVA,
                    PtzCameraData.GetDataOfGeneralCalibration().a1_HVA, PtzCameraData.GetDataOfGeneralCalibration().a2_HVA);
                if (zoomValue < 0)
                {
                    //We only caculate from pan/tilt to zoom, we do the reserve on the camera side
                    zoomValue = 0;
                }

                // The tapped box centre becomes a single click, so the sub camera's own coordinate
                // checks and error codes apply to it.
                Point c = new Point();
                c.X = (x1 + x2) / 2;
                c.Y = (y1 + y2) / 2;
                return ClickSubCamera(currentPan, currentTilt, c.X, c.Y, ref result);
            }
        }


        /// <summary>
        /// 点击PTZ相机界面，计算pan，tilt值。
        /// </summary>
        /// <param name="currentPan">当前相机pan值。</param>
        /// <param name="currentTilt">当前相机tilt值。</param>
        /// <param name="x1">鼠标单击的第一点X坐标。</param>
        /// <param name="y1">鼠标单击的第一点Y坐标。</param>
        /// <param name="x2">鼠标单击的第二点X坐标。</param>
        /// <param name="y2">鼠标单击的第二点Y坐标。</param>
        /// <param name="currentZoomValue">当前相机zoom值。</param>
        /// <param name="zoomValue">返回的相机zoom值。</param>
        /// <param name="result">单击经过计算后返回的数据。</param>
        /// <returns></returns>
        public UInt32 ClickPTZCameraTwoPoints(UInt32 currentPan, UInt32 currentTilt, Double x1, Double y1, Double x2,
            Double y2, UInt32 currentZoomValue, ref Double zoomValue, ref String[] result)
        {
            if (x1 < 0 || x2 < 0 || y1 < 0 || y2 < 0)
            {
                return ERROR_CLICK_TWO_POINTS;
            }
            else
            {
                // Same zoom mapping and range check as in ClickPTZCamera, done here because the
                // view angle is needed before the click call.
                double zoomRatio = (currentZoomValue - 1365) / 2730.0;
                if (zoomRatio < 0 || zoomRatio > 1)
                {
                    result = null;
                    return ERROR_WRONG_ZOOM;
                }
                double currentHAngle = viewAngleByZoomRatioAndA0A1A2(zoomRatio,
                    PtzCameraData.GetDataOfGeneralCalibration().a0_HVA, PtzCameraData.GetDataOfGeneralCalibration().a1_HVA, PtzCameraData.GetDataOfGeneralCalibration().a2_HVA);
                double[] viewSize = PtzCameraData.GetViewSizeOfPtzCamera();
                double[] markerSize = MakeMarkerByTwoTaps(x1, y1, x2, y2);
                // Scales the present view angle by the marker's share of the view width; at 40
                // degrees, a marker a quarter of the view wide gives 10 degrees.
                double originalHAngle = currentHAngle * markerSize[0] / viewSize[0];

                // The ratio that would make the marker fill the view is returned through zoomValue
                // even if the centre check in ClickPTZCamera later fails.
                zoomValue = zoomRatioByhAngle(originalHAngle, PtzCameraData.GetDataOfGeneralCalibration().a0_HVA,
                    PtzCameraData.GetDataOfGeneralCalibration().a1_HVA, PtzCameraData.GetDataOfGeneralCalibration().a2_HVA);
                if (zoomValue < 0)
                {
                    //We only caculate from pan/tilt to zoom, we do the reserve on the camera side
                    zoomValue = 0;
                }

                Point c = new Point();
                c.X = (x1 + x2) / 2;
                c.Y = (y1 + y2) / 2;
                // The centre point is validated again inside ClickPTZCamera, and its error code is
                // passed on.
                return ClickPTZCamera(currentPan, currentTilt, c.X, c.Y, currentZoomValue, ref result);
            }
        }

        /// <summary>
        /// 根据鼠标单击的两个点设置的标记框大小。
        /// </summary>
        /// <param name="x1">鼠标单击的第一个点的X坐标。</param>
        /// <param name="y1">鼠标单击的第一个点的Y坐标。</param>
        /// <param name="x2">鼠标单击的第二个点的X坐标。</param>
        /// <param name="y2">鼠标单击的第二个点的Y坐标。</param>
        /// <returns>返回标记框的长和宽。</returns>
        private double[] MakeMarkerByTwoTaps(double x1, double y1, double x2, double y2)
        {
            // Tap order does not matter because only absolute differences are used.
            double width = Math.Abs(x2 - x1);
            double height = Math.Abs(y2 - y1);
            double[] marker = new double[2];
            // 标记框的大小保持16/9。
            if (height > width * 9 / 16)
            {
                // The box is taller than 16:9, so the width grows to match; taps at (0,0) and
                // (160,180) give a 320 by 180 marker.
                marker[0] = height * 16 / 9;
                marker[1] = height;
            }
            else
            {
                // Otherwise the height is derived from the width, so a 320 by 90 tap area stays
                // 320 by 180.
                marker[1] = width * 9 / 16;
                marker[0] = width;
            }
            return marker;
        }


        public void CaculateForPartialAdjustmentCalibration()
        {
        }

        /// <summary>
        /// 启动PTZ服务，成功启动后获得PTZ图像。
        /// </summary>
        /// <returns></returns>
        public ImageSource PTZStartService()
        {
            byte[] JPEG = new byte[0];
            // The request goes to the stored IP address alone, so the address must be set first.
            string startCamera = String.Format(URL_START_CAMERA, GetIpAddressOfPTZCamera());
            HttpWebRequest wbRequst = (HttpWebRequest)HttpWebRequest.Create(startCamera);
            // Both stored credential fields are read at request time, not when the object is
            // built.
            wbRequst.Credentials = new NetworkCredential(userName, passWord);
            try
            {
                // Connection and HTTP errors end in the null return, as read and decode errors do.
                HttpWebResponse wbResponse = (HttpWebResponse)wbRequst.GetResponse();
                // The body is copied into memory in 1024-byte chunks until Read returns 0, since
                // the response length is not relied on.
                byte[] buf = new byte[1024];
                using (Stream myStream = wbResponse.GetResponseStream())
                {
                    MemoryStream ms = new MemoryStream();
                    while (true)
                    {
                        int i = myStream.Read(buf, 0, buf.Length);
                        if (0 == i)
                            break;
                        ms.Write(buf, 0, i);
                    }
                    JPEG = ms.ToArray();
                    // The whole body is handed to ByteToImage; if the body is not a valid image,
                    // the exception lands in the catch and null is returned.
                    ImageSource imageSrc = ByteToImage(JPEG);
                    ms.Close();
                    return imageSrc;
                }
            }
            catch
            {
                return null;
            }
        }


        public UInt32 GetJPEGFile(ref ImageSource imageSrc)
        {
            // Uses the same address and credentials as PTZStartService, but reports failure
            // through a status code rather than a null image.
            String wIP = PtzCameraData.GetIpAddressOfPTZCamera();
            try
            {
                byte[] JPEG = new byte[0];
                HttpWebRequest wbRequst = (HttpWebRequest)HttpWebRequest.Create(String.Format(URL_CAMERA_GET_IMAGE,wIP));
                wbRequst.Credentials = new NetworkCredential(userName, passWord);
                HttpWebResponse wbResponse = (HttpWebResponse)wbRequst.GetResponse();
                byte[] buf = new byte[1024];
                using (Stream myStream = wbResponse.GetResponseStream())
                {
                    MemoryStream ms = new MemoryStream();
                    while (true)
                    {
                        int i = myStream.Read(buf, 0, buf.Length);
                        if (0 == i)
                            break;
                        ms.Write(buf, 0, i);
                    }
                    JPEG = ms.ToArray();
                    // imageSrc is assigned only after the full body is read, so on any failure the
                    // caller's previous image is left in place.
                    imageSrc = ByteToImage(JPEG);
                    ms.Close();
                }
            }
            catch
            {
                    // Every failure, whether in connection, HTTP status, reading or decoding,
                    // collapses into this one code.
                    return ERROR_GET_PTZ_JPEG;
            }
            return ERROR_NO_ERROR;

        }


        private Boolean checkModelNumber(String modelNumber)
        {
            // Every one of the 21 model constants is listed, so any name declared above is
            // accepted and nothing else is.
            if (modelNumber == CAMERA_AW_HE_40 || modelNumber == CAMERA_AW_HE_42 || modelNumber == CAMERA_AW_HE_65 || modelNumber == CAMERA_AW_HE_68
                || modelNumber == CAMERA_AW_HE_70 || modelNumber == CAMERA_AW_HE_75
                || modelNumber == CAMERA_AW_HE_130
                || modelNumber == CAMERA_AW_UE_4 || modelNumber == CAMERA_AW_UE_70
                || modelNumber == CAMERA_AW_UE_150 || modelNumber == CAMERA_AW_UE_155 || modelNumber == CAMERA_AW_UE_100
                || modelNumber == CAMERA_AW_HR_140
                || modelNumber == CAMERA_AW_HE_145
                || modelNumber == CAMERA_AW_UE_80
                || modelNumber == CAMERA_AW_UE_50
                || modelNumber == CAMERA_AW_UE_40
                || modelNumber == CAMERA_AG_UCK_20
                || modelNumber == CAMERA_AG_MDC_20
                || modelNumber == CAMERA_AG_UMR_20
                || modelNumber == CAMERA_AG_MDR_25)
            {
                return true;
            }
            return false;
        }


        private Boolean CheckInstallationPosition(int position)
        {
            // Zero and any other value are rejected, which keeps the direction switches in the pan
            // and tilt methods down to two cases.
            if (position == 1 || position == -1)
            {
                return true;
            }
            return false;
        }

        private UInt32 CompensateAndLimitPan(UInt32 lastPan, UInt32 newPan, String cameraModel, int installPosition)
        {
            UInt32 limitedPan = 0;
            // Through hexToAngle, these limits are about -175 to +175 degrees.
            const UInt32 MAX_PAN_LIMIT = 0xD2F5;
            const UInt32 MIN_PAN_LIMIT = 0x2D08;
            if (cameraModel == CAMERA_AW_HE_40 || cameraModel == CAMERA_AW_HE_65 || cameraModel == CAMERA_AW_HE_70) //Backlash is 4  
            {
                if (lastPan < newPan)
                {
                    limitedPan = newPan;
                }
                else
                {
                    // When the move does not increase pan on these models, 4 units are added, so
                    // moving from 0x9000 to 0x8000 yields 0x8004 before clamping.
                    limitedPan = newPan + 4;
                }
            }
            else if (cameraModel == CAMERA_AW_UE_4)
            {
                // This model gets its target unchanged before clamping.
                limitedPan = newPan;
            }
            else
            {
                if (lastPan < newPan)
                {
                    limitedPan = newPan;
                }
                else
                {
                    limitedPan = newPan;
                }
            }
            // Clamping runs after compensation, so a compensated value above 0xD2F5 still ends at
            // 0xD2F5, and a target of 0x1000 becomes 0x2D08.
            if (limitedPan > MAX_PAN_LIMIT)
            {
                limitedPan = MAX_PAN_LIMIT;
            }
            else if (limitedPan < MIN_PAN_LIMIT)
            {
                limitedPan = MIN_PAN_LIMIT;
            }

            return limitedPan;
        }
        private UInt32 CompensateAndLimitTilt(UInt32 lastTilt, UInt32 newTilt, String cameraModel, int installPosition)
        {
            UInt32 limitedTilt = 0;
            // Every branch here keeps newTilt, so the result is newTilt after clamping.
            if (cameraModel == CAMERA_AW_HE_40 || cameraModel == CAMERA_AW_HE_65 || cameraModel == CAMERA_AW_HE_70)
            {
                if (lastTilt < newTilt)
                {
                    limitedTilt = newTilt;
                }
                else
                {
                    limitedTilt = newTilt;
                }
            }
            else if (cameraModel == CAMERA_AW_UE_4)
            {
                limitedTilt = newTilt;
            }
            else if (lastTilt > newTilt && newTilt > 29)
            {
                limitedTilt = newTilt;
            }
            else
            {
                limitedTilt = newTilt;
            }
            // Through hexToAngle these limits are about -90 and +30 degrees; 0x5556 gives -90.0
            // and 0x8E38 gives about 30.0.
            const UInt32 MAX_TILT_LIMIT = 0x8E38;
            const UInt32 MIN_TILT_LIMIT = 0x5556;
            if (limitedTilt > MAX_TILT_LIMIT)
                limitedTilt = MAX_TILT_LIMIT;
            else if (limitedTilt < MIN_TILT_LIMIT)
                limitedTilt = MIN_TILT_LIMIT;
            return limitedTilt;
        }

        /// <summary>
        /// 根据视野中点击的XY坐标计算pan值。
        /// </summary>
        /// <param name="x">鼠标点击的位置在视野中的X坐标。</param>
        /// <param name="y">鼠标点击的位置在视野中的Y坐标。</param>
        /// <returns></returns>
        private UInt32 panByXYPosition9(Double x, Double y)
        {
            // The three calibrated X positions are shifted to the 384 centre and divided by 100,
            // the same scaling applied to the click so the fitted curves see matching units.
            double X_P11 = (PtzCameraData.GetDataOfGeneralCalibration().m_x1 - 384.0) / 100.0;
            double X_P12 = (PtzCameraData.GetDataOfGeneralCalibration().m_x2 - 384.0) / 100.0;
            double X_P13 = (PtzCameraData.GetDataOfGeneralCalibration().m_x3 - 384.0) / 100.0;
            double Y = (y - 216.0) / 100.0;
            double X = (x - 384.0) / 100.0;
            // The Y coordinate selects a value on each of the three row curves, and the X
            // coordinate then interpolates across them; the result H is in device units.
            double H = targetAngle(Y, X, X_P11, X_P12, X_P13, PtzCameraData.GetDataOfGeneralCalibration().a0_H2,
                PtzCameraData.GetDataOfGeneralCalibration().a1_H2, PtzCameraData.GetDataOfGeneralCalibration().a2_H2, PtzCameraData.GetDataOfGeneralCalibration().a0_H3,
                PtzCameraData.GetDataOfGeneralCalibration().a1_H3, PtzCameraData.GetDataOfGeneralCalibration().a2_H3, PtzCameraData.GetDataOfGeneralCalibration().a0_H4,
                PtzCameraData.GetDataOfGeneralCalibration().a1_H4, PtzCameraData.GetDataOfGeneralCalibration().a2_H4);
            double pan1 = addPanAngle(x, 4);
            // H is converted back to degrees, offset by pan1, and then converted once more to
            // units by angleToUnsignedLong.
            double panAngle = (H - 32768.0) / 121.35 + pan1;
            return angleToUnsignedLong(panAngle);
        }

        /// <summary>
        /// 根据视野中点击的XY坐标计算tilt值。
        /// </summary>
        /// <param name="x">鼠标点击的位置在视野中的X坐标。</param>
        /// <param name="y">鼠标点击的位置在视野中的Y坐标。</param>
        /// <returns></returns>
        private UInt32 tiltByXYPosition9(Double x, Double y)
        {
            // The tilt fit uses the three calibrated Y positions, shifted to the 216 centre and
            // divided by 100.
            double Y_P11 = (PtzCameraData.GetDataOfGeneralCalibration().m_y1 - 216.0) / 100.0;
            double Y_P12 = (PtzCameraData.GetDataOfGeneralCalibration().m_y2 - 216.0) / 100.0;
            double Y_P13 = (PtzCameraData.GetDataOfGeneralCalibration().m_y3 - 216.0) / 100.0;
            double Y = (y - 216.0) / 100.0;
            double X = (x - 384.0) / 100.0;
            // The arguments are swapped compared with the pan call: the column curves are
            // evaluated at X, then interpolated across the three Y positions at Y.
            double V = targetAngle(X, Y, Y_P11, Y_P12, Y_P13, PtzCameraData.GetDataOfGeneralCalibration().a0_V2,
                PtzCameraData.GetDataOfGeneralCalibration().a1_V2, PtzCameraData.GetDataOfGeneralCalibration().a2_V2, PtzCameraData.GetDataOfGeneralCalibration().a0_V3,
                PtzCameraData.GetDataOfGeneralCalibration().a1_V3, PtzCameraData.GetDataOfGeneralCalibration().a2_V3, PtzCameraData.GetDataOfGeneralCalibration().a0_V4,
                PtzCameraData.GetDataOfGeneralCalibration().a1_V4, PtzCameraData.GetDataOfGeneralCalibration().a2_V4);
            double tilt1 = addTiltAngle(y, 4);
            // Same conversion as in panByXYPosition9, using tilt1 as the offset.
            double tiltAngle = (V - 32768.0) / 121.35 + tilt1;
            return angleToUnsignedLong(tiltAngle);
        }

        private double addPanAngle(Double x, int w)
        {
            return 0.0;
        }

        private double addTiltAngle(Double x, int y)
        {
            return 0.0;
        }
        /// <summary>
        /// 普遍校正取得9个点，计算普遍校正需要的数据。
        /// </summary>
        /// <param name="marketsData"></param>
        public String CaculateForGeneralCalibration(CalibrationMarketsData marketsData)
        {
            // Hands the markers to the data object and returns its string unchanged; the
            // calibration coefficients the click methods read are fetched from the same object.
            return PtzCameraData.SetDataForGeneralCalibration(marketsData);
        }


        /// <summary>
        /// 获取普通校准的原始坐标系。
        /// </summary>
        /// <returns></returns>
        public CalibrationMarketsData GetDataOfGeneralCalibrationAsMarketsData()
        {
            // Passes the data object's result through unchanged.
            return PtzCameraData.GetDataOfGeneralCalibrationAsMarketsData();
        }

       /*
        * 设置相机的用户名和密码
        */
        public void setBasicAuthentication(string UserName,string Password)
        {
            // Stored in the public fields that both HTTP methods read when they build their
            // requests.
            userName = UserName;
            passWord = Password;
        }
        private ImageSource ByteToImage(byte[] imageData)
        {
            // The MemoryStream is left open as the bitmap's StreamSource and is not disposed here.
            BitmapImage biImg = new BitmapImage();
            MemoryStream ms = new MemoryStream(imageData);
            biImg.BeginInit();
            biImg.StreamSource = ms;
            biImg.EndInit();

            return biImg;
        }

        // 算法：f(x)=a2*x*x+a1*x+a0;
        private double viewAngleByZoomRatioAndA0A1A2(double zoomRatio, double a0, double a1, double a2)
        {
            // Evaluates the quadratic in the zoom ratio; with a0 = 60, a1 = -60, a2 = 10 and a
            // ratio of 0.5, the result is 2.5 - 30 + 60 = 32.5 degrees.
            return a2 * zoomRatio * zoomRatio + a1 * zoomRatio + a0;
        }

        private UInt32 panToCenterByViewAngle(double x, UInt32 data, double upperCenterX, double viewAngle, double width,
            int ins)
        {
            double angle = hAngleFromCenter(x, viewAngle, upperCenterX, width);
            // Formatting as at least four hex digits and parsing back with hexToDec returns the
            // same number, so dec starts equal to data.
            String hexStr = data.ToString("X4");
            double dec = hexToDec(hexStr);
            // Converts units to degrees around 32768, so 0x8000 is 0 degrees.
            dec = (dec - 32768) / 121.35;
            double result;
            // With install position -1 the offset is added, otherwise it is subtracted, so the
            // same click pans the opposite way on an inverted mount.
            if (ins == -1)
            {
                result = dec + angle;
            }
            else
            {
                result = dec - angle;
            }

            // At 0 degrees with a 30-degree offset and position 1, the result is -30, and 32768 -
            // 3640.5 = 29127.5 rounds to even, giving 29128.
            return ((UInt32)(Int32)Math.Round(32768 + 121.35 * result));
        }

        private double hexToAngle(UInt32 Data)
        {
            // The cast to Int32 lets values below 32768 give negative angles; 0x9000 gives 4096 /
            // 121.35, about 33.75 degrees.
            return ((Int32)Data - 32768) / 121.35;
        }

        private UInt32 tiltToCenterByViewAngle(double y, UInt32 data, double upperCenterY, double viewAngle,
            double height, int ins)
        {
            // Vertical offset from centre 213, computed the same way as hAngleFromCenter does
            // horizontally.
            double angle = vAngleFromCenter(y, viewAngle, upperCenterY, height);
            String hexStr = data.ToString("X4");
            double dec = hexToDec(hexStr);
            dec = (dec - 32768) / 121.35;
            double result;
            // The signs are opposite to the pan case: position -1 subtracts the offset and any
            // other value adds it.
            if (ins == -1)
            {
                result = dec - angle;
            }
            else
            {
                result = dec + angle;
            }

            return ((UInt32)(Int32)Math.Round(32768 + 121.35 * result));
        }

        private UInt32 hexToDec(String Data)
        {
            // The string is parsed as a 64-bit value and then narrowed to UInt32.
            return (UInt32)Convert.ToInt64(Data, 16);
        }

        /// <summary>
        /// 公式：
        ///            1    2*Tan(视角角度/2)*(点击的Y坐标 - 视野中Y轴方向的中点坐标)
        /// Atan(ｘ) * ———— * ————————————————————————————————————————
        ///           pi        视野在Y轴方向的大小
        /// </summary>
        /// <param name="y"></param>
        /// <param name="viewAngle"></param>
        /// <param name="upperCenterY"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        private double vAngleFromCenter(double y, double viewAngle, double upperCenterY, double height)
        {
            // Positive when the click is below the centre line and negative above it.
            double length = y - upperCenterY;
            double viewAngleRadians = viewAngle * Math.PI / 180;
            // Pinhole mapping: with a 60-degree view and a height of 432, a click 216 below centre
            // gives atan(tan 30 degrees), which is 30 degrees.
            return Math.Atan(2 * Math.Tan(viewAngleRadians / 2) * length / height) * 180 / Math.PI;
        }

        /// <summary>
        /// 将角度转化为一个四位的16进制数
        /// </summary>
        /// <param name="angle"></param>
        /// <returns></returns>
        private string angleToString(double angle)
        {
// ReSharper disable once SpecifyACultureInStringConversionExplicitly
            return ((UInt32)Math.Round(32768 + 121.35 * angle)).ToString("X4");
        }

        private double zoomRatioByhAngle(double hAngle, double a0, double a1, double a2)
        {
            // A ratio is solved for only when hAngle is at or below a0; any larger angle returns
            // 0.
            double zoomRatio = 0;
            if (hAngle <= a0)
            {
                // Solves a2*r*r + a1*r + (a0 - hAngle) = 0; for a0 = 60, a1 = -60, a2 = 10 and a
                // 30-degree angle, the roots are about 5.449 and 0.551.
                double a0c1 = (-a1 + Math.Sqrt(a1 * a1 - 4 * a2 * (a0 - hAngle))) / (2 * a2);
                double a0c2 = (-a1 - Math.Sqrt(a1 * a1 - 4 * a2 * (a0 - hAngle))) / (2 * a2);
                // The first root in 0 to 1 wins, so the example gives 0.551; with a negative
                // discriminant both roots are NaN, every comparison fails, and 0 is returned.
                if (a0c1 >= 0 && a0c1 <= 1)
                {
                    zoomRatio = a0c1;
                }
                else if (a0c2 >= 0 && a0c2 <= 1)
                {
                    zoomRatio = a0c2;
                }
                else if (a0c1 < 0 || a0c2 < 0)
                {
                    zoomRatio = 0;
                }
                else if (a0c1 > 1 || a0c2 > 1)
                {
                    zoomRatio = 1;
                }
            }
            return zoomRatio;
        }

        private double targetAngle(double Y, double X, double x1, double x2, double x3, double a0_H1, double a1_H1,
            double a2_H1, double a0_H3, double a1_H3,
            double a2_H3, double a0_H5, double a1_H5, double a2_H5)
        {
            // Each z value is one calibrated curve evaluated at the first coordinate, giving one
            // sample per calibration column or row.
            double z1 = secondEquationA0A1A2(Y, a0_H1, a1_H1, a2_H1);
            double z2 = secondEquationA0A1A2(Y, a0_H3, a1_H3, a2_H3);
            double z3 = secondEquationA0A1A2(Y, a0_H5, a1_H5, a2_H5);

            // The fitted curve's value at the second coordinate is turned into device units with
            // the same 32768 and 121.35 mapping used elsewhere.
            return secondEquation(X, x1, z1, x2, z2, x3, z3) * 121.35 + 32768;
        }



        /// <summary>
        /// z=a0+a1*y+a2*y*y
        /// </summary>
        /// <param name="y"></param>
        /// <param name="a0"></param>
        /// <param name="a1"></param>
        /// <param name="a2"></param>
        /// <returns></returns>
        private double secondEquationA0A1A2(double y, double a0, double a1, double a2)
        {
            // For y = 2 with a0 = 1, a1 = 2, a2 = 3, the result is 1 + 4 + 12 = 17.
            return a0 + a1 * y + a2 * y * y;
        }

        private double secondEquation(double x, double x1, double z1, double x2, double z2, double x3, double z3)
        {
            // Each coefficient is computed by a separate call that rebuilds the same sums, so the
            // three calls must receive their arguments in the same order.
            double a0 = secondEquationA0(x1, z1, x2, z2, x3, z3);
            double a1 = secondEquationA1(x1, z1, x2, z2, x3, z3);
            double a2 = secondEquationA2(x1, z1, x2, z2, x3, z3);
            return a0 + a1 * x + a2 * x * x;
        }


        /// <summary>
        /// z=a0+a1*x+a2*x*x
        /// 
        ///  | a1 x1 | a1 x1 x1 z1 |
        ///  | a2 x2 | a2 x2 x2 z2 |
        ///  | a3 x3 | a3 x3 x3 z3 |
        /// </summary>
        /// <param name="y1"></param>
        /// <param name="z1"></param>
        /// <param name="y2"></param>
        /// <param name="z2"></param>
        /// <param name="y3"></param>
        /// <param name="z3"></param>
        /// <returns></returns>
        private double secondEquationA0(double y1, double z1, double y2, double z2, double y3, double z3)
        {
            // Builds the normal equations of a quadratic fit through the three points; with three
            // points and three unknowns, the curve passes through each one.
            double a11 = 3;
            double a12 = y1 + y2 + y3;
            double a13 = Math.Pow(y1, 2) + Math.Pow(y2, 2) + Math.Pow(y3, 2);
            double a21 = y1 + y2 + y3;
            double a22 = Math.Pow(y1, 2) + Math.Pow(y2, 2) + Math.Pow(y3, 2);
            double a23 = Math.Pow(y1, 3) + Math.Pow(y2, 3) + Math.Pow(y3, 3);
            double a31 = Math.Pow(y1, 2) + Math.Pow(y2, 2) + Math.Pow(y3, 2);
            double a32 = Math.Pow(y1, 3) + Math.Pow(y2, 3) + Math.Pow(y3, 3);
            double a33 = Math.Pow(y1, 4) + Math.Pow(y2, 4) + Math.Pow(y3, 4);

            double b1 = z1 + z2 + z3;
            double b2 = y1 * z1 + y2 * z2 + y3 * z3;
            double b3 = Math.Pow(y1, 2) * z1 + Math.Pow(y2, 2) * z2 + Math.Pow(y3, 2) * z3;

            // D is zero when two of the positions are equal, so the three calibration positions
            // must be distinct.
            double D = determinate3(a11, a12, a13, a21, a22, a23, a31, a32, a33);
            double D0 = determinate3(b1, a12, a13, b2, a22, a23, b3, a32, a33);
            // Cramer's rule: the first column is replaced by the right-hand side; for points
            // (-1,1), (0,0), (1,1) this gives a0 = 0.
            return D0 / D;
        }


        private double secondEquationA1(double y1, double z1, double y2, double z2, double y3, double z3)
        {
            double a11 = 3;
            double a12 = y1 + y2 + y3;
            double a13 = Math.Pow(y1, 2) + Math.Pow(y2, 2) + Math.Pow(y3, 2);

            double a21 = y1 + y2 + y3;
            double a22 = Math.Pow(y1, 2) + Math.Pow(y2, 2) + Math.Pow(y3, 2);
            double a23 = Math.Pow(y1, 3) + Math.Pow(y2, 3) + Math.Pow(y3, 3);
            double a31 = Math.Pow(y1, 2) + Math.Pow(y2, 2) + Math.Pow(y3, 2);
            double a32 = Math.Pow(y1, 3) + Math.Pow(y2, 3) + Math.Pow(y3, 3);
            double a33 = Math.Pow(y1, 4) + Math.Pow(y2, 4) + Math.Pow(y3, 4);

            double b1 = z1 + z2 + z3;
            double b2 = y1 * z1 + y2 * z2 + y3 * z3;
            double b3 = Math.Pow(y1,2) * z1 + Math.Pow(y2,2) * z2 + Math.Pow(y3,2) * z3;

            double D = determinate3(a11, a12, a13, a21, a22, a23, a31, a32, a33);
            // Second column replaced by the right-hand side; the same three points give a1 = 0.
            double D1 = determinate3(a11, b1, a13, a21, b2, a23, a31, b3, a33);
            return D1 / D;
        }


        private double secondEquationA2(Double y1, Double z1, Double y2, Double z2, Double y3, Double z3)
        {
            double a11 = 3;
            double a12 = y1 + y2 + y3;
            double a13 = Math.Pow(y1, 2) + Math.Pow(y2, 2) + Math.Pow(y3, 2);
            double a21 = y1 + y2 + y3;
            double a22 = Math.Pow(y1, 2) + Math.Pow(y2, 2) + Math.Pow(y3, 2);
            double a23 = Math.Pow(y1, 3) + Math.Pow(y2, 3) + Math.Pow(y3, 3);
            double a31 = Math.Pow(y1, 2) + Math.Pow(y2, 2) + Math.Pow(y3, 2);
            double a32 = Math.Pow(y1, 3) + Math.Pow(y2, 3) + Math.Pow(y3, 3);
            double a33 = Math.Pow(y1, 4) + Math.Pow(y2, 4) + Math.Pow(y3, 4);

            double b1 = z1 + z2 + z3;
            double b2 = y1 * z1 + y2 * z2 + y3 * z3;
            double b3 = Math.Pow(y1, 2) * z1 + Math.Pow(y2, 2) * z2 + Math.Pow(y3, 2) * z3;

            double D = determinate3(a11, a12, a13, a21, a22, a23, a31, a32, a33);
            // Third column replaced by the right-hand side; the same three points give a2 = 1, so
            // the fitted curve is z = x*x.
            double D2 = determinate3(a11, a12, b1, a21, a22, b2, a31, a32, b3);
            return D2 / D;
        }

        private double determinate3(Double a11, Double a12, Double a13, Double a21, Double a22, Double a23, Double a31,
            Double a32, Double a33)
        {
            // Rule of Sarrus expansion of the 3 by 3 determinant, with rows given in the order a11
            // to a33.
            return a11 * a22 * a33 + a31 * a12 * a23 + a13 * a21 * a32 - a11 * a32 * a23 - a21 * a12 * a33 -
                   a31 * a22 * a13;
        }

        private UInt32 angleToUnsignedLong(double angle)
        {
            // Same conversion as angleToString, but returned as a number; 0 degrees gives 32768.
            return ((UInt32)Math.Round(32768 + 121.35 * angle));
        }

        /// <summary>
        /// 公式：
        ///            1    2*Tan(视角角度/2)*(点击的X坐标 - 视野中X轴方向的中点坐标)
        /// Atan(ｘ) * ———— * ————————————————————————————————————————
        ///           pi        视野在X轴方向的大小
        /// </summary>
        /// <param name="x"></param>
        /// <param name="viewAngle"></param>
        /// <param name="upperCenterX"></param>
        /// <param name="width"></param>
        /// <returns></returns>
        private double hAngleFromCenter(double x, double viewAngle, double upperCenterX, double width)
        {
            // Positive when the click is to the right of the centre line.
            double length = x - upperCenterX;
            double viewAngleRadians = viewAngle * Math.PI / 180;
            // With a 60-degree view and a width of 768, a click at 770 against centre 386 is 384
            // off centre, so the angle is atan(tan 30 degrees), which is 30 degrees.
            return Math.Atan(2 * Math.Tan(viewAngleRadians / 2) * length / width) * 180 / Math.PI;
        }
    }
}
