// Stand-in for the licence activation service, which cannot be had here. It ALWAYS REFUSES:
// Deactivate answers with an ActivationFault and no operation ever succeeds.
using System;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;

using Utils.NET.LicenseActivationService;

namespace LicenseActivationStub
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class RefusingLicenseActivation : ILicenseActivation
    {
        private readonly ActivationErrorCode errorCode;

        public RefusingLicenseActivation(ActivationErrorCode errorCode)
        {
            this.errorCode = errorCode;
        }

        /// <summary>
        /// Hosts the stand-in at the address with a BasicHttpBinding; a GET of the address answers
        /// with the host's help page.
        /// </summary>
        public static ServiceHost Open(string address, ActivationErrorCode errorCode)
        {
            ServiceHost host = new ServiceHost(new RefusingLicenseActivation(errorCode), new Uri(address));
            host.AddServiceEndpoint(typeof(ILicenseActivation), new BasicHttpBinding(), "");
            host.Open();
            return host;
        }

        public void Deactivate(ActivationInputData activationInputData)
        {
            ActivationFault fault = new ActivationFault();
            fault.ErrorCode = errorCode;
            fault.ErrorMessage = String.Format("The licence service stand-in refuses to deactivate the key {0}: {1}.", activationInputData.KeyNumber, errorCode);
            throw new FaultException<ActivationFault>(fault, fault.ErrorMessage);
        }

        public Task DeactivateAsync(ActivationInputData activationInputData) { throw Refusal(); }

        public ActivationOutputData Activate(ActivationInputData activationInputData) { throw Refusal(); }

        public Task<ActivationOutputData> ActivateAsync(ActivationInputData activationInputData) { throw Refusal(); }

        public string GetVendorInfo(int id) { throw Refusal(); }

        public Task<string> GetVendorInfoAsync(int id) { throw Refusal(); }

        private static FaultException Refusal()
        {
            return new FaultException("The licence service stand-in refuses every request.");
        }

        static void Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("Usage: LicenseActivationStub.exe ADDRESS [ActivationErrorCode]");
                return;
            }
            ActivationErrorCode errorCode = args.Length > 1
                ? (ActivationErrorCode)Enum.Parse(typeof(ActivationErrorCode), args[1])
                : ActivationErrorCode.LicenseKeyIsNotFoundInDatabase;

            Open(args[0], errorCode);
            Console.WriteLine("Licence service stand-in at {0}, refusing every request with {1}.", args[0], errorCode);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
