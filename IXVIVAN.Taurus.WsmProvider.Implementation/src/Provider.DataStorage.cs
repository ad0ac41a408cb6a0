using System;
using WELTADOR.Common;
using WELTADOR.Common.Logger;
using WELTADOR.Taurus.DataStorage.Interface;

namespace IXVIVAN.Taurus.WsmProvider.Implementation
{
    public partial class Provider
    {
        #region DataStorage

        /// <summary>
        /// Füllt die Instanz der <see cref="IDataStorage"/>-Implementierung 
        /// </summary>
        private void DataStorageInit()
        {
            // Uses dpCacheInstance from the base class, so this runs from Initialize after
            // base.Initialize.
            this.localDataStorageImpl = new ShareDataStorageProxy(wsmImpl, this, this.dpCacheInstance);
        }

        #endregion

        #region IDataStorageProvider Members

        /// <summary>
        /// Liefert den DataStorage
        /// </summary>
        /// <param name="storage">DataStorage der gelesen werden soll</param>
        /// <returns>
        /// OK, wenn Anfrage erfolgreich beantwortet wurde,
        /// ansonsten Fehlercode
        /// </returns>
        public ErrorCode GetDataStorage(out IDataStorage storage)
        {
            LocalLogger.Enter();

            var result = ErrorCode.Invalid;

            storage = null;
            try
            {
                // Before Initialize this hands out null while still returning OK.
                storage = this.localDataStorageImpl;
                result = ErrorCode.OK;
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex);
                result = ErrorCode.Invalid;
            }

            LocalLogger.Leave(result);

            return result;
        }
        #endregion
    }
}
