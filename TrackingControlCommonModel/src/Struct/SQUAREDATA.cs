namespace TrackingControl.Common.Model.Struct
{
    /// <summary>
    /// Rectangle area; ToString gives "x,y,w,h", the form stored in the database.
    /// </summary>
    public struct SQUAREDATA
    {
        public int area_x;
        public int area_y;
        public int area_width;
        public int area_height;

        public override string ToString()
        {
            return area_x + "," + area_y + "," + area_width + "," + area_height;
        }
    }
}
