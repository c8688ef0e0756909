/*
 * Response for "GetJoystickDeviceList" that holds the devices in an untyped ArrayList with ack or
 * nack.
 */
using System.Collections;

namespace TrackingControl.Common.Model.Response
{
	/// <summary>
	///     ジョイスティックデバイス一覧を記録する応答用クラスです。
	/// </summary>
	public class ResponseGetJoystickDeviceList : ResponseCommand
	{
		public System.Collections.ArrayList deviceList;

        public ResponseGetJoystickDeviceList(bool val, System.Collections.ArrayList devices)
		{
			// Assigning type here gives the same value the parameterless base constructor already
			// set.
			type = "response";
			command = "GetJoystickDeviceList";
			value = val ? "ack" : "nack";

            deviceList = devices;
        }

	}
}
