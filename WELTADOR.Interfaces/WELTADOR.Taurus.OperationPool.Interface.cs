using System;
using System.Collections.Generic;
using WELTADOR.Common;
using WELTADOR.Common.Logger;

namespace WELTADOR.Taurus.OperationPool.Interface
{
    #region Delegates

    /// <summary>
    /// Eine Operation eines OperationPool; das Ergebnis ist einer seiner Rückgabewerte (OPReturnValue).
    /// </summary>
    public delegate string EventHandlerProcedure(EventMessageDO message);

    /// <summary>
    /// Liefert die Werte der genannten Daten eines Datenversorgers.
    /// </summary>
    public delegate Dictionary<string, object> GetDataMethod(string[] dataIds);

    /// <summary>
    /// Meldet geänderte Daten eines Datenversorgers (Alias, Name -> Wert).
    /// </summary>
    public delegate void DataChangedHandler(string alias, IDictionary<string, object> values);

    #endregion

    #region Interfaces

    /// <summary>
    /// Verwaltung der OperationPools des WorkFlowController.
    /// </summary>
    public interface IOperationPoolAdministration
    {
        ErrorCode RegisterOperationPool(OperationPoolBase operationPool);

        /// <summary>
        /// Der OperationPool mit diesem Alias, oder null.
        /// </summary>
        OperationPoolBase GetOperationPool(string alias);
    }

    /// <summary>
    /// Befehlswarteschlange des Workflows.
    /// </summary>
    public interface ICommandQueue
    {
    }

    /// <summary>
    /// Datenverwaltung: sammelt die Datenversorger und deren Änderungen.
    /// </summary>
    public interface IDataAdministration
    {
        ErrorCode AddProvider(string alias, OperationPoolBase provider);
    }

    #endregion

    #region Data objects

    /// <summary>
    /// Nachricht, mit der eine Operation aufgerufen wird.
    /// </summary>
    [Serializable]
    public class EventMessageDO
    {
    }

    /// <summary>
    /// Angaben, mit denen ein OperationPool seine Daten der Datenverwaltung anbietet.
    /// </summary>
    public class DataAdministrationSupport
    {
        public string Alias { get; set; }

        /// <summary>
        /// Namen aller Daten des Versorgers.
        /// </summary>
        public string[] AllMainDataIds { get; set; }

        public GetDataMethod GetDataMethod { get; set; }
    }

    #endregion

    #region Base class

    /// <summary>
    /// Basis eines OperationPool: der Host ruft Operationen über ProcessOperation auf und liest
    /// Daten über ProvideData; Änderungen meldet der Pool mit NotifyDataChanged an die
    /// Datenverwaltung (DataChanged).
    /// </summary>
    public abstract class OperationPoolBase
    {
        /// <summary>
        /// Datenangebot des Pools; der Pool setzt Alias, AllMainDataIds und GetDataMethod.
        /// </summary>
        protected readonly DataAdministrationSupport dataAdministrationSupport = new DataAdministrationSupport();

        /// <summary>
        /// Geänderte Daten des Pools.
        /// </summary>
        public event DataChangedHandler DataChanged;

        public abstract string Alias { get; }

        /// <summary>
        /// Namen aller Daten des Pools.
        /// </summary>
        public string[] DataIds
        {
            get { return dataAdministrationSupport.AllMainDataIds ?? new string[0]; }
        }

        public abstract ErrorCode ProcessOperation(string operationName, EventMessageDO message, out object result);

        /// <summary>
        /// Der Wert von dataName aus GetDataSupport; Undefined, wenn der Pool ihn nicht kennt.
        /// </summary>
        public virtual ErrorCode ProvideData(string dataName, bool forced, out object result)
        {
            LocalLogger.Enter(dataName, forced);
            ErrorCode errorCode = ErrorCode.Undefined;
            result = null;
            Dictionary<string, object> data = GetDataSupport(new string[] { dataName });
            if (data != null && dataName != null && data.TryGetValue(dataName, out result))
            {
                errorCode = ErrorCode.OK;
            }
            LocalLogger.Leave(errorCode, result);
            return errorCode;
        }

        public virtual ErrorCode Shutdown()
        {
            return ErrorCode.OK;
        }

        protected abstract Dictionary<string, object> GetDataSupport(string[] dataIds);

        /// <summary>
        /// Meldet die aktuellen Werte der genannten Daten an die Datenverwaltung.
        /// </summary>
        protected void NotifyDataChanged(params string[] dataIds)
        {
            DataChangedHandler handler = DataChanged;
            GetDataMethod getData = dataAdministrationSupport.GetDataMethod;
            if (handler == null || getData == null)
            {
                return;
            }
            handler(dataAdministrationSupport.Alias, getData(dataIds));
        }
    }

    #endregion
}
