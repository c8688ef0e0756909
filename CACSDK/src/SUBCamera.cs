/*
 * Wraps HTTP access to a camera. SetIpAddressOfSubCamera and SetPortNumOfSubCamera store the
 * address and port in a SUBCameraData instance, and the address must first pass a dotted-quad
 * regex. SetBasicAuthentication keeps credentials only when both are non-empty. Both request
 * methods build a URL from "address:port", read the whole response body in 1 KB chunks and decode
 * it as a WPF BitmapImage. GetJPEGFile reports failure through uint codes, while SUBStartService
 * returns null.
 */
using System;
using System.Net;
using System.Text;
using System.Windows.Media;
using System.Text.RegularExpressions;
using System.Windows.Media.Imaging;
using System.IO;


namespace CACSDK
{
    public class SUBCamera
    {
   
        /// <summary>
        /// Status codes returned by the public methods; this class only ever returns
        /// ERROR_NO_ERROR, ERROR_SET_IP_SUB and ERROR_GET_SUB_JPEG.
        /// </summary>
        private const uint ERROR_NO_ERROR = 0;
        private const uint ERROR_SET_IP_SUB = 4353;
        private const uint ERROR_SET_IP_PTZ = 14849;
        private const uint ERROR_GET_SUB_JPEG = 4865;
        private const uint ERROR_GET_PTZ_JPEG = 15361;
        private const uint ERROR_SET_MODEL_NUMBER = 12545;
        private const uint ERROR_SET_INSTALL_POSITION = 12801;
        private const uint ERROR_WRONG_ZOOM = 13570;
        private const uint ERROR_WRONG_COORDINATION = 13571;
        private const uint ERROR_CLICK_SUB = 13825;
        private const uint ERROR_CLICK_SUB_TWO_POINTS = 14337;
        private const uint ERROR_GENERAL_CALI = 14593;
        /// <summary>
        /// {0} is filled with the stored address and port joined by a colon.
        /// </summary>
        private const string URL_CAMERA_GET_IMAGE = "http://{0}/cgi-bin/view.cgi?action=snapshot&n=1";
        private const string URL_START_CAMERA = "http://{0}/cgi-bin/view.cgi?action=start";

        /// <summary>
        /// Holds only address and port for this class; the credentials live in the username and
        /// password fields below.
        /// </summary>
        private SUBCameraData SubCameraData;
        private string username;
        private string password;

        public SUBCamera()
        {
            this.SubCameraData = new SUBCameraData();

        }

        /// <summary>
        /// 判斷IP格式
        /// </summary>
        /// <param name="ipStr"></param>
        /// <returns></returns>
        private bool IsIPAddress(string ipStr)
        {
            // The first octet must be 1–255 and the other three 0–255. A first octet of 0, or any
            // octet with a leading zero, fails to match.
            string pattern = @"^([1-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])(\.([0-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])){3}$";
            Regex regex = new Regex(pattern);
            bool isCorrect = false;
            // The regex would already reject an empty string. A null ipStr is not caught here and
            // reaches IsMatch, which throws ArgumentNullException.
            if (ipStr == "")
            {
                isCorrect = false;
            }
            else
            {
                isCorrect = regex.IsMatch(ipStr);
            }
            return isCorrect;
        }

        
        /// <summary>
        /// On an invalid address the previously stored address is kept and ERROR_SET_IP_SUB is
        /// returned.
        /// </summary>
        public uint SetIpAddressOfSubCamera(string ipAddress)
        {
            if (this.IsIPAddress(ipAddress))
            {
                this.SubCameraData.SetIpAddressOfSubCamera(ipAddress);
                return ERROR_NO_ERROR;
            }
            return ERROR_SET_IP_SUB;
        }
        public string GetPortNumOfSubCamera()
        {
            return this.SubCameraData.GetPortNumOfSubCamera();
        }
        /// <summary>
        /// The port is not validated; any string is stored and later concatenated straight into the
        /// URL.
        /// </summary>
        public uint SetPortNumOfSubCamera(String portNum)
        {
            this.SubCameraData.SetPortNumOfSubCamera(portNum);
            return ERROR_NO_ERROR;
        }
        public string GetIpAddressOfSubCamera()
        {
            return this.SubCameraData.GetIpAddressOfSubCamera();
        }
        /// <summary>
        /// If either value is null or empty the call does nothing, and earlier credentials stay in
        /// effect.
        /// </summary>
        public void SetBasicAuthentication(string UserName, string Password)
        {            

            if (this.checkBasicAuthentication(UserName, Password))
            {
                username = UserName;
                password = Password;
            }     
         
        }

        private void SetBasicAuthHeader(WebRequest req, String userName, String userPassword)
        {
            string authInfo = userName + ":" + userPassword;
            // Encoding.Default depends on the platform, so non-ASCII characters in the name or
            // password may produce different bytes on different machines.
            authInfo = Convert.ToBase64String(Encoding.Default.GetBytes(authInfo));
            // Setting the header directly sends credentials with the first request instead of
            // waiting for a 401 challenge.
            req.Headers["Authorization"] = "Basic " + authInfo;
        }

        public uint GetJPEGFile(ref ImageSource imageSrc)
        {
            String sub_ip = this.SubCameraData.GetIpAddressOfSubCamera();
            String sub_port = this.SubCameraData.GetPortNumOfSubCamera();
            // Checked again here because SetBasicAuthentication may never have succeeded; without
            // credentials no request is sent.
            if (this.checkBasicAuthentication(username, password))
            {
                try
                {
                    byte[] result = new byte[0];
                    var request = (HttpWebRequest)WebRequest.Create(String.Format(URL_CAMERA_GET_IMAGE, sub_ip + ":" + sub_port));
                    this.SetBasicAuthHeader(request, username, password);
                    // GetResponse throws a WebException for error status codes, which the catch
                    // below turns into ERROR_GET_SUB_JPEG.
                    var response = (HttpWebResponse)request.GetResponse();
                    byte[] buffer = new byte[1024];
                    using (Stream outStream = response.GetResponseStream())
                    {
                        MemoryStream output = new MemoryStream();
                        while (true)
                        {
                            int bytesread = outStream.Read(buffer, 0, buffer.Length);
                            if (bytesread == 0) break;
                            output.Write(buffer, 0, bytesread);
                        }
                        result = output.ToArray();
                        // A decoding failure also throws into the catch, so ERROR_GET_SUB_JPEG
                        // covers both network and image errors.
                        imageSrc = this.ByteToImage(result);
                        output.Close();
                        return ERROR_NO_ERROR;
                    }
                }
                catch
                {
                    imageSrc = null;
                    return ERROR_GET_SUB_JPEG;
                }
            }
            else
            {
                imageSrc = null;
                return ERROR_GET_SUB_JPEG;
            }
        }

        /// <summary>
        /// Returns the decoded response body as an image, or null if the request, reading or
        /// decoding fails.
        /// </summary>
        public ImageSource SUBStartService()
        {           
            // Unlike GetJPEGFile, credentials are not checked, so the request is sent even when
            // none were set.
            byte[] result = new byte[0];
            //HttpWebRequest refer to system.net namespace
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(String.Format(URL_START_CAMERA, this.SubCameraData.GetIpAddressOfSubCamera() + ":" + this.SubCameraData.GetPortNumOfSubCamera()));
            //驗證基本認證帳號密碼
            NetworkCredential myNetworkCredential = new NetworkCredential(username, password);
            // Credentials assigned this way are only sent after the server answers with an
            // authentication challenge.
            request.Credentials = myNetworkCredential;

            // The request is created before this try, so an unusable URL, for example when no
            // address was set, throws from WebRequest.Create to the caller instead of returning
            // null.
            try
            {                
                // refer to HttpWebResponse to System.Net namespace
                var response = (HttpWebResponse)request.GetResponse();
                byte[] buffer = new byte[1024];
                using (Stream outStream = response.GetResponseStream())
                {
                    MemoryStream output = new MemoryStream();

                    // 關連串流轉byte運作方式
                    while (true)
                    {
                        int bytesread = outStream.Read(buffer, 0, buffer.Length);
                        if (bytesread == 0) break;
                        output.Write(buffer, 0, bytesread);
                    }

                    // 結束關連後資料就保留在output
                    result = output.ToArray();
                    ImageSource img = ByteToImage(result);
                    output.Close();
                    return img;
                }
            } catch
            {
                return null;
            } 
        }

        /// <summary>
        /// Both values must be non-null and non-empty; whitespace-only values pass.
        /// </summary>
        private bool checkBasicAuthentication(string UserName, string Password)
        {
            if (string.IsNullOrEmpty(UserName))
            {
                return false;
            }
            if (string.IsNullOrEmpty(Password))
            {
                return false;
            }
            return true;
        }       

        private bool checkIpAddressFormat(String ipAddress)
        {
            string pattern = @"^([1-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])(\.([0-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])){3}$";
            Regex regex = new Regex(pattern);
            bool isCorrect = false;
            if (ipAddress == "")
            {
                isCorrect = false;
            }
            else
            {
                isCorrect = regex.IsMatch(ipAddress);
            }
            return isCorrect;
        }
  
        /// <summary>
        /// The MemoryStream is handed to the bitmap as its source and is not closed here.
        /// </summary>
        private ImageSource ByteToImage(byte[] imageData)
        {
            BitmapImage biImg = new BitmapImage();
            MemoryStream ms = new MemoryStream(imageData);
            biImg.BeginInit();
            biImg.StreamSource = ms;
            biImg.EndInit();
            return biImg;
        }
    }
}
