/*
 * Base class for remoting services. Deriving from MarshalByRefObject lets instances be marshalled
 * by reference, and IsAlive gives clients a cheap call. The protected static helpers pass the
 * given source straight through to LocalLogger.
 */
using System;
using WELTADOR.Common.Logger;

namespace WELTADOR.Common.Communication
{
    /// <summary>
    /// Basis der über Remoting veröffentlichten Dienste, mit Protokollhilfen, die die Quelle
    /// (GetSourceREF) jeder Zeile mitschreiben.
    /// </summary>
    public abstract class CommunicationBase : MarshalByRefObject, ICommunicationBase
    {
        /// <summary>
        /// Virtual so a derived service can report its own state. For a client, any call that
        /// returns shows the connection works.
        /// </summary>
        public virtual bool IsAlive()
        {
            return true;
        }

        /// <summary>
        /// Returns its argument unchanged.
        /// </summary>
        protected static string GetSourceREF(string source)
        {
            return source;
        }

        protected static void Enter(string source, params object[] args)
        {
            LocalLogger.Enter(source, args);
        }

        protected static void Leave(object result, string source, params object[] args)
        {
            LocalLogger.Leave(result, source, args);
        }

        protected static void Catch(Exception ex, string source, params object[] args)
        {
            LocalLogger.Catch(ex, source, args);
        }

        protected static void Log(LogLevel level, string message, string source, params object[] args)
        {
            LocalLogger.Log(level, message, source, args);
        }
    }
}
