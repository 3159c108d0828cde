/*
 * Declares the WCF service contract that CyveLio implements. Every member is an OperationContract
 * callable remotely for license, tool, company and update lookups. Only strings, ints, bools,
 * string lists and string dictionaries cross the wire.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace QuaviNor
{
    [ServiceContract]
    public interface ICyveLio
    {
        [OperationContract]
        List<string> requestCompany(string _machineid);

        [OperationContract]
        void saveCompany(int _companyID, string _name, string _ort, string _ansprechpartner, string _email, bool _doAdvertise);

        [OperationContract]
        void requestOffer(string _snr);

        [OperationContract]
        void killLicenseUsage(string _toolID, string _toolName, string _acadVersion, string _machineID, string _key);

        [OperationContract]
        int registerTool(string _toolName, string _acadVersion);

        [OperationContract]
        bool isExecutable(string _machineId, string _name, string _domain, string _os, string _key);

        [OperationContract]
        string getActiveTestLicenseKey(string _machineId, string _key);

        [OperationContract]
        bool activateLicense(string _machineId, string _name, string _domain, string _os, string _key);

        /// <summary>
        /// WCF names message parts after these parameter names, so clients send productID and
        /// version even though the implementation calls them _toolID and _toolVersion.
        /// </summary>
        [OperationContract]
        string getUpdateLocation(int productID, string version);

        [OperationContract]
        bool addCompany(string _name, string _ort, string _ansprechpartner, string _email, bool _doAdvertise, string _key);

        [OperationContract]
        Dictionary<string, string> getLicenseInfo(String _key);

        [OperationContract]
        Dictionary<string, string> getLicenseInfoByMachineId(String _machineId, String _toolName, String _acadVersion);

        [OperationContract]
        Dictionary<string, string> getCompany(String _key);
    }
}
