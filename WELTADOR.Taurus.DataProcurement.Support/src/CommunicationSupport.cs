using WELTADOR.Common;
using WELTADOR.Common.Communication;
using WELTADOR.Common.Logger;
using WELTADOR.Taurus.DataProcurementCache.Interface;
using WELTADOR.Taurus.DataProcurementProvider.Interface;
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;

namespace WELTADOR.Taurus.DataProcurement.Support
{
    /// <summary>
    /// Sponsor-Klasse für das Remoting der Active-Services
    /// Implementiert auf einen einfachen Lease/Renewal-Vertrag
    /// um die dauerhafte Präsenz eines Services bis zur Freigabe durch diesen selbst zu garantiert
    /// </summary>
    public class RemoteDataSponsor : MarshalByRefObject, ISponsor
    {
        /// <summary>
        /// zu erfüllender Vertrag
        /// </summary>
        private ThreadSafeType<bool> active = true;

        /// <summary>
        /// prüft die zu erfüllende Vertragsbedingung (Flag active für Renewal-Time)
        /// und gibt bei Gültigkeit ein Zeitinterval für das Teestlease zurück
        /// </summary>
        /// <param name="lease">ausstehender Lease</param>
        /// <returns>Intervallspanne bis zum nächstem Testlease</returns>
        public TimeSpan Renewal(ILease lease)
        {
            // While active, each renewal extends the lease by another 120 seconds.
            if (active)
                return TimeSpan.FromSeconds(120);

            // Returning zero declines renewal, so after Dispose the lease runs out at its current
            // expiry instead of being released at once.
            return TimeSpan.Zero;
        }

        /// <summary>
        /// zu erfüllender Vertrag
        /// </summary>
        public bool Active
        {
            get
            {
                return active;
            }
            set
            {
                active = value;
            }
        }
    }

    /// <summary>
    /// Grundklasse zur Abstraktion der remotingsbezogenen Teile aller Versorger
    /// </summary>
    /// <typeparam name="T">Interface-Typ, über den das Remoting mit dem Data-Procurement abgewickelt wird</typeparam>
    public abstract class AbstractBaseRemoteDataAccess<T> : CommunicationBase, IDisposable
        where T : class
    {
        /// <summary>
        /// Der Versorger
        /// </summary>
        protected IDataProcurementProvider provider;

        /// <summary>
        /// Daten-Cache des Versorgers
        /// </summary>
        protected IDataProcurementCache dpCacheInstance;

        /// <summary>
        /// Initialisiert UrlGUID, Proxy und Sponsor und publisht den Service
        /// </summary>
        /// <param name="provider">dieser Versorger</param>
        /// <param name="cache">Daten-Cache des Versorgers</param>
        public AbstractBaseRemoteDataAccess(IDataProcurementProvider provider, IDataProcurementCache cache)
        {
            urlGuid = Guid.NewGuid();
            remoteProxy = default(T);
            // The sponsor is created before publishing, because InitializeLifetimeService
            // registers it on this object's lease.
            sponsor = new RemoteDataSponsor();

            this.provider = provider;
            dpCacheInstance = cache;

            ObjRef objRp;
            // Publishing must come first: the proxy below connects to the URL published here under
            // the new GUID. Either failure throws from the constructor.
            if (CommunicationServices.PublishService(this, urlGuid.ToString(), GetType(), out objRp) != ErrorCode.OK)
                throw new System.Runtime.Remoting.RemotingException("Fehler beim VerÖffentlichen von " + GetType().Name);

            // The proxy points at this same object, reached over IPC at "DataProcurement" with the
            // GUID as path.
            if (CommunicationServices.ConnectToService(
                string.Format("ipc://DataProcurement/{0}", urlGuid.ToString()),
                CommunicationServices.Transport.IPC,
                CommunicationServices.Formatter.None, null, TimeSpan.Zero, out remoteProxy) != ErrorCode.OK)
                throw new System.Runtime.Remoting.RemotingException("Fehler beim Erzeugen des Proxies von " + GetType().Name);
        }

        /// <summary>
        /// Die URL-GUID des Services
        /// </summary>
        protected readonly Guid urlGuid;

        /// <summary>
        /// Der Remoting-Proxy für den Service
        /// </summary>
        protected readonly T remoteProxy;

        /// <summary>
        /// Der Remoting-Sponsor
        /// </summary>
        protected RemoteDataSponsor sponsor;

        /// <summary>
        /// Initialisiert den Lifetime-Dienst und legt den Proxy als Sponsor fest
        /// </summary>
        /// <returns>Lifetime-Dienst</returns>
        public override object InitializeLifetimeService()
        {
            // Registering the sponsor keeps this object's lease renewed for as long as
            // sponsor.Active stays true.
            ILease lease = (ILease)base.InitializeLifetimeService();
            lease.Register(sponsor);
            return lease;
        }

        /// <summary>
        /// Implementierung fester Teil des Providervertrags
        /// </summary>
        /// <param name="result">Ergebnis</param>
        /// <param name="property">gewünschte Eigenschaft</param>
        /// <param name="args">Parameter</param>
        /// <returns>Fehlercode</returns>
        public virtual ErrorCode Query<S>(out S result, string property, params object[] args)
        {
            LocalLogger.Enter(property, args);

            // The base answers no query: the result is default(S) and the code is always Invalid
            // unless a subclass overrides this.
            ErrorCode rc = ErrorCode.Invalid;
            result = default(S);

            LocalLogger.Leave(rc, property, args);

            return rc;
        }

        /// <summary>
        /// Deaktiviert den Proxy als Sponsor
        /// </summary>
        public void Dispose()
        {
            // Only stops further renewals; the published object lives until its current lease
            // expires.
            sponsor.Active = false;
        }

        /// <summary>
        /// Der Remoting-Proxy für den Service
        /// </summary>
        public T RemoteProxy { get { return remoteProxy; } }
    }
}
