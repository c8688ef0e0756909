/*
 * Request for command "CameraStop" that holds the cameras to stop in an untyped ArrayList.
 */
using System.Collections;

namespace TrackingControl.Common.Model.Request.DBControl
{
    /// <summary>
    ///     カメラ動作(問答無用停止)制御要求用クラスです。
    /// </summary>
    public class RequestCameraStop : CommandBase
    {

        public ArrayList cameraList;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestCameraStop()
        {
            type	= "request";
            command = "CameraStop";

            // The list is created empty, so callers can add entries without first replacing a null
            // field.
            cameraList = new ArrayList();
        }
    }
}
