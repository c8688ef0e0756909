/*
 * Request whose command string is "GetPreset_", with a trailing underscore; it holds id, index,
 * synchronize and state as untyped objects.
 */
namespace TrackingControl.Common.Model.Request.DBControl
{
    /// <summary>
    ///     プリセット取得要求用クラスです。
    /// </summary>
    public class RequestGetPreset : CommandBase
    {
        public object id;
        public object index;
        public object synchronize;
        public object state;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestGetPreset()
        {
            type        = "request";
            command     = "GetPreset_";
            id          = null;
            index       = null;
            // synchronize starts as a boxed false and state as a boxed int.MaxValue (2147483647),
            // while id and index start null.
            synchronize = false;
            state       = int.MaxValue;
        }
    }
}
