/*
 * Declares one call that completes preset data on an object for a given function id.
 */
namespace WELTADOR.Taurus.DataProcurementProvider.Interface
{
    public interface IDataProcurementEmulator
    {
        void CompletePresetData(object dataObject, string functionId);
    }
}
