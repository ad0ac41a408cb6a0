using System;
using System.Collections.Generic;
using WELTADOR.Common;

namespace WELTADOR.Taurus.ControllerData.Interface
{
    /// <summary>
    /// Liste von Datensätzen, die zwischen WorkFlowController und OperationPools ausgetauscht
    /// wird; jeder Datensatz hat eine eindeutige Kennung und benannte Werte.
    /// </summary>
    [Serializable]
    public class TransportDataDO
    {
        private readonly List<KeyValuePair<string, IDictionary<string, object>>> entries = new List<KeyValuePair<string, IDictionary<string, object>>>();

        /// <summary>
        /// Gesetzt, wenn die OperationPools nur zur Dokumentation geladen werden.
        /// </summary>
        public static bool DocMode { get; set; }

        public int Count
        {
            get { return entries.Count; }
        }

        public void Add(string uniqueId, IDictionary<string, object> values)
        {
            entries.Add(new KeyValuePair<string, IDictionary<string, object>>(uniqueId, values));
        }

        /// <summary>
        /// Der Wert name des Datensatzes index und dessen Kennung; Invalid für einen Index
        /// außerhalb der Liste, Undefined für einen Namen, den der Datensatz nicht hat.
        /// </summary>
        public ErrorCode QueryIndexedObject(int index, string name, out string uniqueId, out object value)
        {
            uniqueId = null;
            value = null;
            if (index < 0 || index >= entries.Count)
            {
                return ErrorCode.Invalid;
            }
            uniqueId = entries[index].Key;
            return entries[index].Value.TryGetValue(name, out value) ? ErrorCode.OK : ErrorCode.Undefined;
        }
    }

    /// <summary>
    /// Kontext (z.B. die Sitzung), in dem der aktuelle Thread arbeitet; ein Thread, der Arbeit
    /// für einen anderen übernimmt, übernimmt dessen Kontext.
    /// </summary>
    [Serializable]
    public class ContextInfoDO
    {
        [ThreadStatic]
        private static ContextInfoDO current;

        public static ContextInfoDO Current
        {
            get { return current; }
            set { current = value; }
        }
    }
}
