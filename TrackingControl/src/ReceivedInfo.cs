/*
 * A plain holder of values with no logic beyond its constructor. Most fields are strings, two are
 * ints, and nothing here checks or converts them, so filling and reading them is left to the code
 * that uses this type.
 */
namespace TrackingControl
{
    public class ReceivedInfo
    {
        public string version;
        /// <summary>
        /// length and ipv4HttpPort are ints, so unlike the string fields they read 0, not null,
        /// when nothing sets them.
        /// </summary>
        public int length;
        public string op;
        public string clientMac;
        public string serverMac;
        public string serverIpAddress;
        public string packetNo;
        public string identifier;
        public string reserved;
        public string minorVersion;
        public string model;
        public string reserved2;
        public string ipv4Address;
        public string ipv4Dhcp;
        public string ipv4SubnetMask;
        public string ipv4DefaultGateway;
        public string ipv4Dns;
        public string ipv4PrimaryDns;
        public string ipv4SecondaryDns;
        public int ipv4HttpPort;
        public string cameraIpv4Address;
        public string cameraTitleOnTheScreen;
        public string cameraModelName;
        public string ipv4Duplications;
        public string startover20minute;
        /// <summary>
        /// Sets each field to null or 0, the same values fields get by default. ipv4Dns is not
        /// assigned here but starts null all the same.
        /// </summary>
        public ReceivedInfo()
        {
            version = null;
            length = 0;
            op = null;
            clientMac = null;
            serverMac = null;
            serverIpAddress = null;
            packetNo = null;
            identifier = null;
            reserved = null;
            minorVersion = null;
            model = null;
            reserved2 = null;
            ipv4Address = null;
            ipv4Dhcp = null;
            ipv4SubnetMask = null;
            ipv4DefaultGateway = null;
            ipv4PrimaryDns = null;
            ipv4SecondaryDns = null;
            ipv4HttpPort = 0;
            cameraIpv4Address = null;
            cameraTitleOnTheScreen = null;
            cameraModelName = null;
            ipv4Duplications = null;
            startover20minute = null;
        }

    }


}
