/*
 * Wraps camera ids into the CameraList notify message, storing the given array without copying it.
 */
namespace TrackingControl.Common.Model.Notify
{
    /// <summary>
    ///     カメラ一覧通知用クラスです。
    /// </summary>
    public class NotifyCameraList : CommandBase
    {
        public ushort[] id_list;

        public NotifyCameraList(ushort[] id_list)
        {
            type = "notify";
            command = "CameraList";
            this.id_list = id_list;
        }
    }
}
