using WELTADOR.Common;
using WELTADOR.Taurus.SystemInfo.Interface;

namespace WELTADOR.Taurus.SystemInfoProvider.Interface
{
    /// <summary>
    /// Provider, der Systeminformationen liefert.
    /// </summary>
    public interface ISystemInfoProvider
    {
        ErrorCode GetSystemInfo(out ISystemInfo sysInfo);
    }
}
