/*
 * Marks a web-service method for SOAP extension processing: the SOAP runtime reads ExtensionType
 * from this attribute and runs a LogExtension for every call of the marked method.
 */
using System;
using System.Web.Services.Protocols;
using WELTADOR.Common.ServiceInterface;

namespace WELTADOR.Common.Communication
{
    /// <summary>
    /// Protokolliert jeden Aufruf einer SOAP-Methode (Senden und Empfang).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class LogExtensionAttribute : SoapExtensionAttribute
    {
        private int priority;

        public override Type ExtensionType
        {
            get { return typeof(LogExtension); }
        }

        /// <summary>
        /// Orders this extension among other extensions on the same method; it stays 0 unless set
        /// in the usage, e.g. [LogExtension(Priority = 1)].
        /// </summary>
        public override int Priority
        {
            get { return priority; }
            set { priority = value; }
        }
    }
}
