/*
 * Sends camera-select and group-select commands to an RP150 controller as HTTP GET requests to its
 * aw_cam CGI. Each select reads the controller's IP and port from an XML config file, builds the
 * command URL with a one-based, two-digit number, and starts the request asynchronously.
 * OnResponse later completes the request and only logs failures. A true result means the request
 * was started, not that the controller accepted the command.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml.Linq;
using TrackingControl.Common;
using TrackingControl.Common.Helper;

namespace TrackingControl.Control
{
    public class RP150Control
    {
        public bool Rp150CameraSelect(int cameraId)
        {
            try
            {
                var ipAddressInfo = GetRP150IpAddress();
                string ipAddress = ipAddressInfo.Item1;
                string port = ipAddressInfo.Item2;

                // cameraId is zero-based and is shifted and padded to two digits, so 0 sends
                // XCN:01:01 and 9 sends XCN:01:10.
                string url = string.Format("http://{0}:{1}/cgi-bin/aw_cam?cmd=XCN:01:{2}&res=1",
                                            ipAddress, port, string.Format("{0:D2}", cameraId + 1));
                BeginGetResponse(url, new AsyncCallback(OnResponse));
                return true;
            }
            catch
            {
                // Reached when the config file or its IP or Port element is missing or unreadable,
                // or the request cannot be created; nothing is logged on this path.
                return false;
            }
        }

        public bool Rp150CategorySelect(int groupId)
        {
            try
            {
                var ipAddressInfo = GetRP150IpAddress();
                string ipAddress = ipAddressInfo.Item1;
                string port = ipAddressInfo.Item2;

                // Same numbering as camera select: groupId 2 becomes XGP:03.
                string url = string.Format("http://{0}:{1}/cgi-bin/aw_cam?cmd=XGP:{2}&res=1", ipAddress, port, string.Format("{0:D2}", groupId + 1));
                BeginGetResponse(url, new AsyncCallback(OnResponse));
                return true;
            }
            catch
            {
                return false;
            }
        }

        void BeginGetResponse(string url, AsyncCallback callBack)
        {
            var request = WebRequest.Create(url) as HttpWebRequest;
            request.Method = "GET";
            // The request itself is passed as the async state so that OnResponse can finish this
            // same request.
            request.BeginGetResponse(callBack, request);
        }

        void OnResponse(IAsyncResult result)
        {
            try
            {
                var httpWebRequest = (result.AsyncState as HttpWebRequest);
                // The response is not read; it is closed so the connection is free for the next select.
                httpWebRequest.EndGetResponse(result).Close();
            }
            catch (Exception e)
            {
                
                CommonHelper.RecLog("RP150 get presponse error:" + e.Message, Convert.ToUInt16(EnumValues.MsgLogPrefix.Network));
                return;
            }
        }

        string GetDataFromResponse(HttpWebResponse response)
        {
            return new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd();
        }

        Tuple<string, string> GetRP150IpAddress()
        {
            // The config is loaded on every select, so edits to the file take effect on the next
            // call. A missing IP or Port element makes .Value throw, which the caller's catch
            // turns into false.
            XElement ipAddressConfig = XElement.Load(CommonValue.PATH_RP150_ADDRESS_CONFIG);
            XElement ipElement = ipAddressConfig.Element("IP");
            XElement portElement = ipAddressConfig.Element("Port");
            return new Tuple<string, string>(ipElement.Value.Trim(), portElement.Value.Trim());
        }

    }
}
