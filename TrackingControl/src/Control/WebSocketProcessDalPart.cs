/*
 * Helpers for WebSocket event handling: initialize a registered camera once, count connected
 * cameras against the license limit, and send text or binary frames to a Fleck connection. Camera
 * lookups go through the shared CommonData.CameraArray dictionary keyed by ushort id. The license
 * check also stores its count in CommonValue.LicenseCountUsing. Sends check the connection first,
 * so a null or unavailable socket is logged as a warning instead of sent.
 */
using System;
using Fleck;
using TrackingControl.Common;
using TrackingControl.Common.Helper;
using TrackingControl.Common.Model.Camera;

namespace TrackingControl.Control
{
    /// <summary>
    /// WebSocket 전용 기능 분할(센터 소켓 이벤트별 업무 분할 처리)
    /// </summary>
    public static class WebSocketProcessDalPart
    {
        /// <summary>
        /// 카메라 초기화
        /// </summary>
        /// <param name="cameraId">카메라 고유번호</param>
        public static void initCamera(object cameraId)
        {
            // cameraId must be a boxed ushort; unboxing any other boxed type throws
            // InvalidCastException.
            if (CommonData.CameraArray.ContainsKey((ushort)cameraId))
            {
                // Only a camera whose IsInitialized is 0 is initialized, so repeated calls do
                // nothing.
                if (CommonData.CameraArray[(ushort)cameraId].IsInitialized == 0)
                {
                    CommonData.CameraArray[(ushort)cameraId].InitCamera();
                }
            }
        }
        /// <summary>
        /// 라이선스 카운트 확인
        /// </summary>
        public static bool checkLisenceCount()
        {
            // A byte counter wraps to 0 after 255 connected cameras.
            byte nCameraCount = 0;

            foreach (ushort camId in CommonData.CameraArray.Keys)
            {
                // Entries that are neither Camera nor Hdvc are not counted.
                if (CommonData.CameraArray[camId] is Camera)
                {
                    if ((CommonData.CameraArray[camId] as Camera).GetConnected()) nCameraCount++;
                }
                else if (CommonData.CameraArray[camId] is TrackingControl.Hdvc.Hdvc)
                {
                    if ((CommonData.CameraArray[camId] as TrackingControl.Hdvc.Hdvc).GetConnected()) nCameraCount++;
                }
            }

            CommonValue.LicenseCountUsing = nCameraCount;

            // Returns true when the limit is reached or exceeded, e.g. 4 connected with 4
            // available gives true.
            if (CommonValue.LicenseCountUsing >= CommonValue.LicenseCountAvailable) return true;
            else return false;
        }
        /// <summary>
        /// 소켓 전송 - 스트링
        /// </summary>
        /// <param name="socket"></param>
        /// <param name="json"></param>
        /// <param name="logLevel"></param>
        public static void sendData(IWebSocketConnection socket, string json, ushort logLevel)
        {
            if (socket != null && socket.IsAvailable)
            {
                socket.Send(json);

                CommonHelper.RecLog("Data Send : " + json, logLevel);
            }
            else
            {
                CommonHelper.RecLog("Cannot Send String Data(socket unavailable)", (ushort)LogLevel.WARNING);
            }
        }
        /// <summary>
        /// 소켓 전송 - 바이너리
        /// </summary>
        /// <param name="socket"></param>
        /// <param name="commandType"></param>
        /// <param name="data"></param>
        /// <param name="logLevel"></param>
        public static void sendData(IWebSocketConnection socket, string commandType, byte[] data, ushort logLevel)
        {
            // Null data is dropped without any log entry.
            if (data == null) return;

            if (commandType == "notify")
            {
                // Notify payloads of 32 bytes or fewer are dropped silently, e.g. a 32-byte array
                // is not sent.
                if (data.Length <= 32) return;
            }
            else if (commandType == "response")
            {
                
            }
            else
            {
                // Only "notify" and "response" are accepted; "response" passes data of any length,
                // including empty.
                CommonHelper.RecLog("Invalid Command Type", (ushort)LogLevel.WARNING); return;
            }

            if (socket != null && socket.IsAvailable)
            {
                socket.Send(data);

                CommonHelper.RecLog("Data Send : [Binary]", logLevel);
            }
            else
            {
                CommonHelper.RecLog("Cannot Send Binary Data(socket unavailable)", (ushort)LogLevel.WARNING);
            }
        }
        /// <summary>
        /// 카메라 공통 설정 노티(현재 거의 모든 설정에 카메라 공통 설정이 붙고 있다)
        /// </summary>
        /// <param name="id"></param>
        /// <param name="setting"></param>
        /// <param name="socket"></param>
        public static void sendNotifyCameraSetting(ushort id, CameraSetting setting, IWebSocketConnection socket)
        {
            // The setting is serialized to JSON and sent as a text frame.
            sendData(socket, CommandControl.NotifyCameraSetting(id, setting), (ushort)LogLevel.COMMUNICATION);
        }
    }
}
