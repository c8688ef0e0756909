/*
 * Category edit request for command "EditCategory" that carries method, id, name and the int
 * camera ids in camera_id_list.
 */
namespace TrackingControl.Common.Model.Request.DBControl
{
    /// <summary>
    ///     カメラ分類編集要求用クラスです。
    /// </summary>
    public class RequestEditCategory : CommandBase
    {
        public string method;
        /// <summary>
        /// id is an object, so it can be left null.
        /// </summary>
        public object id;
        public string name;
        public int[]  camera_id_list;

        /// <summary>
        ///     コンストラクタ。
        /// </summary>
        public RequestEditCategory()
        {
            type    = "request";
            command = "EditCategory";
            method = null;
            id = null; ;
            name = null;
            camera_id_list = null;
        }
    }
}
