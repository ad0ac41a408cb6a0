// Stand-in for Solvitra.Services.Interface of the Solvitra services platform (not rebuilt here):
// the contracts between the platform and its services, with the members the services and the host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Solvitra.DataModel;
using Solvitra.Ibs.Vehicle;

namespace Solvitra.Services.Interface
{
    #region Attributes

    [AttributeUsage(AttributeTargets.Class)]
    public class ServiceNameAttribute : Attribute
    {
        public ServiceNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ImplementsAllAttribute : Attribute
    {
        public ImplementsAllAttribute(bool implementsAll)
        {
            ImplementsAll = implementsAll;
        }

        public bool ImplementsAll { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class MethodImplementedAttribute : Attribute
    {
        public MethodImplementedAttribute(bool implemented)
        {
            Implemented = implemented;
        }

        public bool Implemented { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class MethodRequiresInitialisedServiceAttribute : Attribute
    {
        public MethodRequiresInitialisedServiceAttribute(bool required)
        {
            Required = required;
        }

        public bool Required { get; private set; }
    }

    #endregion

    #region Session, channel, requests

    /// <summary>
    /// The id of a platform session.
    /// </summary>
    public class SolvitraSessionUID
    {
        private readonly int id;

        public SolvitraSessionUID(int id)
        {
            this.id = id;
            Guid = Guid.NewGuid();
        }

        public Guid Guid { get; private set; }

        public static explicit operator int(SolvitraSessionUID sessionUID)
        {
            return sessionUID.id;
        }
    }

    /// <summary>
    /// The channel a service is asked for: its type, the OEM, the vehicle channel, the vehicle
    /// (a VCI URI or the handle of a vehicle access) and the physical channel.
    /// </summary>
    public class SolvitraServiceChannelInfo
    {
        public string FDType { get; set; }

        public string Oem { get; set; }

        public string Channel { get; set; }

        public string iVMHandle { get; set; }

        public string PChannel { get; set; }
    }

    public class SolvitraServiceInitRequest
    {
        public string ServiceType { get; set; }

        public string InitFunction { get; set; }

        public object[] InitFuncParams { get; set; }

        public string EndFunc { get; set; }

        public SolvitraServiceChannelInfo CMChannelInfo { get; set; }
    }

    /// <summary>
    /// A service started by the session manager.
    /// </summary>
    public class SolvitraServiceHandle
    {
        public SolvitraServiceHandle(int id)
        {
            Id = id;
        }

        public int Id { get; private set; }
    }

    #endregion

    #region ECU function parameters

    /// <summary>
    /// An input or output parameter of an ECU function; a structured one holds its children.
    /// </summary>
    public class SolvitraEcuFunctionParameter
    {
        public SolvitraEcuFunctionParameter(object value, string name, string asamDataType, string encoding)
        {
            Value = value;
            Name = name;
            AsamDataType = asamDataType;
            Encoding = encoding;
        }

        public SolvitraEcuFunctionParameter(string name, string asamDataType, List<SolvitraEcuFunctionParameter> children)
        {
            Name = name;
            AsamDataType = asamDataType;
            Children = children;
        }

        public string Name { get; private set; }

        public object Value { get; private set; }

        public string AsamDataType { get; private set; }

        public string Encoding { get; private set; }

        public List<SolvitraEcuFunctionParameter> Children { get; private set; }

        public string GetLogString()
        {
            if (Children == null)
                return Convert.ToString(Value);
            return "{" + string.Join(", ", Children.Select(c => c.Name + "=" + c.GetLogString()).ToArray()) + "}";
        }
    }

    public class SolvitraEcuFunctionParameters : List<SolvitraEcuFunctionParameter>
    {
    }

    #endregion

    #region Enums and delegates

    public enum AddressingMode
    {
        Physical,
        Functional
    }

    public enum FlashModeType { }
    public enum ReadExtendedVehicleConfigurationMode { }
    public enum ExportVehicleTherapyDataModeType { }
    public enum ProcessTargetType { }

    public delegate void AsyncPlanHaltedCallback();

    #endregion

    #region Exceptions

    public class SolvitraServiceException : Exception
    {
        public SolvitraServiceException(string message)
            : base(message)
        {
        }

        public SolvitraServiceException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// A service call returned a result other than 0.
    /// </summary>
    public class SolvitraServiceResultException : SolvitraServiceException
    {
        public SolvitraServiceResultException(int result)
            : base("Service result " + result)
        {
            Result = result;
        }

        public int Result { get; private set; }
    }

    public class SolvitraServiceArgumentValueException : SolvitraServiceException
    {
        public SolvitraServiceArgumentValueException(string text, object value, string detail)
            : base(text + " '" + value + "' " + detail)
        {
        }
    }

    public class SolvitraServiceArgumentTypeException : SolvitraServiceException
    {
        public SolvitraServiceArgumentTypeException(string argument, object value, Type expectedType)
            : base(argument + ": " + (value == null ? "null" : value.GetType().FullName) + " is no " + expectedType.FullName)
        {
        }
    }

    public enum SolvitraServicePanicType
    {
        ServiceNotInitialised,
        NotReceivedEnoughInformation
    }

    /// <summary>
    /// The service cannot go on.
    /// </summary>
    public class SolvitraServicePanic : SolvitraServiceException
    {
        public SolvitraServicePanic(SolvitraServicePanicType panicType, string message)
            : this(panicType, message, null)
        {
        }

        public SolvitraServicePanic(SolvitraServicePanicType panicType, string message, Exception innerException)
            : base(panicType + ": " + message, innerException)
        {
            PanicType = panicType;
        }

        public SolvitraServicePanicType PanicType { get; private set; }
    }

    #endregion

    #region Interfaces

    public interface ISolvitraServiceProxy
    {
        void Init(object initObject, SolvitraServiceChannelInfo channelInfo, bool recover);

        void End();
    }

    /// <summary>
    /// Diagnostic services on the vehicle.
    /// </summary>
    public interface IVehicleProxy : ISolvitraServiceProxy
    {
        void ReadDtc(SolvitraContextConfigurationDO context, List<SolvitraEcuDO2> ecus, bool stopAtFirstError, List<SolvitraDtcDO> nominatedDtcs, ref List<SolvitraDtcDO> dtcs);

        void ClearDtc(SolvitraContextConfigurationDO context, List<SolvitraEcuDO2> ecus, bool stopAtFirstError, List<SolvitraDtcDO> dtcsToClear, ref List<SolvitraDtcDO> rejectedDtcs);

        void IdentifySingleEcu(SolvitraSharedVehicleSettingsDO sharedSettings, SolvitraLogicalVehicleDO logicalVehicle, SolvitraEcuDO2 ecu, IEnumerable<SolvitraEcuDO2> ecusToSkip);

        void IdentifyEcuList(SolvitraSharedVehicleSettingsDO sharedSettings, SolvitraLogicalVehicleDO logicalVehicle, IEnumerable<SolvitraEcuDO2> ecus, IEnumerable<SolvitraEcuDO2> ecusToSkip, AddressingMode addressingMode, List<SolvitraEcuDO2> identifiedEcus);

        void ReadVin(SolvitraLogicalContextDO context, IEnumerable<SolvitraEcuDO2> ecus);

        void ReadVehicleConfiguration(SolvitraLogicalContextDO context, SolvitraEcuDO2 ecu, ref SolvitraVehicleOrderDO2 vehicleOrder);

        void PerformEcuFunction(SolvitraEcuDO2 ecu, string functionName, SolvitraEcuFunctionParameters inputParameters, string logicalLinkName, ref Hashtable outputParameters);

        Dictionary<string, string> RunProcess(string processName, ProcessTargetType target, Dictionary<string, string> parameters, IEnumerable<SolvitraEcuDO2> ecus, SolvitraCurrentLogicalContextDO currentContext, SolvitraFutureLogicalContextDO futureContext);
    }

    /// <summary>
    /// Logistics services.
    /// </summary>
    public interface ILogisticsProxy : ISolvitraServiceProxy
    {
        void UpdateContext(SolvitraCurrentLogicalContextDO currentContext, SolvitraFutureLogicalContextDO futureContext, List<SolvitraEcuDO2> inventory, UpdateContextActions updateActions);
    }

    /// <summary>
    /// The vehicle access (VCI) services.
    /// </summary>
    public interface IAccessProxy : ISolvitraServiceProxy
    {
        void GetVciInfo(ref SolvitraVciInfo vci);

        void GetChannels(ref List<SolvitraChannelDescriptorDO> channels);

        void GetVoltage(ref Hashtable voltages);
    }

    public interface IExecution { }

    public interface IAbortableExecution { }

    public interface IDataExchangeHandler { }

    public interface IVehicleOrderManipulator { }

    /// <summary>
    /// The OEM's names for the platform's ECU property types.
    /// </summary>
    public interface IOEMOperations
    {
        string GetOEMPropertyName(SolvitraEcuPropertyType ecuPropertyType);
    }

    public interface ISolvitraServiceFactory
    {
        ISolvitraServiceProxy GetService(SolvitraSessionUID sessionUID, SolvitraServiceChannelInfo channelInfo, Dictionary<string, string> extensionModelSeries, bool isChild, bool useFastTrackIcomReader);

        Dictionary<string, Type> GetImplementedServices();
    }

    /// <summary>
    /// Starts services of a session, runs their functions and ends them.
    /// </summary>
    public interface ISolvitraServiceSessionManager
    {
        SolvitraServiceHandle SendRequest_Init(SolvitraServiceInitRequest request);

        void SendRequest_Exec(SolvitraServiceHandle handle, string function, int[] returnCodes, object[] arguments, object[] returnValues, bool verifyResult);

        void SendRequest_End(SolvitraServiceHandle handle, string function);
    }

    /// <summary>
    /// The session manager as one vehicle channel of a session sees it.
    /// </summary>
    public interface ISolvitraServiceSessionManagerProxy
    {
        SolvitraSessionUID SessionUID { get; }

        SolvitraServiceHandle SendRequest_Init(SolvitraServiceInitRequest request);

        void SendRequest_Exec(SolvitraServiceHandle handle, string function, int[] returnCodes, object[] arguments, object[] returnValues, bool verifyResult);

        void SendRequest_End(SolvitraServiceHandle handle, string function);
    }

    #endregion
}
