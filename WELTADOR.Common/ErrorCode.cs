using System;
using System.Collections.Generic;
using System.Reflection;

namespace WELTADOR.Common
{
    /// <summary>
    /// Fehlercode aller Schnittstellen. Die allgemeinen Codes OK, Invalid und Undefined liegen
    /// unter 1000; jede Fehlercode-Klasse (z.B. DataSourceServiceErrorCode) erhält über ihren
    /// Namen einen eigenen Nummernbereich von 1000 Codes, der in jedem Prozess gleich ist, sodass
    /// Codes über Remoting verglichen werden können.
    /// </summary>
    [Serializable]
    public sealed class ErrorCode : IEquatable<ErrorCode>
    {
        #region Fields

        /// <summary>
        /// Absolute Nummer des Codes.
        /// </summary>
        public readonly int value;

        private const int RangeSize = 1000;
        private const int RangeCount = 2000000;

        private static readonly object registryLock = new object();
        private static readonly Dictionary<int, string> rangeOwners = new Dictionary<int, string>();
        private static readonly Dictionary<int, string> codeNames = new Dictionary<int, string>();

        public static readonly ErrorCode OK = new ErrorCode(0, "OK");
        public static readonly ErrorCode Invalid = new ErrorCode(1, "Invalid");
        public static readonly ErrorCode Undefined = new ErrorCode(2, "Undefined");

        #endregion

        #region Constructor

        private ErrorCode(int value)
        {
            this.value = value;
        }

        private ErrorCode(int value, string name)
            : this(value)
        {
            codeNames[value] = typeof(ErrorCode).Name + "." + name;
        }

        #endregion

        #region Registry

        /// <summary>
        /// Registriert eine Fehlercode-Klasse: ihre öffentlichen statischen ErrorCode-Felder
        /// werden unter "Klasse.Feld" benannt.
        /// </summary>
        public static void RegisterType(Type type, string name)
        {
            if (type == null) throw new ArgumentNullException("type");
            int rangeBase = GetRangeBase(name);
            lock (registryLock)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    ErrorCode code = field.GetValue(null) as ErrorCode;
                    if (code != null && code.value >= rangeBase && code.value < rangeBase + RangeSize)
                    {
                        codeNames[code.value] = name + "." + field.Name;
                    }
                }
            }
        }

        /// <summary>
        /// Bildet die klassenlokale Nummer auf die absolute Nummer im Bereich der Klasse ab.
        /// </summary>
        public static int GetAbsoluteErrorNumber(string className, int errorNumber)
        {
            if (errorNumber < 0 || errorNumber >= RangeSize)
                throw new ArgumentOutOfRangeException("errorNumber", errorNumber, "Lokale Fehlernummer ausserhalb 0.." + (RangeSize - 1));
            return GetRangeBase(className) + errorNumber;
        }

        /// <summary>
        /// Liefert den Code mit der klassenlokalen Nummer der angegebenen Fehlercode-Klasse.
        /// </summary>
        public static ErrorCode GetErrorCode(Type type, int errorNumber)
        {
            return (ErrorCode)GetAbsoluteErrorNumber(type.Name, errorNumber);
        }

        /// <summary>
        /// Der Bereich folgt aus einem stabilen Hash des Klassennamens (FNV-1a). Zwei Klassen im
        /// selben Bereich sind ein Fehler und werden hier gemeldet.
        /// </summary>
        private static int GetRangeBase(string className)
        {
            if (string.IsNullOrEmpty(className)) throw new ArgumentNullException("className");
            uint hash = 2166136261;
            foreach (char c in className)
            {
                hash = unchecked((hash ^ c) * 16777619);
            }
            int rangeBase = (int)(hash % RangeCount + 1) * RangeSize;
            lock (registryLock)
            {
                string owner;
                if (rangeOwners.TryGetValue(rangeBase, out owner))
                {
                    if (owner != className)
                        throw new InvalidOperationException(string.Format("Fehlercode-Bereich {0} von {1} und {2} belegt", rangeBase, owner, className));
                }
                else
                {
                    rangeOwners.Add(rangeBase, className);
                }
            }
            return rangeBase;
        }

        #endregion

        #region Operators

        public static explicit operator int(ErrorCode code)
        {
            return code.value;
        }

        public static explicit operator ErrorCode(int value)
        {
            return new ErrorCode(value);
        }

        public static bool operator ==(ErrorCode a, ErrorCode b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return false;
            return a.value == b.value;
        }

        public static bool operator !=(ErrorCode a, ErrorCode b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Vergleich mit einer absoluten Nummer, z.B. "err == 0" für OK.
        /// </summary>
        public static bool operator ==(ErrorCode a, int b)
        {
            return !ReferenceEquals(a, null) && a.value == b;
        }

        public static bool operator !=(ErrorCode a, int b)
        {
            return !(a == b);
        }

        public bool Equals(ErrorCode other)
        {
            return this == other;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ErrorCode);
        }

        public override int GetHashCode()
        {
            return value;
        }

        /// <summary>
        /// "Klasse.Code", z.B. "ErrorCode.OK"; ein nicht registrierter Code als "ErrorCode 4711".
        /// </summary>
        public override string ToString()
        {
            string name;
            lock (registryLock)
            {
                if (codeNames.TryGetValue(value, out name))
                    return name;
            }
            return typeof(ErrorCode).Name + " " + value;
        }

        #endregion
    }
}
