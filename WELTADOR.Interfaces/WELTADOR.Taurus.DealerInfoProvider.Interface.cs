using WELTADOR.Common;
using WELTADOR.Taurus.DealerInfo.Interface;

namespace WELTADOR.Taurus.DealerInfoProvider.Interface
{
    /// <summary>
    /// Provider, der die Händlerinformationen liefert.
    /// </summary>
    public interface IDealerInfoProvider
    {
        ErrorCode GetDealerInfo(out IDealerInfo dealerInfo);
    }
}
