namespace TrackingControl.Common.Model
{
    /// <summary>
    /// Common part of a device row: id, name and network address.
    /// </summary>
    public class MDevice
    {
        public int id;
        public string name;
        public string ip_address;
        public int? port_no;
    }
}
