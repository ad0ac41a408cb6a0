/*
 * Builds real service proxies and caches the session managers they share. GetImplementedService
 * compares the channel's FD type string with four constants and picks a proxy class and a matching
 * init type for each. InitializeServiceBasedOnType creates the init object for a given init type,
 * reading model series values from the extension dictionary. GetIssm keeps one session manager per
 * session id, and GetIssmProxyForChannel keeps one manager proxy per session and channel key, each
 * under a lock on its own dictionary. Clear empties both caches so that later calls build fresh
 * instances.
 */
using System;
using System.Collections.Generic;
using Solvitra.Services.Interface;
using Solvitra.TestSupport;
using Solvitra.Services.Implementation;
using Solvitra.Common;
using WELTADOR.Taurus.VehicleAccess.Interface;
using WELTADOR.Taurus.Activity.Interface;
using Solvitra.Services.DataExchange;
using Solvitra.Services.Adapter.Common.Implementation;

namespace Solvitra.Services.Implementation
{
    /// <summary>
    /// Implementation of the ISolvitraServicesFactory for real services
    /// </summary>
    public partial class SolvitraServiceFactory : SolvitraServicesFactoryBase, ISolvitraServiceFactory
    {
        /// <summary>
        /// Set only by the constructor that takes a flag; the parameterless constructor leaves it
        /// false. GetIssm copies it onto each session manager when the manager is created, so
        /// managers already cached keep the value they were given.
        /// </summary>
        private bool useFakeCM;

        public SolvitraServiceFactory()
        {
        }

        /// <summary> Creates instance of SolvitraServiceFactory.</summary>
        /// <param name="useFakeCM">This flag triggers, whether a fake Contact Manager should be instantiated or the default one.</param>
        public SolvitraServiceFactory( bool useFakeCM ) : base()
        {
            this.useFakeCM = useFakeCM;
        }

        /// <summary>Gets a reference to the Solvitra Service Session Manager (ISSM) with the unique session id.</summary>
        /// <param name="sessionUID"></param>
        /// <returns></returns>
        public ISolvitraServiceSessionManager GetIssm( SolvitraSessionUID sessionUID )
        {
            SolvitraServiceSessionManager IssmImpl;
            lock (issmDictionary)
            {
                // The check and the insert happen inside the same lock, so only the first request
                // for a session id creates a manager, and every later request from any thread gets
                // that cached instance.
                if (issmDictionary.ContainsKey( ( int ) sessionUID ) == false)
                {
                    IssmImpl = new SolvitraServiceSessionManager( sessionUID );
                    IssmImpl.UseFakeCM = this.useFakeCM;
                    issmDictionary[ ( int ) sessionUID ] = IssmImpl;
                }
                return issmDictionary[ ( int ) sessionUID ];
            }
        }

        /// <summary>
        /// The FD type is compared with plain string equality, which is ordinal and case-sensitive.
        /// Both Fasttrack variants share FasttrackProxyInitType, while Asterion and Echion each use
        /// their own init type.
        /// </summary>
        protected override ISolvitraServiceProxy GetImplementedService(SolvitraSessionUID sessionUID, SolvitraServiceChannelInfo nchannel, Dictionary<string, string> extensionModelSeries, bool isChild, bool useFastTrackIcomReader)
        {
            var FDType = nchannel.FDType;
            if (FDType == Const.FastTrackServiceType_String)
            {
                return this.CreateInitializingService<FasttrackProxy, FasttrackProxyInitType>(sessionUID, nchannel, extensionModelSeries, isChild, useFastTrackIcomReader);
            }
            else if (FDType == Const.FastTrackServiceType_StringDirect)
            {
                return this.CreateInitializingService<FasttrackProxyDirect, FasttrackProxyInitType>(sessionUID, nchannel, extensionModelSeries, isChild, useFastTrackIcomReader);
            }
            else if (FDType == Const.AsterionServiceType_StringDirect)
            {
                return this.CreateInitializingService<AsterionProxyDirect, AsterionProxyInitType>(sessionUID, nchannel, extensionModelSeries, isChild, useFastTrackIcomReader);
            }
            else if ( FDType == Const.EchionServiceType_StringDirect )
            {
                return this.CreateInitializingService<EchionProxy, EchionProxyInitType>( sessionUID, nchannel, extensionModelSeries, isChild, useFastTrackIcomReader );
            }

            // Reached when no constant matches, which includes a null FD type, so callers get null
            // rather than an exception.
            return null;
        }

        /// <summary>
        /// Returns an instance of a <see cref="IDataExchangeHandler">data exchange handler</see> that support a certain
        /// type of <see cref="IDataExchange">data exchange</see>.
        /// </summary>
        /// <param name="type">Type of <see cref="IDataExchange">data exchange</see> implementation that the the handler must
        /// support first.</param>
        /// <returns></returns>
        public IDataExchangeHandler CreateDataExchangeHandler(Type type)
        {
            return DataExchangeHandlerFactory.CreateHandler(type);
        }

        /// <summary>Gets the vehicle order manipulator.</summary>
        /// <returns></returns>
        public IVehicleOrderManipulator GetVehicleOrderManipulator()
        {
            // This factory has no vehicle order manipulator, so the method always returns null.
            return null;
        }

        /// <summary>
        /// Gets the implementation of WeltadorOemOperation
        /// </summary>
        /// <returns></returns>
        public IOEMOperations GetOEMOperationsImplementation()
        {
            return Singleton<WeltadorOemOperationsImpl>.GetInstance();
        }

        #region private

        /// <summary>
        /// Each call builds a new dictionary with four entries, keyed by the full type name, so
        /// callers can change it without affecting other calls.
        /// </summary>
        public Dictionary<string, IMockupFactoryPlugin> GetMockupFactoryPlugins()
        {
            // key is full string name of class
            Dictionary<string, IMockupFactoryPlugin> defaultFactoryPlugins = new Dictionary<string, IMockupFactoryPlugin>();
            defaultFactoryPlugins.Add(typeof(AsamParameter).FullName,     new AsamParameterStubFactoryPlugin());
            defaultFactoryPlugins.Add(typeof(AsamParameterList).FullName, new AsamParameterListStubFactoryPlugin());
            defaultFactoryPlugins.Add(typeof(AsamResponseList).FullName,  new AsamResponseListStubFactoryPlugin());
            defaultFactoryPlugins.Add(typeof(EdiabasResultSetList).FullName, new EdiabasResultSetListStubFactoryPlugin());

            return defaultFactoryPlugins;
        }

        /// <summary>
        /// One ISSMProxy can have more than one channel in operation.
        /// </summary>
        private Dictionary<ulong, SolvitraServiceSessionManagerProxy> issmProxyDictionaryByChannels = new Dictionary<ulong, SolvitraServiceSessionManagerProxy>();

        /// <summary>
        /// This dictionary caches unique ISSM for asking the deeper level where the ISSM has full control.
        /// </summary>
        private Dictionary<int, ISolvitraServiceSessionManager> issmDictionary = new Dictionary<int, ISolvitraServiceSessionManager>();

        /// <summary>
        /// GetIssm is called while this lock is held, so the proxy lock is taken before the manager
        /// lock. GetIssm never takes the proxy lock, so the two cannot wait on each other. A null
        /// vehicleChannel throws when its hash is computed.
        /// </summary>
        internal ISolvitraServiceSessionManagerProxy GetIssmProxyForChannel( SolvitraSessionUID sessionUID, string vehicleChannel )
        {
            lock (issmProxyDictionaryByChannels)
            {
                ulong hash = GetIssmProxyForChannelUniqueHash( sessionUID, vehicleChannel );
                if (issmProxyDictionaryByChannels.ContainsKey( hash ) == false)
                {
                    issmProxyDictionaryByChannels[ hash ] = new SolvitraServiceSessionManagerProxy();
                    issmProxyDictionaryByChannels[ hash ].SessionUID = sessionUID;
                    issmProxyDictionaryByChannels[ hash ].NChannel = vehicleChannel;
                    issmProxyDictionaryByChannels[ hash ].ISSM = GetIssm( sessionUID );
                }
                return issmProxyDictionaryByChannels[ hash ];
            }
        }

        /// <summary>It generates unique hash for given parameters. It is used for the dictionary.</summary>
        /// <param name="sessionUID"></param>
        /// <param name="vehicleChannel"></param>
        /// <returns></returns>
        private ulong GetIssmProxyForChannelUniqueHash( SolvitraSessionUID sessionUID, string vehicleChannel )
        {
            // The session id is placed in the low 32 bits and the channel's string hash in the
            // high 32 bits. For example, session 5 with channel hash 3 gives 3 * 2^32 + 5 =
            // 0x0000000300000005. A negative hash is sign-extended, and the unchecked multiply
            // drops the overflow, so -1 gives 0xFFFFFFFF00000005. Convert.ToUInt32 throws
            // OverflowException for a negative session id.
            return Convert.ToUInt32( ( int ) sessionUID ) + 0x100000000L * ( ( ulong ) vehicleChannel.GetHashCode() );
        }

        /// <summary>
        /// Clear all stored states. It is necessary for tests.
        /// </summary>
        public void Clear()
        {
            // After this call, the next GetIssm or GetIssmProxyForChannel call for any key builds
            // a new instance instead of returning an earlier one.
            this.issmProxyDictionaryByChannels.Clear();
            this.issmDictionary.Clear();
        }

        /// <summary>
        /// Only the Fasttrack and Asterion branches read the dictionary, and each needs a different
        /// key. A null dictionary therefore fails only for those two, while the Echion branch
        /// ignores both arguments. Any other T throws ArgumentException.
        /// </summary>
        private T InitializeServiceBasedOnType<T>( Dictionary<string, string> extensionModelSeries, SolvitraServiceChannelInfo nchannel )
        {
            if (typeof( T ) == typeof( FasttrackProxyInitType ))
            {
                FasttrackProxyInitType initFt = new FasttrackProxyInitType();
                initFt.ModelSeries = GetValueOrThrow( extensionModelSeries, Const.FastTrackMgmExtensionWeltador7Name );

                // The cast goes through object because the compiler cannot convert a concrete
                // class straight to an unconstrained type parameter T.
                return ( T ) ( object ) initFt;
            }
            else if (typeof( T ) == typeof( AsterionProxyInitType ))
            {

                AsterionProxyInitType initAt = new AsterionProxyInitType();

                initAt.ModelSeries = GetValueOrThrow( extensionModelSeries, Const.AsterionMgmExtensionWeltador7Name );

                return ( T ) ( object ) initAt;
            }
            else if ( typeof( T ) == typeof( EchionProxyInitType ) )
            {
                EchionProxyInitType initAt = new EchionProxyInitType();
                return ( T ) ( object ) initAt;
            }
            else
            {
                throw new ArgumentException( "Not implemented type: " + typeof( T ).ToString(), "T" );
            }
        }

        /// <summary>
        /// A missing key throws ArgumentException with the key in the message. A null key makes the
        /// dictionary lookup throw ArgumentNullException.
        /// </summary>
        private T GetValueOrThrow<T>( Dictionary<string, T> dictionary, string key )
        {
            if (dictionary.ContainsKey( key ) == false)
            {
                string msg = string.Format( "key: {0} wasn't found in inner_channel", key );
                throw new ArgumentException( msg, "Dictionary key" );
            }

            return dictionary[ key ];
        }

        #endregion

        /// <summary>
        /// Always throws, so this factory never accepts an auxiliary factory.
        /// </summary>
        public void SetAuxilaryFactory( ISolvitraServiceFactory auxilaryFactory )
        {
            throw new NotSupportedException( "Only direct interface should be used for this member" );
        }

        /// <summary>
        /// This is an explicit interface implementation, so it can only be reached through an
        /// ISolvitraServiceFactory reference; it forwards to the base-class method.
        /// </summary>
        ISolvitraServiceProxy ISolvitraServiceFactory.GetService( SolvitraSessionUID sessionUID, SolvitraServiceChannelInfo nchannel, Dictionary<string, string> extensionModelSeries, bool isChild, bool useFastTrackIcomReader )
        {
            return base.GetService( sessionUID, nchannel, extensionModelSeries, isChild, useFastTrackIcomReader );
        }

        Dictionary<string, Type> ISolvitraServiceFactory.GetImplementedServices()
        {
            return base.GetImplementedServices();
        }
    }
}
