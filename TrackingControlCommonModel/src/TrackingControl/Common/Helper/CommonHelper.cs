/*
 * Shared helpers that parse comma-separated number lists, log messages while holding back user
 * data, and convert images to and from Base64 JPEG text. RecLog is the logging path. When a
 * message contains "request" or "response" and braces, RecLog cuts it down to the outermost {...}
 * and passes that through HideUserMessage. HideUserMessage deserializes the text as a CommandBase
 * and blanks it for the listed command and type pairs. An empty result is not logged at all; any
 * other text goes to CommonValue.Logger at the level's severity and to Fleck's log at Info.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Web.Script.Serialization;
using TrackingControl.Common.Model;

namespace TrackingControl.Common.Helper
{
    public static class CommonHelper
    {
        /// <summary>
        /// Each item goes through Convert.ToUInt16, so values must lie between 0 and 65535: "3,-1"
        /// throws OverflowException, and an empty string or an empty item throws FormatException.
        /// </summary>
        public static int[] ArrStr2Array(string arrStr)
        {
            string[] items = arrStr.Split(',');
            int[] values = new int[items.Length];
            for (int i = 0; i < items.Length; i++)
            {
                values[i] = Convert.ToUInt16(items[i]);
            }
            return values;
        }
        /// <summary>
        /// Invariant culture makes "." the decimal separator on any machine, so "1.5,-2.25" gives
        /// {1.5, -2.25}, and a comma can only separate items.
        /// </summary>
        public static double[] ArrStr2DoubleArray(string arrStr)
        {
            string[] items = arrStr.Split(',');
            double[] values = new double[items.Length];
            for (int i = 0; i < items.Length; i++)
            {
                values[i] = Convert.ToDouble(items[i], CultureInfo.InvariantCulture);
            }
            return values;
        }
        /// <summary>
        /// Returns the input unchanged if it isn't valid CommandBase JSON or isn't a listed pair,
        /// and an empty string for the six listed command and type pairs. For example,
        /// {"command":"GetUser","type":"response",...} becomes "".
        /// </summary>
        public static String HideUserMessage(String message)
        {
            string out_message = message;
            // Raising MaxJsonLength keeps large payloads from failing the serializer's length
            // check.
            var serializer = new JavaScriptSerializer { MaxJsonLength = Int32.MaxValue };
            CommandBase parsed = null;
            try
            {
                parsed = (CommandBase)serializer.Deserialize(message, typeof(CommandBase));
            }
            catch (Exception ex)
            {
                RecLog("Hide user message deserialize failed: " + ex.Message, Constants.LOG_LEVEL_ERROR);
                return message;
            }

            // A missing command or type leaves the field null, which matches none of these.
            if (parsed.command == "Login" && parsed.type == "request")
                out_message = string.Empty;
            else if (parsed.command == "Login" && parsed.type == "response")
                out_message = string.Empty;
            else if (parsed.command == "GetUser" && parsed.type == "response")
                out_message = string.Empty;
            else if (parsed.command == "EditUser" && parsed.type == "request")
                out_message = string.Empty;
            else if (parsed.command == "GetCamera" && parsed.type == "response")
                out_message = string.Empty;
            else if (parsed.command == "EditValnoLinCamera" && parsed.type == "request")
                out_message = string.Empty;
            return out_message;
        }
        public static void RecLog(string mesg, UInt16 level)
        {
            var logText = mesg;
            // For "recv request {"command":"Login","type":"request"}", the braces span is cut out,
            // HideUserMessage blanks it, and the empty check below then skips logging.
            if (logText.Contains("request") && logText.Contains("{") && logText.Contains("}"))
            {
                var parse_start = logText.IndexOf("{");
                var parse_end = logText.LastIndexOf("}");
                // The length is the last } minus the first { plus one, so "x request {a}" keeps
                // "{a}". Text outside the braces is dropped even when nothing is hidden.
                logText = logText.Substring(parse_start, parse_end - parse_start + 1);
                logText = HideUserMessage(logText);
            }
            else if (logText.Contains("response") && logText.Contains("{") && logText.Contains("}"))
            {
                var parse_start = logText.IndexOf("{");
                var parse_end = logText.LastIndexOf("}");
                logText = logText.Substring(parse_start, parse_end - parse_start + 1);
                logText = HideUserMessage(logText);
            }


            // An empty string here means HideUserMessage blanked the message, so nothing is
            // written to either log.
            if (string.IsNullOrEmpty(logText))
                return;

            // Level 1 goes to Debug, 2 and 3 to Info, 4 to Warn, 5 to Error and 6 to Fatal. Any
            // other level is dropped, and Fleck always gets Info.
            switch (level)
            {
                case 1:
                    CommonValue.Logger.Debug(logText);
                    Fleck.FleckLog.Info(logText);
                    break;
                case 2:
                    CommonValue.Logger.Info(logText);
                    Fleck.FleckLog.Info(logText);
                    break;
                case 3:
                    CommonValue.Logger.Info(logText);
                    Fleck.FleckLog.Info(logText);
                    break;
                case 4:
                    CommonValue.Logger.Warn(logText);
                    Fleck.FleckLog.Info(logText);
                    break;
                case 5:
                    CommonValue.Logger.Error(logText);
                    Fleck.FleckLog.Info(logText);
                    break;
                case 6:
                    CommonValue.Logger.Fatal(logText);
                    Fleck.FleckLog.Info(logText);
                    break;
                default:
                    break;
            }//end switch

        }//end method
        /// <summary>
        /// The stream is left open: GDI+ needs it for the bitmap's lifetime.
        /// </summary>
        public static System.Drawing.Bitmap ConvertStreamToBitmap(string base64)
        {
            // Invalid Base64 throws FormatException here, and bytes that aren't an image make the
            // Bitmap constructor throw ArgumentException.
            byte[] bytes = System.Convert.FromBase64String(base64);
            var ms = new MemoryStream(bytes);
            return new System.Drawing.Bitmap(ms);
        }
        /// <summary>
        /// The image is always re-encoded as JPEG, whatever its source format. Any failure returns
        /// null instead of throwing.
        /// </summary>
        public static String ImgToBase64String(Bitmap bmp)
        {
            try
            {
                MemoryStream ms = new MemoryStream();
                bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);

                byte[] jpegBytes = new byte[ms.Length];
                // Rewinding to 0 lets the single Read copy every byte the Save call wrote.
                ms.Position = 0;
                ms.Read(jpegBytes, 0, (int)ms.Length);
                ms.Close();
                return Convert.ToBase64String(jpegBytes);
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Same JPEG conversion for a general Image; calls with a Bitmap argument bind to the
        /// overload above.
        /// </summary>
        public static String ImgToBase64String(Image image)
        {
            try
            {
                MemoryStream ms = new MemoryStream();
                image.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);

                byte[] jpegBytes = new byte[ms.Length];
                ms.Position = 0;
                ms.Read(jpegBytes, 0, (int)ms.Length);
                ms.Close();
                return Convert.ToBase64String(jpegBytes);
            }
            catch
            {
                return null;
            }
        }
    }//end class
}
