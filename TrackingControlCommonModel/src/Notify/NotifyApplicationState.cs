/*
 * Builds the ApplicationState notify message with a fixed type and command. Each byte field is a
 * snapshot taken when the object is constructed, so a later change in CommonValue is only reported
 * by a new instance. The fields cover activation, the available and in-use license counts, and the
 * library and tracking versions, each split into major, minor and build bytes.
 */
namespace TrackingControl.Common.Model.Notify
{
    /// <summary>
    ///     アプリケーション状態通知用クラスです。The constructor takes the current values from
    ///     CommonValue.
    /// </summary>
    public class NotifyApplicationState : CommandBase
    {
        public byte app_activate;
        public byte license_count_available;
        public byte license_count_using;
        public byte app_ver_library_major;
        public byte app_ver_library_minor;
        public byte app_ver_library_build;
        public byte app_ver_tracking_major;
        public byte app_ver_tracking_minor;
        public byte app_ver_tracking_build;

        public NotifyApplicationState()
        {
            type = "notify";
            command = "ApplicationState";
            app_activate = CommonValue.AppActivate;
            license_count_available = CommonValue.LicenseCountAvailable;
            license_count_using = CommonValue.LicenseCountUsing;
            app_ver_library_major = CommonValue.AppVerLibraryMajor;
            app_ver_library_minor = CommonValue.AppVerLibraryMinor;
            app_ver_library_build = CommonValue.AppVerLibraryBuild;
            app_ver_tracking_major = CommonValue.AppVerTrackingMajor;
            app_ver_tracking_minor = CommonValue.AppVerTrackingMinor;
            app_ver_tracking_build = CommonValue.AppVerTrackingBuild;
        }
    }
}
