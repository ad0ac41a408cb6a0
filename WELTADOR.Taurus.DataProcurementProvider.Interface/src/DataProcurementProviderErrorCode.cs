/*
 * Builds each error code from the class name plus a relative number, then registers the class with
 * ErrorCode in the static constructor after all field initializers have run.
 */
using System;
using System.Reflection;
using WELTADOR.Common;

namespace WELTADOR.Taurus.DataProcurementProvider.Interface
{
    public class DataProcurementProviderErrorCode
    {
        /// <summary>
        /// Must stay declared above the error fields: initializers run in textual order, so a later
        /// null assignment would erase the type CreateErrorCode stored.
        /// </summary>
        private static Type classType = null;

        public static readonly ErrorCode NoQueryAnswer = (ErrorCode)CreateErrorCode(0);

        static DataProcurementProviderErrorCode()
        {
            ErrorCode.RegisterType(classType, classType.Name);
        }

        private static int CreateErrorCode(int errorCode)
        {
            if (classType == null)
            {
                MethodBase method = MethodBase.GetCurrentMethod();
                classType = method.ReflectedType;
            }
            return ErrorCode.GetAbsoluteErrorNumber(classType.Name, errorCode);
        }
    }
}
