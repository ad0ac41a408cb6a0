/*
 * Runs a data-transfer operation pool from the command line against small host objects defined
 * here. Main sorts the arguments into data for the vehicle-context pool and into operation names.
 * It registers that pool with the workflow controller and creates the data-transfer pool with the
 * controller, queue, data administration and client controller. It then runs each operation in
 * order and prints the result and every data value of the pool. Number arguments pause instead of
 * running an operation, and the pool is shut down after the last one.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using IXVIVAN.Taurus.OperationPools.DataTransfer;
using WELTADOR.Common;
using WELTADOR.Taurus.ClientController.Interface;
using WELTADOR.Taurus.ControllerData.Interface;
using WELTADOR.Taurus.OperationPool.Interface;

namespace OperationPoolDataTransferExample
{
    /// <summary>
    /// Example for IXVIVAN.Taurus.OperationPools.DataTransfer: does the workflow host's part. It creates OperationPoolDataTransfer with
    /// plain host objects, runs the operations named on the command line and prints each result
    /// and the pool's data values; the data administration prints each change the pool reports.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("Usage: OperationPoolDataTransferExample.exe [<SOLVITRA data>=<value> ...] <operation|seconds> ...");
                return 2;
            }

            SolvitraPool solvitra = new SolvitraPool();
            List<string> operations = new List<string>();
            foreach (string arg in args)
            {
                // An argument is data only when '=' follows at least one character.
                // "Vehicle.Context.Vin7=ABC" sets that value, while "=x" (split 0) and "Start" are
                // both treated as operations.
                int split = arg.IndexOf('=');
                if (split > 0)
                    solvitra.SetData(arg.Substring(0, split), arg.Substring(split + 1));
                else
                    operations.Add(arg);
            }

            WorkflowController workflowController = new WorkflowController();
            // The pool is registered under its alias, so GetOperationPool can return it.
            workflowController.RegisterOperationPool(solvitra);
            OperationPoolDataTransfer pool = new OperationPoolDataTransfer("DataTransfer", workflowController, new CommandQueue(), new DataAdministration(), new ClientController());

            foreach (string operation in operations)
            {
                int seconds;
                // A whole-number argument only pauses: "5" sleeps 5000 ms, and no result line is
                // printed for it.
                if (int.TryParse(operation, out seconds))
                {
                    Thread.Sleep(seconds * 1000);
                    continue;
                }
                object result;
                ErrorCode errorCode = pool.ProcessOperation(operation, new EventMessageDO(), out result);
                // Der Workflow wartet, solange der Download aktiv ist.
                while (operation == "GetDownloadStatus" && "active".Equals(result))
                {
                    // The loop polls once per second with a new message until the result is
                    // anything other than the string "active". The errorCode and result printed
                    // below come from the last poll.
                    Thread.Sleep(1000);
                    errorCode = pool.ProcessOperation(operation, new EventMessageDO(), out result);
                }
                Console.WriteLine("{0}: {1} {2}", operation, errorCode, result);
                // All data ids are printed after every operation, not only the ones the operation
                // touched.
                Console.WriteLine("  " + Format(pool, pool.DataIds));
            }
            pool.Shutdown();
            return 0;
        }

        /// <summary>
        /// "name=value ..." of the pool's data.
        /// </summary>
        public static string Format(OperationPoolBase pool, IEnumerable<string> dataIds)
        {
            List<string> values = new List<string>();
            foreach (string id in dataIds)
            {
                object value;
                // Only the value is used, and a null value prints as "id=" with nothing after it.
                pool.ProvideData(id, false, out value);
                values.Add(id + "=" + value);
            }
            return string.Join(" ", values.ToArray());
        }
    }

    /// <summary>
    /// The workflow controller: the operation pools of this client by alias.
    /// </summary>
    public class WorkflowController : IOperationPoolAdministration
    {
        private readonly Dictionary<string, OperationPoolBase> pools = new Dictionary<string, OperationPoolBase>();

        public ErrorCode RegisterOperationPool(OperationPoolBase operationPool)
        {
            // A null alias is stored under the empty key. Registering the same alias again
            // replaces the earlier pool.
            pools[operationPool.Alias ?? string.Empty] = operationPool;
            return ErrorCode.OK;
        }

        public OperationPoolBase GetOperationPool(string alias)
        {
            OperationPoolBase pool;
            // On a miss, TryGetValue leaves pool null, so an unknown alias returns null.
            pools.TryGetValue(alias, out pool);
            return pool;
        }
    }

    /// <summary>
    /// The SOLVITRA pool with the vehicle context: Vehicle.Context.ModelSeriesGroup, .Vin7,
    /// .ModelSeries, and ActionList (actions separated by ';', each with the comma-separated
    /// list of its missing SWUs).
    /// </summary>
    public class SolvitraPool : OperationPoolBase
    {
        private readonly Dictionary<string, object> data = new Dictionary<string, object>();

        public override string Alias
        {
            get { return "SOLVITRA"; }
        }

        public void SetData(string name, string value)
        {
            // Every name other than ActionList is stored as the raw string.
            if (name != "ActionList")
            {
                data[name] = value;
                return;
            }
            TransportDataDO actions = new TransportDataDO();
            // "A,B;C" becomes Action0 with missing list "A,B" and Action1 with "C". An empty value
            // still yields one action, Action0, with an empty list.
            string[] entries = value.Split(';');
            for (int i = 0; i < entries.Length; i++)
                actions.Add("Action" + i, new Dictionary<string, object> { { "Properties.Swu:Missing", entries[i] } });
            data[name] = actions;
        }

        public override ErrorCode ProcessOperation(string operationName, EventMessageDO message, out object result)
        {
            // This pool runs no operations: every call returns Undefined with a null result.
            result = null;
            return ErrorCode.Undefined;
        }

        protected override Dictionary<string, object> GetDataSupport(string[] dataIds)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            foreach (string id in dataIds)
            {
                // Unknown ids are left out of the result instead of being mapped to null.
                if (data.ContainsKey(id))
                    values[id] = data[id];
            }
            return values;
        }
    }

    public class CommandQueue : ICommandQueue
    {
    }

    /// <summary>
    /// The data administration: keeps and prints each change its providers report.
    /// </summary>
    public class DataAdministration : IDataAdministration
    {
        private readonly List<KeyValuePair<string, object>> changes = new List<KeyValuePair<string, object>>();

        public ErrorCode AddProvider(string alias, OperationPoolBase provider)
        {
            // Each call adds another handler, so adding the same provider twice records and prints
            // each change twice. The alias parameter is not used here.
            provider.DataChanged += OnDataChanged;
            return ErrorCode.OK;
        }

        /// <summary>
        /// Every reported value in order, as name and value.
        /// </summary>
        public List<KeyValuePair<string, object>> Changes
        {
            // A copy is taken under the lock, so callers can enumerate it while new changes
            // arrive.
            get { lock (changes) return new List<KeyValuePair<string, object>>(changes); }
        }

        private void OnDataChanged(string alias, IDictionary<string, object> values)
        {
            List<string> text = new List<string>();
            // The lock is the same one Changes uses. The console output happens after the lock is
            // released.
            lock (changes)
            {
                foreach (KeyValuePair<string, object> value in values)
                {
                    changes.Add(value);
                    text.Add(value.Key + "=" + value.Value);
                }
            }
            Console.WriteLine("  {0} changed: {1}", alias, string.Join(" ", text.ToArray()));
        }
    }

    public class ClientController : IClientController
    {
        /// <summary>
        /// The session id is fixed for the lifetime of this instance.
        /// </summary>
        private readonly Guid sessionId = Guid.NewGuid();

        public Guid SessionId
        {
            get { return sessionId; }
        }
    }
}
