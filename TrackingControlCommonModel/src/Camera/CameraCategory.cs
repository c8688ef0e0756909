namespace TrackingControl.Common.Model.Camera
{
    /// <summary>
    /// Category entry sent to clients; built-in categories carry a message number as name.
    /// </summary>
    public class CameraCategory
    {
        public ushort id;
        public string name;

        public CameraCategory(ushort id, string name)
        {
            this.id = id;
            this.name = name;
        }
    }
}
