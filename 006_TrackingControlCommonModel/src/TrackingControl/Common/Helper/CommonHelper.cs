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
        /// Each item must fit a ushort even though the result is int[]: "1,2" gives {1,2}, while
        /// "-1" or "70000" throws and an empty string throws on "".
        /// </summary>
        public static int[] ArrStr2Array(string arrStr)
        {
            string[] arr = arrStr.Split(',');
            int[] outArr = new int[arr.Length];
            for (int i = 0; i < arr.Length; i++)
            {
                outArr[i] = Convert.ToUInt16(arr[i]);
            }
            return outArr;
        }
        public static double[] ArrStr2Array2(string arrStr)
        {
            string[] arr = arrStr.Split(',');
            double[] outArr = new double[arr.Length];
            for (int i = 0; i < arr.Length; i++)
            {
                outArr[i] = Convert.ToDouble(arr[i], CultureInfo.InvariantCulture);
            }
            return outArr;
        }
        /// <summary>
        /// Returns an empty string for login, user and camera messages, so they are left out of the
        /// log; other messages, or text that does not parse as JSON, come back unchanged.
        /// </summary>
        public static String HideUserMessage(String message)
        {
            string out_message = message;
            var ser = new JavaScriptSerializer { MaxJsonLength = Int32.MaxValue };
            CommandBase cb = null;
            try
            {
                cb = (CommandBase)ser.Deserialize(message, typeof(CommandBase));
            }
            catch (Exception ex)
            {
                // RecLog with level 5 on a message that holds no braces does not call back here,
                // so this cannot recurse.
                RecLog("Hide user message deserialize failed: " + ex.Message, 5);
                return message;
            }

            // A missing command or type leaves the field null, which matches none of these.
            if (cb.command == "Login" && cb.type == "request")
                out_message = string.Empty;
            else if (cb.command == "Login" && cb.type == "response")
                out_message = string.Empty;
            else if (cb.command == "GetUser" && cb.type == "response")
                out_message = string.Empty;
            else if (cb.command == "EditUser" && cb.type == "request")
                out_message = string.Empty;
            else if (cb.command == "GetCamera" && cb.type == "response")
                out_message = string.Empty;
            else if (cb.command == "EditValnoLinCamera" && cb.type == "request")
                out_message = string.Empty;
            return out_message;
        }
        /// <summary>
        /// Levels 1 to 6 map to Debug through Fatal, and any other level is dropped; Fleck always
        /// logs at Info.
        /// </summary>
        public static void RecLog(string mesg, UInt16 level)
        {
            var cate_msg = mesg;
            if (cate_msg.Contains("request") && cate_msg.Contains("{") && cate_msg.Contains("}"))
            {
                // Keeps only the text from the first "{" to the last "}" so HideUserMessage sees
                // the JSON body alone.
                var parse_start = cate_msg.IndexOf("{");
                var parse_end = cate_msg.LastIndexOf("}");
                cate_msg = cate_msg.Substring(parse_start, parse_end - parse_start + 1);
                cate_msg = HideUserMessage(cate_msg);
            }
            else if (cate_msg.Contains("response") && cate_msg.Contains("{") && cate_msg.Contains("}"))
            {
                var parse_start = cate_msg.IndexOf("{");
                var parse_end = cate_msg.LastIndexOf("}");
                cate_msg = cate_msg.Substring(parse_start, parse_end - parse_start + 1);
                cate_msg = HideUserMessage(cate_msg);
            }


            // An empty string here means the message was hidden, so nothing is written.
            if (string.IsNullOrEmpty(cate_msg))
                return;

            switch (level)
            {
                case 1:
                    CommonValue.Logger.Debug(cate_msg);
                    Fleck.FleckLog.Info(cate_msg);
                    break;
                case 2:
                    CommonValue.Logger.Info(cate_msg);
                    Fleck.FleckLog.Info(cate_msg);
                    break;
                case 3:
                    CommonValue.Logger.Info(cate_msg);
                    Fleck.FleckLog.Info(cate_msg);
                    break;
                case 4:
                    CommonValue.Logger.Warn(cate_msg);
                    Fleck.FleckLog.Info(cate_msg);
                    break;
                case 5:
                    CommonValue.Logger.Error(cate_msg);
                    Fleck.FleckLog.Info(cate_msg);
                    break;
                case 6:
                    CommonValue.Logger.Fatal(cate_msg);
                    Fleck.FleckLog.Info(cate_msg);
                    break;
                default:
                    break;
            }//end switch

        }//end method
        /// <summary>
        /// The stream is left open: GDI+ needs it for the bitmap's lifetime.
        /// </summary>
        public static System.Drawing.Bitmap ConvertStreamToBitmap(string streamStr)
        {
            byte[] bytes = System.Convert.FromBase64String(streamStr);
            var ms = new MemoryStream(bytes);
            return new System.Drawing.Bitmap(ms);
        }
        /// <summary>
        /// Always re-encodes as JPEG, and returns null on any failure.
        /// </summary>
        public static String ImgToBase64String(Bitmap bmp)
        {
            try
            {
                MemoryStream ms = new MemoryStream();
                bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);

                byte[] arr = new byte[ms.Length];
                ms.Position = 0;
                ms.Read(arr, 0, (int)ms.Length);
                ms.Close();
                return Convert.ToBase64String(arr);
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Identical to the Bitmap overload; Bitmap arguments bind to that overload instead.
        /// </summary>
        public static String ImgToBase64String(Image bmp)
        {
            try
            {
                MemoryStream ms = new MemoryStream();
                bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);

                byte[] arr = new byte[ms.Length];
                ms.Position = 0;
                ms.Read(arr, 0, (int)ms.Length);
                ms.Close();
                return Convert.ToBase64String(arr);
            }
            catch
            {
                return null;
            }
        }
    }//end class
}
