/*
 * Notification carrying a PTZCC activation status code; the constructor fixes type and command and
 * stores the code unchanged.
 */
namespace TrackingControl.Common.Model.Notify
{
    /// <summary>
    ///     PTZCC認証状態通知用クラスです。status as CommonData.GetPtzccActivationStatus returns it.
    /// </summary>
    public class NotifyPtzccActivationStatus : CommandBase
    {
        public int status;

        public NotifyPtzccActivationStatus(int status)
        {
            type = "notify";
            command = "PtzccActivationStatus";
            this.status = status;
        }
    }
}
