/*
 * Contracts of the data-procurement cache: interfaces for executing and keying cached provider
 * calls, registering them for storage, administering elements locally or over SOAP, and slowing
 * calls down. Every operation returns an ErrorCode and passes data through out parameters.
 * CacheConfigDO describes how a call is cached, SerializationInfoDO how it is stored, and
 * CacheElement<T> carries a value with its change time. DataProcurementCacheErrorCode derives its
 * codes from its own type name when the type is initialized.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using WELTADOR.Common;

namespace WELTADOR.Taurus.DataProcurementCache.Interface
{
    /// <summary>
    /// Bildet eine Ausnahme eines Versorgeraufrufs auf einen Fehlercode ab; Invalid heißt
    /// "nicht zuständig".
    /// </summary>
    public delegate ErrorCode CustomErrorCode(Exception ex);

    /// <summary>
    /// Der Cache eines Versorgers: registrierte Methoden werden über Execute aufgerufen.
    /// </summary>
    public interface IDataProcurementCache
    {
        ErrorCode AddImplementation(CacheConfigDO config, object implementation, string interfaceName, string methodName, params object[] args);

        ErrorCode CalculateKey(out string key, string interfaceName, string methodName, params object[] args);

        ErrorCode ExecuteInitialCaching();

        ErrorCode Execute<T>(out T result, string interfaceName, string methodName, params object[] args);
    }

    /// <summary>
    /// Zugang der Versorger zum Cache des DataProcurement.
    /// </summary>
    public interface IDataProcurementCacheControl
    {
        ErrorCode GetCacheInstance(out IDataProcurementCache cache);

        ErrorCode RegisterForSerialization(string key, SerializationInfoDO info);

        ErrorCode RegisterCachedMethods(string interfaceName, string methodName, string returnType);
    }

    /// <summary>
    /// Verwaltung der Cache-Elemente.
    /// </summary>
    public interface IDataProcurementCacheAdmin
    {
        ErrorCode DeleteCacheElement(string key);

        ErrorCode GetCacheElement<T>(string key, out CacheElement<T> element);

        ErrorCode ListCacheElements(out IList<IDataProcurementCacheInfo> cacheInfos);

        ErrorCode SetCacheElement<T>(string key, CacheElement<T> element);

        ErrorCode SaveCacheStorage();
    }

    /// <summary>
    /// Künstliche Verlangsamung gecachter Aufrufe ("Interface.Methode" in Millisekunden), in
    /// Phasen, die Trigger-Schlüssel umschalten.
    /// </summary>
    public interface IDataProcurementCacheSlowdown
    {
        ErrorCode DoCacheSlowdown(string key);

        ErrorCode GetCacheSlowdown(string key, out int ms);

        ErrorCode LoadCacheSlowdownProfile(string fileName);

        ErrorCode ResetCacheSlowdown();

        ErrorCode SetCacheSlowdown(string key, int ms);

        ErrorCode GetCurrentPhase(out string name);

        ErrorCode RegisterKey(string key);

        ErrorCode GetRegisteredKeys(out IList<string> keys);
    }

    /// <summary>
    /// Cache-Verwaltung über SOAP (Port 11201, Objekt DataProcurementCacheAdmin).
    /// </summary>
    public interface IDataProcurementCacheSoapAdmin
    {
        object GetCacheElement(string key);

        int GetCacheSlowdown(string key);

        string[] GetCacheSlowdownKeys();

        string GetCurrentCacheSlowdownPhase();

        CacheSoapInfo[] ListCacheElements();

        bool LoadCacheSlowdownProfile(string xmlString);

        bool ResetCacheSlowdown();

        bool SetCacheSlowdown(string key, int ms);

        bool SaveCacheStorage();
    }

    /// <summary>
    /// Read-only view of one cache element for listings; CacheInfoDO is the settable, serializable
    /// implementation.
    /// </summary>
    public interface IDataProcurementCacheInfo
    {
        string Key { get; }

        string Type { get; }

        string Method { get; }

        DateTime LastChange { get; }
    }

    [Serializable]
    public class CacheInfoDO : IDataProcurementCacheInfo
    {
        public string Key { get; set; }

        public string Type { get; set; }

        public string Method { get; set; }

        public DateTime LastChange { get; set; }
    }

    /// <summary>
    /// Fields, not properties, so that SOAP names them plainly.
    /// </summary>
    [Serializable]
    public class CacheSoapInfo
    {
        public string Key;

        /// <summary>
        /// Text rather than DateTime, and this class has no Type member, unlike
        /// IDataProcurementCacheInfo.
        /// </summary>
        public string LastChange;

        public string Method;
    }

    /// <summary>
    /// Wie ein Versorgeraufruf gecacht wird. Timeout und MaxUpdateFrequency in Sekunden
    /// (Timeout -1: unbegrenzt).
    /// </summary>
    [Serializable]
    public class CacheConfigDO : ICloneable
    {
        /// <summary>
        /// A single shared instance. Callers that want other settings Clone it rather than change
        /// it, since every user of DEFAULT sees changes made to it.
        /// </summary>
        public static readonly CacheConfigDO DEFAULT = new CacheConfigDO();

        public CacheConfigDO()
        {
            // Defaults are Timeout 30 seconds, ReturnType object, all flags false,
            // MaxUpdateFrequency 0, and an error mapper that answers Invalid for any exception,
            // i.e. never responsible.
            Timeout = 30;
            ReturnType = typeof(object);
            GetCustomErrorCode = delegate(Exception ex) { return ErrorCode.Invalid; };
        }

        public bool Cache { get; set; }

        public bool Async { get; set; }

        public bool InitialCaching { get; set; }

        public bool Persistent { get; set; }

        public bool NoCacheFatalError { get; set; }

        public int Timeout { get; set; }

        public int MaxUpdateFrequency { get; set; }

        public Type ReturnType { get; set; }

        public CustomErrorCode GetCustomErrorCode { get; set; }

        /// <summary>
        /// MemberwiseClone copies the fields shallowly, so the clone refers to the same Type and
        /// delegate objects; setting a property on the clone leaves the original unchanged.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    /// <summary>
    /// Wie ein Cache-Element gespeichert wird.
    /// </summary>
    [Serializable]
    public class SerializationInfoDO
    {
        /// <summary>
        /// The flags mirror CacheConfigDO's Persistent and NoCacheFatalError. CacheStorage writes
        /// only Persistent elements to its file, and CheckInitialCaching fails for a
        /// NoCacheFatalError key that has no value.
        /// </summary>
        public SerializationInfoDO(bool persistent, bool noCacheFatalError)
        {
            Persistent = persistent;
            NoCacheFatalError = noCacheFatalError;
        }

        public bool Persistent { get; private set; }

        public bool NoCacheFatalError { get; private set; }
    }

    [Serializable]
    public abstract class AbstractBaseCacheElement
    {
        protected AbstractBaseCacheElement()
        {
            // Local time of construction. CacheStorage.LoadCache replaces it with the stored time,
            // and ConvertElement copies it over.
            LastChange = DateTime.Now;
        }

        public DateTime LastChange { get; set; }
    }

    /// <summary>
    /// Ein gecachter Wert mit dem Zeitpunkt seiner letzten Änderung.
    /// </summary>
    [Serializable]
    public class CacheElement<T> : AbstractBaseCacheElement
    {
        public CacheElement(T element)
        {
            Element = element;
        }

        /// <summary>
        /// Set only by the constructor, so a new value means a new CacheElement and therefore a new
        /// LastChange.
        /// </summary>
        public T Element { get; private set; }

        /// <summary>
        /// Casting a null CacheElement throws NullReferenceException.
        /// </summary>
        public static explicit operator T(CacheElement<T> cacheElement)
        {
            return cacheElement.Element;
        }
    }

    /// <summary>
    /// Ergebnistyp von Execute für Methoden ohne Rückgabewert; das Ergebnis bleibt null.
    /// </summary>
    [Serializable]
    public sealed class VoidType
    {
    }

    public class DataProcurementCacheErrorCode
    {
        /// <summary>
        /// Filled by the first CreateErrorCode call. Field initializers run in textual order before
        /// the static constructor, so the field is set by the time RegisterType reads it.
        /// </summary>
        private static Type classType = null;

        public static readonly ErrorCode CacheExecutionTimeout = (ErrorCode)CreateErrorCode(1);
        public static readonly ErrorCode NoHitInCacheError = (ErrorCode)CreateErrorCode(2);

        static DataProcurementCacheErrorCode()
        {
            ErrorCode.RegisterType(classType, classType.Name);
        }

        private static int CreateErrorCode(int errorCode)
        {
            if (classType == null)
            {
                // The current method is CreateErrorCode itself, so ReflectedType is
                // DataProcurementCacheErrorCode, and the codes follow that class's name.
                MethodBase method = MethodBase.GetCurrentMethod();
                classType = method.ReflectedType;
            }
            return ErrorCode.GetAbsoluteErrorNumber(classType.Name, errorCode);
        }
    }
}
