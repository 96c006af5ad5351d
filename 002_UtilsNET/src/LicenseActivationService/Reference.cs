namespace Utils.NET.LicenseActivationService {
    using System.Runtime.Serialization;
    using System;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ActivationInputData", Namespace="http://nllicenseactivation.mellator.com/")]
    [System.SerializableAttribute()]
    public partial class ActivationInputData : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CompanyField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CountryField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EmailField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string KeyNumberField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LanguageField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool NotifyCustomerAboutFutureSoftwareUpdatesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string OriginalKeyNumberField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ProxyEndpointField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ReasonField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string RegistrationNumberField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool SendEmailToCustomerField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int activationTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int oemIdField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Company {
            get {
                return this.CompanyField;
            }
            set {
                if ((object.ReferenceEquals(this.CompanyField, value) != true)) {
                    this.CompanyField = value;
                    this.RaisePropertyChanged("Company");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Country {
            get {
                return this.CountryField;
            }
            set {
                if ((object.ReferenceEquals(this.CountryField, value) != true)) {
                    this.CountryField = value;
                    this.RaisePropertyChanged("Country");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Email {
            get {
                return this.EmailField;
            }
            set {
                if ((object.ReferenceEquals(this.EmailField, value) != true)) {
                    this.EmailField = value;
                    this.RaisePropertyChanged("Email");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string KeyNumber {
            get {
                return this.KeyNumberField;
            }
            set {
                if ((object.ReferenceEquals(this.KeyNumberField, value) != true)) {
                    this.KeyNumberField = value;
                    this.RaisePropertyChanged("KeyNumber");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Language {
            get {
                return this.LanguageField;
            }
            set {
                if ((object.ReferenceEquals(this.LanguageField, value) != true)) {
                    this.LanguageField = value;
                    this.RaisePropertyChanged("Language");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                if ((object.ReferenceEquals(this.NameField, value) != true)) {
                    this.NameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool NotifyCustomerAboutFutureSoftwareUpdates {
            get {
                return this.NotifyCustomerAboutFutureSoftwareUpdatesField;
            }
            set {
                if ((this.NotifyCustomerAboutFutureSoftwareUpdatesField.Equals(value) != true)) {
                    this.NotifyCustomerAboutFutureSoftwareUpdatesField = value;
                    this.RaisePropertyChanged("NotifyCustomerAboutFutureSoftwareUpdates");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string OriginalKeyNumber {
            get {
                return this.OriginalKeyNumberField;
            }
            set {
                if ((object.ReferenceEquals(this.OriginalKeyNumberField, value) != true)) {
                    this.OriginalKeyNumberField = value;
                    this.RaisePropertyChanged("OriginalKeyNumber");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ProxyEndpoint {
            get {
                return this.ProxyEndpointField;
            }
            set {
                if ((object.ReferenceEquals(this.ProxyEndpointField, value) != true)) {
                    this.ProxyEndpointField = value;
                    this.RaisePropertyChanged("ProxyEndpoint");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Reason {
            get {
                return this.ReasonField;
            }
            set {
                if ((object.ReferenceEquals(this.ReasonField, value) != true)) {
                    this.ReasonField = value;
                    this.RaisePropertyChanged("Reason");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string RegistrationNumber {
            get {
                return this.RegistrationNumberField;
            }
            set {
                if ((object.ReferenceEquals(this.RegistrationNumberField, value) != true)) {
                    this.RegistrationNumberField = value;
                    this.RaisePropertyChanged("RegistrationNumber");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SendEmailToCustomer {
            get {
                return this.SendEmailToCustomerField;
            }
            set {
                if ((this.SendEmailToCustomerField.Equals(value) != true)) {
                    this.SendEmailToCustomerField = value;
                    this.RaisePropertyChanged("SendEmailToCustomer");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int activationType {
            get {
                return this.activationTypeField;
            }
            set {
                if ((this.activationTypeField.Equals(value) != true)) {
                    this.activationTypeField = value;
                    this.RaisePropertyChanged("activationType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int oemId {
            get {
                return this.oemIdField;
            }
            set {
                if ((this.oemIdField.Equals(value) != true)) {
                    this.oemIdField = value;
                    this.RaisePropertyChanged("oemId");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ActivationFault", Namespace="http://nllicenseactivation.mellator.com/")]
    [System.SerializableAttribute()]
    public partial class ActivationFault : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string[] ActivatedProxyEndpointsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DetailedMessageField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private ActivationErrorCode ErrorCodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ErrorMessageField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string[] ActivatedProxyEndpoints {
            get {
                return this.ActivatedProxyEndpointsField;
            }
            set {
                if ((object.ReferenceEquals(this.ActivatedProxyEndpointsField, value) != true)) {
                    this.ActivatedProxyEndpointsField = value;
                    this.RaisePropertyChanged("ActivatedProxyEndpoints");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DetailedMessage {
            get {
                return this.DetailedMessageField;
            }
            set {
                if ((object.ReferenceEquals(this.DetailedMessageField, value) != true)) {
                    this.DetailedMessageField = value;
                    this.RaisePropertyChanged("DetailedMessage");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ActivationErrorCode ErrorCode {
            get {
                return this.ErrorCodeField;
            }
            set {
                if ((this.ErrorCodeField.Equals(value) != true)) {
                    this.ErrorCodeField = value;
                    this.RaisePropertyChanged("ErrorCode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ErrorMessage {
            get {
                return this.ErrorMessageField;
            }
            set {
                if ((object.ReferenceEquals(this.ErrorMessageField, value) != true)) {
                    this.ErrorMessageField = value;
                    this.RaisePropertyChanged("ErrorMessage");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ActivationOutputData", Namespace="http://nllicenseactivation.mellator.com/")]
    [System.SerializableAttribute()]
    public partial class ActivationOutputData : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ActivationCodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsEmailSentField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ActivationCode {
            get {
                return this.ActivationCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.ActivationCodeField, value) != true)) {
                    this.ActivationCodeField = value;
                    this.RaisePropertyChanged("ActivationCode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsEmailSent {
            get {
                return this.IsEmailSentField;
            }
            set {
                if ((this.IsEmailSentField.Equals(value) != true)) {
                    this.IsEmailSentField = value;
                    this.RaisePropertyChanged("IsEmailSent");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ActivationErrorCode", Namespace="http://schemas.datacontract.org/2004/07/WelvaNia.NetCommon.Activation")]
    public enum ActivationErrorCode {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ActivationLimitReached = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CompanyMustBeEntered = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CountryMustBeEntered = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EmailMustBeEntered = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ErrorRetrieveingDataFromDatabase = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ErrorUpdatingDatabaseData = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ErrorWhileCreatingActivationCode = 6,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LicenseKeyIsNotFoundInDatabase = 7,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LicenseKeyIsNotValid = 8,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LicenseKeyIsNotValidAnymore = 9,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LicenseKeyIsNotValidForDeactivation = 10,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LicenseKeyIsNotValidForSelectedOEM = 11,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LicenseKeyIsNotValidForSelectedTypeOfActivation = 12,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LicenseKeyMustBeEntered = 13,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LicenseKeyVersionIsNotValid = 14,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LicenseKeyWasAlreadyDeactivated = 15,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LicenseKeyWasAlreadyUpgraded = 16,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LicenseKeyWasIssuedWithDongle = 17,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LicenseKeyWasIssuedWithDongleAndCanNotBeDeactivated = 18,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LicenseKeyWasNotActivatedYetAndCanNotBeDeactivated = 19,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LicensePackCannotBeDeactivated = 20,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NameMustBeEntered = 21,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ReasonForAnotherActivationRequired = 22,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RegistrationNumberIsNotValid = 23,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RegistrationNumberMustBeEntered = 24,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://nllicenseactivation.mellator.com/", ConfigurationName="LicenseActivationService.ILicenseActivation")]
    public interface ILicenseActivation {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://nllicenseactivation.mellator.com/ILicenseActivation/Activate", ReplyAction="http://nllicenseactivation.mellator.com/ILicenseActivation/ActivateResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Utils.NET.LicenseActivationService.ActivationFault), Action="http://nllicenseactivation.mellator.com/ILicenseActivation/ActivateActivationFaultFault" +
            "", Name="ActivationFault")]
        Utils.NET.LicenseActivationService.ActivationOutputData Activate(Utils.NET.LicenseActivationService.ActivationInputData activationInputData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://nllicenseactivation.mellator.com/ILicenseActivation/Activate", ReplyAction="http://nllicenseactivation.mellator.com/ILicenseActivation/ActivateResponse")]
        System.Threading.Tasks.Task<Utils.NET.LicenseActivationService.ActivationOutputData> ActivateAsync(Utils.NET.LicenseActivationService.ActivationInputData activationInputData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://nllicenseactivation.mellator.com/ILicenseActivation/Deactivate", ReplyAction="http://nllicenseactivation.mellator.com/ILicenseActivation/DeactivateResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Utils.NET.LicenseActivationService.ActivationFault), Action="http://nllicenseactivation.mellator.com/ILicenseActivation/DeactivateActivationFault" +
            "Fault", Name="ActivationFault")]
        void Deactivate(Utils.NET.LicenseActivationService.ActivationInputData activationInputData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://nllicenseactivation.mellator.com/ILicenseActivation/Deactivate", ReplyAction="http://nllicenseactivation.mellator.com/ILicenseActivation/DeactivateResponse")]
        System.Threading.Tasks.Task DeactivateAsync(Utils.NET.LicenseActivationService.ActivationInputData activationInputData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://nllicenseactivation.mellator.com/ILicenseActivation/GetVendorInfo", ReplyAction="http://nllicenseactivation.mellator.com/ILicenseActivation/GetVendorInfoResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Utils.NET.LicenseActivationService.ActivationFault), Action="http://nllicenseactivation.mellator.com/ILicenseActivation/GetVendorInfoActivationFa" +
            "ultFault", Name="ActivationFault")]
        string GetVendorInfo(int id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://nllicenseactivation.mellator.com/ILicenseActivation/GetVendorInfo", ReplyAction="http://nllicenseactivation.mellator.com/ILicenseActivation/GetVendorInfoResponse")]
        System.Threading.Tasks.Task<string> GetVendorInfoAsync(int id);
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class LicenseActivationClient : System.ServiceModel.ClientBase<Utils.NET.LicenseActivationService.ILicenseActivation>, Utils.NET.LicenseActivationService.ILicenseActivation {
        
        public LicenseActivationClient() {
        }
        
        public LicenseActivationClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public LicenseActivationClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public LicenseActivationClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public LicenseActivationClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public Utils.NET.LicenseActivationService.ActivationOutputData Activate(Utils.NET.LicenseActivationService.ActivationInputData activationInputData) {
            return base.Channel.Activate(activationInputData);
        }
        
        public System.Threading.Tasks.Task<Utils.NET.LicenseActivationService.ActivationOutputData> ActivateAsync(Utils.NET.LicenseActivationService.ActivationInputData activationInputData) {
            return base.Channel.ActivateAsync(activationInputData);
        }
        
        public void Deactivate(Utils.NET.LicenseActivationService.ActivationInputData activationInputData) {
            base.Channel.Deactivate(activationInputData);
        }
        
        public System.Threading.Tasks.Task DeactivateAsync(Utils.NET.LicenseActivationService.ActivationInputData activationInputData) {
            return base.Channel.DeactivateAsync(activationInputData);
        }
        
        public string GetVendorInfo(int id) {
            return base.Channel.GetVendorInfo(id);
        }
        
        public System.Threading.Tasks.Task<string> GetVendorInfoAsync(int id) {
            return base.Channel.GetVendorInfoAsync(id);
        }
    }
}
