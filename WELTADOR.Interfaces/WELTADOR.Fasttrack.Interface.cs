using System;
using System.Collections.Generic;
using WELTADOR.Taurus.Services.ServerBase.Interface;

namespace WELTADOR.Fasttrack.Interface
{
    #region Interfaces

    /// <summary>
    /// Dienst, der direkt in den Prozess geladen wird statt über den Dienst-Server zu laufen.
    /// </summary>
    public interface IDirectlyLoadedService
    {
        /// <summary>
        /// Führt den dienstspezifischen Auftrag iJob aus; 0 bei Erfolg.
        /// </summary>
        int vsExecute(int iJob, string sData, ref object[] aoJobArgs, int iExecCode);

        /// <summary>
        /// Fortschrittsmeldungen des laufenden bzw. letzten Auftrags; 0 bei Erfolg.
        /// </summary>
        int vsProgress(int iMode, out ProgressElementDO[] asMessages);
    }

    #endregion

    #region Data objects

    /// <summary>
    /// Ein Steuergerät mit Diagnoseadresse, Basisvariante, den angefragten Eigenschaftsgruppen
    /// und den gelieferten Eigenschaften.
    /// </summary>
    [Serializable]
    public class EcuDO
    {
        public EcuDO(uint diagnosticAddress, string baseVariant, string[] arguments)
        {
            DiagnosticAddress = diagnosticAddress;
            BaseVariant = baseVariant;
            Arguments = arguments ?? new string[0];
            Properties = new Dictionary<string, object>();
        }

        public uint DiagnosticAddress { get; private set; }

        public string BaseVariant { get; private set; }

        public string[] Arguments { get; private set; }

        public Dictionary<string, object> Properties { get; private set; }
    }

    /// <summary>
    /// Ein Ergebnisparameter eines Diagnosejobs; ein strukturierter Parameter enthält seine
    /// Unterparameter als Elemente.
    /// </summary>
    [Serializable]
    public class AsamParameterDO : List<AsamParameterDO>
    {
        public string Name { get; set; }

        public object Value { get; set; }

        public string AsamDataType { get; set; }

        public string Encoding { get; set; }
    }

    #endregion
}
