using System;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.ComponentModel;
using Engine.MultiThreading.AppLicensingServiceReference;
using System.ServiceModel;

namespace Engine.MultiThreading.License
{
    [LicenseProvider(typeof(IntelliLockLicenseProvider))]
    public class LicenseManager
    {

        private IntelliLockLicense intelliLockLicense;
        protected String license;
        public String UserInfo;
        private Uri serviceUri = new Uri("http://www.licensing.example/AppLicensing/AppLicensingService.asmx");

        static LicenseManager()
        {
            System.ComponentModel.LicenseManager.Validate(typeof(LicenseManager));
        }

        public LicenseManager()
        {

            this.intelliLockLicense = LicenseUtils.License;
            this.UserInfo = this.intelliLockLicense.ReadAdditonalLicenseInformation(true).Trim().ToLower();
            this.license = GetMd5Hash(this.UserInfo);

        }

        #region Protected methods

        protected Boolean IsTrial()
        {
            return this.intelliLockLicense.IsTrial || String.IsNullOrEmpty(UserInfo);
        }

        protected AppLicensingServicePortTypeClient CreateClient()
        {
            GetCurrentUtcDateTime();

            BasicHttpBinding soapBinding = new BasicHttpBinding();
            EndpointAddress address = new EndpointAddress(serviceUri);

            return new AppLicensingServicePortTypeClient(soapBinding, address);
        }

        protected String GetLicenseHash()
        {
            return GetMd5Hash(String.Format("{0}-{1}", (object)this.license, GetMd5Hash(GetCurrentUtcDateTime())));
        }

        #endregion

        #region Private methods

        private String GetCurrentUtcDateTime()
        {
            String datetime = String.Empty;

            WebRequest request = WebRequest.Create(serviceUri);
            request.Method = "GET";

            using (WebResponse response = request.GetResponse())
            {
                // When talking to IIS, this header is an excellent place to get 
                // an accurate time reference (time of the request).
                String date = response.Headers.Get("Date");
                datetime = DateTime.Parse(date).ToString("dd/MM/yyyy hh:mm:ss");
            }

            return datetime;
        }

        private string GetMd5Hash(string input)
        {
            // Create a new instance of the MD5CryptoServiceProvider object.
            MD5 md5Hasher = MD5.Create();

            // Convert the input string to a byte array and compute the hash.
            byte[] data = md5Hasher.ComputeHash(Encoding.ASCII.GetBytes(input));

            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            for (int i = 0; i < data.Length; i++)
            {
                sBuilder.Append(data[i].ToString("x2"));
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();
        }
        #endregion
    }
}
