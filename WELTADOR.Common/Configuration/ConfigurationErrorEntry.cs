/*
 * Serializable record of one validation problem, so it can be returned across an AppDomain or
 * remoting boundary; ToString gives the familiar compiler-style "file(line,column): message" form.
 */
using System;

namespace WELTADOR.Common.Configuration
{
    /// <summary>
    /// Ein Fehler einer Konfigurationsdatei.
    /// </summary>
    [Serializable]
    public class ConfigurationErrorEntry
    {
        public string FileName { get; set; }

        public StringKit Message { get; set; }

        public int Line { get; set; }

        public int Column { get; set; }

        /// <summary>
        /// A position of 0,0 means no location was known. Example: "app.xml(12,5): message". A null
        /// Message formats as an empty string.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}({1},{2}): {3}", FileName, Line, Column, Message);
        }
    }
}
