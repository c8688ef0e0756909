/*
 * Talks to a PTZ camera over its HTTP CGI endpoints (aw_ptz, aw_cam and the preset endpoints),
 * using the address and credentials held by a PTZCamera. One shared instance, created on first
 * use, serves all callers. initConnection sets up a PTZCamera in a fixed order: read the model
 * name, pass it to setModelNumber, query and set the install position, then read zoom and
 * pan/tilt. Those readers store results in static fields of Camera and Hdvc, so every instance of
 * both classes sees the last known zoom, pan and tilt. The setters send one command each and
 * report true whenever any HTTP reply arrives, without checking its content.
 */
using CACSDK;
using log4net;
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using TrackingControl.Common;
using TrackingControl.Common.Helper;
using TrackingControl.Control;
using TrackingControl.Properties;

namespace TrackingControl.Service
{
    public class PTZCameraService
    {
        static volatile PTZCameraService instance;
        private readonly ILog _logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        PTZCameraService()
        {
            
        }


        /// <summary>
        /// Creates the instance on the first call and returns the same one afterwards.
        /// </summary>
        public static PTZCameraService sharedInstance()
        {
            if (instance == null)
            {
                instance = new PTZCameraService();
            }
            return instance;
        }

        public Uri WebDisplayURL(PTZCamera PtzCamera)
        {
            // Builds the live view address with the user name and password embedded in the
            // user-info part, as user:pass@host:port.
            return new Uri("http://" + PtzCamera.userName + ":" + PtzCamera.passWord + "@" + PtzCamera.GetIpAddressOfPTZCamera() + ":" + PtzCamera.GetPortNumOfPTZCamera() + "/mobile/PTZLiveView.html");
        }


        /// <summary>
        /// Returns false when a step returns non-zero, when the install position is 0, or when an
        /// exception occurs. The zoom and pan/tilt reads at the end cannot make it fail, because
        /// both swallow their own errors.
        /// </summary>
        public bool initConnection(PTZCamera PtzCamera, Camera camera)
        {
            uint result = 0;
            try
            {
                string modelName = camera.GetModelName();
                if (camera.Setting.CameraType.ToString() == EnumValues.CameraType.ServoDirection.ToString())
                {

                }
                else if (camera.Setting.CameraType.ToString() == EnumValues.CameraType.ServoDirection.ToString())
                {
                }
                else
                {
                    modelName = camera.GetModelName();
                }
                _logger.Info(string.Format("INIT camera model: {0}",modelName));
                // GetModelName reports a failure as "-1", never as null, so this branch does not run
                // for a camera that failed to identify itself.
                if ( modelName == null)
                {
                    _logger.Info(string.Format("INIT: camera model number is null"));
                    CommonHelper.RecLog("PTZ Camera (" + PtzCamera.GetIpAddressOfPTZCamera() + ") Initialize Error.", Convert.ToUInt16(EnumValues.MsgLogPrefix.Network));
                    return false;
                }

                if (camera.Setting.CameraType.ToString() == EnumValues.CameraType.ServoDirection.ToString())
                {
                }
                else if(camera.Setting.CameraType.ToString() == EnumValues.CameraType.ServoDirection.ToString())
                {
                }
                else
                {
                    // setModelNumber is skipped for ServoDirection cameras, so result keeps its
                    // initial 0 and initialization goes on.
                    result = PtzCamera.setModelNumber(modelName);
                }

                if (result != 0)
                {
                    return false;
                }

                // The install position is queried only after the model number was accepted; 0 is
                // the failure value from GetCameraInstallationPosition.
                int installPosition = GetCameraInstallationPosition(PtzCamera);
                _logger.Info(string.Format("INIT camera model: {0}", installPosition));
                if (installPosition == 0)
                {
                    _logger.Info(string.Format("INIT: camera install position is null"));
                    CommonHelper.RecLog("PTZ Camera (" + PtzCamera.GetIpAddressOfPTZCamera() + ") Initialize Error.", Convert.ToUInt16(EnumValues.MsgLogPrefix.Network));
                    return false;
                }
                result = PtzCamera.SetInstallPosition(installPosition);
                
                if (result != 0)
                {
                    return false;
                }

                // Seeds the shared zoom and pan/tilt cache from the camera's current position.
                getZoomValue(PtzCamera);
                getPanTiltPosition(PtzCamera);
                
                return true;
            }
            catch (Exception e)
            {
                // Only the inner exception is logged, so the message is empty when the thrown
                // exception had no inner one.
                _logger.ErrorFormat("Init connection failed:{0}", e.InnerException);
            }

            return false;
        }

        /// <summary>
        /// Runs the same sequence as the Camera overload for an Hdvc camera; the ServoDirection
        /// check is the only case that skips setModelNumber.
        /// </summary>
        public bool initConnection(PTZCamera PtzCamera, TrackingControl.Hdvc.Hdvc camera)
        {
            uint result = 0;
            try
            {
                string modelName = camera.GetModelName();
                if (camera.Setting.CameraType.ToString() == EnumValues.CameraType.ServoDirection.ToString())
                {

                }
                else
                {
                    modelName = camera.GetModelName();
                }
                _logger.Info(string.Format("INIT camera model: {0}", modelName));
                if (modelName == null)
                {
                    _logger.Info(string.Format("INIT: camera model number is null"));
                    CommonHelper.RecLog("PTZ Camera (" + PtzCamera.GetIpAddressOfPTZCamera() + ") Initialize Error.", Convert.ToUInt16(EnumValues.MsgLogPrefix.Network));
                    return false;
                }

                if (camera.Setting.CameraType.ToString() == EnumValues.CameraType.ServoDirection.ToString())
                {
                }
                else
                {
                    result = PtzCamera.setModelNumber(modelName);
                }

                if (result != 0)
                {
                    return false;
                }

                int installPosition = GetCameraInstallationPosition(PtzCamera);
                _logger.Info(string.Format("INIT camera model: {0}", installPosition));
                if (installPosition == 0)
                {
                    _logger.Info(string.Format("INIT: camera install position is null"));
                    CommonHelper.RecLog("PTZ Camera (" + PtzCamera.GetIpAddressOfPTZCamera() + ") Initialize Error.", Convert.ToUInt16(EnumValues.MsgLogPrefix.Network));
                    return false;
                }
                result = PtzCamera.SetInstallPosition(installPosition);

                if (result != 0)
                {
                    return false;
                }

                getZoomValue(PtzCamera);
                getPanTiltPosition(PtzCamera);

                return true;
            }
            catch (Exception e)
            {
                _logger.ErrorFormat("Init connection failed:{0}", e.InnerException);
            }

            return false;
        }

        public string GetDataFromResponse(HttpWebResponse response)
        {
            // The reader is closed so the connection goes back to the pool; Mono keeps it busy
            // otherwise, and the third request to a camera waits for a free connection.
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8)) return reader.ReadToEnd();
        }

        int GetCameraInstallationPosition(PTZCamera PtzCamera)
        {
            // %23 is the URL-encoded '#', so the camera receives #INS.
            string cameraInstallationInfoURL = string.Format("http://{0}/cgi-bin/aw_ptz?cmd={1}", PtzCamera.GetIpAddressOfPTZCamera() + ":" + PtzCamera.GetPortNumOfPTZCamera(), "%23INS&res=1");
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(cameraInstallationInfoURL);
                request.Credentials = new NetworkCredential(PtzCamera.userName, PtzCamera.passWord);
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                // Only the exact reply iNS0 means Desktop. Any other body, including an error
                // text, is treated as Hang.
                if (GetDataFromResponse(response) == "iNS0")
                {
                    Console.WriteLine("Desktop");
                    return (int)EnumValues.CameraPosition.Desktop;
                }
                else
                {
                    Console.WriteLine("hanging");
                    return (int)EnumValues.CameraPosition.Hang;
                }

            }
            catch (Exception e)
            {
                _logger.Info(string.Format("INIT get install position catch {0}", e.InnerException));
                // 0 is the failure value; initConnection stops when it receives it.
                return 0;
            }
        }
        public bool SetIrisMode(PTZCamera PtzCamera, int irisMode)
        {
            try
            {
                // The mode is appended directly to #D3, so irisMode 1 sends #D31. No range check
                // is made here.
                string cameraSetIrisModeURL = string.Format("http://{0}/cgi-bin/aw_ptz?cmd={1}", PtzCamera.GetIpAddressOfPTZCamera() + ":" + PtzCamera.GetPortNumOfPTZCamera(), "%23D3" + irisMode + "&res=1");

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(cameraSetIrisModeURL);
                request.Credentials = new NetworkCredential(PtzCamera.userName, PtzCamera.passWord);
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                // The reply is only logged, so true means the camera answered, not that it
                // accepted the value.
                string responseData = GetDataFromResponse(response);
                _logger.Info(string.Format("INIT: set Iris response {0}", responseData));
                Console.WriteLine(responseData);
                return true;
            }
            catch (Exception e)
            {
                _logger.Info(string.Format("INIT Iris catch {0}", e.ToString()));
                return false;
            }
        }
        public bool SetGainValue(PTZCamera PtzCamera, int gainValue)
        {
            try
            {
                // Gain goes to aw_cam rather than aw_ptz, as OGU: followed by the decimal value;
                // for example, gainValue 8 sends OGU:8.
                string cameraSetGainURL = string.Format("http://{0}/cgi-bin/aw_cam?cmd={1}", PtzCamera.GetIpAddressOfPTZCamera() + ":" + PtzCamera.GetPortNumOfPTZCamera(), "OGU:" + gainValue + "&res=1");

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(cameraSetGainURL);
                request.Credentials = new NetworkCredential(PtzCamera.userName, PtzCamera.passWord);
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                string responseData = GetDataFromResponse(response);
                _logger.Info(string.Format("INIT: set Gain response {0}", responseData));
                Console.WriteLine(responseData);
                return true;
            }
            catch (Exception e)
            {
                _logger.Info(string.Format("INIT Gain catch {0}", e.InnerException));
                return false;
            }
        }
        public bool setFocusMode(PTZCamera PtzCamera, int focusMode)
        {
            try
            {
                // Same form as iris: focusMode 0 sends #D10.
                string cameraSetFocusModeURL = string.Format("http://{0}/cgi-bin/aw_ptz?cmd={1}", PtzCamera.GetIpAddressOfPTZCamera() + ":" + PtzCamera.GetPortNumOfPTZCamera(), "%23D1" + focusMode + "&res=1");

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(cameraSetFocusModeURL);
                request.Credentials = new NetworkCredential(PtzCamera.userName, PtzCamera.passWord);
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                string responseData = GetDataFromResponse(response);
                _logger.Info(string.Format("INIT: set Focus response {0}", responseData));
                Console.WriteLine(responseData);
                return true;
            }
            catch (Exception e)
            {
                _logger.Info(string.Format("INIT focus catch {0}", e.ToString()));
                return false;
            }
        }
        public bool setZoomByRatioConnection(PTZCamera PtzCamera, double zoomValue)
        {
            try
            {
                // Maps a ratio onto 0x555 to 0xFFF: 0.0 gives 555, 0.5 gives 0x555 + 0x555 = AAA,
                // and 1.0 gives 0x555 + 0xAAA = FFF. The uint cast truncates fractions. A ratio of
                // 2.0 gives 1AA9, which is past FFF.
                uint zoomPos = 0x555 + (uint)(zoomValue * 0xaaa);
                // X3 gives uppercase hex padded to at least three digits.
                string hexZoomPos = zoomPos.ToString("X3");
                string cameraSetZoomURL = string.Format("http://{0}/cgi-bin/aw_ptz?cmd={1}", PtzCamera.GetIpAddressOfPTZCamera() + ":" + PtzCamera.GetPortNumOfPTZCamera(), "%23AXZ" + hexZoomPos + "&res=1");
                Console.WriteLine(cameraSetZoomURL);
                _logger.Info(cameraSetZoomURL);
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(cameraSetZoomURL);

                request.Credentials = new NetworkCredential(PtzCamera.userName, PtzCamera.passWord);
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                _logger.Info(string.Format("set Zoom response {0}", GetDataFromResponse(response)));
                return true;
            }
            catch (Exception e)
            {
                _logger.Info(string.Format("set Zoom catch {0}", e.ToString()));
                return false;
            }
        }

        public void getPanTiltPosition(PTZCamera PtzCamera)
        {

            try
            {
                // Any failure, including a reply too short for the substrings, is swallowed and
                // leaves the previous LastPan and LastTilt in place.
                string cameraGetPanTiltInfoURL = string.Format("http://{0}/cgi-bin/aw_ptz?cmd={1}", PtzCamera.GetIpAddressOfPTZCamera() + ":" + PtzCamera.GetPortNumOfPTZCamera(), "%23APC&res=1");
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(cameraGetPanTiltInfoURL);

                request.Credentials = new NetworkCredential(PtzCamera.userName, PtzCamera.passWord);
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                string responseData = GetDataFromResponse(response);
                // Pan and tilt are fixed-width hex fields taken at offsets from
                // EnumValues.CameraResponseData. Pan starts after the function code and length,
                // and tilt starts after a further pan/tilt code offset.
                string responsePanValue = responseData.Substring((int)(EnumValues.CameraResponseData.FuncCode) + (int)(EnumValues.CameraResponseData.Length), (int)(EnumValues.CameraResponseData.PANTiltToFCode));
                string responseTiltValue = responseData.Substring((int)(EnumValues.CameraResponseData.Length) + (int)(EnumValues.CameraResponseData.FuncCode) + (int)(EnumValues.CameraResponseData.PantiltCode), (int)(EnumValues.CameraResponseData.PANTiltToFCode));
                cmnParsingRawData parser = new cmnParsingRawData();
                // The Camera and Hdvc statics get the same values, so the cache is shared across
                // both camera kinds.
                Camera.LastPan = parser.hexToDec(responsePanValue);
                Camera.LastTilt = parser.hexToDec(responseTiltValue);
                Hdvc.Hdvc.LastPan = parser.hexToDec(responsePanValue);
                Hdvc.Hdvc.LastTilt = parser.hexToDec(responseTiltValue);
            }
            catch
            {

            }
        }
        public void setPanTiltPosition(PTZCamera PtzCamera, string panValue, string tiltValue)
        {
            try
            {
                // panValue and tiltValue are sent exactly as given, joined after #APC, so callers
                // must supply the already formatted hex fields.
                string cameraSetPanTiltInfoURL = string.Format("http://{0}/cgi-bin/aw_ptz?cmd={1}", PtzCamera.GetIpAddressOfPTZCamera() + ":" + PtzCamera.GetPortNumOfPTZCamera(), String.Format("%23APC{0}{1}&res=1",
                panValue, tiltValue));
                Console.WriteLine(cameraSetPanTiltInfoURL);
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(cameraSetPanTiltInfoURL);

                request.Credentials = new NetworkCredential(PtzCamera.userName, PtzCamera.passWord);
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                // The body is read only to release the connection before
                // Camera.updateLastPanLastTilt is called. Any failure is swallowed and skips that
                // update.
                GetDataFromResponse(response);
                Camera.updateLastPanLastTilt();
            }
            catch
            {
                
            }
        }

        public void getZoomValue(PTZCamera PtzCamera)
        {
            try
            {
                string cameraGetZoomValueURL = string.Format("http://{0}/cgi-bin/aw_ptz?cmd={1}", PtzCamera.GetIpAddressOfPTZCamera() + ":" + PtzCamera.GetPortNumOfPTZCamera(), "%23GZ&res=1");
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(cameraGetZoomValueURL);

                request.Credentials = new NetworkCredential(PtzCamera.userName, PtzCamera.passWord);
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                string responseData = GetDataFromResponse(response);
                Console.WriteLine(responseData);
                // Everything from the Pantilt offset to the end of the reply is parsed as hex and
                // stored as the shared zoom value for both Camera and Hdvc.
                Hdvc.Hdvc.zoomValue = Camera.zoomValue = (uint)Convert.ToInt64(responseData.Substring((int)(EnumValues.CameraResponseData.Pantilt)), 16);
            }
            catch
            {
                // On failure the shared zoom is reset to 0 rather than kept.
                Camera.zoomValue = 0;
                Hdvc.Hdvc.zoomValue = 0;
            }
        }

        public bool SetPresetToHome(PTZCamera PtzCamera)
        {
            try
            {
                // Same #APC command as setPanTiltPosition, with fixed pan and tilt fields of 8000
                // and 8000.
                string cameraSetPanTiltInfoURL = string.Format("http://{0}/cgi-bin/aw_ptz?cmd={1}", PtzCamera.GetIpAddressOfPTZCamera() + ":" + PtzCamera.GetPortNumOfPTZCamera(), String.Format("%23APC80008000&res=1"));
                Console.WriteLine(cameraSetPanTiltInfoURL);
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(cameraSetPanTiltInfoURL);

                request.Credentials = new NetworkCredential(PtzCamera.userName, PtzCamera.passWord);
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                GetDataFromResponse(response);
                Camera.updateLastPanLastTilt();
                return true;
            }
            catch
            {
                return false;
            }
        }

        public System.Collections.ArrayList GetPresetStatus(PTZCamera PtzCamera)
        {
            try
            {
                string cameraGetPresetListURL = string.Format("http://{0}:{1}/cgi-bin/get_preposi?command=list",
                    PtzCamera.GetIpAddressOfPTZCamera(), PtzCamera.GetPortNumOfPTZCamera());
                Console.WriteLine(cameraGetPresetListURL);
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(cameraGetPresetListURL);

                request.Credentials = new NetworkCredential(PtzCamera.userName, PtzCamera.passWord);
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                string responseData = GetDataFromResponse(response);
                // Only the first line of the reply is used. The text after its first '=' is split
                // into single characters, one list entry each; for example, a first line x=0110
                // gives '0', '1', '1', '0'.
                int responsePresetLastIndex = responseData.IndexOf("\r\n");
                string responsePresetLineInfo = responseData.Substring(0, responsePresetLastIndex);
                string[] responsePresetParam = responsePresetLineInfo.Split('=');
                System.Collections.ArrayList presetList = new System.Collections.ArrayList();
                if (responsePresetParam.Length > 0)
                {
                    string responsePresetValue = responsePresetParam[1];
                    for (int index = 0; index < responsePresetValue.Length; index++)
                    {
                        presetList.Add(responsePresetValue[index]);
                    }
                }
                return presetList;
            }
            catch
            {
                // Any failure, including a reply with no line break or no '=', yields an empty
                // list rather than null.
                return new System.Collections.ArrayList();

            }
        }

        public string GetPresetImage(PTZCamera PtzCamera, int presetId)
        {
            
                try
                {
                    
                    // presetId is sent as given, padded to two digits, so 5 becomes 05.
                    string cameraGetPresetThumbnailURL = string.Format("http://{0}:{1}/cgi-bin/get_preset_thumbnail?preset_number={2}",
                        PtzCamera.GetIpAddressOfPTZCamera(), PtzCamera.GetPortNumOfPTZCamera(), string.Format("{0:D2}", presetId));
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(cameraGetPresetThumbnailURL);
                    request.Credentials = new NetworkCredential(PtzCamera.userName, PtzCamera.passWord);
                    request.Method = "GET";
                    request.Timeout = Settings.Default.ThumbnailTimeout;
                    HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                    System.IO.Stream responseStream = response.GetResponseStream();

                    // The body is copied in 32 KB chunks until Read returns 0, then decoded as a
                    // bitmap and converted to base64 by CommonHelper.
                    const int size = 32768;
                    byte[] buf = new byte[size];
                    using (MemoryStream ms = new MemoryStream())
                    {
                        while (true)
                        {
                            int read = responseStream.Read(buf, 0, buf.Length);
                            if (read > 0)
                                ms.Write(buf, 0, read);
                            else
                                break;
                        }
                        responseStream.Close();

                        return CommonHelper.ImgToBase64String(new Bitmap(ms));
                    }
                }
                catch
                {
                    // Returns null on any failure, including a timeout set by ThumbnailTimeout or
                    // a body that is not an image.
                    return null;
                }
            
        }

        public string GetPresetName(PTZCamera PtzCamera, int presetId)
        {

            try
            {
                // Asks aw_cam for QSJ:35 with the two-digit preset number.
                string cameraGetPresetNameURL = string.Format("http://{0}:{1}/cgi-bin/aw_cam?cmd=QSJ:35:{2}&res=1",
                    PtzCamera.GetIpAddressOfPTZCamera(), PtzCamera.GetPortNumOfPTZCamera(), string.Format("{0:D2}", presetId));

                Console.WriteLine(cameraGetPresetNameURL);
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(cameraGetPresetNameURL);
                request.Credentials = new NetworkCredential(PtzCamera.userName, PtzCamera.passWord);
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                
                string responseData = GetDataFromResponse(response);
                // The name is the text after the last ':'; for example, a:b:Hall gives Hall. With
                // no ':' at all, LastIndexOf returns -1 and the whole reply is returned.
                int lastIndex = responseData.LastIndexOf(":");
                return responseData.Substring(lastIndex + 1, responseData.Length - lastIndex - 1);
            }
            catch
            {
                return (null);
            }

        }
    }
}
