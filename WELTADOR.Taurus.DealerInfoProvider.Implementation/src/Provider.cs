using WELTADOR.Common;
using WELTADOR.Taurus.DataProcurement.Support;
using WELTADOR.Taurus.DealerInfoProvider.Interface;
using WELTADOR.Taurus.DealerInfo.Interface;

namespace WELTADOR.Taurus.DealerInfoProvider.Implementation
{
    public partial class Provider : AbstractBaseProvider,
        WELTADOR.Taurus.DealerInfoProvider.Interface.IDealerInfoProvider,
        WELTADOR.Taurus.DataProcurementProvider.Interface.IDataProcurementProvider
    {
        /// <summary>
        /// Name dieses Providers
        /// </summary>
        private const string NAME = "DealerInfoProvider";

        /// <summary>
        /// Wichtung des Providers (hoechster Wert = beste Wichtung)
        /// </summary>
        private const int WEIGHT = 1;

        /// <summary>
        /// Haendlerinformation
        /// </summary>
        private WELTADOR.Taurus.DealerInfo.Interface.DealerInfoDO dealerInfo;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public Provider()
            : base()
        {
        }

        /// <summary>
        /// Initialisieren des Providers
        /// </summary>
        /// <returns>Fehlercode</returns>
        public override ErrorCode Initialize()
        {
            // The configuration is loaded only when base initialization succeeded. Otherwise the
            // base error code is returned unchanged.
            ErrorCode errorCode = base.Initialize();
            if (errorCode == ErrorCode.OK)
            {
                // A failed load becomes the result of Initialize.
                errorCode = this.LoadConfig();
            }

            return errorCode;
        }

        /// <summary>
        /// Herunterfahren des Providers, sodass dieser nicht mehr verwendbar ist
        /// </summary>
        /// <returns>Fehlercode</returns>
        public override ErrorCode Shutdown()
        {
            // Nothing is released here; the loaded dealer data stays in the field.
            return base.Shutdown();
        }
        #region IDataProcurementProvider Member

        /// <summary>
        /// Zugriff auf den Providernamen
        /// </summary>
        public override string Name
        {
            get
            {
                return NAME;
            }
        }

        /// <summary>
        /// Wichtung des Providers
        /// </summary>
        public override int Weight
        {
            get
            {
                // Fixed at 1; the weight never changes at runtime.
                return WEIGHT;
            }
        }
        #endregion
    }
}
