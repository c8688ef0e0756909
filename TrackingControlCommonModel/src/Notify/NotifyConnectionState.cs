namespace TrackingControl.Common.Model.Notify
{
    /// <summary>
    ///     接続状態通知用クラスです。The constructor copies the id lists under CommonValue.lockObj,
    ///     the lock they are rebuilt under.
    /// </summary>
    public class NotifyConnectionState : CommandBase
    {
        public ushort[] lost_id_list;
        public ushort[] tracking_id_list;
        public ushort[] stop_id_list;

        public NotifyConnectionState()
        {
            type = "notify";
            command = "ConnectionState";
            lock (CommonValue.lockObj)
            {
                lost_id_list = CommonValue.LostCameraIdList.ToArray();
                tracking_id_list = CommonValue.TrackingCameraIdList.ToArray();
                stop_id_list = CommonValue.StopCameraIdList.ToArray();
            }
        }
    }
}
