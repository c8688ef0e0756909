/*
 * Keeps camera connection settings in Camera.xml and checks network reachability.
 * writeCameraInfoToXML writes one Camera element with its attributes in a fixed order. Each
 * get...FromXML reader opens the file again, finds the first Camera element and takes one
 * attribute by position. The readers therefore depend on that order: 0 is PTZIPAddress, 1
 * SUBIPAddress, 2 IsStilImageModeth and 3 SUBIMAGEPath. A reader returns null when the file is
 * missing, has no Camera element or fails to parse. IsNetworkConnected asks wininet for the
 * connection state, and CheckReplyFromIPServer pings a single host.
 */
using System;
using System.IO;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml;
using log4net;

namespace TrackingControl.Common.Helper
{
    public class cmnUtilities
    {
        /// <summary>
        /// Used only by CheckReplyFromIPServer to log ping exceptions.
        /// </summary>
        private static ILog _logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// The flags output is discarded, and only the returned bool is used.
        /// </summary>
        [DllImport("wininet.dll")]
        private static extern bool InternetGetConnectedState(out int flags, int ReservedValue);
        public static bool IsNetworkConnected()
        {
            int flags;
            return InternetGetConnectedState(out flags, 0);
        }
        /// <summary>
        /// "Camera.xml" is resolved against the process's current directory, so the writer and the
        /// readers must run with the same working directory. XmlWriter.Create replaces any existing
        /// file.
        /// </summary>
        public static void writeCameraInfoToXML(string ptzIp, string subIP, string subImagePath,bool isStilImageModeth)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;

            XmlWriter xmlWriter = XmlWriter.Create("Camera.xml", settings);
            xmlWriter.WriteStartDocument();
            xmlWriter.WriteStartElement("Camera");
            // Attribute order is the file's contract. Inserting or reordering an attribute shifts
            // the index every reader below uses.
            xmlWriter.WriteAttributeString("PTZIPAddress", ptzIp);
            xmlWriter.WriteAttributeString("SUBIPAddress", subIP);
            // The bool is stored as "1" or "0", and getIsStilModeFromXML hands that text back
            // unparsed.
            if (isStilImageModeth)
            {
                xmlWriter.WriteAttributeString("IsStilImageModeth", "1");
            }else
            {
                xmlWriter.WriteAttributeString("IsStilImageModeth", "0");
            }
            xmlWriter.WriteAttributeString("SUBIMAGEPath", subImagePath);
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndDocument();

            xmlWriter.Flush();
            xmlWriter.Close();

        }
        /// <summary>
        /// Returns attribute 0 (PTZIPAddress) of the first Camera element. Every node name read is
        /// echoed to the console.
        /// </summary>
        public static string getPTZIpAddressFromXML()
        {
            string returnValue;
            XmlReader xmlReader = null;
            if (File.Exists("Camera.xml"))
            {
                try
                {
                    xmlReader = XmlReader.Create("Camera.xml");
                    while (xmlReader.Read())
                    {
                        Console.WriteLine(xmlReader.Name);
                        if ((xmlReader.NodeType == XmlNodeType.Element) && (xmlReader.Name == "Camera"))
                        {
                            // GetAttribute by index throws when the attribute is absent; the catch
                            // closes the reader and turns that into null.
                            returnValue = xmlReader.GetAttribute(0);
                            xmlReader.Close();
                            return returnValue;
                        }
                    }
                    // Reached when the document has no Camera element, so the reader is closed and
                    // null is returned.
                    xmlReader.Close();
                }
                catch
                {
                    if (xmlReader != null) xmlReader.Close();
                    return null;
                }

            }
            else
            {
                // A missing file gives null after this console note.
                Console.WriteLine("Don't Have");
            }
            return null;
        }
        public static string getSUBIpAddressFromXML()
        {
            string returnValue;
            XmlReader xmlReader = null;
            if (File.Exists("Camera.xml"))
            {
                try
                {
                    xmlReader = XmlReader.Create("Camera.xml");
                    while (xmlReader.Read())
                    {
                        Console.WriteLine(xmlReader.Name);
                        if ((xmlReader.NodeType == XmlNodeType.Element) && (xmlReader.Name == "Camera"))
                        {
                            // Index 1 is SUBIPAddress in the writer's order, and an absent
                            // attribute throws into the catch and gives null, as in the PTZ
                            // reader.
                            returnValue = xmlReader.GetAttribute(1);
                            xmlReader.Close();
                            return returnValue;
                        }
                    }
                    xmlReader.Close();
                }
                catch
                {
                    if (xmlReader != null) xmlReader.Close();
                    return null;
                }

            }
            else
            {
                Console.WriteLine("Don't Have");
            }
            return null;
        }
        public static string getSUBImagePathFromXML()
        {
            string returnValue;
            XmlReader xmlReader = null;
            if (File.Exists("Camera.xml"))
            {
                try
                {
                    xmlReader = XmlReader.Create("Camera.xml");
                    while (xmlReader.Read())
                    {
                        Console.WriteLine(xmlReader.Name);
                        if ((xmlReader.NodeType == XmlNodeType.Element) && (xmlReader.Name == "Camera"))
                        {
                            // Index 3, not 2, because SUBIMAGEPath is written after
                            // IsStilImageModeth.
                            returnValue = xmlReader.GetAttribute(3);
                            xmlReader.Close();
                            return returnValue;
                        }
                    }
                    xmlReader.Close();
                }
                catch
                {
                    if (xmlReader != null) xmlReader.Close();
                    return null;
                }

            }
            else
            {
                Console.WriteLine("Don't Have");
            }
            return null;
        }
        public static string getIsStilModeFromXML()
        {
            string returnValue;
            XmlReader xmlReader = null;
            if (File.Exists("Camera.xml"))
            {
                try
                {
                    xmlReader = XmlReader.Create("Camera.xml");
                    while (xmlReader.Read())
                    {
                        Console.WriteLine(xmlReader.Name);
                        if ((xmlReader.NodeType == XmlNodeType.Element) && (xmlReader.Name == "Camera"))
                        {
                            // Index 2 is IsStilImageModeth, so the result is the string "1" or
                            // "0", or null on any failure.
                            returnValue = xmlReader.GetAttribute(2);
                            xmlReader.Close();
                            return returnValue;
                        }
                    }
                    xmlReader.Close();
                }
                catch
                {
                    if (xmlReader != null) xmlReader.Close();
                    return null;
                }

            }
            else
            {
                Console.WriteLine("Don't Have");
            }
            return null;
        }//end method
        /// <summary>
        /// Returns true only when a reply succeeds within 200 ms. A timeout or other non-success
        /// status returns false without logging. Exceptions such as PingException for an
        /// unresolvable host, or ArgumentException for an empty address, are logged and also return
        /// false.
        /// </summary>
        public static bool CheckReplyFromIPServer(string strIP)
        {
            bool returnValue = false;
            Ping ping = new Ping();
            try
            {
                if (ping.Send(strIP, 200).Status == IPStatus.Success)//反射延遲 200 ms
                {
                        returnValue = true;
                }
                else
                {
                        returnValue = false;
                }
            }
            catch (Exception ex)
            {
                returnValue = false;
                _logger.ErrorFormat("Connecting to IP Address{0} is error:{1}", strIP, ex.Message);
            }
            return returnValue;
        }//end method
    }//end class
}//end namespace
