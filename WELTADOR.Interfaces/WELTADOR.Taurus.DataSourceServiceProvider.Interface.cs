using WELTADOR.Common;
using WELTADOR.Taurus.DataSourceService.Interface;

namespace WELTADOR.Taurus.DataSourceServiceProvider.Interface
{
    /// <summary>
    /// Provider, der einen Datenquellen-Dienst liefert.
    /// </summary>
    public interface IDataSourceServiceProvider
    {
        ErrorCode GetDataSourceService(out IDataSourceService service);
    }
}
