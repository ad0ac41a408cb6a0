namespace IXVIVAN.Taurus.IspiAgentService.Interface {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.ComponentModel;
    using System.Web.Services;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixvivan.com/ibase/beans/wsm")]
    public class IbaseConfiguration : Configuration {
        
        private BusinessHours businessHoursField;
        
        private UpdateMode updateModeField;
        
        private Language[] installedLanguagesField;
        
        private Language defaultLanguageField;
        
        private string defaultCountryField;
        
        private Language[] availableLanguagesField;
        
        private DhcpConfiguration dhcpConfigurationField;
        
        private DmsConfiguration dmsConfigurationField;
        
        private DmsConfiguration dmsConfigurationEtkField;
        
        private VinSpecConfiguration vinSpecConfigurationField;
        
        private UnitRegistration[] deviceRegistrationsField;
        
        private LanguagePack languagePackField;
        
        private string distanceUnitField;
        
        private NetworkProxy workshopProxyField;
        
        private IpAddressPool ipAddressPoolField;
        
        private string adminConsolePasswordField;
        
        private long lastUpdateField;
        
        private string adminConsoleLanguageField;
        
        private string adminConsoleBrandField;
        
        private string clusterIdField;
        
        private string managementLanIpField;
        
        private UncLink databaseUncLinkField;
        
        private string databaseBackupTypeField;
        
        private string databaseMasterField;
        
        private string cleanDatabaseField;
        
        private string ksdShareField;
        
        private EnvironmentStorageItem[] environmentStorageItemsField;
        
        private bool remoteSupportEnabledField;
        
        private string databaseRestoreCleanTypeField;
        
        private RegistrationSetup registrationSetupField;
        
        public IbaseConfiguration() {
            this.remoteSupportEnabledField = false;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public BusinessHours businessHours {
            get {
                return this.businessHoursField;
            }
            set {
                this.businessHoursField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public UpdateMode updateMode {
            get {
                return this.updateModeField;
            }
            set {
                this.updateModeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=2)]
        public Language[] installedLanguages {
            get {
                return this.installedLanguagesField;
            }
            set {
                this.installedLanguagesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public Language defaultLanguage {
            get {
                return this.defaultLanguageField;
            }
            set {
                this.defaultLanguageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string defaultCountry {
            get {
                return this.defaultCountryField;
            }
            set {
                this.defaultCountryField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=5)]
        public Language[] availableLanguages {
            get {
                return this.availableLanguagesField;
            }
            set {
                this.availableLanguagesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public DhcpConfiguration dhcpConfiguration {
            get {
                return this.dhcpConfigurationField;
            }
            set {
                this.dhcpConfigurationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public DmsConfiguration dmsConfiguration {
            get {
                return this.dmsConfigurationField;
            }
            set {
                this.dmsConfigurationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public DmsConfiguration dmsConfigurationEtk {
            get {
                return this.dmsConfigurationEtkField;
            }
            set {
                this.dmsConfigurationEtkField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public VinSpecConfiguration vinSpecConfiguration {
            get {
                return this.vinSpecConfigurationField;
            }
            set {
                this.vinSpecConfigurationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=10)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public UnitRegistration[] deviceRegistrations {
            get {
                return this.deviceRegistrationsField;
            }
            set {
                this.deviceRegistrationsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public LanguagePack languagePack {
            get {
                return this.languagePackField;
            }
            set {
                this.languagePackField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public string distanceUnit {
            get {
                return this.distanceUnitField;
            }
            set {
                this.distanceUnitField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public NetworkProxy workshopProxy {
            get {
                return this.workshopProxyField;
            }
            set {
                this.workshopProxyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public IpAddressPool ipAddressPool {
            get {
                return this.ipAddressPoolField;
            }
            set {
                this.ipAddressPoolField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public string adminConsolePassword {
            get {
                return this.adminConsolePasswordField;
            }
            set {
                this.adminConsolePasswordField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public long lastUpdate {
            get {
                return this.lastUpdateField;
            }
            set {
                this.lastUpdateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
        public string adminConsoleLanguage {
            get {
                return this.adminConsoleLanguageField;
            }
            set {
                this.adminConsoleLanguageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
        public string adminConsoleBrand {
            get {
                return this.adminConsoleBrandField;
            }
            set {
                this.adminConsoleBrandField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=19)]
        public string clusterId {
            get {
                return this.clusterIdField;
            }
            set {
                this.clusterIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=20)]
        public string managementLanIp {
            get {
                return this.managementLanIpField;
            }
            set {
                this.managementLanIpField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=21)]
        public UncLink databaseUncLink {
            get {
                return this.databaseUncLinkField;
            }
            set {
                this.databaseUncLinkField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=22)]
        public string databaseBackupType {
            get {
                return this.databaseBackupTypeField;
            }
            set {
                this.databaseBackupTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=23)]
        public string databaseMaster {
            get {
                return this.databaseMasterField;
            }
            set {
                this.databaseMasterField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=24)]
        public string cleanDatabase {
            get {
                return this.cleanDatabaseField;
            }
            set {
                this.cleanDatabaseField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=25)]
        public string ksdShare {
            get {
                return this.ksdShareField;
            }
            set {
                this.ksdShareField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("item")]
        [System.Xml.Serialization.XmlArrayAttribute(Order=26)]
        public EnvironmentStorageItem[] environmentStorageItems {
            get {
                return this.environmentStorageItemsField;
            }
            set {
                this.environmentStorageItemsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=27)]
        public bool remoteSupportEnabled {
            get {
                return this.remoteSupportEnabledField;
            }
            set {
                this.remoteSupportEnabledField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=28)]
        public string databaseRestoreCleanType {
            get {
                return this.databaseRestoreCleanTypeField;
            }
            set {
                this.databaseRestoreCleanTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=29)]
        public RegistrationSetup registrationSetup {
            get {
                return this.registrationSetupField;
            }
            set {
                this.registrationSetupField = value;
            }
        }
    }
}
