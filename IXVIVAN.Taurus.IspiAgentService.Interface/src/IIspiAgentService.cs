/*
 * Declares the agent's remote operations as eight topic interfaces, with IIspiAgentService
 * combining them so that one type offers every operation. Parameters and results are the
 * serializable beans of this namespace. The provider reaches operations through their methods, and
 * callers such as AbstractShareDataStorage request them by method name as a string. Method names
 * and signatures are therefore part of the contract.
 */
namespace IXVIVAN.Taurus.IspiAgentService.Interface
{
    /// <summary>
    /// Operationen des IspiAgentService. Die Operationen stehen nur in den acht
    /// Teil-Schnittstellen; der WsmProvider registriert sie über deren Methoden.
    /// </summary>
    public interface IIspiAgentService : IIspiAgentServiceDataStorage, IIspiAgentServiceDealer, IIspiAgentServiceDirectoryService, IIspiAgentServiceIvm, IIspiAgentServiceOnline, IIspiAgentServiceSwtOnline, IIspiAgentServiceSystemInfo, IIspiAgentServiceUnspecified
    {
    }

    /// <summary>
    /// Software-Freischaltung (FSC-Anforderung)
    /// </summary>
    public interface IIspiAgentServiceSwtOnline
    {
        /// <summary>
        /// fscRequest takes several dealer numbers at once and reports only success as a bool.
        /// </summary>
        bool fscRequest(string[] dealerNos, string vehicleId, string resourceId, FscSchemaRef schemaRef, string fscFolder);
    }

    /// <summary>
    /// Schreibende Operationen, die Daten beim Agenten ablegen
    /// </summary>
    public interface IIspiAgentServiceDataStorage
    {
        void setDatabaseBackupUncLink(UncLink uncLink);
        void setDatabaseBackupType(string databaseBackupType);
        void setDmsConfiguration(DmsConfiguration dmsConfiguration);
        /// <summary>
        /// Unlike the other setters this returns a string; it addresses the same project and key
        /// pair that getEnvironmentItemValue reads.
        /// </summary>
        string setEnvironmentItemValue(string project, string key, string value);
    }

    /// <summary>
    /// Allgemeine Abfragen (Shares, Datenbanken, Dienste, Benutzer)
    /// </summary>
    public interface IIspiAgentServiceUnspecified
    {
        UncLink getAntaresBlobShare();
        string getAntaresDeploymentDBUserPw(string user);
        ServiceUrl getAntaresServiceUrl();
        /// <summary>
        /// AbstractShareDataStorage requests this and getKsdShare by name through the cache and
        /// uses the UncLink's path, user and password; renaming either also means changing
        /// SHAREOPERATIONS.
        /// </summary>
        UncLink getAntaresTransferShare();
        ServiceUrl getAuftragssteuerungCluster(string distributionPartnerNumber, string outletNumber);
        ServiceUser getBasicAuthUser();
        UncLink getClientInstallerShare();
        DatabaseLink getDynamicAntaresDatabase();
        DatabaseLink getDynamicScoreDatabase();
        string getDynamicScoreDBUserPw(string user);
        string getEnvironmentItemValue(string project, string key);
        ServiceUrl getEtkServer();
        HardwareInfo4Istap getHardwareInfo4Istap();
        Inventory getInstalledPackages(string hostname);
        UncLink getKsdShare();
        string getMaxVersion();
        DatabaseLink getRessourceAntaresDatabase();
        bool getRemoteSupportEnabled();
        ServiceUrl getScoreBrokerServiceUrl();
        DatabaseLink getScoreDatabase();
        string getScoreDBUserPw(string user);
        ServiceUser getServiceUser(string hostname, string username, string context);
        SoftwareInfo4Istap getSoftwareInfo4Istap();
        DatabaseLink getStaticAntaresDatabase();
        bool isApplicationInstalled(string application);
    }

    /// <summary>
    /// Online-Zugang (OSS, Proxy)
    /// </summary>
    public interface IIspiAgentServiceOnline
    {
        string ossGetCfgStoragePoint();
        OssInfo4Istap[] ossGetInfo4Istap();
        OSSCertificate ossProvideCertificate();
        ProxyConfiguration getProxyConfiguration();
    }

    /// <summary>
    /// Verzeichnisdienst
    /// </summary>
    public interface IIspiAgentServiceDirectoryService
    {
        void deregisterService(string name);
        ServiceUrl[] findServices(string name, string serviceFilter);
        /// <summary>
        /// Attributes are key and value Entry pairs; deregisterService and findServices address a
        /// service by the same name string.
        /// </summary>
        void registerService(string name, Entry[] attributes);
    }

    /// <summary>
    /// IVM-Geräteverwaltung der Fahrzeugzugänge
    /// </summary>
    public interface IIspiAgentServiceIvm
    {
        /// <summary>
        /// The address is passed as an int, the same form that Channel.ip and NetworkConfig use.
        /// </summary>
        AddDeviceToList ivmAddDeviceToList(int ip);
        DeregisterNotificationListener ivmDeregisterNotificationListener(string url);
        ActiveDeviceListEx ivmGetActiveDeviceList(bool available);
        DeviceMOSTLog ivmGetDeviceMOSTLog(long handle);
        DeviceStateEx ivmGetDeviceState(string id);
        /// <summary>
        /// Returns Message1, serialized as Message in the manager namespace, not the wsm Message
        /// bean.
        /// </summary>
        Message1 ivmGetMessages(long handle, bool all);
        RefreshSession ivmRefreshSession(long handle);
        /// <summary>
        /// Register and deregister take the same listener URL string.
        /// </summary>
        RegisterNotificationListener ivmRegisterNotificationListener(string url);
        ReleaseDevice ivmReleaseDevice(long handle);
        ReserveDevice ivmReserveDevice(string id, string owner, string hostLock, string listener, Trigger[] triggers, IramReservationData iramReservationData);
        /// <summary>
        /// Parameters travel as Entry key and value pairs, so any subsystem command can be sent
        /// without a new method signature.
        /// </summary>
        ExecuteGenericCommandResult ivmExecuteGenericCommand(long pSessionHandle, string pSubSystem, string pCommand, Entry[] pParameters);
    }

    /// <summary>
    /// Händler- und Installationsdaten
    /// </summary>
    public interface IIspiAgentServiceDealer
    {
        string getAdminConsolePwd();
        BusinessHours getBusinessHours();
        string getClusterId();
        ContactPerson getContactPerson();
        string getCountryCode();
        Owner getAllDealerDataAllOutlets();
        DealerMasterData getDealerDataBean();
        Language getDefaultLanguage();
        string getDistanceUnit();
        DmsConfiguration getDmsConfiguration();
        /// <summary>
        /// Returns the same DmsConfiguration type as getDmsConfiguration, which is also the type
        /// setDmsConfiguration writes.
        /// </summary>
        DmsConfiguration getDmsConfigurationEtk();
        IbaseConfiguration getIbaseConfiguration();
        /// <summary>
        /// getIbaseConnection returns the ConnectionType object, while getIbaseConnectionType
        /// returns a plain string.
        /// </summary>
        ConnectionType getIbaseConnection();
        string getIbaseConnectionType();
        LanguagePack getLanguagePack();
        string getLocalBrand();
        Language getLocalLanguage();
        VinSpecConfiguration getVinSpecConfiguration();
        RegistrationSetup getRegistrationSetup();
    }

    /// <summary>
    /// System- und Geräteinformationen
    /// </summary>
    public interface IIspiAgentServiceSystemInfo
    {
        ServiceUrl getActiveManager();
        /// <summary>
        /// Returns the interface-namespace DeviceInformation, not the connector type in
        /// IIvmConnector.
        /// </summary>
        DeviceInformation[] getAllDevices();
        int getBatteryStatus();
        string getDeviceType();
        string getExternalIp();
        string getHostname();
        int getLinkQuality();
        NetworkConfiguration getNetworkConfiguration();
        string getOperationMode();
        Date getSystemTime();
        bool isCentralServerAvailable();
        /// <summary>
        /// Filters by a device type given as a string, the same form getDeviceType returns.
        /// </summary>
        DeviceData[] getRegisteredDevicesData(string deviceType);
    }
}
