/*
 * Wraps a category array into the CameraCategory notify message. The array is stored as given, and
 * null stays null.
 */
using TrackingControl.Common.Model.Camera;

namespace TrackingControl.Common.Model.Notify
{
    /// <summary>
    ///     カメラカテゴリ通知用クラスです。
    /// </summary>
    public class NotifyCameraCategory : CommandBase
    {
        public CameraCategory[] category_list;

        public NotifyCameraCategory(CameraCategory[] category_list)
        {
            type = "notify";
            command = "CameraCategory";
            this.category_list = category_list;
        }
    }
}
