// Stand-in for the Solvitra services platform's base classes of service proxies and factories,
// its session manager and helpers (not rebuilt here). The session manager stands in for the
// remote interpreter that runs a service for a session: it runs the service in this process,
// loaded from "<ServiceType>.dll" beside this assembly, and calls its functions by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Solvitra.DataModel;
using Solvitra.Services.Interface;
using WELTADOR.Common;
using WELTADOR.Taurus.ActivityNotifierInterface;

namespace Solvitra.Services.Implementation
{
    #region Proxy bases

    /// <summary>
    /// Base of every service proxy.
    /// </summary>
    public abstract class SolvitraServiceProxyBase : ISolvitraServiceProxy
    {
        protected SolvitraServiceProxyBase()
        {
        }

        protected SolvitraServiceProxyBase(ISolvitraServiceSessionManagerProxy serviceSessionManager)
        {
            ServiceSessionManager = serviceSessionManager;
        }

        protected ISolvitraServiceSessionManagerProxy ServiceSessionManager { get; private set; }

        protected SolvitraServiceHandle ServiceHandle { get; private set; }

        public abstract void Init(object initObject, SolvitraServiceChannelInfo channelInfo, bool recover);

        public virtual void End()
        {
        }

        public virtual void OnFailure(int reason, out object outParams)
        {
            outParams = null;
        }

        /// <summary>
        /// A proxy without activities accepts no listener.
        /// </summary>
        public virtual ErrorCode RegisterActivityListener(IActivityListener listener)
        {
            return ErrorCode.Invalid;
        }

        protected void SetServiceHandle(SolvitraServiceHandle handle)
        {
            ServiceHandle = handle;
        }

        /// <summary>
        /// Runs a function of the started service; returnValues receive its out values.
        /// </summary>
        public void SendRequest_Exec(string function, int[] returnCodes, object[] arguments, object[] returnValues, bool verifyResult)
        {
            if (ServiceSessionManager == null || ServiceHandle == null)
                throw new SolvitraServicePanic(SolvitraServicePanicType.ServiceNotInitialised, function);
            ServiceSessionManager.SendRequest_Exec(ServiceHandle, function, returnCodes, arguments, returnValues, verifyResult);
        }

        protected void SendRequest_End(string function)
        {
            if (ServiceSessionManager == null || ServiceHandle == null)
                return;
            ServiceSessionManager.SendRequest_End(ServiceHandle, function);
            ServiceHandle = null;
        }

        public void VerifyAndAssign<T>(string name, object value, out T result)
        {
            if (value == null && default(T) == null)
            {
                result = default(T);
                return;
            }
            if (!(value is T))
                throw new SolvitraServiceArgumentTypeException(name, value, typeof(T));
            result = (T)value;
        }

        protected void ThrowInitFailureException(Exception exception, bool recover)
        {
            ThrowInitFailureException(exception, recover, GetType().Name);
        }

        protected void ThrowInitFailureException(Exception exception, bool recover, string service)
        {
            throw new SolvitraServicePanic(SolvitraServicePanicType.ServiceNotInitialised, service + ": " + exception.Message, exception);
        }

        /// <summary>
        /// Loads the assembly and creates its public class that is, or implements, typeName.
        /// </summary>
        protected T LoadImplementation<T>(AssemblyName assemblyName, string typeName) where T : class
        {
            Assembly assembly = Assembly.LoadFrom(new Uri(assemblyName.CodeBase).LocalPath);
            Type type = assembly.GetExportedTypes().FirstOrDefault(t => t.IsClass && !t.IsAbstract
                && (t.FullName == typeName || t.GetInterfaces().Any(i => i.FullName == typeName)));
            if (type == null)
                throw new SolvitraServiceException(typeName + " is not in " + assemblyName.Name);
            return (T)Activator.CreateInstance(type);
        }

        protected void NotifyToInterpreter(Exception exception, string origin)
        {
            throw new SolvitraServiceException(origin + ": " + exception.Message, exception);
        }

        protected void AssignFullErrorPath(Solvitra.Common.ErrorDeclaration declaration, Solvitra.Common.ExtendedErrorDescription description)
        {
            declaration.Path = GetType().FullName + "/" + declaration.Name;
            declaration.Description = description;
        }
    }

    /// <summary>
    /// Base of the vehicle service proxies; what a proxy does not offer is not supported.
    /// </summary>
    public abstract class VehicleProxyBase : SolvitraServiceProxyBase
    {
        protected VehicleProxyBase()
        {
        }

        protected VehicleProxyBase(ISolvitraServiceSessionManagerProxy serviceSessionManager)
            : base(serviceSessionManager)
        {
        }

        public virtual void IdentifySingleEcu(SolvitraSharedVehicleSettingsDO sharedSettings, SolvitraLogicalVehicleDO logicalVehicle, SolvitraEcuDO2 ecu, IEnumerable<SolvitraEcuDO2> ecusToSkip)
        {
            throw new NotSupportedException("IdentifySingleEcu");
        }

        public virtual void IdentifyEcuList(SolvitraSharedVehicleSettingsDO sharedSettings, SolvitraLogicalVehicleDO logicalVehicle, IEnumerable<SolvitraEcuDO2> ecus, IEnumerable<SolvitraEcuDO2> ecusToSkip, AddressingMode addressingMode, List<SolvitraEcuDO2> identifiedEcus)
        {
            throw new NotSupportedException("IdentifyEcuList");
        }

        public virtual void IdentifySingleEcu(SolvitraLogicalContextDO context, SolvitraEcuDO2 ecu, IEnumerable<SolvitraEcuDO2> additionalEcus)
        {
            throw new NotSupportedException("IdentifySingleEcu");
        }

        public virtual void IdentifyEcuList(SolvitraLogicalContextDO context, IEnumerable<SolvitraEcuDO2> confirmedEcus, IEnumerable<SolvitraEcuDO2> missingEcus, AddressingMode addressingMode, List<SolvitraEcuDO2> newlyDiscoveredEcus)
        {
            throw new NotSupportedException("IdentifyEcuList");
        }

        public virtual void CanExecuteAction(string actionName, ref bool? canExecute)
        {
        }

        public virtual void ReevaluateContext(SolvitraLogicalContextDO context, IEnumerable<SolvitraEcuDO2> ecus, ReevaluateContextActions actions)
        {
        }

        public virtual bool TryGetProgress(ref List<SolvitraProgressElementDO> progress, ref string message)
        {
            return false;
        }

        public virtual Dictionary<string, string> RunProcess(string processName, ProcessTargetType target, Dictionary<string, string> parameters, IEnumerable<SolvitraEcuDO2> ecus, SolvitraCurrentLogicalContextDO currentContext, SolvitraFutureLogicalContextDO futureContext)
        {
            throw new NotSupportedException("RunProcess " + processName);
        }
    }

    /// <summary>
    /// Typed access to a service instance loaded from an implementation library.
    /// </summary>
    public abstract class SolvitraPassthroughHelper<T> where T : class
    {
        protected abstract object GetServiceInstance();

        public T ServiceInstance
        {
            get
            {
                object instance = GetServiceInstance();
                T service = instance as T;
                if (service == null)
                    throw new SolvitraServiceArgumentTypeException("service instance", instance, typeof(T));
                return service;
            }
        }
    }

    public abstract class OEMOperationsImplBase : IOEMOperations
    {
        public abstract string GetOEMPropertyName(SolvitraEcuPropertyType ecuPropertyType);
    }

    public static class SolvitraServiceArgCheck
    {
        public static void IsNotNull(string name, object value)
        {
            if (value == null)
                throw new ArgumentNullException(name);
        }
    }

    #endregion

    #region Factory base

    /// <summary>
    /// Base of a service factory: the host asks it for a service of a channel's type.
    /// </summary>
    public abstract class SolvitraServicesFactoryBase
    {
        protected abstract ISolvitraServiceProxy GetImplementedService(SolvitraSessionUID sessionUID, SolvitraServiceChannelInfo channelInfo, Dictionary<string, string> extensionModelSeries, bool isChild, bool useFastTrackIcomReader);

        public ISolvitraServiceProxy GetService(SolvitraSessionUID sessionUID, SolvitraServiceChannelInfo channelInfo, Dictionary<string, string> extensionModelSeries, bool isChild, bool useFastTrackIcomReader)
        {
            SolvitraServiceArgCheck.IsNotNull("channelInfo", channelInfo);
            return GetImplementedService(sessionUID, channelInfo, extensionModelSeries, isChild, useFastTrackIcomReader);
        }

        /// <summary>
        /// The service proxies of the factory's assembly under their service names.
        /// </summary>
        public Dictionary<string, Type> GetImplementedServices()
        {
            Dictionary<string, Type> services = new Dictionary<string, Type>();
            foreach (Type type in GetType().Assembly.GetTypes())
            {
                ServiceNameAttribute serviceName = (ServiceNameAttribute)Attribute.GetCustomAttribute(type, typeof(ServiceNameAttribute));
                if (serviceName != null && typeof(ISolvitraServiceProxy).IsAssignableFrom(type))
                    services[serviceName.Name] = type;
            }
            return services;
        }
    }

    #endregion

    #region Session manager

    /// <summary>
    /// Runs the services of one session in this process.
    /// </summary>
    public class SolvitraServiceSessionManager : ISolvitraServiceSessionManager
    {
        private readonly Dictionary<int, object> services = new Dictionary<int, object>();
        private int lastHandle;

        public SolvitraServiceSessionManager(SolvitraSessionUID sessionUID)
        {
            SessionUID = sessionUID;
        }

        public SolvitraSessionUID SessionUID { get; private set; }

        /// <summary>
        /// Whether a fake contact manager reaches the vehicle; this stand-in has none either way.
        /// </summary>
        public bool UseFakeCM { get; set; }

        public SolvitraServiceHandle SendRequest_Init(SolvitraServiceInitRequest request)
        {
            string directory = Path.GetDirectoryName(new Uri(typeof(SolvitraServiceSessionManager).Assembly.CodeBase).LocalPath);
            Assembly assembly = Assembly.LoadFrom(Path.Combine(directory, request.ServiceType + ".dll"));
            Type type = assembly.GetExportedTypes().FirstOrDefault(t => t.IsClass && !t.IsAbstract && t.GetMethod(request.InitFunction) != null);
            if (type == null)
                throw new SolvitraServiceException(request.ServiceType + " has no function " + request.InitFunction);
            object service = Activator.CreateInstance(type);
            int result = Invoke(service, request.InitFunction, request.InitFuncParams ?? new object[0], new object[0]);
            if (result != 0)
                throw new SolvitraServiceResultException(result);
            lock (services)
            {
                SolvitraServiceHandle handle = new SolvitraServiceHandle(++lastHandle);
                services[handle.Id] = service;
                return handle;
            }
        }

        public void SendRequest_Exec(SolvitraServiceHandle handle, string function, int[] returnCodes, object[] arguments, object[] returnValues, bool verifyResult)
        {
            int result = Invoke(GetService(handle), function, arguments, returnValues);
            if (returnCodes != null && returnCodes.Length > 0)
                returnCodes[0] = result;
            if (verifyResult && result != 0)
                throw new SolvitraServiceResultException(result);
        }

        public void SendRequest_End(SolvitraServiceHandle handle, string function)
        {
            Invoke(GetService(handle), function, new object[0], new object[0]);
            lock (services)
                services.Remove(handle.Id);
        }

        private object GetService(SolvitraServiceHandle handle)
        {
            lock (services)
            {
                object service;
                if (handle == null || !services.TryGetValue(handle.Id, out service))
                    throw new SolvitraServicePanic(SolvitraServicePanicType.ServiceNotInitialised, "unknown service handle");
                return service;
            }
        }

        /// <summary>
        /// Calls the function with the arguments followed by one out parameter per return value;
        /// gives its int result (0 for a function without one).
        /// </summary>
        private static int Invoke(object service, string function, object[] arguments, object[] returnValues)
        {
            MethodInfo method = service.GetType().GetMethods()
                .FirstOrDefault(m => m.Name == function && m.GetParameters().Length == arguments.Length + returnValues.Length);
            if (method == null)
                throw new SolvitraServiceException(service.GetType().Name + " has no function " + function);
            object[] parameters = arguments.Concat(new object[returnValues.Length]).ToArray();
            object result;
            try
            {
                result = method.Invoke(service, parameters);
            }
            catch (TargetInvocationException e)
            {
                throw new SolvitraServiceException(function + ": " + e.InnerException.Message, e.InnerException);
            }
            Array.Copy(parameters, arguments.Length, returnValues, 0, returnValues.Length);
            return result is int ? (int)result : 0;
        }
    }

    /// <summary>
    /// The session manager for one vehicle channel of a session.
    /// </summary>
    public class SolvitraServiceSessionManagerProxy : ISolvitraServiceSessionManagerProxy
    {
        public SolvitraSessionUID SessionUID { get; set; }

        public string NChannel { get; set; }

        public ISolvitraServiceSessionManager ISSM { get; set; }

        public SolvitraServiceHandle SendRequest_Init(SolvitraServiceInitRequest request)
        {
            return ISSM.SendRequest_Init(request);
        }

        public void SendRequest_Exec(SolvitraServiceHandle handle, string function, int[] returnCodes, object[] arguments, object[] returnValues, bool verifyResult)
        {
            ISSM.SendRequest_Exec(handle, function, returnCodes, arguments, returnValues, verifyResult);
        }

        public void SendRequest_End(SolvitraServiceHandle handle, string function)
        {
            ISSM.SendRequest_End(handle, function);
        }
    }

    #endregion
}
