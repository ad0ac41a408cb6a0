using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using WELTADOR.Common;

namespace WELTADOR.Taurus.DirectoryService.Interface
{
    #region Enums

    /// <summary>
    /// Ort eines Dienstes. Local/Remote und Alice/Bob sind dieselben zwei Orte: beide
    /// Verzeichnisdienste fragen den lokalen Ort ab (Local, Alice) und ordnen jeden anderen Wert
    /// dem entfernten zu (Remote, Bob). ClientServer (Web-Dienst, über seine URI angesprochen)
    /// ist ein eigener Ort.
    /// </summary>
    public enum DirectoryServiceLocation
    {
        Local = 0,
        Alice = Local,

        Remote = 1,
        Bob = Remote,

        ClientServer = 2,
    }

    #endregion

    #region Interfaces

    /// <summary>
    /// Beschreibung eines Dienstes im Verzeichnis.
    /// </summary>
    public interface IDirectoryServiceInformation
    {
        string ServiceName { get; }
        string Uri { get; }
        string Protocol { get; }
        string Format { get; }
        DirectoryServiceLocation Location { get; }
        int Performance { get; }
        DirectoryServiceAttributesDO Attributes { get; }
    }

    /// <summary>
    /// Verzeichnisdienst: sucht, registriert und meldet Dienste ab. Implementierungen sind
    /// Remote-Objekte.
    /// </summary>
    public interface IDirectoryService
    {
        string Name { get; }

        ErrorCode Find(string serviceName, out IList<IDirectoryServiceInformation> serviceInfos);
        ErrorCode Register(IDirectoryServiceInformation serviceInfo);
        ErrorCode Deregister(IDirectoryServiceInformation serviceInfo);
    }

    #endregion

    #region Data objects

    /// <summary>
    /// Zusätzliche Attribute eines Dienstes (Schlüssel und Wert).
    /// </summary>
    [Serializable]
    public class DirectoryServiceAttributesDO : Dictionary<string, string>
    {
        public DirectoryServiceAttributesDO()
        {
        }

        protected DirectoryServiceAttributesDO(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public void Add(KeyValuePair<string, string> attribute)
        {
            Add(attribute.Key, attribute.Value);
        }
    }

    [Serializable]
    public class DirectoryServiceInformationDO : IDirectoryServiceInformation
    {
        public string ServiceName { get; set; }
        public string Uri { get; set; }
        public string Protocol { get; set; }
        public string Format { get; set; }
        public DirectoryServiceLocation Location { get; set; }
        public int Performance { get; set; }

        /// <summary>
        /// Anfangs leer, nie null, solange niemand null setzt.
        /// </summary>
        public DirectoryServiceAttributesDO Attributes { get; set; } = new DirectoryServiceAttributesDO();
    }

    #endregion

    #region Error codes

    public class DirectoryServiceErrorCode
    {
        /// <summary>
        /// Keep this above the codes: initializers run in text order, so a later "= null" would
        /// wipe the type they set.
        /// </summary>
        private static Type classType = null;

        public static readonly ErrorCode ServiceNotRegistered = (ErrorCode)CreateErrorCode(0);

        static DirectoryServiceErrorCode()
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
