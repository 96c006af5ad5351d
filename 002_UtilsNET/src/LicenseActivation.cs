/*
 * Deactivates a license key through the license activation web service. It reports the outcome as
 * an integer code and writes any error message into a native buffer supplied by the caller.
 * DeactivateKeyDotNET builds a BasicHttpBinding for the URL, probes the endpoint with a plain HTTP
 * request, then calls Deactivate on the generated client. Service faults map to negative codes and
 * their message is copied out. Other failures give -6 with an empty message. MaskLicenseKey hides
 * the key in log lines.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;
using System.Net;
using System.Net.Security;
using System.ServiceModel;
using System.ServiceModel.Channels;

using Utils.NET.LicenseActivationService;

namespace Utils.NET
{
    public static class LicenseActivation
    {
        /// <summary>
        /// Size in bytes of the native error buffer the caller must supply; the last byte is kept
        /// for the terminating zero.
        /// </summary>
        private static readonly int maxPath = 260;

        public static int DeactivateKeyDotNET(
            [MarshalAs(UnmanagedType.LPStr)] string licenseKey,
            [MarshalAs(UnmanagedType.LPStr)] string url,
            [MarshalAs(UnmanagedType.LPStr)] string language,
            IntPtr pointerToErrorMessage)
        {
            LogTools.WriteLog(String.Format("Started with parameters ({0}, {1})", MaskLicenseKey(licenseKey), url));

            // Zeroes the whole buffer first, so it reads as an empty C string when no fault
            // message is copied and stays terminated after a partial copy.
            Marshal.Copy(new byte[maxPath], 0, pointerToErrorMessage, maxPath);

            // Replaces the process-wide callback, so from here on every HTTPS call in the process
            // accepts only certificates with no policy errors.
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;

            byte[] result = new byte[0];
            int resultValue = 0;

            BasicHttpBinding binding = new BasicHttpBinding();
            // Removes the binding's default 64 KB receive limit.
            binding.MaxReceivedMessageSize = Int32.MaxValue;
            EndpointAddress endpointAddress = new EndpointAddress(url);

            if (endpointAddress.Uri.Scheme == Uri.UriSchemeHttps)
            {
                binding.Security.Mode = BasicHttpSecurityMode.Transport;
            }

            LogTools.WriteLog(String.Format("Connecting to LicenseActivationClient on {0}", url));
            
            using (LicenseActivationClient client = new LicenseActivationClient(binding, endpointAddress))
            {
                
                ActivationInputData inputData = new ActivationInputData();

                inputData.KeyNumber = licenseKey;
                inputData.Language = language;


                try
                {
                    // Probes the endpoint with a plain request limited to 10 seconds before the
                    // service call. A non-200 status gives -6, and GetResponse throwing on an
                    // error status or timeout also ends in -6 through the general catch.
                    HttpWebRequest request = WebRequest.Create(client.Endpoint.Address.Uri) as HttpWebRequest;
                    request.Timeout = 10000;

                    using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
                    {
                        if (response.StatusCode == HttpStatusCode.OK)
                        {
                            LogTools.WriteLog(String.Format("Calling LicenseActivationClient.Deactivate({0})", MaskLicenseKey(licenseKey)));
                            client.Deactivate(inputData);
                            LogTools.WriteLog("Calling LicenseActivationClient.Deactivate successfull");
                        }
                        else
                        {
                            resultValue = -6;
                        }
                    }                    
                }
                catch (FaultException<ActivationFault> ex)
                {
                    result = Encoding.UTF8.GetBytes(ex.Detail.ErrorMessage);

                    LogTools.WriteLog(String.Format("Calling LicenseActivationClient.Deactivate failed. Reason: {0}", ex.Detail.ErrorMessage));

                    // Codes: 0 success, -2 already deactivated, -3 key not found, -4 not valid for
                    // deactivation, -5 never activated, -1 any other fault code.
                    switch (ex.Detail.ErrorCode)
                    {
                        case ActivationErrorCode.LicenseKeyWasAlreadyDeactivated:
                            resultValue = -2;
                            break;

                        case ActivationErrorCode.LicenseKeyIsNotFoundInDatabase:
                            resultValue = -3;
                            break;

                        case ActivationErrorCode.LicenseKeyIsNotValidForDeactivation:
                            resultValue = -4;
                            break;

                        case ActivationErrorCode.LicenseKeyWasNotActivatedYetAndCanNotBeDeactivated:
                            resultValue = -5;
                            break;

                        default:
                            resultValue = -1;

                            break;
                    }
                    
                }
                catch (Exception)
                {
                    resultValue = -6;
                }
            }


            // Copies at most 259 bytes, so the last byte keeps the zero from the earlier clear; a
            // 300-byte message is cut to its first 259 bytes.
            Marshal.Copy(result, 0, pointerToErrorMessage, Math.Min(result.Length, maxPath - 1));
            LogTools.WriteLog(String.Format("Returning value {0}", resultValue));

            return resultValue;
        }

        private static string MaskLicenseKey(string licenseKey)
        {
            // Shows only the last four characters, e.g. ABCD1234 becomes ****1234; null, empty or
            // keys of four characters or fewer give ****.
            if (String.IsNullOrEmpty(licenseKey) || licenseKey.Length <= 4)
                return "****";

            return new String('*', licenseKey.Length - 4) + licenseKey.Substring(licenseKey.Length - 4);
        }
    }
}
