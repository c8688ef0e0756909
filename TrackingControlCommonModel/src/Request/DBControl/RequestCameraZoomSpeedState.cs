/*
 * Request for command "CameraZoomSpeedState" that pairs a list of cameras with a single int state.
 */
using System.Collections;

namespace TrackingControl.Common.Model.Request.DBControl
{
    /// <summary>
    ///     マルチカメラ制御(ズーム速度状態)要求用クラスです。
    /// </summary>
    public class RequestCameraZoomSpeedState : CommandBase
	{
        public ArrayList cameraList;
        public int state;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestCameraZoomSpeedState()
		{
			type = "request";
			command = "CameraZoomSpeedState";
			// A fresh instance holds an empty cameraList and a state of 0.
			cameraList = new ArrayList();
            state = 0;
		}
	}
}
