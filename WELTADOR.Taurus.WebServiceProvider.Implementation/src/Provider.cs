/*
 * Provides a web-service data source to the platform, acting as both a data-source-service
 * provider and a data-procurement provider. Initialize runs the base setup, then builds one
 * WebServiceDataSourceImplementation, and GetDataSourceService hands that same object out, so
 * Initialize must run first. Defining CODE_ANALYSIS keeps the SuppressMessage attribute below in
 * the build.
 */
#define CODE_ANALYSIS

using WELTADOR.Common;
using WELTADOR.Taurus.DataProcurement.Support;
using WELTADOR.Taurus.DataProcurementProvider.Interface;
using WELTADOR.Taurus.TaurusPlatform.Interface;
using WELTADOR.Common.Logger;
using WELTADOR.Taurus.DataSourceService.Interface;
using WELTADOR.Taurus.DataSourceServiceProvider.Interface;
using System.Diagnostics.CodeAnalysis;
using System;

namespace WELTADOR.Taurus.WebServiceProvider.Implementation
{
	public class Provider : AbstractBaseProvider, IDataSourceServiceProvider, IDataProcurementProvider
	{
		private const String NAME = "WebServiceProvider";
		private const int WEIGHT = 3;
		private WebServiceDataSourceImplementation webServiceDataSourceImplementation;

		public Provider() { }

		public override ErrorCode Initialize()
		{
			ErrorCode errorCode = base.Initialize();

			try
			{
				// The implementation is given this provider and the cache field filled by
				// base.Initialize, so it must be created after that call.
				webServiceDataSourceImplementation = new WebServiceDataSourceImplementation(this, dpCacheInstance);
			}
			catch (InvalidOperationException e)
			{
				LocalLogger.Catch(e);
				LocalLogger.Log(LogLevel.ERROR, "Fehler durch Ausnahme");
				// An exception here replaces whatever code the base initialization returned.
				errorCode = ErrorCode.Invalid;
			}

			return errorCode;
		}
		
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public ErrorCode GetDataSourceService(out IDataSourceService service)
		{
			LocalLogger.Enter();
			ErrorCode errorCode = ErrorCode.Invalid;

			service = null;
			try
			{
				// Callers share the single instance created in Initialize rather than receiving a
				// new one.
				service = webServiceDataSourceImplementation;
				errorCode = ErrorCode.OK;
			}
			catch (Exception e)
			{
				LocalLogger.Catch(e);
				LocalLogger.Log(LogLevel.ERROR, "Fehler durch Ausnahme");
				errorCode = ErrorCode.Invalid;
			}

			LocalLogger.Leave(errorCode);
			return errorCode;
		}

		public override String Name { get { return NAME; } }
		public override int Weight { get { return WEIGHT; } }

	}
}
