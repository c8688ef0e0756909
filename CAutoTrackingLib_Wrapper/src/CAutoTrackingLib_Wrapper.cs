/// <summary>
/// Holds one pointer to a native CAutoTrackingLib object and exposes its operations to managed
/// callers as unsafe methods that pass raw pointers, strings and numbers to static Module1
/// functions. The constructor creates the object through CreateNativeObject. Dispose releases it
/// through ReleaseNativeObject, which calls Module1.lb and Module1.delete and then nulls the field.
/// Each int-returning method reads the field first and, when it is null, returns an error code
/// without calling Module1: -8 for most, and -5 for ten methods from CamCmdGetH264PriorityMode
/// through RpCmdGetCurrentCamera. Ten methods (the five 2-suffixed CamCmd methods plus
/// GetAvailableTrackingMethod, both GetActivationStatus overloads, GetLibraryVersion and
/// GetPtzccActivationStatus) instead build a temporary native object, make one call on it and
/// destroy it, so they still reach Module1 when the field is null. The wrapper keeps no other state
/// and takes no lock, so the ordering of calls on one instance is left to the caller.
/// </summary>
public class CAutoTrackingLib_Wrapper : System.IDisposable
{
    /// <summary>
    /// Null either when CreateNativeObject produced no object or after ReleaseNativeObject ran.
    /// Every member copies it into a local and tests that local before calling Module1. Within this
    /// class, only ReleaseNativeObject frees it; the temporary objects made by the fallback methods
    /// are never stored here.
    /// </summary>
    private unsafe CAutoTrackingLib* m_pCAutoTrackingLib;

    /// <summary>
    /// Takes no arguments and passes none on. Address, port and credentials reach the native side
    /// only through the Init methods and through members that take them as parameters.
    /// </summary>
    public unsafe CAutoTrackingLib_Wrapper()
    {
        // May store null; members then report -8 or -5 instead.
        m_pCAutoTrackingLib = CreateNativeObject();
    }

    /// <summary>
    /// Returns the pointer that Module1.lc gives back, or null when the 8-byte request to
    /// Module1.@new yields null. A non-null result must reach DestroyNativeObject exactly once,
    /// which ReleaseNativeObject and the fallback methods do.
    /// </summary>
    private static unsafe CAutoTrackingLib* CreateNativeObject()
    {
        // The 8-byte size is fixed here and does not depend on any argument; this block is what
        // Module1.lc receives.
        CAutoTrackingLib* memory = (CAutoTrackingLib*)Module1.@new(8ul);
        // Stays false until Module1.lc has returned normally, so the finally block can tell an
        // exception thrown out of lc apart from a normal return.
        bool constructed = false;
        try
        {
            CAutoTrackingLib* native = null;
            // When @new yields null, lc is skipped. In that case native stays null, constructed
            // becomes true, no delete runs and null is returned; the constructor then stores null,
            // so a later Init returns -8.
            if (memory != null)
            {
                // The caller receives and later destroys the pointer returned by lc, not memory
                // itself.
                native = Module1.lc(memory);
            }

            // Set only after lc has returned. From this point the block belongs to the returned
            // pointer, and this method must not release it.
            constructed = true;
            return native;
        }
        finally
        {
            // Reached only when lc threw. The block is passed to Module1.delete so the allocation
            // is not kept, and the exception keeps propagating, so the constructor never stores a
            // pointer in that case.
            if (!constructed)
            {
                Module1.delete(memory);
            }
        }
    }

    /// <summary>
    /// Makes no null check, so callers test for null first. Module1.lb runs before Module1.delete;
    /// swapping the order would hand lb a pointer that delete had already been given.
    /// </summary>
    private static unsafe void DestroyNativeObject(CAutoTrackingLib* native)
    {
        Module1.lb(native);
        Module1.delete(native);
    }

    /// <summary>
    /// A repeated call only stores null again. For example, calling Dispose() twice runs lb and
    /// delete once; after that, SetSensitivity(3) returns -8 without reaching Module1.hn.
    /// </summary>
    private unsafe void ReleaseNativeObject()
    {
        // Copied into a local so the null test and the destroy act on the same value.
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native != null)
        {
            DestroyNativeObject(native);
        }

        // Clearing the field sends every later member call into its null branch instead of a call
        // on a released object.
        m_pCAutoTrackingLib = null;
    }

    /// <summary>
    /// The three Init overloads forward to Module1.la with 8, 10 or 11 arguments and add no
    /// defaults of their own. The shorter forms leave TrackingType, ImageCaptureType and
    /// OperationAfterConnection to whatever the matching la overload does.
    /// </summary>
    public unsafe int Init(sbyte* IpAddress, int HttpPort, sbyte* UserAccount, sbyte* UserPassword, short MaxZoomRatio, short CameraPosHeight, short TargetDistance, short TargetAngle)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        // The strings are raw sbyte pointers passed unchanged. Nothing is copied or checked here,
        // so the caller must keep them valid and correctly terminated for the whole call. la's
        // return code comes back unchanged.
        return Module1.la(native, IpAddress, HttpPort, UserAccount, UserPassword, MaxZoomRatio, CameraPosHeight, TargetDistance, TargetAngle);
    }

    /// <summary>
    /// Adds TrackingType and ImageCaptureType to the eight-argument form; otherwise it behaves the
    /// same.
    /// </summary>
    public unsafe int Init(sbyte* IpAddress, int HttpPort, sbyte* UserAccount, sbyte* UserPassword, short MaxZoomRatio, short CameraPosHeight, short TargetDistance, short TargetAngle, int TrackingType, int ImageCaptureType)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.la(native, IpAddress, HttpPort, UserAccount, UserPassword, MaxZoomRatio, CameraPosHeight, TargetDistance, TargetAngle, TrackingType, ImageCaptureType);
    }

    public unsafe int Init(sbyte* IpAddress, int HttpPort, sbyte* UserAccount, sbyte* UserPassword, short MaxZoomRatio, short CameraPosHeight, short TargetDistance, short TargetAngle, int TrackingType, int ImageCaptureType, int OperationAfterConnection)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.la(native, IpAddress, HttpPort, UserAccount, UserPassword, MaxZoomRatio, CameraPosHeight, TargetDistance, TargetAngle, TrackingType, ImageCaptureType, OperationAfterConnection);
    }

    /// <summary>
    /// Both InitWithNoTracking overloads call Module1.kz. This one also passes GlobalIpAddress and
    /// ListenPort; the other stops after the password.
    /// </summary>
    public unsafe int InitWithNoTracking(sbyte* IpAddress, int HttpPort, sbyte* UserAccount, sbyte* UserPassword, sbyte* GlobalIpAddress, int ListenPort)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.kz(native, IpAddress, HttpPort, UserAccount, UserPassword, GlobalIpAddress, ListenPort);
    }

    public unsafe int InitWithNoTracking(sbyte* IpAddress, int HttpPort, sbyte* UserAccount, sbyte* UserPassword)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.kz(native, IpAddress, HttpPort, UserAccount, UserPassword);
    }

    /// <summary>
    /// Calls Module1.ky with an address and two ports only; this path passes no credentials.
    /// </summary>
    public unsafe int InitToRpController(sbyte* IpAddress, int HttpPort, int RcvPort)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.ky(native, IpAddress, HttpPort, RcvPort);
    }

    /// <summary>
    /// Unlike the int members, this returns nothing, so a null field gives no signal: the kx call
    /// is simply skipped, including after Dispose.
    /// </summary>
    public unsafe void Clear()
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native != null)
        {
            Module1.kx(native);
        }
    }

    /// <summary>
    /// These four setters each change one value also given to Init, each through its own Module1
    /// function (kw, kv, ku, kt). The wrapper does no range check; the short type alone limits the
    /// value to -32768..32767.
    /// </summary>
    public unsafe int SetCameraMaxZoomRatio(short MaxZoomRatio)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.kw(native, MaxZoomRatio);
    }

    public unsafe int SetCameraPosHeight(short CameraPosHeight)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.kv(native, CameraPosHeight);
    }

    public unsafe int SetTargetDistance(short TargetDistance)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.ku(native, TargetDistance);
    }

    public unsafe int SetTargetAngle(short TargetAngle)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.kt(native, TargetAngle);
    }

    /// <summary>
    /// PresetNumber is an sbyte, so only -128..127 can be passed; the wrapper checks no narrower
    /// range.
    /// </summary>
    public unsafe int CamCmdLoadPreset(sbyte PresetNumber)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.kq(native, PresetNumber);
    }

    /// <summary>
    /// With a live field, kp runs on it and also receives the address and credentials. With a null
    /// field, a temporary object is created, kp runs once on it, and the object is destroyed before
    /// the saved result is returned.
    /// </summary>
    public unsafe int CamCmdLoadPreset2(sbyte PresetNumber, sbyte* IpAddress, int HttpPort, sbyte* UserAccount, sbyte* UserPassword)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native != null)
        {
            return Module1.kp(native, PresetNumber, IpAddress, HttpPort, UserAccount, UserPassword);
        }

        // Reached after Dispose or after a failed allocation. The temporary is never written to
        // m_pCAutoTrackingLib, so later calls still see null.
        CAutoTrackingLib* temporary = CreateNativeObject();
        if (temporary == null)
        {
            // Creating the temporary failed too, so this returns the same -8 as the single-object
            // members.
            return -8;
        }

        int result = Module1.kp(temporary, PresetNumber, IpAddress, HttpPort, UserAccount, UserPassword);
        // Destroyed right after the single call, once its result is saved. Every fallback call
        // therefore pays for a full create and destroy, and nothing carries over to the next call.
        DestroyNativeObject(temporary);
        return result;
    }

    public unsafe int CamCmdSavePreset(sbyte PresetNumber)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.ko(native, PresetNumber);
    }

    public unsafe int CamCmdClearPreset(sbyte PresetNumber)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.kn(native, PresetNumber);
    }

    /// <summary>
    /// The three out pointers must each point at writable memory owned by the caller. No buffer
    /// length is passed for PresetState, so the wrapper puts no limit on what km writes there.
    /// </summary>
    public unsafe int CamCmdGetPresetState(sbyte* PresetState, sbyte* pIsSupportPresetName, sbyte* pIsSupportPresetThumbnail)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.km(native, PresetState, pIsSupportPresetName, pIsSupportPresetThumbnail);
    }

    /// <summary>
    /// Unlike CamCmdGetPresetState, the name and thumbnail buffers come with size pointers. Because
    /// the sizes are passed by address, kl can both read and write them.
    /// </summary>
    public unsafe int CamCmdGetPresetNameAndThumbnail(sbyte PresetNumber, sbyte* pPresetName, uint* pPresetNameBufferSize, sbyte* pPresetThumbnailBuffer, uint* pPresetThumbnailBufferSize)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.kl(native, PresetNumber, pPresetName, pPresetNameBufferSize, pPresetThumbnailBuffer, pPresetThumbnailBufferSize);
    }

    /// <summary>
    /// PresetNo is an int here, while the load, save and clear members take an sbyte preset number.
    /// </summary>
    public unsafe int CamCmdSetPresetName(int PresetNo, sbyte* PresetName)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.kk(native, PresetNo, PresetName);
    }

    public unsafe int CamCmdSetPresetSpeed(int PresetSpeed)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.kj(native, PresetSpeed);
    }

    /// <summary>
    /// Uses the same create-call-destroy fallback as CamCmdLoadPreset2, built around Module1.ki.
    /// </summary>
    public unsafe int CamCmdSetPresetSpeed2(int PresetSpeed, sbyte* IpAddress, int HttpPort, sbyte* UserAccount, sbyte* UserPassword)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native != null)
        {
            return Module1.ki(native, PresetSpeed, IpAddress, HttpPort, UserAccount, UserPassword);
        }

        CAutoTrackingLib* temporary = CreateNativeObject();
        if (temporary == null)
        {
            return -8;
        }

        int result = Module1.ki(temporary, PresetSpeed, IpAddress, HttpPort, UserAccount, UserPassword);
        DestroyNativeObject(temporary);
        return result;
    }

    public unsafe int CamCmdGetPresetSpeed(int* pPresetSpeed)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.kh(native, pPresetSpeed);
    }

    /// <summary>
    /// kg alone writes pPresetSpeed. On the -8 paths it is left untouched, so callers should check
    /// the return code before reading it.
    /// </summary>
    public unsafe int CamCmdGetPresetSpeed2(int* pPresetSpeed, sbyte* IpAddress, int HttpPort, sbyte* UserAccount, sbyte* UserPassword)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native != null)
        {
            return Module1.kg(native, pPresetSpeed, IpAddress, HttpPort, UserAccount, UserPassword);
        }

        CAutoTrackingLib* temporary = CreateNativeObject();
        if (temporary == null)
        {
            return -8;
        }

        int result = Module1.kg(temporary, pPresetSpeed, IpAddress, HttpPort, UserAccount, UserPassword);
        DestroyNativeObject(temporary);
        return result;
    }

    public unsafe int CamCmdReset()
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.kf(native);
    }

    public unsafe int CamCmdStop()
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.ke(native);
    }

    /// <summary>
    /// Sends both speeds together through kd; CamCmdSetPanSpeed and CamCmdSetTiltSpeed send one
    /// speed alone through kb or ka.
    /// </summary>
    public unsafe int CamCmdSetPanTiltSpeed(double PanSpeed, double TiltSpeed)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.kd(native, PanSpeed, TiltSpeed);
    }

    /// <summary>
    /// This fallback form reaches Module1.kc instead of kd, and it uses kc on both its live and
    /// temporary branches.
    /// </summary>
    public unsafe int CamCmdSetPanTiltSpeed2(double PanSpeed, double TiltSpeed, sbyte* IpAddress, int HttpPort, sbyte* UserAccount, sbyte* UserPassword)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native != null)
        {
            return Module1.kc(native, PanSpeed, TiltSpeed, IpAddress, HttpPort, UserAccount, UserPassword);
        }

        CAutoTrackingLib* temporary = CreateNativeObject();
        if (temporary == null)
        {
            return -8;
        }

        int result = Module1.kc(temporary, PanSpeed, TiltSpeed, IpAddress, HttpPort, UserAccount, UserPassword);
        DestroyNativeObject(temporary);
        return result;
    }

    public unsafe int CamCmdSetPanSpeed(double PanSpeed)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.kb(native, PanSpeed);
    }

    public unsafe int CamCmdSetTiltSpeed(double TiltSpeed)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.ka(native, TiltSpeed);
    }

    public unsafe int CamCmdSetZoomSpeed(double ZoomSpeed)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.jz(native, ZoomSpeed);
    }

    /// <summary>
    /// The set and get pairs for zoom, focus and iris pass doubles unchanged; the wrapper neither
    /// clamps nor rounds them.
    /// </summary>
    public unsafe int CamCmdSetZoomPos(double ZoomPos)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.jy(native, ZoomPos);
    }

    /// <summary>
    /// pZoomPos needs room for one double. It is written only when jx is reached, never on the -8
    /// path.
    /// </summary>
    public unsafe int CamCmdGetZoomPos(double* pZoomPos)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.jx(native, pZoomPos);
    }

    /// <summary>
    /// Dir and Action are single signed bytes passed straight to jw; jw alone decides which values
    /// are valid.
    /// </summary>
    public unsafe int CamCmdSetPanTiltLimit(sbyte Dir, sbyte Action)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.jw(native, Dir, Action);
    }

    /// <summary>
    /// Takes one out pointer per direction, and each must reach at least one writable byte.
    /// </summary>
    public unsafe int CamCmdGetPanTiltLimit(sbyte* pUpSetting, sbyte* pDownSetting, sbyte* pLeftSetting, sbyte* pRightSetting)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.jv(native, pUpSetting, pDownSetting, pLeftSetting, pRightSetting);
    }

    public unsafe int CamCmdGetImageAdjustCmdFeasibility(int* pCommandFeasibility)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.ju(native, pCommandFeasibility);
    }

    public unsafe int CamCmdGetCameraCapability(int* pCameraCapability)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.jt(native, pCameraCapability);
    }

    public unsafe int CamCmdSetFocusPos(double FocusPos)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.js(native, FocusPos);
    }

    public unsafe int CamCmdGetFocusPos(double* pFocusPos)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.jr(native, pFocusPos);
    }

    public unsafe int CamCmdSetFocusMode(int Mode)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.jq(native, Mode);
    }

    public unsafe int CamCmdGetFocusMode(int* pMode)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.jp(native, pMode);
    }

    public unsafe int CamCmdSetIrisPos(double IrisPos)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.jo(native, IrisPos);
    }

    public unsafe int CamCmdGetIrisPos(double* pIrisPos)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.jn(native, pIrisPos);
    }

    public unsafe int CamCmdSetIrisMode(int Mode)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.jm(native, Mode);
    }

    public unsafe int CamCmdGetIrisMode(int* pMode)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.jl(native, pMode);
    }

    public unsafe int CamCmdSetGain(int GainValue)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.jk(native, GainValue);
    }

    public unsafe int CamCmdGetGain(int* pGainValue)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.jj(native, pGainValue);
    }

    /// <summary>
    /// The capability queries for gain, white balance, shutter and ND filter each take one int
    /// pointer for a list and no length, so the size of the caller's buffer is never passed to
    /// Module1.
    /// </summary>
    public unsafe int CamCmdGetGainCapability(int* pGainValueList)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.ji(native, pGainValueList);
    }

    public unsafe int CamCmdSetWbValue(int WbValue)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.jh(native, WbValue);
    }

    public unsafe int CamCmdGetWbValue(int* pWbValue)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.jg(native, pWbValue);
    }

    public unsafe int CamCmdGetWbCapability(int* pWbValueList)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.jf(native, pWbValueList);
    }

    /// <summary>
    /// Sends nothing but the object; the return value is je's code.
    /// </summary>
    public unsafe int CamCmdExecAWB()
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.je(native);
    }

    public unsafe int CamCmdExecABB()
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.jd(native);
    }

    public unsafe int CamCmdSetShutter(int ShutterValue)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.jc(native, ShutterValue);
    }

    public unsafe int CamCmdGetShutter(int* pShutterValue)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.jb(native, pShutterValue);
    }

    public unsafe int CamCmdGetShutterCapability(int* pShutterValueList)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.ja(native, pShutterValueList);
    }

    public unsafe int CamCmdSetNDFilter(int NdFilterValue)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.iz(native, NdFilterValue);
    }

    public unsafe int CamCmdGetNDFilter(int* pNdFilterValue)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.iy(native, pNdFilterValue);
    }

    public unsafe int CamCmdGetNDFilterCapability(int* pNdFilterValueList)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.ix(native, pNdFilterValueList);
    }

    public unsafe int CamCmdExecUserControl(int Number)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.iw(native, Number);
    }

    public unsafe int CamCmdGetPriorityMode(int* pMode)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.iv(native, pMode);
    }

    public unsafe int CamCmdGetRecState(int* pState)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.iu(native, pState);
    }

    public unsafe int CamCmdSetSdRecMode(int Mode)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.it(native, Mode);
    }

    public unsafe int CamCmdGetModelName(sbyte* ModelName)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.ir(native, ModelName);
    }

    /// <summary>
    /// Both branches of this fallback form call Module1.iq, while the single-object
    /// CamCmdGetModelName uses ir.
    /// </summary>
    public unsafe int CamCmdGetModelName2(sbyte* ModelName, sbyte* IpAddress, int HttpPort, sbyte* UserAccount, sbyte* UserPassword)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native != null)
        {
            return Module1.iq(native, ModelName, IpAddress, HttpPort, UserAccount, UserPassword);
        }

        CAutoTrackingLib* temporary = CreateNativeObject();
        if (temporary == null)
        {
            return -8;
        }

        int result = Module1.iq(temporary, ModelName, IpAddress, HttpPort, UserAccount, UserPassword);
        DestroyNativeObject(temporary);
        return result;
    }

    /// <summary>
    /// This is the last member here that reports -8 for a null field. The next ten, through
    /// RpCmdGetCurrentCamera, report -5, so callers checking for a missing object must handle both
    /// codes.
    /// </summary>
    public unsafe int CamCmdGetH264TransmitMode(int ChannelNo, bool* isOn)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.ip(native, ChannelNo, isOn);
    }

    /// <summary>
    /// A null field gives -5 here, not -8.
    /// </summary>
    public unsafe int CamCmdGetH264PriorityMode(int ChannelNo, int* pPriorityMode)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -5;
        }

        return Module1.io(native, ChannelNo, pPriorityMode);
    }

    public unsafe int CamCmdGetH264Resolution(int ChannelNo, int* pResolution)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -5;
        }

        return Module1.im(native, ChannelNo, pResolution);
    }

    public unsafe int CamCmdGetH264FrameRate(int ChannelNo, int* pFrameRate)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -5;
        }

        return Module1.il(native, ChannelNo, pFrameRate);
    }

    public unsafe int CamCmdGetH264BitRate(int ChannelNo, int* pBitRate)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -5;
        }

        return Module1.ik(native, ChannelNo, pBitRate);
    }

    public unsafe int CamCmdGetInstallPos(sbyte* pInstallPos)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -5;
        }

        return Module1.ij(native, pInstallPos);
    }

    /// <summary>
    /// isOn is an int pointer here, while CamCmdGetH264TransmitMode writes its output through a
    /// bool pointer.
    /// </summary>
    public unsafe int CamCmdGetAudioSupportMode(int* isOn)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -5;
        }

        return Module1.ii(native, isOn);
    }

    public unsafe int CamCmdSetPowerMode(int PowerMode)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -5;
        }

        return Module1.ih(native, PowerMode);
    }

    public unsafe int CamCmdGetPowerMode(int* pPowerMode)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -5;
        }

        return Module1.ig(native, pPowerMode);
    }

    /// <summary>
    /// The two RpCmd members also report -5 for a null field, and take the camera number as a plain
    /// int with no range check.
    /// </summary>
    public unsafe int RpCmdSelectCamera(int CameraNo)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -5;
        }

        return Module1.ie(native, CameraNo);
    }

    public unsafe int RpCmdGetCurrentCamera(int* pCameraNo)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -5;
        }

        return Module1.id(native, pCameraNo);
    }

    /// <summary>
    /// The angle type and its three zoom positions are set and read through separate calls (ic and
    /// ib, ia and hz). The wrapper keeps no copy, so a read returns whatever the native side
    /// reports.
    /// </summary>
    public unsafe int SetAngleType(sbyte AngleType)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.ic(native, AngleType);
    }

    public unsafe int GetAngleType(sbyte* pAngleType)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.ib(native, pAngleType);
    }

    public unsafe int SetAngleTypeZoomPos(double UpperBodyZoomPos, double FullBodyZoomPos, double FullZoomPos)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.ia(native, UpperBodyZoomPos, FullBodyZoomPos, FullZoomPos);
    }

    public unsafe int GetAngleTypeZoomPos(double* pUpperBodyZoomPos, double* pFullBodyZoomPos, double* pFullZoomPos)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.hz(native, pUpperBodyZoomPos, pFullBodyZoomPos, pFullZoomPos);
    }

    /// <summary>
    /// The ushort type limits PosX and PosY to 0..65535, so negative coordinates can't be passed.
    /// </summary>
    public unsafe int SetTrackingTargetPos(ushort PosX, ushort PosY)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.hy(native, PosX, PosY);
    }

    public unsafe int SetTrackingAction(sbyte Action)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.hx(native, Action);
    }

    public unsafe int SetDetectMode(sbyte Mode)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.hw(native, Mode);
    }

    public unsafe int SetControlCenterPos(ushort PosX, ushort PosY)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.hv(native, PosX, PosY);
    }

    public unsafe int GetControlCenterPos(ushort* pPosX, ushort* pPosY)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.hu(native, pPosX, pPosY);
    }

    /// <summary>
    /// Four int out pointers, in the order x, y, width, height; each must be writable.
    /// </summary>
    public unsafe int GetControlCenterPosArea(int* Area_X, int* Area_Y, int* Area_Width, int* Area_Height)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.ht(native, Area_X, Area_Y, Area_Width, Area_Height);
    }

    /// <summary>
    /// Two overloads share Module1.hs, with and without WaitTime. SetTargetLostAction2 takes the
    /// same parameters but calls Module1.hr, so the two names are not interchangeable.
    /// </summary>
    public unsafe int SetTargetLostAction(sbyte ActionMode, ushort WaitTime)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.hs(native, ActionMode, WaitTime);
    }

    public unsafe int SetTargetLostAction(sbyte ActionMode)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.hs(native, ActionMode);
    }

    public unsafe int SetTargetLostAction2(sbyte ActionMode, ushort WaitTime)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.hr(native, ActionMode, WaitTime);
    }

    public unsafe int SetAutoTrackingStartMode(sbyte Mode)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.hq(native, Mode);
    }

    public unsafe int SetUpperBodyDetectionMode(sbyte UpperBodyDetectionMode)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.hp(native, UpperBodyDetectionMode);
    }

    public unsafe int GetTrackingState(int* pState)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.ho(native, pState);
    }

    public unsafe int SetSensitivity(sbyte Value)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.hn(native, Value);
    }

    public unsafe int GetSensitivity(sbyte* pValue)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.hm(native, pValue);
    }

    /// <summary>
    /// The area is passed as x, y, width and height with no validation; for example, a width of 0
    /// or a negative y reaches hl unchanged.
    /// </summary>
    public unsafe int SetTrackingMaskArea(int Area_X, int Area_Y, int Area_Width, int Area_Height)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.hl(native, Area_X, Area_Y, Area_Width, Area_Height);
    }

    public unsafe int GetTrackingMaskArea(int* pArea_X, int* pArea_Y, int* pArea_Width, int* pArea_Height)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.hk(native, pArea_X, pArea_Y, pArea_Width, pArea_Height);
    }

    /// <summary>
    /// Two rectangles are set in one call through eight ints, in the order x, y, width, height for
    /// each.
    /// </summary>
    public unsafe int SetAutoDetectMaskArea(int Area1_X, int Area1_Y, int Area1_Width, int Area1_Height, int Area2_X, int Area2_Y, int Area2_Width, int Area2_Height)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.hj(native, Area1_X, Area1_Y, Area1_Width, Area1_Height, Area2_X, Area2_Y, Area2_Width, Area2_Height);
    }

    public unsafe int SetTemplateMatchingPriority(int value)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.hi(native, value);
    }

    public unsafe int GetTemplateMatchingPriority(int* pValue)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.hh(native, pValue);
    }

    /// <summary>
    /// The path is passed as a raw pointer; the wrapper itself does no file access.
    /// </summary>
    public unsafe int SetSceneFile(sbyte* pFilePath)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.hg(native, pFilePath);
    }

    public unsafe int SetTrackingCentering(ushort PosX, ushort PosY)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.hf(native, PosX, PosY);
    }

    /// <summary>
    /// Three overloads share Module1.he: image plus name, name plus a point, or name alone. Data
    /// sizes are passed as given, so a size larger than the real buffer is not caught here.
    /// </summary>
    public unsafe int SetFaceRecognitionTarget(sbyte* pFaceImage, int FaceImageDataSize, sbyte* pTargetName, int TargetNameDataSize)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.he(native, pFaceImage, FaceImageDataSize, pTargetName, TargetNameDataSize);
    }

    public unsafe int SetFaceRecognitionTarget(sbyte* pTargetName, int TargetNameDataSize, int Target_X, int Target_Y)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.he(native, pTargetName, TargetNameDataSize, Target_X, Target_Y);
    }

    public unsafe int SetFaceRecognitionTarget(sbyte* pTargetName, int TargetNameDataSize)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.he(native, pTargetName, TargetNameDataSize);
    }

    /// <summary>
    /// The image size comes back through pFaceImageDataSize by address; pTargetName carries no
    /// length in this signature.
    /// </summary>
    public unsafe int GetFaceRecognitionTarget(sbyte* pFaceImage, int* pFaceImageDataSize, sbyte* pTargetName)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.hd(native, pFaceImage, pFaceImageDataSize, pTargetName);
    }

    public unsafe int SetFaceRecognitionMode(sbyte Mode)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.hc(native, Mode);
    }

    public unsafe int SetFaceLostActionTime(uint Time)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.hb(native, Time);
    }

    public unsafe int SetFaceRecognitionTemporaryTarget(ushort Target_X, ushort Target_Y)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.ha(native, Target_X, Target_Y);
    }

    /// <summary>
    /// MarshalAs U1 gives the bool a one-byte representation for interop; the value itself goes
    /// straight to gz.
    /// </summary>
    public unsafe int SetFaceRecognitionImageSize([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool UseHighResolutionImage)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.gz(native, UseHighResolutionImage);
    }

    /// <summary>
    /// JpegDataSize is taken as the byte count of pJpegImage and is never compared with the actual
    /// buffer.
    /// </summary>
    public unsafe int CheckFaceDataInImage(sbyte* pJpegImage, int JpegDataSize)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.gy(native, pJpegImage, JpegDataSize);
    }

    /// <summary>
    /// This overload receives int** and sbyte** outputs for areas, images and their sizes, plus a
    /// count. The wrapper neither allocates nor frees what gx stores through them.
    /// </summary>
    public unsafe int ClipFaceImage(sbyte* pSrcFaceImage, int SrcFaceImageDataSize, int* pDetectedFaceCount, int** pClippedArea_X, int** pClippedArea_Y, int** pClippedArea_Width, int** pClippedArea_Height, sbyte** pClippedFaceImage, int** pClippedFaceImageSize)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.gx(native, pSrcFaceImage, SrcFaceImageDataSize, pDetectedFaceCount, pClippedArea_X, pClippedArea_Y, pClippedArea_Width, pClippedArea_Height, pClippedFaceImage, pClippedFaceImageSize);
    }

    /// <summary>
    /// The shorter overload writes into one caller-supplied image buffer instead of
    /// pointer-to-pointer outputs; its size pointer is passed by address.
    /// </summary>
    public unsafe int ClipFaceImage(sbyte* pSrcFaceImage, int SrcFaceImageDataSize, sbyte* pClippedFaceImage, int* pClippedFaceImageSize)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.gx(native, pSrcFaceImage, SrcFaceImageDataSize, pClippedFaceImage, pClippedFaceImageSize);
    }

    public unsafe int CaptureFaceImage(sbyte* pFilePath, sbyte* pFileName)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.gw(native, pFilePath, pFileName);
    }

    /// <summary>
    /// gv's value is returned as it is, so the -8 given for a null field shares the int range with
    /// any value gv can return; no separate status exists.
    /// </summary>
    public unsafe int GetFaceInfoDataSize()
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.gv(native);
    }

    /// <summary>
    /// pFaceInfoDataIn and pFaceInfoDataOut carry no length in this signature; the caller's buffers
    /// are passed as they are.
    /// </summary>
    public unsafe int AddFaceDataToList(int ID, sbyte* pFaceImage, int FaceImageDataSize, sbyte* pTargetName, int TargetNameDataSize, sbyte* pFaceInfoDataIn, sbyte* pFaceInfoDataOut)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.gu(native, ID, pFaceImage, FaceImageDataSize, pTargetName, TargetNameDataSize, pFaceInfoDataIn, pFaceInfoDataOut);
    }

    public unsafe int ClearFaceDataList()
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.gt(native);
    }

    public unsafe int SetTargetFaceId(int ID)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.gs(native, ID);
    }

    /// <summary>
    /// As with GetFaceInfoDataSize, a -8 from a null field can't be told apart from -8 returned by
    /// gr.
    /// </summary>
    public unsafe int GetTrackingFaceId()
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.gr(native);
    }

    /// <summary>
    /// The account and password go to gq as two raw strings; the wrapper keeps neither.
    /// </summary>
    public unsafe int SetUserAccountAndPassword(sbyte* Account, sbyte* Password)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.gq(native, Account, Password);
    }

    /// <summary>
    /// This and the activation, version and Ptzcc queries below use the create-call-destroy
    /// fallback, so they reach Module1 even when the field is null.
    /// </summary>
    public unsafe int GetAvailableTrackingMethod(int* pMethod)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native != null)
        {
            return Module1.gp(native, pMethod);
        }

        CAutoTrackingLib* temporary = CreateNativeObject();
        if (temporary == null)
        {
            return -8;
        }

        int result = Module1.gp(temporary, pMethod);
        DestroyNativeObject(temporary);
        return result;
    }

    public unsafe int GetActivationStatus(byte* pStatus, byte* pLicenseCount)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native != null)
        {
            return Module1.go(native, pStatus, pLicenseCount);
        }

        CAutoTrackingLib* temporary = CreateNativeObject();
        if (temporary == null)
        {
            return -8;
        }

        int result = Module1.go(temporary, pStatus, pLicenseCount);
        DestroyNativeObject(temporary);
        return result;
    }

    /// <summary>
    /// Both GetActivationStatus overloads call go; only the other one also asks for pLicenseCount.
    /// </summary>
    public unsafe int GetActivationStatus(byte* pStatus)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native != null)
        {
            return Module1.go(native, pStatus);
        }

        CAutoTrackingLib* temporary = CreateNativeObject();
        if (temporary == null)
        {
            return -8;
        }

        int result = Module1.go(temporary, pStatus);
        DestroyNativeObject(temporary);
        return result;
    }

    /// <summary>
    /// Three byte outputs, each of which must point at one writable byte.
    /// </summary>
    public unsafe int GetLibraryVersion(byte* pMajorVersion, byte* pMinorVersion, byte* pBuildNumber)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native != null)
        {
            return Module1.gn(native, pMajorVersion, pMinorVersion, pBuildNumber);
        }

        CAutoTrackingLib* temporary = CreateNativeObject();
        if (temporary == null)
        {
            return -8;
        }

        int result = Module1.gn(temporary, pMajorVersion, pMinorVersion, pBuildNumber);
        DestroyNativeObject(temporary);
        return result;
    }

    /// <summary>
    /// The five sbyte** outputs receive pointers set by gm; the wrapper neither copies nor frees
    /// the strings they point to.
    /// </summary>
    public unsafe int GetSocketData(sbyte** IpAddress, sbyte** Port, sbyte** State, sbyte** ReceiveMsg1, sbyte** ReceiveMsg2)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.gm(native, IpAddress, Port, State, ReceiveMsg1, ReceiveMsg2);
    }

    /// <summary>
    /// Unlike Dispose, this leaves the field set, so later members still call Module1 on the same
    /// object.
    /// </summary>
    public unsafe int DisconnectCamera()
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.gl(native);
    }

    /// <summary>
    /// RecvDataBufferSize is passed by value and pRecvDataSize by address, keeping the buffer
    /// capacity separate from the received count. No check ties SendDataSize or RecvDataBufferSize
    /// to the real buffers.
    /// </summary>
    public unsafe int SendCommand(sbyte* pSendData, int SendDataSize, sbyte* pRecvDataBuffer, int RecvDataBufferSize, int* pRecvDataSize)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native == null)
        {
            return -8;
        }

        return Module1.gk(native, pSendData, SendDataSize, pRecvDataBuffer, RecvDataBufferSize, pRecvDataSize);
    }

    /// <summary>
    /// Takes a byte** where GetActivationStatus takes a byte*, and uses the temporary-object
    /// fallback through gj.
    /// </summary>
    public unsafe int GetPtzccActivationStatus(byte** pStatus)
    {
        CAutoTrackingLib* native = m_pCAutoTrackingLib;
        if (native != null)
        {
            return Module1.gj(native, pStatus);
        }

        CAutoTrackingLib* temporary = CreateNativeObject();
        if (temporary == null)
        {
            return -8;
        }

        int result = Module1.gj(temporary, pStatus);
        DestroyNativeObject(temporary);
        return result;
    }

    /// <summary>
    /// The disposing flag is ignored: the native object is released whether it is true or false.
    /// </summary>
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
    {
        // A repeated call finds the field null and does nothing more.
        ReleaseNativeObject();
    }

    /// <summary>
    /// After this call, members return -8 or -5, except the fallback methods, which create their
    /// own temporary object.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        // Tells the runtime not to finalize this instance, since the native object has already
        // been released.
        System.GC.SuppressFinalize(this);
    }
}
