/*
 * Registers each method of IHddLogisticsRequest with the base provider's data-procurement cache,
 * using cache, async and timeout settings taken per method from configuration. Initialize runs
 * base.Initialize and then builds the HddLogistics data source service from this provider and
 * dpCacheInstance. GetDataSourceService hands out that service and reports OK only once Initialize
 * has run. CustomErrorCodeHandler turns exceptions thrown by the request methods into error codes
 * by matching the marker tag at the start of each message.
 */
using System;
using System.Reflection;
using System.Xml.Serialization;

using WELTADOR.Common;
using WELTADOR.Common.Configuration;
using WELTADOR.Common.Logger;
using WELTADOR.Common.Core;
using WELTADOR.Taurus.DataSourceServiceProvider.Interface;
using WELTADOR.Taurus.DataSourceService.Interface;
using WELTADOR.Taurus.DataProcurementProvider.Interface;
using WELTADOR.Taurus.DataProcurementCache.Interface;
using WELTADOR.Taurus.DataProcurement.Support;

namespace IXVIVAN.Taurus.HddLogisticsProvider.Implementation
{
  public class Provider : AbstractBaseProvider, WELTADOR.Taurus.DataSourceServiceProvider.Interface.IDataSourceServiceProvider, WELTADOR.Taurus.DataProcurementProvider.Interface.IDataProcurementProvider
  {

    private const string NAME   = "HddLogisticProvider";
    private const int    WEIGHT = 1;

    /// <summary>
    /// Stays null until Initialize runs.
    /// </summary>
    private HddLogistics hddLogistics;


    public override string Name
    {
      get
      {
        return NAME;
      }
    }


    public override int Weight
    {
      get
      {
        return WEIGHT;
      }
    }


    protected override ErrorCode RegisterCacheFunctions()
    {
      string message;
      ErrorCode err=ErrorCode.Invalid;
      
      // Initialize object instance, which implements interface IHddLogisticsRequest
      HddLogisticsRequest hddLogisticRequest = new HddLogisticsRequest();
      
      Configuration conf=new Configuration();
      conf.LoadConfigFile();
      
      // Get all interface methods via reflection
      MethodInfo[] methodInfos=typeof(IHddLogisticsRequest).GetMethods();
      foreach(MethodInfo methodInfo in methodInfos)
      {
        // Each method gets its own clone of the defaults, so settings for one method cannot leak
        // into another.
        CacheConfigDO cacheConfigDO=(CacheConfigDO)CacheConfigDO.DEFAULT.Clone();
        cacheConfigDO.ReturnType=methodInfo.ReturnType;
        cacheConfigDO.GetCustomErrorCode=new WELTADOR.Taurus.DataProcurementCache.Interface.CustomErrorCode(CustomErrorCodeHandler);
        // A name not listed here keeps the default cache settings; each of the three interface
        // methods has its own case.
        switch(methodInfo.Name)
        {
          case "WsmAgentRequest":
            cacheConfigDO.Cache=conf.WsmAgentRequestCache;
            cacheConfigDO.Async=conf.WsmAgentRequestAsync;
            cacheConfigDO.Timeout=conf.WsmAgentRequestTimeout;
            break;
          case "HddServiceRequest":
            cacheConfigDO.Cache=conf.HddServiceRequestCache;
            cacheConfigDO.Async=conf.HddServiceRequestAsync;
            cacheConfigDO.Timeout=conf.HddServiceRequestTimeout;
            break;
          case "HddMediaServerRequest":
            cacheConfigDO.Cache=conf.HddMediaServerRequestCache;
            cacheConfigDO.Async=conf.HddMediaServerRequestAsync;
            cacheConfigDO.Timeout=conf.HddMediaServerRequestTimeout;
            break;
        }
        // All methods share one HddLogisticsRequest instance and are registered under their own
        // method names.
        err = base.RegisterForCaching(cacheConfigDO, methodInfo.Name, hddLogisticRequest, methodInfo.DeclaringType.Name, methodInfo.Name);
        if(err!=ErrorCode.OK)
        {
          message="Fehler beim Registrieren der Methode '"+methodInfo.Name+"' des HddLogisticsProvider für das DataProcurement-Caching.";
          LocalLogger.Log(LogLevel.Critical, message);
          // Registration stops at the first failure, so the remaining methods stay unregistered
          // and the failing code is returned.
          break;
        }
        else
        {
          message="Die Methode '"+methodInfo.Name+"' des HddLogisticsProvider wurde erfolgreich für das DataProcurement-Caching registriert.";
          LocalLogger.Log(LogLevel.Info, message);
        }
      }
      // Returns the result of the last registration attempt, or ErrorCode.Invalid if the interface
      // had no methods.
      return err;
    }
    
    private ErrorCode CustomErrorCodeHandler(Exception ex)
    {
      LocalLogger.Catch(ex);
      ErrorCode err=ErrorCode.Invalid;
      // Determine ErrorCode
      string s=ex.Message;
      if(s==null) {s="";}
      s=s.Trim();
      if(s.StartsWith("@WsmNotAvailable@"))
      {
        err=DataSourceServiceErrorCode.WsmNotAvailable;
      }
      else
      if(s.StartsWith("@WsmRequestError@"))
      {
        err=DataSourceServiceErrorCode.WsmRequestError;
      }
      else
      if(s.StartsWith("@HddServiceNotAvailable@"))
      {
        err=DataSourceServiceErrorCode.HddServiceNotAvailable;
      }
      else
      if(s.StartsWith("@HddServiceRequestError@"))
      {
        err=DataSourceServiceErrorCode.HddServiceRequestError;
      }
      LocalLogger.Leave(err);
      return err;
    }


    /// <summary>
    /// Initialize is part of the Provider pattern and is called once during the application startup.
    /// The ErrorCode must be checked by the caller of the Initialize method
    /// </summary>
    public override ErrorCode Initialize()
    {
      ErrorCode err=base.Initialize();
      // hddLogistics is created even when base.Initialize fails; that base error code is still
      // returned.
      hddLogistics=new HddLogistics(this, dpCacheInstance);
      string message="Der Funktionsblock 'HddLogisticsProvider' wurde erfolgreich initialisiert.";
      LocalLogger.Log(LogLevel.Info, message);
      return err;
    }


    /// <summary>
    /// Before Initialize, service is null and ErrorCode.Invalid is returned.
    /// </summary>
    public ErrorCode GetDataSourceService(out IDataSourceService service)
    {
      ErrorCode err=ErrorCode.Invalid;
      service=this.hddLogistics;
      if(service!=null)
      {
        err=ErrorCode.OK;
      }
      return err;
    }
 
  }
  
}
