/*
 * Defines the service's error codes as static fields, each turning a local number from 10 to 24
 * into an absolute error number keyed by this class's name. The first CreateErrorCode call caches
 * the class type by reflection. Once every field initializer has run, the static constructor
 * registers that type under the same name.
 */
using System;
using System.Reflection;
using WELTADOR.Common;

namespace WELTADOR.Taurus.DataSourceService.Interface
{
	public class DataSourceServiceErrorCode
	{
		/// <summary>
		/// Must stay declared above the error fields: static initializers run in textual order, so
		/// a null initializer placed later would wipe the cached type and the static constructor
		/// would dereference null.
		/// </summary>
		private static Type classType = null;

		public static readonly ErrorCode NoAttributeFound = (ErrorCode) CreateErrorCode( 10 );
		public static readonly ErrorCode InvalidAttributeKey = (ErrorCode) CreateErrorCode( 11 );
		public static readonly ErrorCode InvalidAttributeValue = (ErrorCode) CreateErrorCode( 12 );
		public static readonly ErrorCode InvalidFilterKey = (ErrorCode) CreateErrorCode( 13 );
		public static readonly ErrorCode InvalidFilterValue = (ErrorCode) CreateErrorCode( 14 );
		public static readonly ErrorCode InvalidDataSource = (ErrorCode) CreateErrorCode( 15 );
		public static readonly ErrorCode DataSourceNotFound = (ErrorCode) CreateErrorCode( 16 );
		public static readonly ErrorCode WsmNotAvailable = (ErrorCode)CreateErrorCode( 17 );
		public static readonly ErrorCode WsmRequestError = (ErrorCode) CreateErrorCode( 18 );
		public static readonly ErrorCode WsmResponseError = (ErrorCode) CreateErrorCode( 19 );
		public static readonly ErrorCode HddServiceNotAvailable = (ErrorCode)CreateErrorCode( 20 );
		public static readonly ErrorCode HddServiceRequestError = (ErrorCode) CreateErrorCode( 21 );
		public static readonly ErrorCode HddServiceResponseError = (ErrorCode) CreateErrorCode( 22 );
		public static readonly ErrorCode HddFileNotAvailable = (ErrorCode) CreateErrorCode( 23 );
		public static readonly ErrorCode HddFileResponseError = (ErrorCode) CreateErrorCode(24);

		static DataSourceServiceErrorCode()
		{
			ErrorCode.RegisterType(classType, classType.Name);
		}

		private static int CreateErrorCode(int errorCode)
		{
			// Only the first call uses reflection; later calls reuse the cached type.
			if (classType == null)
			{
				MethodBase methodBase = MethodInfo.GetCurrentMethod();
				classType = methodBase.ReflectedType;
			}

			return ErrorCode.GetAbsoluteErrorNumber(classType.Name, errorCode);
		}
	}
}
