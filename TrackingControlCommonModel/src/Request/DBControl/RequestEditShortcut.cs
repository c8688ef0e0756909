/*
 * Request for command "EditShortcut" that carries a method plus keyboard and joystick settings as
 * untyped objects.
 */
namespace TrackingControl.Common.Model.Request.DBControl
{
    /// <summary>
    ///     ショートカット設定変更要求用クラスです。
    /// </summary>
    public class RequestEditShortcut : CommandBase
    {
        public string method;
        public object keyboard;         //objectはnull入るから
        public object joystick;         //objectはnull入るから
        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestEditShortcut()
        {
            type    = "request";
            command = "EditShortcut";
            // All three fields start null until a caller assigns them.
            method   = null;
            keyboard = null;
            joystick = null;
        }
    }
}
