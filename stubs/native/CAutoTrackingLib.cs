// Stands in for the native side of the auto-tracking library behind CAutoTrackingLib_Wrapper
// (Module1 and the CAutoTrackingLib struct). An in-memory device: each object keeps what its calls
// set and returns it on the matching get; 0 means success. The licence is never activated.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

internal struct CAutoTrackingLib
{
}

internal static unsafe class Module1
{
    private const int ERR_OK = 0;
    private const int ERR_NOT_CONNECTED = -1;
    private const int ERR_PARAMETER = -2;
    private const int ERR_BUFFER = -3;
    private const int PRESET_COUNT = 100;
    private const int FACE_INFO_SIZE = 128;

    // Capability lists are written as [count, value1, value2, ...].
    private static readonly int[] GainList = { 0, 3, 6, 9, 12, 15, 18 };
    private static readonly int[] WbList = { 0, 1, 2, 3, 4 };
    private static readonly int[] ShutterList = { 0, 1, 2, 3, 4, 5, 6, 7 };
    private static readonly int[] NdList = { 0, 1, 2, 3 };

    private class State
    {
        public bool Connected, WithTracking;
        public string Ip, User, Password, RpIp;
        public int Port, RpPort, RpRcvPort, TrackingType, ImageCaptureType, OperationAfterConnection;
        public short MaxZoom, PosHeight, TargetDistance, TargetAngle;
        public double PanSpeed = 0.5, TiltSpeed = 0.5, ZoomSpeed = 0.5, ZoomPos, FocusPos = 0.5, IrisPos = 0.5;
        public int FocusMode, IrisMode, Gain, Wb, Shutter, Nd, UserControl, RecState = 64, PowerMode = 1, RpCamera, PresetSpeed = 10;
        public sbyte[] Limits = new sbyte[5];
        public byte[] Presets = new byte[PRESET_COUNT];
        public string[] PresetNames = new string[PRESET_COUNT];
        public byte[][] Thumbnails = new byte[PRESET_COUNT][];
        public double[][] PresetPositions = new double[PRESET_COUNT][];
        public sbyte AngleType, TrackingAction, DetectMode, LostAction, AutoStart, UpperBody, Sensitivity, FaceMode;
        public double[] AngleZoom = new double[3];
        public ushort TargetX, TargetY, CenterX, CenterY, CenteringX, CenteringY, LostWait, TempX, TempY;
        public bool TargetSet, HighResolution;
        public int[] Mask = new int[4], DetectMask = new int[8];
        public int TemplatePriority, TargetFaceId = -1;
        public string SceneFile, FaceName;
        public byte[] FaceImage;
        public uint FaceLostTime;
        public Dictionary<int, Tuple<byte[], string>> Faces = new Dictionary<int, Tuple<byte[], string>>();
        public List<IntPtr> Owned = new List<IntPtr>();
    }

    private static readonly Dictionary<IntPtr, State> states = new Dictionary<IntPtr, State>();

    private static State Any(CAutoTrackingLib* t)
    {
        lock (states)
        {
            return states[(IntPtr)t];
        }
    }

    // The state of an object connected to a camera or to the RP150 controller, or null.
    private static State S(CAutoTrackingLib* t)
    {
        State s = Any(t);
        return s.Connected || s.RpIp != null ? s : null;
    }

    private static string Str(sbyte* p)
    {
        return p == null ? null : Marshal.PtrToStringAnsi((IntPtr)p);
    }

    // Writes s NUL-terminated into at most cap bytes; returns the bytes written.
    private static int Put(sbyte* dst, int cap, string s)
    {
        byte[] b = Encoding.ASCII.GetBytes(s ?? "");
        int n = Math.Min(b.Length, cap - 1);
        Marshal.Copy(b, 0, (IntPtr)dst, n);
        dst[n] = 0;
        return n + 1;
    }

    private static byte[] Bytes(sbyte* p, int len)
    {
        byte[] b = new byte[len];
        Marshal.Copy((IntPtr)p, b, 0, len);
        return b;
    }

    private static int List(int[] values, int* list)
    {
        list[0] = values.Length;
        for (int i = 0; i < values.Length; i++)
        {
            list[i + 1] = values[i];
        }
        return ERR_OK;
    }

    private static byte[] Jpeg(int width, int height, string text)
    {
        using (Bitmap bitmap = new Bitmap(width, height))
        using (Graphics g = Graphics.FromImage(bitmap))
        using (Font font = new Font(FontFamily.GenericSansSerif, 10))
        using (MemoryStream ms = new MemoryStream())
        {
            g.Clear(Color.DarkSlateGray);
            g.FillEllipse(Brushes.Bisque, width / 4, height / 8, width / 2, height * 3 / 4);
            g.DrawString(text, font, Brushes.White, 2, 2);
            bitmap.Save(ms, ImageFormat.Jpeg);
            return ms.ToArray();
        }
    }

    private static bool PresetInRange(sbyte n)
    {
        return n >= 0 && n < PRESET_COUNT;
    }

    private static string ModelName()
    {
        return (string)typeof(CACSDK.PTZCamera).GetFields(BindingFlags.NonPublic | BindingFlags.Static)
            .First(f => f.IsLiteral && f.Name.StartsWith("CAMERA_")).GetRawConstantValue();
    }

    #region Lifecycle and connection

    internal static void* @new(ulong size)
    {
        return (void*)Marshal.AllocHGlobal((IntPtr)(long)size);
    }

    internal static void delete(void* p)
    {
        if (p != null)
        {
            Marshal.FreeHGlobal((IntPtr)p);
        }
    }

    internal static CAutoTrackingLib* lc(CAutoTrackingLib* t)
    {
        lock (states)
        {
            states[(IntPtr)t] = new State();
        }
        return t;
    }

    internal static void lb(CAutoTrackingLib* t)
    {
        lock (states)
        {
            foreach (IntPtr p in states[(IntPtr)t].Owned)
            {
                Marshal.FreeHGlobal(p);
            }
            states.Remove((IntPtr)t);
        }
    }

    private static int Connect(State s, sbyte* ip, int port, sbyte* user, sbyte* pass, bool withTracking)
    {
        string address = Str(ip);
        IPAddress parsed;
        if (!IPAddress.TryParse(address ?? "", out parsed) || port <= 0 || port > 65535)
        {
            return ERR_PARAMETER;
        }
        s.Ip = address;
        s.Port = port;
        s.User = Str(user);
        s.Password = Str(pass);
        s.WithTracking = withTracking;
        s.Connected = true;
        return ERR_OK;
    }

    internal static int la(CAutoTrackingLib* t, sbyte* ip, int port, sbyte* user, sbyte* pass, short maxZoom, short height, short distance, short angle)
    {
        return la(t, ip, port, user, pass, maxZoom, height, distance, angle, 0, 0, 0);
    }

    internal static int la(CAutoTrackingLib* t, sbyte* ip, int port, sbyte* user, sbyte* pass, short maxZoom, short height, short distance, short angle, int trackingType, int imageCaptureType)
    {
        return la(t, ip, port, user, pass, maxZoom, height, distance, angle, trackingType, imageCaptureType, 0);
    }

    internal static int la(CAutoTrackingLib* t, sbyte* ip, int port, sbyte* user, sbyte* pass, short maxZoom, short height, short distance, short angle, int trackingType, int imageCaptureType, int operation)
    {
        State s = Any(t);
        s.MaxZoom = maxZoom;
        s.PosHeight = height;
        s.TargetDistance = distance;
        s.TargetAngle = angle;
        s.TrackingType = trackingType;
        s.ImageCaptureType = imageCaptureType;
        s.OperationAfterConnection = operation;
        return Connect(s, ip, port, user, pass, true);
    }

    internal static int kz(CAutoTrackingLib* t, sbyte* ip, int port, sbyte* user, sbyte* pass, sbyte* globalIp, int listenPort)
    {
        return kz(t, ip, port, user, pass);
    }

    internal static int kz(CAutoTrackingLib* t, sbyte* ip, int port, sbyte* user, sbyte* pass)
    {
        return Connect(Any(t), ip, port, user, pass, false);
    }

    internal static int ky(CAutoTrackingLib* t, sbyte* ip, int port, int rcvPort)
    {
        State s = Any(t);
        s.RpIp = Str(ip);
        s.RpPort = port;
        s.RpRcvPort = rcvPort;
        return s.RpIp == null ? ERR_PARAMETER : ERR_OK;
    }

    internal static void kx(CAutoTrackingLib* t)
    {
        State s = Any(t);
        s.Connected = false;
        s.TrackingAction = 0;
        s.TargetSet = false;
    }

    internal static int gl(CAutoTrackingLib* t)
    {
        kx(t);
        return ERR_OK;
    }

    internal static int gq(CAutoTrackingLib* t, sbyte* user, sbyte* pass)
    {
        State s = Any(t);
        s.User = Str(user);
        s.Password = Str(pass);
        return ERR_OK;
    }

    #endregion

    #region Mounting geometry

    internal static int kw(CAutoTrackingLib* t, short v) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; s.MaxZoom = v; return ERR_OK; }
    internal static int kv(CAutoTrackingLib* t, short v) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; s.PosHeight = v; return ERR_OK; }
    internal static int ku(CAutoTrackingLib* t, short v) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; s.TargetDistance = v; return ERR_OK; }
    internal static int kt(CAutoTrackingLib* t, short v) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; s.TargetAngle = v; return ERR_OK; }

    #endregion

    #region Presets

    internal static int kq(CAutoTrackingLib* t, sbyte n)
    {
        State s = S(t);
        if (s == null) return ERR_NOT_CONNECTED;
        if (!PresetInRange(n)) return ERR_PARAMETER;
        double[] p = s.PresetPositions[n];
        if (p != null)
        {
            s.ZoomPos = p[0];
            s.FocusPos = p[1];
            s.IrisPos = p[2];
        }
        return ERR_OK;
    }

    internal static int kp(CAutoTrackingLib* t, sbyte n, sbyte* ip, int port, sbyte* user, sbyte* pass)
    {
        int ret = S(t) != null ? ERR_OK : kz(t, ip, port, user, pass);
        return ret == ERR_OK ? kq(t, n) : ret;
    }

    internal static int ko(CAutoTrackingLib* t, sbyte n)
    {
        State s = S(t);
        if (s == null) return ERR_NOT_CONNECTED;
        if (!PresetInRange(n)) return ERR_PARAMETER;
        s.Presets[n] = 1;
        s.PresetPositions[n] = new[] { s.ZoomPos, s.FocusPos, s.IrisPos };
        s.Thumbnails[n] = Jpeg(160, 90, "Preset " + n);
        return ERR_OK;
    }

    internal static int kn(CAutoTrackingLib* t, sbyte n)
    {
        State s = S(t);
        if (s == null) return ERR_NOT_CONNECTED;
        if (!PresetInRange(n)) return ERR_PARAMETER;
        s.Presets[n] = 0;
        s.PresetPositions[n] = null;
        s.PresetNames[n] = null;
        s.Thumbnails[n] = null;
        return ERR_OK;
    }

    internal static int km(CAutoTrackingLib* t, sbyte* state, sbyte* supportsName, sbyte* supportsThumbnail)
    {
        State s = S(t);
        if (s == null) return ERR_NOT_CONNECTED;
        Marshal.Copy(s.Presets, 0, (IntPtr)state, PRESET_COUNT);
        *supportsName = 1;
        *supportsThumbnail = 1;
        return ERR_OK;
    }

    // The name goes out from byte 1, after a flag byte, and ends with a NUL.
    internal static int kl(CAutoTrackingLib* t, sbyte n, sbyte* name, uint* nameLength, sbyte* thumbnail, uint* thumbnailLength)
    {
        State s = S(t);
        if (s == null) return ERR_NOT_CONNECTED;
        if (!PresetInRange(n) || s.Presets[n] == 0)
        {
            *nameLength = 0;
            *thumbnailLength = 0;
            return ERR_PARAMETER;
        }
        byte[] image = s.Thumbnails[n];
        if (*nameLength < 2 || image.Length > *thumbnailLength)
        {
            return ERR_BUFFER;
        }
        name[0] = 1;
        *nameLength = (uint)(1 + Put(name + 1, (int)*nameLength - 1, s.PresetNames[n]));
        Marshal.Copy(image, 0, (IntPtr)thumbnail, image.Length);
        *thumbnailLength = (uint)image.Length;
        return ERR_OK;
    }

    internal static int kk(CAutoTrackingLib* t, int n, sbyte* name)
    {
        State s = S(t);
        if (s == null) return ERR_NOT_CONNECTED;
        if (n < 0 || n >= PRESET_COUNT || s.Presets[n] == 0) return ERR_PARAMETER;
        s.PresetNames[n] = Str(name);
        return ERR_OK;
    }

    internal static int kj(CAutoTrackingLib* t, int speed) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; s.PresetSpeed = speed; return ERR_OK; }
    internal static int kh(CAutoTrackingLib* t, int* speed) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; *speed = s.PresetSpeed; return ERR_OK; }

    internal static int ki(CAutoTrackingLib* t, int speed, sbyte* ip, int port, sbyte* user, sbyte* pass)
    {
        int ret = S(t) != null ? ERR_OK : kz(t, ip, port, user, pass);
        return ret == ERR_OK ? kj(t, speed) : ret;
    }

    internal static int kg(CAutoTrackingLib* t, int* speed, sbyte* ip, int port, sbyte* user, sbyte* pass)
    {
        int ret = S(t) != null ? ERR_OK : kz(t, ip, port, user, pass);
        return ret == ERR_OK ? kh(t, speed) : ret;
    }

    #endregion

    #region Pan, tilt and zoom

    internal static int kf(CAutoTrackingLib* t)
    {
        State s = S(t);
        if (s == null) return ERR_NOT_CONNECTED;
        s.PanSpeed = s.TiltSpeed = s.ZoomSpeed = 0.5;
        s.ZoomPos = 0;
        return ERR_OK;
    }

    internal static int ke(CAutoTrackingLib* t)
    {
        State s = S(t);
        if (s == null) return ERR_NOT_CONNECTED;
        s.PanSpeed = s.TiltSpeed = s.ZoomSpeed = 0.5;
        return ERR_OK;
    }

    private static bool Unit(double v)
    {
        return v >= 0 && v <= 1;
    }

    internal static int kd(CAutoTrackingLib* t, double pan, double tilt)
    {
        State s = S(t);
        if (s == null) return ERR_NOT_CONNECTED;
        if (!Unit(pan) || !Unit(tilt)) return ERR_PARAMETER;
        s.PanSpeed = pan;
        s.TiltSpeed = tilt;
        return ERR_OK;
    }

    internal static int kc(CAutoTrackingLib* t, double pan, double tilt, sbyte* ip, int port, sbyte* user, sbyte* pass)
    {
        int ret = S(t) != null ? ERR_OK : kz(t, ip, port, user, pass);
        return ret == ERR_OK ? kd(t, pan, tilt) : ret;
    }

    internal static int kb(CAutoTrackingLib* t, double v) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; if (!Unit(v)) return ERR_PARAMETER; s.PanSpeed = v; return ERR_OK; }
    internal static int ka(CAutoTrackingLib* t, double v) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; if (!Unit(v)) return ERR_PARAMETER; s.TiltSpeed = v; return ERR_OK; }
    internal static int jz(CAutoTrackingLib* t, double v) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; if (!Unit(v)) return ERR_PARAMETER; s.ZoomSpeed = v; return ERR_OK; }
    internal static int jy(CAutoTrackingLib* t, double v) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; if (!Unit(v)) return ERR_PARAMETER; s.ZoomPos = v; return ERR_OK; }
    internal static int jx(CAutoTrackingLib* t, double* v) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; *v = s.ZoomPos; return ERR_OK; }

    // Directions 1 up, 2 down, 3 left, 4 right.
    internal static int jw(CAutoTrackingLib* t, sbyte dir, sbyte value)
    {
        State s = S(t);
        if (s == null) return ERR_NOT_CONNECTED;
        if (dir < 1 || dir > 4) return ERR_PARAMETER;
        s.Limits[dir] = value;
        return ERR_OK;
    }

    internal static int jv(CAutoTrackingLib* t, sbyte* up, sbyte* down, sbyte* left, sbyte* right)
    {
        State s = S(t);
        if (s == null) return ERR_NOT_CONNECTED;
        *up = s.Limits[1];
        *down = s.Limits[2];
        *left = s.Limits[3];
        *right = s.Limits[4];
        return ERR_OK;
    }

    #endregion

    #region Image adjustment

    internal static int ju(CAutoTrackingLib* t, int* bits) { if (S(t) == null) return ERR_NOT_CONNECTED; *bits = 0x3FF; return ERR_OK; }
    internal static int jt(CAutoTrackingLib* t, int* bits) { if (S(t) == null) return ERR_NOT_CONNECTED; *bits = 0x3FF | 0x10000 | 0x20000; return ERR_OK; }

    internal static int js(CAutoTrackingLib* t, double v) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; if (!Unit(v)) return ERR_PARAMETER; s.FocusPos = v; return ERR_OK; }
    internal static int jr(CAutoTrackingLib* t, double* v) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; *v = s.FocusPos; return ERR_OK; }
    internal static int jq(CAutoTrackingLib* t, int v) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; s.FocusMode = v; return ERR_OK; }
    internal static int jp(CAutoTrackingLib* t, int* v) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; *v = s.FocusMode; return ERR_OK; }
    internal static int jo(CAutoTrackingLib* t, double v) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; if (!Unit(v)) return ERR_PARAMETER; s.IrisPos = v; return ERR_OK; }
    internal static int jn(CAutoTrackingLib* t, double* v) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; *v = s.IrisPos; return ERR_OK; }
    internal static int jm(CAutoTrackingLib* t, int v) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; s.IrisMode = v; return ERR_OK; }
    internal static int jl(CAutoTrackingLib* t, int* v) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; *v = s.IrisMode; return ERR_OK; }

    internal static int jk(CAutoTrackingLib* t, int v) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; if (!GainList.Contains(v)) return ERR_PARAMETER; s.Gain = v; return ERR_OK; }
    internal static int jj(CAutoTrackingLib* t, int* v) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; *v = s.Gain; return ERR_OK; }
    internal static int ji(CAutoTrackingLib* t, int* list) { if (S(t) == null) return ERR_NOT_CONNECTED; return List(GainList, list); }
    internal static int jh(CAutoTrackingLib* t, int v) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; if (!WbList.Contains(v)) return ERR_PARAMETER; s.Wb = v; return ERR_OK; }
    internal static int jg(CAutoTrackingLib* t, int* v) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; *v = s.Wb; return ERR_OK; }
    internal static int jf(CAutoTrackingLib* t, int* list) { if (S(t) == null) return ERR_NOT_CONNECTED; return List(WbList, list); }
    internal static int je(CAutoTrackingLib* t) { return S(t) == null ? ERR_NOT_CONNECTED : ERR_OK; }
    internal static int jd(CAutoTrackingLib* t) { return S(t) == null ? ERR_NOT_CONNECTED : ERR_OK; }
    internal static int jc(CAutoTrackingLib* t, int v) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; if (!ShutterList.Contains(v)) return ERR_PARAMETER; s.Shutter = v; return ERR_OK; }
    internal static int jb(CAutoTrackingLib* t, int* v) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; *v = s.Shutter; return ERR_OK; }
    internal static int ja(CAutoTrackingLib* t, int* list) { if (S(t) == null) return ERR_NOT_CONNECTED; return List(ShutterList, list); }
    internal static int iz(CAutoTrackingLib* t, int v) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; if (!NdList.Contains(v)) return ERR_PARAMETER; s.Nd = v; return ERR_OK; }
    internal static int iy(CAutoTrackingLib* t, int* v) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; *v = s.Nd; return ERR_OK; }
    internal static int ix(CAutoTrackingLib* t, int* list) { if (S(t) == null) return ERR_NOT_CONNECTED; return List(NdList, list); }
    internal static int iw(CAutoTrackingLib* t, int v) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; s.UserControl = v; return ERR_OK; }

    #endregion

    #region Recording, model, streams and power

    internal static int iv(CAutoTrackingLib* t, int* mode) { if (S(t) == null) return ERR_NOT_CONNECTED; *mode = 1; return ERR_OK; }
    internal static int iu(CAutoTrackingLib* t, int* state) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; *state = s.RecState; return ERR_OK; }

    internal static int it(CAutoTrackingLib* t, int mode)
    {
        State s = S(t);
        if (s == null) return ERR_NOT_CONNECTED;
        if (mode != 0 && mode != 1) return ERR_PARAMETER;
        s.RecState = mode == 1 ? 65 : 64;
        return ERR_OK;
    }

    internal static int ir(CAutoTrackingLib* t, sbyte* name)
    {
        if (S(t) == null) return ERR_NOT_CONNECTED;
        Put(name, 32, ModelName());
        return ERR_OK;
    }

    internal static int iq(CAutoTrackingLib* t, sbyte* name, sbyte* ip, int port, sbyte* user, sbyte* pass)
    {
        int ret = S(t) != null ? ERR_OK : kz(t, ip, port, user, pass);
        return ret == ERR_OK ? ir(t, name) : ret;
    }

    private static bool Channel(int ch)
    {
        return ch >= 1 && ch <= 4;
    }

    // Channel 1 streams 1920 at 30 fps; each further channel halves the resolution and the rate.
    internal static int ip(CAutoTrackingLib* t, int ch, bool* on) { if (S(t) == null) return ERR_NOT_CONNECTED; if (!Channel(ch)) return ERR_PARAMETER; *on = ch == 1; return ERR_OK; }
    internal static int io(CAutoTrackingLib* t, int ch, int* v) { if (S(t) == null) return ERR_NOT_CONNECTED; if (!Channel(ch)) return ERR_PARAMETER; *v = 0; return ERR_OK; }
    internal static int im(CAutoTrackingLib* t, int ch, int* v) { if (S(t) == null) return ERR_NOT_CONNECTED; if (!Channel(ch)) return ERR_PARAMETER; *v = 1920 >> (ch - 1); return ERR_OK; }
    internal static int il(CAutoTrackingLib* t, int ch, int* v) { if (S(t) == null) return ERR_NOT_CONNECTED; if (!Channel(ch)) return ERR_PARAMETER; *v = 30 >> (ch - 1); return ERR_OK; }
    internal static int ik(CAutoTrackingLib* t, int ch, int* v) { if (S(t) == null) return ERR_NOT_CONNECTED; if (!Channel(ch)) return ERR_PARAMETER; *v = 8192 >> (ch - 1); return ERR_OK; }
    internal static int ij(CAutoTrackingLib* t, sbyte* pos) { if (S(t) == null) return ERR_NOT_CONNECTED; *pos = 0; return ERR_OK; }
    internal static int ii(CAutoTrackingLib* t, int* on) { if (S(t) == null) return ERR_NOT_CONNECTED; *on = 1; return ERR_OK; }

    internal static int ih(CAutoTrackingLib* t, int v) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; s.PowerMode = v; return ERR_OK; }
    internal static int ig(CAutoTrackingLib* t, int* v) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; *v = s.PowerMode; return ERR_OK; }
    internal static int ie(CAutoTrackingLib* t, int v) { State s = Any(t); if (s.RpIp == null) return ERR_NOT_CONNECTED; s.RpCamera = v; return ERR_OK; }
    internal static int id(CAutoTrackingLib* t, int* v) { State s = Any(t); if (s.RpIp == null) return ERR_NOT_CONNECTED; *v = s.RpCamera; return ERR_OK; }

    #endregion

    #region Tracking

    internal static int ic(CAutoTrackingLib* t, sbyte v) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; s.AngleType = v; return ERR_OK; }
    internal static int ib(CAutoTrackingLib* t, sbyte* v) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; *v = s.AngleType; return ERR_OK; }

    // 255 means automatic for that angle.
    internal static int ia(CAutoTrackingLib* t, double upper, double full, double fullZoom)
    {
        State s = S(t);
        if (s == null) return ERR_NOT_CONNECTED;
        s.AngleZoom = new[] { upper, full, fullZoom };
        return ERR_OK;
    }

    internal static int hz(CAutoTrackingLib* t, double* upper, double* full, double* fullZoom)
    {
        State s = S(t);
        if (s == null) return ERR_NOT_CONNECTED;
        *upper = s.AngleZoom[0];
        *full = s.AngleZoom[1];
        *fullZoom = s.AngleZoom[2];
        return ERR_OK;
    }

    internal static int hy(CAutoTrackingLib* t, ushort x, ushort y)
    {
        State s = S(t);
        if (s == null) return ERR_NOT_CONNECTED;
        s.TargetX = x;
        s.TargetY = y;
        s.TargetSet = true;
        return ERR_OK;
    }

    internal static int hx(CAutoTrackingLib* t, sbyte v) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; s.TrackingAction = v; return ERR_OK; }
    internal static int hw(CAutoTrackingLib* t, sbyte v) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; s.DetectMode = v; return ERR_OK; }
    internal static int hv(CAutoTrackingLib* t, ushort x, ushort y) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; s.CenterX = x; s.CenterY = y; return ERR_OK; }
    internal static int hu(CAutoTrackingLib* t, ushort* x, ushort* y) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; *x = s.CenterX; *y = s.CenterY; return ERR_OK; }

    // A 256 x 256 area around the control centre.
    internal static int ht(CAutoTrackingLib* t, int* x, int* y, int* width, int* height)
    {
        State s = S(t);
        if (s == null) return ERR_NOT_CONNECTED;
        *x = Math.Max(0, s.CenterX - 128);
        *y = Math.Max(0, s.CenterY - 128);
        *width = 256;
        *height = 256;
        return ERR_OK;
    }

    internal static int hs(CAutoTrackingLib* t, sbyte mode, ushort wait) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; s.LostAction = mode; s.LostWait = wait; return ERR_OK; }
    internal static int hs(CAutoTrackingLib* t, sbyte mode) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; s.LostAction = mode; return ERR_OK; }
    internal static int hr(CAutoTrackingLib* t, sbyte mode, ushort wait) { return hs(t, mode, wait); }
    internal static int hq(CAutoTrackingLib* t, sbyte v) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; s.AutoStart = v; return ERR_OK; }
    internal static int hp(CAutoTrackingLib* t, sbyte v) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; s.UpperBody = v; return ERR_OK; }

    // Bits: 1 connected, 2 detecting (target chosen while tracking), 32 tracking, 64 auto detection,
    // 2048 face recognition.
    internal static int ho(CAutoTrackingLib* t, int* bits)
    {
        State s = Any(t);
        int v = 0;
        if (s.Connected)
        {
            v |= 0x01;
            if (s.TrackingAction == 1) v |= 0x20;
            if (s.TrackingAction == 1 && s.TargetSet) v |= 0x02;
            if (s.DetectMode == 1) v |= 0x40;
            if (s.FaceMode == 1) v |= 0x800;
        }
        *bits = v;
        return ERR_OK;
    }

    internal static int hn(CAutoTrackingLib* t, sbyte v) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; s.Sensitivity = v; return ERR_OK; }
    internal static int hm(CAutoTrackingLib* t, sbyte* v) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; *v = s.Sensitivity; return ERR_OK; }

    internal static int hl(CAutoTrackingLib* t, int x, int y, int width, int height)
    {
        State s = S(t);
        if (s == null) return ERR_NOT_CONNECTED;
        s.Mask = new[] { x, y, width, height };
        return ERR_OK;
    }

    internal static int hk(CAutoTrackingLib* t, int* x, int* y, int* width, int* height)
    {
        State s = S(t);
        if (s == null) return ERR_NOT_CONNECTED;
        *x = s.Mask[0];
        *y = s.Mask[1];
        *width = s.Mask[2];
        *height = s.Mask[3];
        return ERR_OK;
    }

    internal static int hj(CAutoTrackingLib* t, int x1, int y1, int w1, int h1, int x2, int y2, int w2, int h2)
    {
        State s = S(t);
        if (s == null) return ERR_NOT_CONNECTED;
        s.DetectMask = new[] { x1, y1, w1, h1, x2, y2, w2, h2 };
        return ERR_OK;
    }

    internal static int hi(CAutoTrackingLib* t, int v) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; s.TemplatePriority = v; return ERR_OK; }
    internal static int hh(CAutoTrackingLib* t, int* v) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; *v = s.TemplatePriority; return ERR_OK; }
    internal static int hg(CAutoTrackingLib* t, sbyte* path) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; s.SceneFile = Str(path); return ERR_OK; }
    internal static int hf(CAutoTrackingLib* t, ushort x, ushort y) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; s.CenteringX = x; s.CenteringY = y; return ERR_OK; }

    #endregion

    #region Face recognition

    // (null, 0, null, 0) clears the target.
    internal static int he(CAutoTrackingLib* t, sbyte* image, int imageLength, sbyte* name, int nameLength)
    {
        State s = S(t);
        if (s == null) return ERR_NOT_CONNECTED;
        s.FaceImage = image == null || imageLength <= 0 ? null : Bytes(image, imageLength);
        s.FaceName = s.FaceImage == null ? null : Str(name);
        return ERR_OK;
    }

    // The face at (x, y) of the live image becomes the target.
    internal static int he(CAutoTrackingLib* t, sbyte* name, int nameLength, int x, int y)
    {
        State s = S(t);
        if (s == null) return ERR_NOT_CONNECTED;
        if (x < 0 || y < 0) return ERR_PARAMETER;
        s.FaceImage = Jpeg(92, 92, x + "," + y);
        s.FaceName = Str(name);
        return ERR_OK;
    }

    // A face of the face data list, chosen by name, becomes the target.
    internal static int he(CAutoTrackingLib* t, sbyte* name, int nameLength)
    {
        State s = S(t);
        if (s == null) return ERR_NOT_CONNECTED;
        string wanted = Str(name);
        Tuple<byte[], string> face = s.Faces.Values.FirstOrDefault(f => f.Item2 == wanted);
        if (face == null) return ERR_PARAMETER;
        s.FaceImage = face.Item1;
        s.FaceName = face.Item2;
        return ERR_OK;
    }

    // *imageLength goes in as the capacity and comes back as the bytes written; the name takes 512.
    internal static int hd(CAutoTrackingLib* t, sbyte* image, int* imageLength, sbyte* name)
    {
        State s = S(t);
        if (s == null) return ERR_NOT_CONNECTED;
        byte[] face = s.FaceImage ?? new byte[0];
        if (face.Length > *imageLength) return ERR_BUFFER;
        Marshal.Copy(face, 0, (IntPtr)image, face.Length);
        *imageLength = face.Length;
        Put(name, 512, s.FaceName);
        return ERR_OK;
    }

    internal static int hc(CAutoTrackingLib* t, sbyte v) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; s.FaceMode = v; return ERR_OK; }
    internal static int hb(CAutoTrackingLib* t, uint v) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; s.FaceLostTime = v; return ERR_OK; }
    internal static int ha(CAutoTrackingLib* t, ushort x, ushort y) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; s.TempX = x; s.TempY = y; return ERR_OK; }
    internal static int gz(CAutoTrackingLib* t, bool v) { State s = S(t); if (s == null) return ERR_NOT_CONNECTED; s.HighResolution = v; return ERR_OK; }

    private static bool Decodes(sbyte* image, int length)
    {
        try
        {
            using (MemoryStream ms = new MemoryStream(Bytes(image, length)))
            using (Image.FromStream(ms))
            {
                return true;
            }
        }
        catch (ArgumentException)
        {
            return false;
        }
    }

    internal static int gy(CAutoTrackingLib* t, sbyte* image, int length)
    {
        if (S(t) == null) return ERR_NOT_CONNECTED;
        return image != null && length > 0 && Decodes(image, length) ? ERR_OK : ERR_PARAMETER;
    }

    private static IntPtr Own(State s, int size)
    {
        IntPtr p = Marshal.AllocHGlobal(size);
        s.Owned.Add(p);
        return p;
    }

    // The whole image is taken as the one face found; the arrays live until the object is destroyed.
    internal static int gx(CAutoTrackingLib* t, sbyte* src, int length, int* count, int** x, int** y, int** width, int** height, sbyte** images, int** sizes)
    {
        State s = S(t);
        if (s == null) return ERR_NOT_CONNECTED;
        if (src == null || length <= 0 || !Decodes(src, length)) return ERR_PARAMETER;
        int w, h;
        using (MemoryStream ms = new MemoryStream(Bytes(src, length)))
        using (Image image = Image.FromStream(ms))
        {
            w = image.Width;
            h = image.Height;
        }
        *count = 1;
        *x = (int*)Own(s, 4); **x = 0;
        *y = (int*)Own(s, 4); **y = 0;
        *width = (int*)Own(s, 4); **width = w;
        *height = (int*)Own(s, 4); **height = h;
        *sizes = (int*)Own(s, 4); **sizes = length;
        *images = (sbyte*)Own(s, length);
        Buffer.MemoryCopy(src, *images, length, length);
        return ERR_OK;
    }

    internal static int gx(CAutoTrackingLib* t, sbyte* src, int length, sbyte* clipped, int* clippedLength)
    {
        if (S(t) == null) return ERR_NOT_CONNECTED;
        if (src == null || length <= 0 || !Decodes(src, length)) return ERR_PARAMETER;
        if (length > *clippedLength) return ERR_BUFFER;
        Buffer.MemoryCopy(src, clipped, *clippedLength, length);
        *clippedLength = length;
        return ERR_OK;
    }

    internal static int gw(CAutoTrackingLib* t, sbyte* path, sbyte* file)
    {
        State s = S(t);
        if (s == null) return ERR_NOT_CONNECTED;
        try
        {
            File.WriteAllBytes(Path.Combine(Str(path), Str(file)), s.FaceImage ?? Jpeg(92, 92, "face"));
            return ERR_OK;
        }
        catch (Exception)
        {
            return ERR_PARAMETER;
        }
    }

    internal static int gv(CAutoTrackingLib* t)
    {
        return S(t) == null ? ERR_NOT_CONNECTED : FACE_INFO_SIZE;
    }

    // The face information of an entry is its id and name, FACE_INFO_SIZE bytes.
    internal static int gu(CAutoTrackingLib* t, int id, sbyte* image, int imageLength, sbyte* name, int nameLength, sbyte* infoIn, sbyte* infoOut)
    {
        State s = S(t);
        if (s == null) return ERR_NOT_CONNECTED;
        if (image == null || imageLength <= 0) return ERR_PARAMETER;
        s.Faces[id] = Tuple.Create(Bytes(image, imageLength), Str(name));
        if (infoOut != null)
        {
            Put(infoOut, FACE_INFO_SIZE, id + ":" + Str(name));
        }
        return ERR_OK;
    }

    internal static int gt(CAutoTrackingLib* t)
    {
        State s = S(t);
        if (s == null) return ERR_NOT_CONNECTED;
        s.Faces.Clear();
        s.TargetFaceId = -1;
        return ERR_OK;
    }

    internal static int gs(CAutoTrackingLib* t, int id)
    {
        State s = S(t);
        if (s == null) return ERR_NOT_CONNECTED;
        if (!s.Faces.ContainsKey(id)) return ERR_PARAMETER;
        s.TargetFaceId = id;
        return ERR_OK;
    }

    internal static int gr(CAutoTrackingLib* t)
    {
        State s = S(t);
        return s == null ? ERR_NOT_CONNECTED : s.TargetFaceId;
    }

    #endregion

    #region Library, licence and raw commands

    // Bit 1: auto tracking.
    internal static int gp(CAutoTrackingLib* t, int* method)
    {
        *method = 1;
        return ERR_OK;
    }

    // No licence is installed here: status 0 (not activated), no licences.
    internal static int go(CAutoTrackingLib* t, byte* status, byte* licenseCount)
    {
        *status = 0;
        *licenseCount = 0;
        return ERR_OK;
    }

    internal static int go(CAutoTrackingLib* t, byte* status)
    {
        *status = 0;
        return ERR_OK;
    }

    internal static int gn(CAutoTrackingLib* t, byte* major, byte* minor, byte* build)
    {
        *major = 1;
        *minor = 0;
        *build = 0;
        return ERR_OK;
    }

    // Writes into the buffer *p points at: 2 means not activated.
    internal static int gj(CAutoTrackingLib* t, byte** p)
    {
        (*p)[0] = 2;
        return ERR_OK;
    }

    internal static int gm(CAutoTrackingLib* t, sbyte** ip, sbyte** port, sbyte** state, sbyte** message1, sbyte** message2)
    {
        State s = Any(t);
        string[] values = { s.Ip, s.Port.ToString(), s.Connected ? "connected" : "disconnected", "", "" };
        IntPtr[] texts = values.Select(v => Marshal.StringToHGlobalAnsi(v ?? "")).ToArray();
        s.Owned.AddRange(texts);
        *ip = (sbyte*)texts[0];
        *port = (sbyte*)texts[1];
        *state = (sbyte*)texts[2];
        *message1 = (sbyte*)texts[3];
        *message2 = (sbyte*)texts[4];
        return ERR_OK;
    }

    // Sends a pan/tilt command (such as "#APC") to the camera over its CGI and returns the reply.
    internal static int gk(CAutoTrackingLib* t, sbyte* send, int sendLength, sbyte* recv, int recvCapacity, int* recvLength)
    {
        State s = S(t);
        if (s == null) return ERR_NOT_CONNECTED;
        try
        {
            string command = Encoding.ASCII.GetString(Bytes(send, sendLength));
            using (WebClient client = new WebClient())
            {
                client.Credentials = new NetworkCredential(s.User, s.Password);
                byte[] reply = client.DownloadData(string.Format("http://{0}:{1}/cgi-bin/aw_ptz?cmd={2}&res=1", s.Ip, s.Port, Uri.EscapeDataString(command)));
                if (reply.Length > recvCapacity) return ERR_BUFFER;
                Marshal.Copy(reply, 0, (IntPtr)recv, reply.Length);
                *recvLength = reply.Length;
                return ERR_OK;
            }
        }
        catch (WebException)
        {
            return ERR_NOT_CONNECTED;
        }
    }

    #endregion
}
