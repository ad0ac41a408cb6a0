using System;
using System.Collections.Generic;
using Solvitra.Services.Interface;

namespace Solvitra.Services.Implementation
{
    public partial class SolvitraServiceFactory
    {
        #region private

        /// <summary>
        /// Creates the proxy of the requested type on the session manager proxy of the channel and
        /// initializes it with the init object of its type.
        /// </summary>
        private ISolvitraServiceProxy CreateInitializingService<TProxy, TInit>( SolvitraSessionUID sessionUID, SolvitraServiceChannelInfo nchannel, Dictionary<string, string> extensionModelSeries, bool isChild, bool useFastTrackIcomReader )
            where TProxy : ISolvitraServiceProxy
        {
            ISolvitraServiceSessionManagerProxy issmProxy = GetIssmProxyForChannel( sessionUID, nchannel.Channel );
            TInit initObject = InitializeServiceBasedOnType<TInit>( extensionModelSeries, nchannel );

            TProxy proxy = ( TProxy ) Activator.CreateInstance( typeof( TProxy ), issmProxy );

            // the first initialisation, not a recovery
            proxy.Init( initObject, nchannel, false );

            return proxy;
        }

        #endregion
    }
}
