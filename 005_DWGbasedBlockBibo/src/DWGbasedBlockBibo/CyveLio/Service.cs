namespace DWGbasedBlockBibo.CyveLio {
    using System.Diagnostics;
    using System.ServiceModel;
    using System.Collections.Generic;
    
    
    [System.ServiceModel.ServiceContractAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface ICyveLio {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICyveLio/requestCompany", ReplyAction="http://tempuri.org/ICyveLio/requestCompanyResponse")]
        string[] requestCompany(string _machineid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICyveLio/saveCompany", ReplyAction="http://tempuri.org/ICyveLio/saveCompanyResponse")]
        void saveCompany(int _companyID, string _name, string _ort, string _ansprechpartner, string _email, bool _doAdvertise);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICyveLio/requestOffer", ReplyAction="http://tempuri.org/ICyveLio/requestOfferResponse")]
        void requestOffer(string _snr);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICyveLio/killLicenseUsage", ReplyAction="http://tempuri.org/ICyveLio/killLicenseUsageResponse")]
        void killLicenseUsage(string _toolID, string _toolName, string _acadVersion, string _machineID, string _key);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICyveLio/registerTool", ReplyAction="http://tempuri.org/ICyveLio/registerToolResponse")]
        int registerTool(string _toolName, string _acadVersion);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICyveLio/isExecutable", ReplyAction="http://tempuri.org/ICyveLio/isExecutableResponse")]
        bool isExecutable(string _machineId, string _name, string _domain, string _os, string _key);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICyveLio/getActiveTestLicenseKey", ReplyAction="http://tempuri.org/ICyveLio/getActiveTestLicenseKeyResponse")]
        string getActiveTestLicenseKey(string _machineId, string _key);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICyveLio/activateLicense", ReplyAction="http://tempuri.org/ICyveLio/activateLicenseResponse")]
        bool activateLicense(string _machineId, string _name, string _domain, string _os, string _key);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICyveLio/getUpdateLocation", ReplyAction="http://tempuri.org/ICyveLio/getUpdateLocationResponse")]
        string getUpdateLocation(int productID, string version);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICyveLio/addCompany", ReplyAction="http://tempuri.org/ICyveLio/addCompanyResponse")]
        bool addCompany(string _name, string _ort, string _ansprechpartner, string _email, bool _doAdvertise, string _key);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICyveLio/getLicenseInfo", ReplyAction="http://tempuri.org/ICyveLio/getLicenseInfoResponse")]
        System.Collections.Generic.Dictionary<string, string> getLicenseInfo(string _key);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICyveLio/getLicenseInfoByMachineId", ReplyAction="http://tempuri.org/ICyveLio/getLicenseInfoByMachineIdResponse")]
        System.Collections.Generic.Dictionary<string, string> getLicenseInfoByMachineId(string _machineId, string _toolName, string _acadVersion);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICyveLio/getCompany", ReplyAction="http://tempuri.org/ICyveLio/getCompanyResponse")]
        System.Collections.Generic.Dictionary<string, string> getCompany(string _key);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface ICyveLioChannel : DWGbasedBlockBibo.CyveLio.ICyveLio, System.ServiceModel.IClientChannel {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class CyveLioClient : System.ServiceModel.ClientBase<DWGbasedBlockBibo.CyveLio.ICyveLio>, DWGbasedBlockBibo.CyveLio.ICyveLio {
        
        public CyveLioClient() {
        }
        
        public CyveLioClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public CyveLioClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public CyveLioClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public CyveLioClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public string[] requestCompany(string _machineid) {
            return base.Channel.requestCompany(_machineid);
        }
        
        public void saveCompany(int _companyID, string _name, string _ort, string _ansprechpartner, string _email, bool _doAdvertise) {
            base.Channel.saveCompany(_companyID, _name, _ort, _ansprechpartner, _email, _doAdvertise);
        }
        
        public void requestOffer(string _snr) {
            base.Channel.requestOffer(_snr);
        }
        
        public void killLicenseUsage(string _toolID, string _toolName, string _acadVersion, string _machineID, string _key) {
            base.Channel.killLicenseUsage(_toolID, _toolName, _acadVersion, _machineID, _key);
        }
        
        public int registerTool(string _toolName, string _acadVersion) {
            return base.Channel.registerTool(_toolName, _acadVersion);
        }
        
        public bool isExecutable(string _machineId, string _name, string _domain, string _os, string _key) {
            return base.Channel.isExecutable(_machineId, _name, _domain, _os, _key);
        }
        
        public string getActiveTestLicenseKey(string _machineId, string _key) {
            return base.Channel.getActiveTestLicenseKey(_machineId, _key);
        }
        
        public bool activateLicense(string _machineId, string _name, string _domain, string _os, string _key) {
            return base.Channel.activateLicense(_machineId, _name, _domain, _os, _key);
        }
        
        public string getUpdateLocation(int productID, string version) {
            return base.Channel.getUpdateLocation(productID, version);
        }
        
        public bool addCompany(string _name, string _ort, string _ansprechpartner, string _email, bool _doAdvertise, string _key) {
            return base.Channel.addCompany(_name, _ort, _ansprechpartner, _email, _doAdvertise, _key);
        }
        
        public System.Collections.Generic.Dictionary<string, string> getLicenseInfo(string _key) {
            return base.Channel.getLicenseInfo(_key);
        }
        
        public System.Collections.Generic.Dictionary<string, string> getLicenseInfoByMachineId(string _machineId, string _toolName, string _acadVersion) {
            return base.Channel.getLicenseInfoByMachineId(_machineId, _toolName, _acadVersion);
        }
        
        public System.Collections.Generic.Dictionary<string, string> getCompany(string _key) {
            return base.Channel.getCompany(_key);
        }
    }
}
