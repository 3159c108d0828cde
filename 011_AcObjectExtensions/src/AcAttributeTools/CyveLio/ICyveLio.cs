namespace AcAttributeTools.CyveLio {
    using System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="CyveLio.ICyveLio")]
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
}
