/*
 * Holds a face frame's position and size and the text given for that face.
 */
namespace TrackingControl.Common.Model.Camera
{
    public class FaceImage
    {
        // 顔部分の座標X
        public int position_x;
        // 顔部分の座標Y
        public int position_y;
        // 顔部分の枠の横幅（右側のX座標-左側のX座標)
        public int width;
        // 顔部分の枠の高さ（下側のY座標-上側のY座標）
        public int height;
        // 名前
        public string face_contents;
    }
}
