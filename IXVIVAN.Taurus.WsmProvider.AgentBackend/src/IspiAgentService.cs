namespace IXVIVAN.Taurus.WsmProvider.AgentBackend {
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using IXVIVAN.Taurus.IspiAgentService.Interface;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="IspiAgentEndpointBinding", Namespace="http://localhost:23006/services/IspiAgentService/v2")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(IXVIVAN.Taurus.IspiAgentService.Interface.Bean))]
    public class IspiAgentService : System.Web.Services.Protocols.SoapHttpClientProtocol, IXVIVAN.Taurus.IspiAgentService.Interface.IIspiAgentService, IXVIVAN.Taurus.IspiAgentService.Interface.IIspiAgentServiceDataStorage, IXVIVAN.Taurus.IspiAgentService.Interface.IIspiAgentServiceDealer, IXVIVAN.Taurus.IspiAgentService.Interface.IIspiAgentServiceDirectoryService, IXVIVAN.Taurus.IspiAgentService.Interface.IIspiAgentServiceIvm, IXVIVAN.Taurus.IspiAgentService.Interface.IIspiAgentServiceOnline, IXVIVAN.Taurus.IspiAgentService.Interface.IIspiAgentServiceSwtOnline, IXVIVAN.Taurus.IspiAgentService.Interface.IIspiAgentServiceSystemInfo, IXVIVAN.Taurus.IspiAgentService.Interface.IIspiAgentServiceUnspecified {
        public IspiAgentService() {
            this.Url = "http://localhost:23006/services/IspiAgentService/v2";
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("fscRequestReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool fscRequest([System.Xml.Serialization.XmlElementAttribute("dealerNos", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string[] dealerNos, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string vehicleId, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string resourceId, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] IXVIVAN.Taurus.IspiAgentService.Interface.FscSchemaRef schemaRef, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string fscFolder) {
            object[] results = this.Invoke("fscRequest", new object[] {
                        dealerNos,
                        vehicleId,
                        resourceId,
                        schemaRef,
                        fscFolder});
            return ((bool)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void setDatabaseBackupUncLink([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] IXVIVAN.Taurus.IspiAgentService.Interface.UncLink uncLink) {
            this.Invoke("setDatabaseBackupUncLink", new object[] {
                        uncLink});
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void setDatabaseBackupType([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string databaseBackupType) {
            this.Invoke("setDatabaseBackupType", new object[] {
                        databaseBackupType});
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void setDmsConfiguration([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] IXVIVAN.Taurus.IspiAgentService.Interface.DmsConfiguration dmsConfiguration) {
            this.Invoke("setDmsConfiguration", new object[] {
                        dmsConfiguration});
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("setEnvironmentItemValueReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string setEnvironmentItemValue([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string project, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string key, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string value) {
            object[] results = this.Invoke("setEnvironmentItemValue", new object[] {
                        project,
                        key,
                        value});
            return ((string)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getAntaresBlobShareReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.UncLink getAntaresBlobShare() {
            object[] results = this.Invoke("getAntaresBlobShare", new object[0]);
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.UncLink)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getAntaresDeploymentDBUserPwReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string getAntaresDeploymentDBUserPw([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string user) {
            object[] results = this.Invoke("getAntaresDeploymentDBUserPw", new object[] {
                        user});
            return ((string)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getAntaresServiceUrlReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.ServiceUrl getAntaresServiceUrl() {
            object[] results = this.Invoke("getAntaresServiceUrl", new object[0]);
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.ServiceUrl)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getAntaresTransferShareReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.UncLink getAntaresTransferShare() {
            object[] results = this.Invoke("getAntaresTransferShare", new object[0]);
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.UncLink)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getAuftragssteuerungClusterReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.ServiceUrl getAuftragssteuerungCluster([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string distributionPartnerNumber, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="integer")] string outletNumber) {
            object[] results = this.Invoke("getAuftragssteuerungCluster", new object[] {
                        distributionPartnerNumber,
                        outletNumber});
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.ServiceUrl)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getBasicAuthUserReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.ServiceUser getBasicAuthUser() {
            object[] results = this.Invoke("getBasicAuthUser", new object[0]);
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.ServiceUser)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getClientInstallerShareReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.UncLink getClientInstallerShare() {
            object[] results = this.Invoke("getClientInstallerShare", new object[0]);
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.UncLink)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getDynamicAntaresDatabaseReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.DatabaseLink getDynamicAntaresDatabase() {
            object[] results = this.Invoke("getDynamicAntaresDatabase", new object[0]);
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.DatabaseLink)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getDynamicScoreDatabaseReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.DatabaseLink getDynamicScoreDatabase() {
            object[] results = this.Invoke("getDynamicScoreDatabase", new object[0]);
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.DatabaseLink)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getDynamicScoreDBUserPwReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string getDynamicScoreDBUserPw([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string user) {
            object[] results = this.Invoke("getDynamicScoreDBUserPw", new object[] {
                        user});
            return ((string)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getEnvironmentItemValueReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string getEnvironmentItemValue([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string project, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string key) {
            object[] results = this.Invoke("getEnvironmentItemValue", new object[] {
                        project,
                        key});
            return ((string)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getEtkServerReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.ServiceUrl getEtkServer() {
            object[] results = this.Invoke("getEtkServer", new object[0]);
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.ServiceUrl)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getHardwareInfo4IstapReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.HardwareInfo4Istap getHardwareInfo4Istap() {
            object[] results = this.Invoke("getHardwareInfo4Istap", new object[0]);
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.HardwareInfo4Istap)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getInstalledPackagesReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.Inventory getInstalledPackages([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string hostname) {
            object[] results = this.Invoke("getInstalledPackages", new object[] {
                        hostname});
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.Inventory)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getKsdShareReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.UncLink getKsdShare() {
            object[] results = this.Invoke("getKsdShare", new object[0]);
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.UncLink)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getMaxVersionReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string getMaxVersion() {
            object[] results = this.Invoke("getMaxVersion", new object[0]);
            return ((string)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getRessourceAntaresDatabaseReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.DatabaseLink getRessourceAntaresDatabase() {
            object[] results = this.Invoke("getRessourceAntaresDatabase", new object[0]);
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.DatabaseLink)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getRemoteSupportEnabledReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool getRemoteSupportEnabled() {
            object[] results = this.Invoke("getRemoteSupportEnabled", new object[0]);
            return ((bool)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getScoreBrokerServiceUrlReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.ServiceUrl getScoreBrokerServiceUrl() {
            object[] results = this.Invoke("getScoreBrokerServiceUrl", new object[0]);
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.ServiceUrl)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getScoreDatabaseReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.DatabaseLink getScoreDatabase() {
            object[] results = this.Invoke("getScoreDatabase", new object[0]);
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.DatabaseLink)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getScoreDBUserPwReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string getScoreDBUserPw([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string user) {
            object[] results = this.Invoke("getScoreDBUserPw", new object[] {
                        user});
            return ((string)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getServiceUserReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.ServiceUser getServiceUser([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string hostname, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string username, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string context) {
            object[] results = this.Invoke("getServiceUser", new object[] {
                        hostname,
                        username,
                        context});
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.ServiceUser)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getSoftwareInfo4IstapReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.SoftwareInfo4Istap getSoftwareInfo4Istap() {
            object[] results = this.Invoke("getSoftwareInfo4Istap", new object[0]);
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.SoftwareInfo4Istap)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getStaticAntaresDatabaseReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.DatabaseLink getStaticAntaresDatabase() {
            object[] results = this.Invoke("getStaticAntaresDatabase", new object[0]);
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.DatabaseLink)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("isApplicationInstalledReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool isApplicationInstalled([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string application) {
            object[] results = this.Invoke("isApplicationInstalled", new object[] {
                        application});
            return ((bool)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("ossGetCfgStoragePointReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ossGetCfgStoragePoint() {
            object[] results = this.Invoke("ossGetCfgStoragePoint", new object[0]);
            return ((string)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("ossGetInfo4IstapReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.OssInfo4Istap[] ossGetInfo4Istap() {
            object[] results = this.Invoke("ossGetInfo4Istap", new object[0]);
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.OssInfo4Istap[])(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("return", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.OSSCertificate ossProvideCertificate() {
            object[] results = this.Invoke("ossProvideCertificate", new object[0]);
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.OSSCertificate)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("proxyConfigurationReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.ProxyConfiguration getProxyConfiguration() {
            object[] results = this.Invoke("getProxyConfiguration", new object[0]);
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.ProxyConfiguration)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void deregisterService([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string name) {
            this.Invoke("deregisterService", new object[] {
                        name});
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("findServicesReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.ServiceUrl[] findServices([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string name, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string serviceFilter) {
            object[] results = this.Invoke("findServices", new object[] {
                        name,
                        serviceFilter});
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.ServiceUrl[])(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void registerService([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string name, [System.Xml.Serialization.XmlElementAttribute("attributes", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] IXVIVAN.Taurus.IspiAgentService.Interface.Entry[] attributes) {
            this.Invoke("registerService", new object[] {
                        name,
                        attributes});
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("ivmAddDeviceToListReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.AddDeviceToList ivmAddDeviceToList([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] int ip) {
            object[] results = this.Invoke("ivmAddDeviceToList", new object[] {
                        ip});
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.AddDeviceToList)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("ivmDeregisterNotificationListenerReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.DeregisterNotificationListener ivmDeregisterNotificationListener([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string url) {
            object[] results = this.Invoke("ivmDeregisterNotificationListener", new object[] {
                        url});
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.DeregisterNotificationListener)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("ivmGetActiveDeviceListReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.ActiveDeviceListEx ivmGetActiveDeviceList([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] bool available) {
            object[] results = this.Invoke("ivmGetActiveDeviceList", new object[] {
                        available});
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.ActiveDeviceListEx)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("ivmGetDeviceMOSTLogReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.DeviceMOSTLog ivmGetDeviceMOSTLog([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] long handle) {
            object[] results = this.Invoke("ivmGetDeviceMOSTLog", new object[] {
                        handle});
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.DeviceMOSTLog)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("ivmGetDeviceStateReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.DeviceStateEx ivmGetDeviceState([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string id) {
            object[] results = this.Invoke("ivmGetDeviceState", new object[] {
                        id});
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.DeviceStateEx)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("ivmGetMessagesReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.Message1 ivmGetMessages([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] long handle, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] bool all) {
            object[] results = this.Invoke("ivmGetMessages", new object[] {
                        handle,
                        all});
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.Message1)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("ivmRefreshSessionReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.RefreshSession ivmRefreshSession([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] long handle) {
            object[] results = this.Invoke("ivmRefreshSession", new object[] {
                        handle});
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.RefreshSession)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("ivmRegisterNotificationListenerReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.RegisterNotificationListener ivmRegisterNotificationListener([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string url) {
            object[] results = this.Invoke("ivmRegisterNotificationListener", new object[] {
                        url});
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.RegisterNotificationListener)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("ivmReleaseDeviceReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.ReleaseDevice ivmReleaseDevice([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] long handle) {
            object[] results = this.Invoke("ivmReleaseDevice", new object[] {
                        handle});
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.ReleaseDevice)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("ivmReserveDeviceReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.ReserveDevice ivmReserveDevice([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string id, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string owner, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string hostLock, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string listener, [System.Xml.Serialization.XmlElementAttribute("triggers", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] IXVIVAN.Taurus.IspiAgentService.Interface.Trigger[] triggers, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] IXVIVAN.Taurus.IspiAgentService.Interface.IramReservationData iramReservationData) {
            object[] results = this.Invoke("ivmReserveDevice", new object[] {
                        id,
                        owner,
                        hostLock,
                        listener,
                        triggers,
                        iramReservationData});
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.ReserveDevice)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("ivmExecuteGenericCommandReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.ExecuteGenericCommandResult ivmExecuteGenericCommand([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] long pSessionHandle, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string pSubSystem, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string pCommand, [System.Xml.Serialization.XmlElementAttribute("pParameters", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] IXVIVAN.Taurus.IspiAgentService.Interface.Entry[] pParameters) {
            object[] results = this.Invoke("ivmExecuteGenericCommand", new object[] {
                        pSessionHandle,
                        pSubSystem,
                        pCommand,
                        pParameters});
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.ExecuteGenericCommandResult)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getAdminConsolePwdReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string getAdminConsolePwd() {
            object[] results = this.Invoke("getAdminConsolePwd", new object[0]);
            return ((string)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getBusinessHoursReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.BusinessHours getBusinessHours() {
            object[] results = this.Invoke("getBusinessHours", new object[0]);
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.BusinessHours)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getClusterIdReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string getClusterId() {
            object[] results = this.Invoke("getClusterId", new object[0]);
            return ((string)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getContactPersonReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.ContactPerson getContactPerson() {
            object[] results = this.Invoke("getContactPerson", new object[0]);
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.ContactPerson)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getCountryCodeReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string getCountryCode() {
            object[] results = this.Invoke("getCountryCode", new object[0]);
            return ((string)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getAllDealerDataAllOutletsReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.Owner getAllDealerDataAllOutlets() {
            object[] results = this.Invoke("getAllDealerDataAllOutlets", new object[0]);
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.Owner)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getDealerDataBeanReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.DealerMasterData getDealerDataBean() {
            object[] results = this.Invoke("getDealerDataBean", new object[0]);
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.DealerMasterData)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getDefaultLanguageReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.Language getDefaultLanguage() {
            object[] results = this.Invoke("getDefaultLanguage", new object[0]);
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.Language)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getDistanceUnitReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string getDistanceUnit() {
            object[] results = this.Invoke("getDistanceUnit", new object[0]);
            return ((string)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getDmsConfigurationReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.DmsConfiguration getDmsConfiguration() {
            object[] results = this.Invoke("getDmsConfiguration", new object[0]);
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.DmsConfiguration)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getDmsConfigurationEtkReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.DmsConfiguration getDmsConfigurationEtk() {
            object[] results = this.Invoke("getDmsConfigurationEtk", new object[0]);
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.DmsConfiguration)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getIbaseConfigurationReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.IbaseConfiguration getIbaseConfiguration() {
            object[] results = this.Invoke("getIbaseConfiguration", new object[0]);
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.IbaseConfiguration)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getIbaseConnectionReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.ConnectionType getIbaseConnection() {
            object[] results = this.Invoke("getIbaseConnection", new object[0]);
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.ConnectionType)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getIbaseConnectionTypeReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string getIbaseConnectionType() {
            object[] results = this.Invoke("getIbaseConnectionType", new object[0]);
            return ((string)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getLanguagePackReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.LanguagePack getLanguagePack() {
            object[] results = this.Invoke("getLanguagePack", new object[0]);
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.LanguagePack)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getLocalBrandReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string getLocalBrand() {
            object[] results = this.Invoke("getLocalBrand", new object[0]);
            return ((string)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getLocalLanguageReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.Language getLocalLanguage() {
            object[] results = this.Invoke("getLocalLanguage", new object[0]);
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.Language)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getVinSpecConfigurationReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.VinSpecConfiguration getVinSpecConfiguration() {
            object[] results = this.Invoke("getVinSpecConfiguration", new object[0]);
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.VinSpecConfiguration)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getRegistrationSetupReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.RegistrationSetup getRegistrationSetup() {
            object[] results = this.Invoke("getRegistrationSetup", new object[0]);
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.RegistrationSetup)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getActiveManagerReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.ServiceUrl getActiveManager() {
            object[] results = this.Invoke("getActiveManager", new object[0]);
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.ServiceUrl)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getAllDevicesReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.DeviceInformation[] getAllDevices() {
            object[] results = this.Invoke("getAllDevices", new object[0]);
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.DeviceInformation[])(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getBatteryStatusReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int getBatteryStatus() {
            object[] results = this.Invoke("getBatteryStatus", new object[0]);
            return ((int)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getDeviceTypeReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string getDeviceType() {
            object[] results = this.Invoke("getDeviceType", new object[0]);
            return ((string)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getExternalIpReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string getExternalIp() {
            object[] results = this.Invoke("getExternalIp", new object[0]);
            return ((string)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getHostnameReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string getHostname() {
            object[] results = this.Invoke("getHostname", new object[0]);
            return ((string)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getLinkQualityReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int getLinkQuality() {
            object[] results = this.Invoke("getLinkQuality", new object[0]);
            return ((int)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getNetworkConfigurationReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.NetworkConfiguration getNetworkConfiguration() {
            object[] results = this.Invoke("getNetworkConfiguration", new object[0]);
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.NetworkConfiguration)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getOperationModeReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string getOperationMode() {
            object[] results = this.Invoke("getOperationMode", new object[0]);
            return ((string)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getSystemTimeReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.Date getSystemTime() {
            object[] results = this.Invoke("getSystemTime", new object[0]);
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.Date)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("isCentralServerAvailableReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool isCentralServerAvailable() {
            object[] results = this.Invoke("isCentralServerAvailable", new object[0]);
            return ((bool)(results[0]));
        }

        [WELTADOR.Common.Communication.LogExtensionAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://localhost:23006/services/IspiAgentService/v2", ResponseNamespace="http://localhost:23006/services/IspiAgentService/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getRegisteredDevicesDataReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.DeviceData[] getRegisteredDevicesData([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string deviceType) {
            object[] results = this.Invoke("getRegisteredDevicesData", new object[] {
                        deviceType});
            return ((IXVIVAN.Taurus.IspiAgentService.Interface.DeviceData[])(results[0]));
        }
    }
}
