using System;
using WELTADOR.Common;

namespace WELTADOR.Argo.Application
{
    /// <summary>
    /// Basis aller Plugins. Der Anwendungsrahmen ruft Initialize, danach ApplicationInitialized,
    /// und beim Beenden StartShutdown, Terminate und Shutdown.
    /// </summary>
    public abstract class PluginBase : MarshalByRefObject
    {
        /// <summary>
        /// Der Anwendungsrahmen, ab Initialize gesetzt.
        /// </summary>
        protected IArgoInternal Dispatcher { get; private set; }

        /// <summary>
        /// Id aus der Anwendungskonfiguration.
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        /// Vollständiger Pfad der Konfigurationsdatei des Plugins, oder null.
        /// </summary>
        public string ConfigFileName { get; private set; }

        public virtual void Initialize(IArgoInternal argo, string id, string configFileName, PluginGraphicDO settings)
        {
            Dispatcher = argo;
            Id = id;
            ConfigFileName = configFileName;
        }

        public virtual ErrorCode ApplicationInitialized()
        {
            return ErrorCode.OK;
        }

        public virtual void StartShutdown()
        {
        }

        public virtual ErrorCode Terminate()
        {
            return ErrorCode.OK;
        }

        public virtual ErrorCode Shutdown()
        {
            return ErrorCode.OK;
        }

        public virtual ErrorCode QueryName(out string name)
        {
            name = Id;
            return ErrorCode.OK;
        }

        /// <summary>
        /// Plugins leben so lange wie die Anwendung.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
