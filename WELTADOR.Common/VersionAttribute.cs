/*
 * Attribute carrying a version parsed from text, e.g. "1.2" gives Major 1 and Minor 2; a malformed
 * string throws when the attribute is instantiated, not at compile time.
 */
using System;

namespace WELTADOR.Common
{
    /// <summary>
    /// Version einer Schnittstelle.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class, Inherited = false)]
    public sealed class VersionAttribute : Attribute
    {
        public VersionAttribute(string version)
        {
            Version = new Version(version);
        }

        public Version Version { get; private set; }
    }
}
