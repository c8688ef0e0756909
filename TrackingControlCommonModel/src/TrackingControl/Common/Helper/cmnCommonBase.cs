/*
 * Static network helpers that share one log4net logger named after this class. PingIpCameraServer
 * checks that a local network interface is up and then pings the HostAddress app setting. It
 * reports failure only by throwing. HttpCommunication builds a web request for a URL, returns a
 * bool, and sends WebException details and other errors to the logger.
 */
using log4net;
using System;
using System.Configuration;
using System.Globalization;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;

namespace TrackingControl.Common.Helper
{
    public class cmnCommonBase
    {
        /// <summary>
        /// MethodBase.GetCurrentMethod().DeclaringType resolves to cmnCommonBase, so log entries
        /// carry that class name.
        /// </summary>
        protected static readonly ILog _logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Throws when no network interface is up, or when one ping with a 5 ms timeout gets no
        /// successful reply.
        /// </summary>
        public static void PingIpCameraServer()
        {
            try
            {
                if (!NetworkInterface.GetIsNetworkAvailable())
                {
                    throw new Exception(@"Local Network is disable");
                }

                Ping ping = new Ping();
                // The HostAddress key must be present in app settings. Ping.Send throws
                // PingException when the host can't be reached at all, for example if its name
                // can't be resolved.
                PingReply reply = ping.Send(ConfigurationSettings.AppSettings["HostAddress"].ToString(CultureInfo.CurrentCulture), 5);
                if (reply.Status != IPStatus.Success)
                {
                    throw new Exception(@"Camera server is not reachable");
                }
            }
            catch
            {
                // A bare throw rethrows the original exception with its stack, so callers see the
                // "Local Network is disable" or "Camera server is not reachable" message.
                throw;
            }
        }
        public static bool HttpCommunication<T>(string url)
        {
            bool result = false;
            // WebRequest.Create is outside the try, so a malformed URI or an unsupported scheme
            // throws to the caller instead of being logged.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);

            try
            {
                result = true;
            }
            catch (WebException ex)
            {
                _logger.Info(string.Format("請求失敗:{0}", url));
                if (ex.Response != null)
                {
                    using (HttpWebResponse myResp = ex.Response as HttpWebResponse)
                    {
                        string reason = string.Empty;
                        // 400 is labelled "BadRequest", 403 is labelled "Unauthorized", and every
                        // other status is labelled "InternalServerError". Only this label, not the
                        // numeric code, reaches the log.
                        switch (myResp.StatusCode)
                        {
                            case HttpStatusCode.BadRequest:
                                reason = "BadRequest";
                                break;
                            case HttpStatusCode.Forbidden:
                                reason = "Unauthorized";
                                break;
                            default:
                                reason = "InternalServerError";
                                break;
                        }
                        _logger.ErrorFormat("WebException URL{0}, reason{1}", url, reason);
                    }
                }
                else
                {
                    _logger.ErrorFormat("Response is Null with URL:{0}", url);
                }
            }
            catch (Exception ex)
            {
                _logger.Info(string.Format("Error from URL:{0}", url));
                _logger.ErrorFormat("DuringApiException:{0}", ex.InnerException);
            }

            return result;
        }
    }
}
