using WELTADOR.Common;
using WELTADOR.Taurus.DirectoryService.Interface;

namespace WELTADOR.Taurus.DirectoryServiceProvider.Interface
{
    /// <summary>
    /// Provider, der einen Verzeichnisdienst liefert.
    /// </summary>
    public interface IDirectoryServiceProvider
    {
        ErrorCode GetDirectoryService(out IDirectoryService dirService);
    }
}
