/*
 * Turns notification models into JSON strings and leaves the sending to the caller. Every method
 * ends in SerializeCommand; the camera state and setting notifications take their model from the
 * object's own NotifyCommand(id).
 */
using System;
using System.Collections;
using System.Web.Script.Serialization;
using TrackingControl.Common.Model.Camera;
using TrackingControl.Common.Model.Hdvc;
using TrackingControl.Common.Model.Notify;

namespace TrackingControl
{
    /// <summary>
    /// Builds the JSON text of the notifications sent to clients.
    /// </summary>
    public static class CommandControl
    {
        public static string SerializeCommand(object command)
        {
            // A new serializer is made for each call. Its MaxJsonLength is raised from the default
            // limit so that payloads carrying large Base64 images serialize instead of throwing.
            var ser = new JavaScriptSerializer { MaxJsonLength = Int32.MaxValue };
            return ser.Serialize(command);
        }

        public static string NotifyCameraState(ushort id, CameraStatus status)
        {
            // The status builds its notify object for the given id, and this method only
            // serializes it.
            return SerializeCommand(status.NotifyCommand(id));
        }

        public static string NotifyCameraSetting(ushort id, CameraSetting setting)
        {
            return SerializeCommand(setting.NotifyCommand(id));
        }

        public static string NotifyHdvcConfInfo(ushort id, HdvcConfInfo info)
        {
            return SerializeCommand(new NotifyHdvcConfInfo(id, info));
        }

        public static string NotifyApplicationState()
        {
            return SerializeCommand(new NotifyApplicationState());
        }

        public static string NotifyConnectionState()
        {
            return SerializeCommand(new NotifyConnectionState());
        }

        public static string NotifyPtzccActivationStatus(int status)
        {
            return SerializeCommand(new NotifyPtzccActivationStatus(status));
        }

        public static string NotifyJoyStickDeviceList(ArrayList deviceList)
        {
            return SerializeCommand(new NotifyJoyStickDeviceList(deviceList));
        }

        public static string NotifyJoyStickState(int cameraId, int zoomControl, int buttons, int z, int axis, int pov)
        {
            return SerializeCommand(new NotifyJoyStickState(cameraId, zoomControl, buttons, z, axis, pov));
        }
    }
}
