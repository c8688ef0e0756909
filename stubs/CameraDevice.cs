// Stands in for a PTZ camera on the network: an HTTP server answering the camera CGI that the
// program sends (aw_ptz, aw_cam, get_preposi, get_preset_thumbnail, camera, view.cgi). It keeps
// pan, tilt, zoom, focus and iris modes, gain and presets from what it is sent and serves generated JPEGs.
// Credentials are accepted without a challenge.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace Stubs
{
    public class CameraDevice
    {
        public const int PRESET_COUNT = 100;

        private static CameraDevice device;
        private static readonly Dictionary<int, HttpListener> listeners = new Dictionary<int, HttpListener>();

        // Pan and tilt in counts (0x8000 = 0 degrees), zoom 0x555..0xFFF; power on, desktop install.
        public int Pan = 0x8000, Tilt = 0x8000, Zoom = 0x555;
        public int FocusMode, IrisMode, Gain, InstallPosition, Power = 1;
        public readonly bool[] Presets = new bool[PRESET_COUNT];
        public readonly string[] PresetNames = new string[PRESET_COUNT];
        private readonly byte[][] thumbnails = new byte[PRESET_COUNT][];
        private readonly int[][] presetPositions = new int[PRESET_COUNT][];

        /// <summary>
        /// Every request path and query received, in order. Lock it to read while requests arrive.
        /// </summary>
        public readonly List<string> Requests = new List<string>();

        /// <summary>
        /// Listens on address at each port and at port 80. A port this process already listens on
        /// is reused, and every port serves the same device.
        /// </summary>
        public static CameraDevice Start(string address, params int[] ports)
        {
            lock (listeners)
            {
                if (device == null)
                {
                    device = new CameraDevice();
                }
                foreach (int port in ports.Concat(new[] { 80 }).Distinct())
                {
                    if (listeners.ContainsKey(port))
                    {
                        continue;
                    }
                    HttpListener listener = new HttpListener();
                    listener.Prefixes.Add(string.Format("http://{0}:{1}/", address, port));
                    listener.Start();
                    listeners[port] = listener;
                    new Thread(() => device.Serve(listener)) { IsBackground = true }.Start();
                }
                return device;
            }
        }

        private void Serve(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            try
            {
                byte[] body;
                string contentType = "text/plain";
                lock (Requests)
                {
                    Requests.Add(context.Request.Url.PathAndQuery);
                    body = Reply(context.Request.Url.AbsolutePath, context.Request.QueryString, ref contentType);
                }
                if (body == null)
                {
                    response.StatusCode = 404;
                    body = Encoding.ASCII.GetBytes("Not Found");
                }
                response.ContentType = contentType;
                response.ContentLength64 = body.Length;
                response.OutputStream.Write(body, 0, body.Length);
            }
            catch (Exception e)
            {
                response.StatusCode = 500;
                Console.WriteLine("CameraDevice: " + e.Message);
            }
            finally
            {
                response.Close();
            }
        }

        private byte[] Reply(string path, System.Collections.Specialized.NameValueCollection query, ref string contentType)
        {
            switch (path)
            {
                case "/cgi-bin/aw_ptz":
                    return Text(PtzCommand(query["cmd"] ?? ""));
                case "/cgi-bin/aw_cam":
                    return Text(CamCommand(query["cmd"] ?? ""));
                case "/cgi-bin/get_preposi":
                    return Text("key=" + new string(Presets.Select(p => p ? '1' : '0').ToArray()) + "\r\n");
                case "/cgi-bin/get_preset_thumbnail":
                    int number;
                    if (!int.TryParse(query["preset_number"], out number) || number < 0 || number >= PRESET_COUNT || !Presets[number])
                    {
                        return null;
                    }
                    contentType = "image/jpeg";
                    return thumbnails[number];
                case "/cgi-bin/camera":
                    int width;
                    if (!int.TryParse(query["resolution"], out width) || width < 16 || width > 1920)
                    {
                        return null;
                    }
                    contentType = "image/jpeg";
                    return Jpeg(width);
                case "/cgi-bin/view.cgi":
                    if (query["action"] == "stop")
                    {
                        return Text("OK");
                    }
                    if (query["action"] != "start" && query["action"] != "snapshot")
                    {
                        return null;
                    }
                    contentType = "image/jpeg";
                    return Jpeg(640);
            }
            return null;
        }

        private static byte[] Text(string text)
        {
            return Encoding.ASCII.GetBytes(text);
        }

        private static int Hex(string text)
        {
            return Convert.ToInt32(text, 16);
        }

        private static int Range(int value)
        {
            return Math.Max(0x555, Math.Min(0xFFF, value));
        }

        private static bool Preset(string text, out int number)
        {
            return int.TryParse(text, out number) && number >= 0 && number < PRESET_COUNT;
        }

        // Queries answer with the lower-case function code and the value; settings echo the new value.
        private string PtzCommand(string cmd)
        {
            int n;
            if (cmd == "#O") return "p" + Power;
            if (cmd == "#INS") return "iNS" + InstallPosition;
            if (cmd == "#APC") return string.Format("aPC{0:X4}{1:X4}", Pan, Tilt);
            if (cmd.StartsWith("#APC") && cmd.Length == 12)
            {
                Pan = Hex(cmd.Substring(4, 4));
                Tilt = Hex(cmd.Substring(8, 4));
                return string.Format("aPC{0:X4}{1:X4}", Pan, Tilt);
            }
            if (cmd == "#GZ") return string.Format("gz{0:X3}", Zoom);
            if (cmd.StartsWith("#AXZ") && cmd.Length == 7) { Zoom = Range(Hex(cmd.Substring(4))); return string.Format("axz{0:X3}", Zoom); }
            if (cmd == "#D10" || cmd == "#D11") { FocusMode = cmd[3] - '0'; return "d1" + FocusMode; }
            if (cmd == "#D30" || cmd == "#D31") { IrisMode = cmd[3] - '0'; return "d3" + IrisMode; }
            if (cmd.StartsWith("#M") && Preset(cmd.Substring(2), out n))
            {
                Presets[n] = true;
                presetPositions[n] = new[] { Pan, Tilt, Zoom };
                thumbnails[n] = Jpeg(160);
                return "s" + cmd.Substring(2);
            }
            if (cmd.StartsWith("#R") && Preset(cmd.Substring(2), out n))
            {
                if (!Presets[n]) return "eR3";
                Pan = presetPositions[n][0];
                Tilt = presetPositions[n][1];
                Zoom = presetPositions[n][2];
                return "s" + cmd.Substring(2);
            }
            if (cmd.StartsWith("#C") && Preset(cmd.Substring(2), out n))
            {
                Presets[n] = false;
                PresetNames[n] = null;
                thumbnails[n] = null;
                return "c" + cmd.Substring(2);
            }
            return "eR1";
        }

        // OGU:n sets the gain; OSJ:35:NN:name names preset NN, QSJ:35:NN reads the name.
        private string CamCommand(string cmd)
        {
            int n;
            string[] parts = cmd.Split(':');
            if (parts[0] == "OGU" && parts.Length == 2 && int.TryParse(parts[1], out n)) { Gain = n; return "OGU:" + Gain; }
            if (parts.Length >= 3 && parts[1] == "35" && Preset(parts[2], out n))
            {
                if (parts[0] == "OSJ" && parts.Length == 4) PresetNames[n] = parts[3];
                if (parts[0] == "OSJ" || parts[0] == "QSJ") return "OSJ:35:" + parts[2] + ":" + PresetNames[n];
            }
            return "ER1:" + cmd;
        }

        // A 16:9 picture that shows the current position, so each frame tells what the camera saw.
        private byte[] Jpeg(int width)
        {
            int height = width * 9 / 16;
            using (Bitmap bitmap = new Bitmap(width, height))
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Font font = new Font(FontFamily.GenericSansSerif, Math.Max(6, width / 40)))
            using (MemoryStream ms = new MemoryStream())
            {
                g.Clear(Color.FromArgb(Pan & 0xFF, Tilt & 0xFF, Zoom & 0xFF));
                g.DrawString(string.Format("pan {0:X4} tilt {1:X4} zoom {2:X3}", Pan, Tilt, Zoom), font, Brushes.White, 2, 2);
                bitmap.Save(ms, ImageFormat.Jpeg);
                return ms.ToArray();
            }
        }
    }
}
