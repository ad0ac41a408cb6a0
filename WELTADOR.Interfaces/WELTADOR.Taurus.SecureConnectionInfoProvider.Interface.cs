using WELTADOR.Common;
using WELTADOR.Taurus.SecureConnectionInfo.Interface;

namespace WELTADOR.Taurus.SecureConnectionInfoProvider.Interface
{
    /// <summary>
    /// Provider, der die Angaben für sichere Verbindungen liefert.
    /// </summary>
    public interface ISecureConnectionInfoProvider
    {
        ErrorCode GetSecureConnectionInfo(out ISecureConnectionInfo scInfo);
    }
}
