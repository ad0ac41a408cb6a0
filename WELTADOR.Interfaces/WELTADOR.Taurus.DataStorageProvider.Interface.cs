using WELTADOR.Common;
using WELTADOR.Taurus.DataStorage.Interface;

namespace WELTADOR.Taurus.DataStorageProvider.Interface
{
    /// <summary>
    /// Provider, der einen Datenspeicher liefert.
    /// </summary>
    public interface IDataStorageProvider
    {
        ErrorCode GetDataStorage(out IDataStorage storage);
    }
}
