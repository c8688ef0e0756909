namespace TrackingControl.Common.Model.Projector
{
    /// <summary>
    /// Stored thumbnail; thumnail holds the Base64 image.
    /// </summary>
    public class MThumnailImage
    {
        public int id;
        public string thumnail;

        public MThumnailImage()
        {
            id = 0;
            thumnail = null;
        }

        public MThumnailImage(int id, string thumnail)
        {
            this.id = id;
            this.thumnail = thumnail;
        }
    }
}
