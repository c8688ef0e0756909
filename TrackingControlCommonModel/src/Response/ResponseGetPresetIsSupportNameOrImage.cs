/*
 * Response for "GetPresetIsSupportNameOrImage" that reports, besides ack or nack, two flags: one
 * for preset name support and one for preset thumbnail support.
 */
namespace TrackingControl.Common.Model.Response
{
    /// <summary>
    ///     GetPresetIsSupportNameOrImage応答用クラスです。
    /// </summary>
    public class ResponseGetPresetIsSupportNameOrImage : ResponseCommand
    {
        public bool isSupportPresetName;
        public bool isSupportPresetThumbnail;

		/// <summary>
		///     コンストラクタ。
		/// </summary>
		/// <param name="val">結果</param>
		/// <param name="isSupportName">プリセット名をサポートしている場合はtrue、サポートしていない場合はfalse</param>
        /// <param name="isSupportImage">プリセットサムネイルをサポートしている場合はtrue、サポートしていない場合はfalse</param>
        public ResponseGetPresetIsSupportNameOrImage(bool val, bool isSupportName, bool isSupportImage)
		{
			command = "GetPresetIsSupportNameOrImage";
			value = val ? "ack" : "nack";
			// The two flags are set independently, so either one can be true while the other is
			// false.
			isSupportPresetName = isSupportName;
            isSupportPresetThumbnail = isSupportImage;
		}
    }
}
