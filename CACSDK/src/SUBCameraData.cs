/*
 * Stores a camera's address, port and credentials as plain strings with no validation. Validation
 * is done by SUBCamera before it calls in. The setters always return true. SUBCamera uses only the
 * address and port accessors and keeps its own copy of the credentials.
 */
namespace CACSDK
{
    public class SUBCameraData
    {
        #region 變數宣告
        /// <summary>
        /// Both are null until their setters are called, so a URL built before that holds empty
        /// parts.
        /// </summary>
        private string SubIpAddress;
        private string SubPortNum;

        /// <summary>
        /// 設定認證帳號密碼使用
        /// </summary>
        private string UserName;
        private string Password;
        #endregion

        /// <summary>
        /// IP判斷寫在SUBCamera，這個Class只提供存取介面
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <returns></returns>
        public bool SetIpAddressOfSubCamera(string ipAddress)
        {
            this.SubIpAddress = ipAddress;            
            return true;
        }

        /// <summary>
        /// 供後續要Connection時使用
        /// </summary>
        /// <returns></returns>
        public string GetIpAddressOfSubCamera()
        {
            return this.SubIpAddress;
        }

        public bool SetPortNumOfSubCamera(string portNum)
        {
            this.SubPortNum = portNum;            
            return true;
        }

        public string GetPortNumOfSubCamera()
        {
            return this.SubPortNum;
        }

        /// <summary>
        /// SUBCamera stores credentials in its own fields and does not call this method.
        /// </summary>
        public void SetBasicAuthentication(string UserName, string Password)
        {
            this.UserName = UserName;
            this.Password = Password;
        }

        public void GetBasicAuthentication()
        {
        }
    }
}
