/*
 * SOAP extension that writes one debug log entry per message direction, at BeforeSerialize and
 * AfterDeserialize, with the stage, URL and action. It does not chain the stream, so message
 * content passes through untouched.
 */
using System;
using System.Web.Services.Protocols;
using WELTADOR.Common.Logger;

namespace WELTADOR.Common.ServiceInterface
{
    /// <summary>
    /// Die SOAP-Erweiterung zu LogExtensionAttribute.
    /// </summary>
    public class LogExtension : SoapExtension
    {
        public override object GetInitializer(Type serviceType)
        {
            return null;
        }

        public override object GetInitializer(LogicalMethodInfo methodInfo, SoapExtensionAttribute attribute)
        {
            // The method name becomes the initializer, but Initialize ignores it, so nothing is
            // kept per method.
            return methodInfo.Name;
        }

        public override void Initialize(object initializer)
        {
        }

        public override void ProcessMessage(SoapMessage message)
        {
            if (message.Stage == SoapMessageStage.BeforeSerialize || message.Stage == SoapMessageStage.AfterDeserialize)
            {
                LocalLogger.Log(LogLevel.Debug, "SOAP " + message.Stage, message.Url, message.Action);
            }
        }
    }
}
