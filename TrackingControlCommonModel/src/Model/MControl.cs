/*
 * Builds an m_control row model from untyped reader values, converting numbers with
 * Convert.ToInt32 and text with ToString.
 */
using System;

namespace TrackingControl.Common.Model
{
    /// <summary>
    /// m_control row; the constructor takes the raw reader values.
    /// </summary>
    public class MControl
    {
        public int id;
        public string host_name;
        public int port_no;
        public string description;

        public MControl(object id, object host_name, object port_no, object description)
        {
            this.id = Convert.ToInt32(id);
            // A null value throws here, while DBNull.ToString gives an empty string.
            this.host_name = host_name.ToString();
            this.port_no = Convert.ToInt32(port_no);
            this.description = description.ToString();
        }
    }
}
