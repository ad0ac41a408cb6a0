using System;
using System.Collections.Generic;
using System.Reflection;
using WELTADOR.Common;
using WELTADOR.Taurus.VehicleAccess.Interface;

namespace WELTADOR.Taurus.VehicleAccessManagement.Interface
{
    #region Enums

    /// <summary>
    /// Art eines verwalteten Fahrzeugzugangs.
    /// </summary>
    public enum VehicleAccessType
    {
        Local = 0,
    }

    #endregion

    #region Interfaces

    /// <summary>
    /// Beschreibung eines Fahrzeugzugangs, der der Verwaltung hinzugefügt werden soll.
    /// </summary>
    public interface IVehicleAccessManagementAccessSetup
    {
        VehicleAccessType Type { get; }
        string IpAddress { get; }
    }

    /// <summary>
    /// Ein verwalteter Fahrzeugzugang: seine Beschreibung und der zugehörige Zugang.
    /// </summary>
    public interface IVehicleAccessManagementAccess
    {
        IVehicleAccessManagementAccessSetup Setup { get; }
        IVehicleAccess Vehicle { get; }
    }

    /// <summary>
    /// Verwaltung der Fahrzeugzugänge. Ein Provider, der eine Anfrage nicht bearbeitet, antwortet
    /// mit VehicleAccessManagementErrorCode.NotManaged.
    /// </summary>
    public interface IVehicleAccessManagement
    {
        ErrorCode AddAccess(IVehicleAccessManagementAccessSetup vamaSetup);
        ErrorCode ListAccess(out IList<IVehicleAccessManagementAccess> accessList);
        ErrorCode Query<T>(out T result, string property, params object[] args);
        ErrorCode RemoveAccess(IVehicleAccessManagementAccess vama);
    }

    #endregion

    #region Data objects

    /// <summary>
    /// Beschreibung eines fremden Fahrzeugzugangs, der über seine IP-Adresse hinzugefügt wird.
    /// </summary>
    [Serializable]
    public class ForeignVehicleAccessSetupDO : IVehicleAccessManagementAccessSetup
    {
        public VehicleAccessType Type { get; set; }
        public string IpAddress { get; set; }
    }

    [Serializable]
    public class VehicleAccessManagementAccessDO : IVehicleAccessManagementAccess
    {
        public IVehicleAccessManagementAccessSetup Setup { get; set; }
        public IVehicleAccess Vehicle { get; set; }
    }

    #endregion

    #region Error codes

    public class VehicleAccessManagementErrorCode
    {
        /// <summary>
        /// Keep this above the codes: initializers run in text order, so a later "= null" would
        /// wipe the type they set.
        /// </summary>
        private static Type classType = null;

        /// <summary>
        /// Der Provider verwaltet den angefragten Fahrzeugzugang nicht.
        /// </summary>
        public static readonly ErrorCode NotManaged = (ErrorCode)CreateErrorCode(0);

        static VehicleAccessManagementErrorCode()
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

    #endregion
}
