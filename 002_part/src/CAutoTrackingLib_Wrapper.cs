/// <summary>
/// Owns one native object through m_pCAutoTrackingLib and forwards each call to it. Status codes
/// from the native library are returned unchanged. No member checks pointers, sizes or ranges; they
/// reach the native library as given. When the pointer is null, most members return -8 without
/// calling native code. The field is null after release or when allocation gave no object. The H264
/// (except transmit mode), install position, audio, power mode and Rp members return -5 instead.
/// The members with a temporary-object fallback still run when it is null.
/// </summary>
public class CAutoTrackingLib_Wrapper : System.IDisposable
{
    /// <summary>
    /// Null after ReleaseNativeObject or when CreateNativeObject returned null; every member tests
    /// it before use.
    /// </summary>
    private unsafe CAutoTrackingLib* m_pCAutoTrackingLib;

    public unsafe CAutoTrackingLib_Wrapper()
    {
        // May store null, so construction never fails here; members then report -8 or -5 instead.
        m_pCAutoTrackingLib = CreateNativeObject();
    }

    /// <summary>
    /// Allocates 8 bytes with Module1.@new and hands them to lc. Returns null without throwing when
    /// the allocation yields null. If lc throws, constructed is still false and the finally block
    /// frees the raw memory before the exception propagates, so that path leaks nothing.
    /// </summary>
    private static unsafe CAutoTrackingLib* CreateNativeObject()
    {
        CAutoTrackingLib* memory = (CAutoTrackingLib*)Module1.@new(8ul);
        bool constructed = false;
        try
        {
            // Stays null when memory is null, so the caller gets null rather than an exception.
            CAutoTrackingLib* native = null;
            if (memory != null)
            {
                native = Module1.lc(memory);
            }

            // Set only after lc has returned. From here the caller owns the object and must pass
            // it to DestroyNativeObject exactly once.
            constructed = true;
            return native;
        }
        finally
        {
            // False only when lc threw, in which case the memory never reached the caller and must
            // be freed here.
            if (!constructed)
            {
                Module1.delete((void*)memory);
            }
        }
    }

    /// <summary>
    /// Accepts only a pointer from CreateNativeObject, and only once. lb runs on the object before
    /// delete releases the memory; keep that order so lb never touches freed memory.
    /// </summary>
    private static unsafe void DestroyNativeObject(CAutoTrackingLib* native)
    {
        Module1.lb(native);
        Module1.delete((void*)native);
    }

    /// <summary>
    /// Can be called any number of times. Clearing the field means a second Dispose does nothing
    /// and later calls take the null path instead of using released memory.
    /// </summary>
    private unsafe void ReleaseNativeObject()
    {
        // The field is read once, so the null test and the destroy call use the same pointer
        // value.
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t != null)
        {
            DestroyNativeObject(t);
        }

        // Keep this after the destroy call; it is what makes repeat releases harmless.
        m_pCAutoTrackingLib = null;
    }

    /// <summary>
    /// All three Init overloads call la with these eight leading arguments; the longer ones add
    /// TrackingType, ImageCaptureType and then OperationAfterConnection.
    /// </summary>
    public unsafe int Init(sbyte* IpAddress, int HttpPort, sbyte* UserAccount, sbyte* UserPassword, short MaxZoomRatio, short CameraPosHeight, short TargetDistance, short TargetAngle)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.la(t, IpAddress, HttpPort, UserAccount, UserPassword, MaxZoomRatio, CameraPosHeight, TargetDistance, TargetAngle);
    }

    public unsafe int Init(sbyte* IpAddress, int HttpPort, sbyte* UserAccount, sbyte* UserPassword, short MaxZoomRatio, short CameraPosHeight, short TargetDistance, short TargetAngle, int TrackingType, int ImageCaptureType)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.la(t, IpAddress, HttpPort, UserAccount, UserPassword, MaxZoomRatio, CameraPosHeight, TargetDistance, TargetAngle, TrackingType, ImageCaptureType);
    }

    public unsafe int Init(sbyte* IpAddress, int HttpPort, sbyte* UserAccount, sbyte* UserPassword, short MaxZoomRatio, short CameraPosHeight, short TargetDistance, short TargetAngle, int TrackingType, int ImageCaptureType, int OperationAfterConnection)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.la(t, IpAddress, HttpPort, UserAccount, UserPassword, MaxZoomRatio, CameraPosHeight, TargetDistance, TargetAngle, TrackingType, ImageCaptureType, OperationAfterConnection);
    }

    /// <summary>
    /// Both overloads call kz; this one also passes GlobalIpAddress and ListenPort.
    /// </summary>
    public unsafe int InitWithNoTracking(sbyte* IpAddress, int HttpPort, sbyte* UserAccount, sbyte* UserPassword, sbyte* GlobalIpAddress, int ListenPort)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.kz(t, IpAddress, HttpPort, UserAccount, UserPassword, GlobalIpAddress, ListenPort);
    }

    public unsafe int InitWithNoTracking(sbyte* IpAddress, int HttpPort, sbyte* UserAccount, sbyte* UserPassword)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.kz(t, IpAddress, HttpPort, UserAccount, UserPassword);
    }

    public unsafe int InitToRpController(sbyte* IpAddress, int HttpPort, int RcvPort)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.ky(t, IpAddress, HttpPort, RcvPort);
    }

    /// <summary>
    /// Unlike the other members this returns nothing and silently does nothing when no native
    /// object is held, so callers cannot tell the two cases apart.
    /// </summary>
    public unsafe void Clear()
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t != null)
        {
            Module1.kx(t);
        }
    }

    public unsafe int SetCameraMaxZoomRatio(short MaxZoomRatio)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.kw(t, MaxZoomRatio);
    }

    public unsafe int SetCameraPosHeight(short CameraPosHeight)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.kv(t, CameraPosHeight);
    }

    public unsafe int SetTargetDistance(short TargetDistance)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.ku(t, TargetDistance);
    }

    public unsafe int SetTargetAngle(short TargetAngle)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.kt(t, TargetAngle);
    }

    public unsafe int CamCmdLoadPreset(sbyte PresetNumber)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.kq(t, PresetNumber);
    }

    /// <summary>
    /// Uses the held object when there is one. Otherwise a temporary object is created for this
    /// single call and destroyed afterwards, with address and credentials passed explicitly. This
    /// member therefore still works after Dispose. A -8 here means the temporary could not be
    /// allocated.
    /// </summary>
    public unsafe int CamCmdLoadPreset2(sbyte PresetNumber, sbyte* IpAddress, int HttpPort, sbyte* UserAccount, sbyte* UserPassword)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t != null)
        {
            return Module1.kp(t, PresetNumber, IpAddress, HttpPort, UserAccount, UserPassword);
        }

        CAutoTrackingLib* temporary = CreateNativeObject();
        if (temporary == null)
        {
            return -8;
        }

        // The status is saved before the temporary is destroyed, so the caller gets kp's result.
        int result = Module1.kp(temporary, PresetNumber, IpAddress, HttpPort, UserAccount, UserPassword);
        DestroyNativeObject(temporary);
        return result;
    }

    public unsafe int CamCmdSavePreset(sbyte PresetNumber)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.ko(t, PresetNumber);
    }

    public unsafe int CamCmdClearPreset(sbyte PresetNumber)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.kn(t, PresetNumber);
    }

    public unsafe int CamCmdGetPresetState(sbyte* PresetState, sbyte* pIsSupportPresetName, sbyte* pIsSupportPresetThumbnail)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.km(t, PresetState, pIsSupportPresetName, pIsSupportPresetThumbnail);
    }

    public unsafe int CamCmdGetPresetNameAndThumbnail(sbyte PresetNumber, sbyte* pPresetName, uint* pPresetNameBufferSize, sbyte* pPresetThumbnailBuffer, uint* pPresetThumbnailBufferSize)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.kl(t, PresetNumber, pPresetName, pPresetNameBufferSize, pPresetThumbnailBuffer, pPresetThumbnailBufferSize);
    }

    public unsafe int CamCmdSetPresetName(int PresetNo, sbyte* PresetName)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.kk(t, PresetNo, PresetName);
    }

    public unsafe int CamCmdSetPresetSpeed(int PresetSpeed)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.kj(t, PresetSpeed);
    }

    /// <summary>
    /// Same fallback as CamCmdLoadPreset2: a temporary object is used for one call when none is
    /// held.
    /// </summary>
    public unsafe int CamCmdSetPresetSpeed2(int PresetSpeed, sbyte* IpAddress, int HttpPort, sbyte* UserAccount, sbyte* UserPassword)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t != null)
        {
            return Module1.ki(t, PresetSpeed, IpAddress, HttpPort, UserAccount, UserPassword);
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
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.kh(t, pPresetSpeed);
    }

    /// <summary>
    /// Same fallback as CamCmdLoadPreset2; pPresetSpeed is written by kg on either path.
    /// </summary>
    public unsafe int CamCmdGetPresetSpeed2(int* pPresetSpeed, sbyte* IpAddress, int HttpPort, sbyte* UserAccount, sbyte* UserPassword)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t != null)
        {
            return Module1.kg(t, pPresetSpeed, IpAddress, HttpPort, UserAccount, UserPassword);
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
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.kf(t);
    }

    public unsafe int CamCmdStop()
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.ke(t);
    }

    public unsafe int CamCmdSetPanTiltSpeed(double PanSpeed, double TiltSpeed)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.kd(t, PanSpeed, TiltSpeed);
    }

    /// <summary>
    /// Same fallback as CamCmdLoadPreset2, used only when no native object is held.
    /// </summary>
    public unsafe int CamCmdSetPanTiltSpeed2(double PanSpeed, double TiltSpeed, sbyte* IpAddress, int HttpPort, sbyte* UserAccount, sbyte* UserPassword)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t != null)
        {
            return Module1.kc(t, PanSpeed, TiltSpeed, IpAddress, HttpPort, UserAccount, UserPassword);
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
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.kb(t, PanSpeed);
    }

    public unsafe int CamCmdSetTiltSpeed(double TiltSpeed)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.ka(t, TiltSpeed);
    }

    public unsafe int CamCmdSetZoomSpeed(double ZoomSpeed)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.jz(t, ZoomSpeed);
    }

    public unsafe int CamCmdSetZoomPos(double ZoomPos)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.jy(t, ZoomPos);
    }

    public unsafe int CamCmdGetZoomPos(double* pZoomPos)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.jx(t, pZoomPos);
    }

    public unsafe int CamCmdSetPanTiltLimit(sbyte Dir, sbyte Action)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.jw(t, Dir, Action);
    }

    public unsafe int CamCmdGetPanTiltLimit(sbyte* pUpSetting, sbyte* pDownSetting, sbyte* pLeftSetting, sbyte* pRightSetting)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.jv(t, pUpSetting, pDownSetting, pLeftSetting, pRightSetting);
    }

    public unsafe int CamCmdGetImageAdjustCmdFeasibility(int* pCommandFeasibility)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.ju(t, pCommandFeasibility);
    }

    public unsafe int CamCmdGetCameraCapability(int* pCameraCapability)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.jt(t, pCameraCapability);
    }

    public unsafe int CamCmdSetFocusPos(double FocusPos)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.js(t, FocusPos);
    }

    public unsafe int CamCmdGetFocusPos(double* pFocusPos)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.jr(t, pFocusPos);
    }

    public unsafe int CamCmdSetFocusMode(int Mode)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.jq(t, Mode);
    }

    public unsafe int CamCmdGetFocusMode(int* pMode)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.jp(t, pMode);
    }

    public unsafe int CamCmdSetIrisPos(double IrisPos)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.jo(t, IrisPos);
    }

    public unsafe int CamCmdGetIrisPos(double* pIrisPos)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.jn(t, pIrisPos);
    }

    public unsafe int CamCmdSetIrisMode(int Mode)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.jm(t, Mode);
    }

    public unsafe int CamCmdGetIrisMode(int* pMode)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.jl(t, pMode);
    }

    public unsafe int CamCmdSetGain(int GainValue)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.jk(t, GainValue);
    }

    public unsafe int CamCmdGetGain(int* pGainValue)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.jj(t, pGainValue);
    }

    public unsafe int CamCmdGetGainCapability(int* pGainValueList)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.ji(t, pGainValueList);
    }

    public unsafe int CamCmdSetWbValue(int WbValue)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.jh(t, WbValue);
    }

    public unsafe int CamCmdGetWbValue(int* pWbValue)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.jg(t, pWbValue);
    }

    public unsafe int CamCmdGetWbCapability(int* pWbValueList)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.jf(t, pWbValueList);
    }

    public unsafe int CamCmdExecAWB()
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.je(t);
    }

    public unsafe int CamCmdExecABB()
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.jd(t);
    }

    public unsafe int CamCmdSetShutter(int ShutterValue)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.jc(t, ShutterValue);
    }

    public unsafe int CamCmdGetShutter(int* pShutterValue)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.jb(t, pShutterValue);
    }

    public unsafe int CamCmdGetShutterCapability(int* pShutterValueList)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.ja(t, pShutterValueList);
    }

    public unsafe int CamCmdSetNDFilter(int NdFilterValue)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.iz(t, NdFilterValue);
    }

    public unsafe int CamCmdGetNDFilter(int* pNdFilterValue)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.iy(t, pNdFilterValue);
    }

    public unsafe int CamCmdGetNDFilterCapability(int* pNdFilterValueList)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.ix(t, pNdFilterValueList);
    }

    public unsafe int CamCmdExecUserControl(int Number)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.iw(t, Number);
    }

    public unsafe int CamCmdGetPriorityMode(int* pMode)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.iv(t, pMode);
    }

    public unsafe int CamCmdGetRecState(int* pState)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.iu(t, pState);
    }

    public unsafe int CamCmdSetSdRecMode(int Mode)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.it(t, Mode);
    }

    public unsafe int CamCmdGetModelName(sbyte* ModelName)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.ir(t, ModelName);
    }

    /// <summary>
    /// Same fallback as CamCmdLoadPreset2; ModelName is passed to iq on either path.
    /// </summary>
    public unsafe int CamCmdGetModelName2(sbyte* ModelName, sbyte* IpAddress, int HttpPort, sbyte* UserAccount, sbyte* UserPassword)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t != null)
        {
            return Module1.iq(t, ModelName, IpAddress, HttpPort, UserAccount, UserPassword);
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
    /// Still returns -8 when no native object is held, unlike the H264 getters that follow.
    /// </summary>
    public unsafe int CamCmdGetH264TransmitMode(int ChannelNo, bool* isOn)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.ip(t, ChannelNo, isOn);
    }

    /// <summary>
    /// From here through RpCmdGetCurrentCamera, a missing native object gives -5 rather than -8.
    /// Callers that test for -8 alone will miss this case for these members.
    /// </summary>
    public unsafe int CamCmdGetH264PriorityMode(int ChannelNo, int* pPriorityMode)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -5;
        }

        return Module1.io(t, ChannelNo, pPriorityMode);
    }

    public unsafe int CamCmdGetH264Resolution(int ChannelNo, int* pResolution)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -5;
        }

        return Module1.im(t, ChannelNo, pResolution);
    }

    public unsafe int CamCmdGetH264FrameRate(int ChannelNo, int* pFrameRate)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -5;
        }

        return Module1.il(t, ChannelNo, pFrameRate);
    }

    public unsafe int CamCmdGetH264BitRate(int ChannelNo, int* pBitRate)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -5;
        }

        return Module1.ik(t, ChannelNo, pBitRate);
    }

    public unsafe int CamCmdGetInstallPos(sbyte* pInstallPos)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -5;
        }

        return Module1.ij(t, pInstallPos);
    }

    public unsafe int CamCmdGetAudioSupportMode(int* isOn)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -5;
        }

        return Module1.ii(t, isOn);
    }

    public unsafe int CamCmdSetPowerMode(int PowerMode)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -5;
        }

        return Module1.ih(t, PowerMode);
    }

    public unsafe int CamCmdGetPowerMode(int* pPowerMode)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -5;
        }

        return Module1.ig(t, pPowerMode);
    }

    public unsafe int RpCmdSelectCamera(int CameraNo)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -5;
        }

        return Module1.ie(t, CameraNo);
    }

    public unsafe int RpCmdGetCurrentCamera(int* pCameraNo)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -5;
        }

        return Module1.id(t, pCameraNo);
    }

    public unsafe int SetAngleType(sbyte AngleType)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.ic(t, AngleType);
    }

    public unsafe int GetAngleType(sbyte* pAngleType)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.ib(t, pAngleType);
    }

    public unsafe int SetAngleTypeZoomPos(double UpperBodyZoomPos, double FullBodyZoomPos, double FullZoomPos)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.ia(t, UpperBodyZoomPos, FullBodyZoomPos, FullZoomPos);
    }

    public unsafe int GetAngleTypeZoomPos(double* pUpperBodyZoomPos, double* pFullBodyZoomPos, double* pFullZoomPos)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.hz(t, pUpperBodyZoomPos, pFullBodyZoomPos, pFullZoomPos);
    }

    public unsafe int SetTrackingTargetPos(ushort PosX, ushort PosY)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.hy(t, PosX, PosY);
    }

    public unsafe int SetTrackingAction(sbyte Action)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.hx(t, Action);
    }

    public unsafe int SetDetectMode(sbyte Mode)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.hw(t, Mode);
    }

    public unsafe int SetControlCenterPos(ushort PosX, ushort PosY)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.hv(t, PosX, PosY);
    }

    public unsafe int GetControlCenterPos(ushort* pPosX, ushort* pPosY)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.hu(t, pPosX, pPosY);
    }

    public unsafe int GetControlCenterPosArea(int* Area_X, int* Area_Y, int* Area_Width, int* Area_Height)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.ht(t, Area_X, Area_Y, Area_Width, Area_Height);
    }

    public unsafe int SetTargetLostAction(sbyte ActionMode, ushort WaitTime)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.hs(t, ActionMode, WaitTime);
    }

    /// <summary>
    /// The short overload calls hs without WaitTime. SetTargetLostAction2 calls hr, a different
    /// native entry, even with the same arguments.
    /// </summary>
    public unsafe int SetTargetLostAction(sbyte ActionMode)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.hs(t, ActionMode);
    }

    public unsafe int SetTargetLostAction2(sbyte ActionMode, ushort WaitTime)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.hr(t, ActionMode, WaitTime);
    }

    public unsafe int SetAutoTrackingStartMode(sbyte Mode)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.hq(t, Mode);
    }

    public unsafe int SetUpperBodyDetectionMode(sbyte UpperBodyDetectionMode)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.hp(t, UpperBodyDetectionMode);
    }

    public unsafe int GetTrackingState(int* pState)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.ho(t, pState);
    }

    public unsafe int SetSensitivity(sbyte Value)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.hn(t, Value);
    }

    public unsafe int GetSensitivity(sbyte* pValue)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.hm(t, pValue);
    }

    public unsafe int SetTrackingMaskArea(int Area_X, int Area_Y, int Area_Width, int Area_Height)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.hl(t, Area_X, Area_Y, Area_Width, Area_Height);
    }

    public unsafe int GetTrackingMaskArea(int* pArea_X, int* pArea_Y, int* pArea_Width, int* pArea_Height)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.hk(t, pArea_X, pArea_Y, pArea_Width, pArea_Height);
    }

    public unsafe int SetAutoDetectMaskArea(int Area1_X, int Area1_Y, int Area1_Width, int Area1_Height, int Area2_X, int Area2_Y, int Area2_Width, int Area2_Height)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.hj(t, Area1_X, Area1_Y, Area1_Width, Area1_Height, Area2_X, Area2_Y, Area2_Width, Area2_Height);
    }

    public unsafe int SetTemplateMatchingPriority(int value)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.hi(t, value);
    }

    public unsafe int GetTemplateMatchingPriority(int* pValue)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.hh(t, pValue);
    }

    public unsafe int SetSceneFile(sbyte* pFilePath)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.hg(t, pFilePath);
    }

    public unsafe int SetTrackingCentering(ushort PosX, ushort PosY)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.hf(t, PosX, PosY);
    }

    public unsafe int SetFaceRecognitionTarget(sbyte* pFaceImage, int FaceImageDataSize, sbyte* pTargetName, int TargetNameDataSize)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.he(t, pFaceImage, FaceImageDataSize, pTargetName, TargetNameDataSize);
    }

    /// <summary>
    /// The three SetFaceRecognitionTarget overloads all call he with different argument lists; this
    /// one passes a position instead of image data.
    /// </summary>
    public unsafe int SetFaceRecognitionTarget(sbyte* pTargetName, int TargetNameDataSize, int Target_X, int Target_Y)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.he(t, pTargetName, TargetNameDataSize, Target_X, Target_Y);
    }

    public unsafe int SetFaceRecognitionTarget(sbyte* pTargetName, int TargetNameDataSize)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.he(t, pTargetName, TargetNameDataSize);
    }

    public unsafe int GetFaceRecognitionTarget(sbyte* pFaceImage, int* pFaceImageDataSize, sbyte* pTargetName)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.hd(t, pFaceImage, pFaceImageDataSize, pTargetName);
    }

    public unsafe int SetFaceRecognitionMode(sbyte Mode)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.hc(t, Mode);
    }

    public unsafe int SetFaceLostActionTime(uint Time)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.hb(t, Time);
    }

    public unsafe int SetFaceRecognitionTemporaryTarget(ushort Target_X, ushort Target_Y)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.ha(t, Target_X, Target_Y);
    }

    /// <summary>
    /// The U1 attribute marshals the flag as a single byte.
    /// </summary>
    public unsafe int SetFaceRecognitionImageSize([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool UseHighResolutionImage)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.gz(t, UseHighResolutionImage);
    }

    public unsafe int CheckFaceDataInImage(sbyte* pJpegImage, int JpegDataSize)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.gy(t, pJpegImage, JpegDataSize);
    }

    /// <summary>
    /// The double-pointer arguments receive pointers written by gx; this wrapper neither allocates
    /// nor releases what they point to.
    /// </summary>
    public unsafe int ClipFaceImage(sbyte* pSrcFaceImage, int SrcFaceImageDataSize, int* pDetectedFaceCount, int** pClippedArea_X, int** pClippedArea_Y, int** pClippedArea_Width, int** pClippedArea_Height, sbyte** pClippedFaceImage, int** pClippedFaceImageSize)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.gx(t, pSrcFaceImage, SrcFaceImageDataSize, pDetectedFaceCount, pClippedArea_X, pClippedArea_Y, pClippedArea_Width, pClippedArea_Height, pClippedFaceImage, pClippedFaceImageSize);
    }

    /// <summary>
    /// Overload of gx taking one caller-supplied output buffer and a size pointer instead of
    /// per-face arrays.
    /// </summary>
    public unsafe int ClipFaceImage(sbyte* pSrcFaceImage, int SrcFaceImageDataSize, sbyte* pClippedFaceImage, int* pClippedFaceImageSize)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.gx(t, pSrcFaceImage, SrcFaceImageDataSize, pClippedFaceImage, pClippedFaceImageSize);
    }

    public unsafe int CaptureFaceImage(sbyte* pFilePath, sbyte* pFileName)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.gw(t, pFilePath, pFileName);
    }

    /// <summary>
    /// The return value is the size itself rather than only a status, and -8 also means no native
    /// object is held.
    /// </summary>
    public unsafe int GetFaceInfoDataSize()
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.gv(t);
    }

    /// <summary>
    /// pFaceInfoDataIn and pFaceInfoDataOut are passed to gu as given; their expected length is not
    /// checked here.
    /// </summary>
    public unsafe int AddFaceDataToList(int ID, sbyte* pFaceImage, int FaceImageDataSize, sbyte* pTargetName, int TargetNameDataSize, sbyte* pFaceInfoDataIn, sbyte* pFaceInfoDataOut)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.gu(t, ID, pFaceImage, FaceImageDataSize, pTargetName, TargetNameDataSize, pFaceInfoDataIn, pFaceInfoDataOut);
    }

    public unsafe int ClearFaceDataList()
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.gt(t);
    }

    public unsafe int SetTargetFaceId(int ID)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.gs(t, ID);
    }

    /// <summary>
    /// The return value is the ID itself, and -8 also means no native object is held.
    /// </summary>
    public unsafe int GetTrackingFaceId()
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.gr(t);
    }

    public unsafe int SetUserAccountAndPassword(sbyte* Account, sbyte* Password)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.gq(t, Account, Password);
    }

    /// <summary>
    /// Same fallback as CamCmdLoadPreset2, without address or credentials; the temporary object is
    /// queried directly.
    /// </summary>
    public unsafe int GetAvailableTrackingMethod(int* pMethod)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t != null)
        {
            return Module1.gp(t, pMethod);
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

    /// <summary>
    /// Same temporary-object fallback; both outputs are written by go on either path.
    /// </summary>
    public unsafe int GetActivationStatus(byte* pStatus, byte* pLicenseCount)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t != null)
        {
            return Module1.go(t, pStatus, pLicenseCount);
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
    /// Same fallback; this overload calls go with the status pointer only.
    /// </summary>
    public unsafe int GetActivationStatus(byte* pStatus)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t != null)
        {
            return Module1.go(t, pStatus);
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
    /// Same fallback, so the version can be read after Dispose as well.
    /// </summary>
    public unsafe int GetLibraryVersion(byte* pMajorVersion, byte* pMinorVersion, byte* pBuildNumber)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t != null)
        {
            return Module1.gn(t, pMajorVersion, pMinorVersion, pBuildNumber);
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
    /// Each argument receives a pointer written by gm; the wrapper does not copy or release the
    /// strings.
    /// </summary>
    public unsafe int GetSocketData(sbyte** IpAddress, sbyte** Port, sbyte** State, sbyte** ReceiveMsg1, sbyte** ReceiveMsg2)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.gm(t, IpAddress, Port, State, ReceiveMsg1, ReceiveMsg2);
    }

    public unsafe int DisconnectCamera()
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.gl(t);
    }

    /// <summary>
    /// Send and receive buffers and their sizes go to gk as given; the wrapper compares neither
    /// buffer with its stated size.
    /// </summary>
    public unsafe int SendCommand(sbyte* pSendData, int SendDataSize, sbyte* pRecvDataBuffer, int RecvDataBufferSize, int* pRecvDataSize)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t == null)
        {
            return -8;
        }

        return Module1.gk(t, pSendData, SendDataSize, pRecvDataBuffer, RecvDataBufferSize, pRecvDataSize);
    }

    /// <summary>
    /// Same temporary-object fallback as the other activation and version queries; pStatus receives
    /// a pointer from gj.
    /// </summary>
    public unsafe int GetPtzccActivationStatus(byte** pStatus)
    {
        CAutoTrackingLib* t = m_pCAutoTrackingLib;
        if (t != null)
        {
            return Module1.gj(t, pStatus);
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
    /// The disposing flag is never read; the native object is released on both paths. Because
    /// ReleaseNativeObject can be called repeatedly, an override may call this more than once.
    /// </summary>
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
    {
        ReleaseNativeObject();
    }

    public void Dispose()
    {
        Dispose(true);
        // Called after the release so that finalization is skipped only once the native object is
        // gone.
        System.GC.SuppressFinalize(this);
    }
}
