/*
 * Declares the three calls the provider registers for caching: two SOAP text requests and a
 * reachability check.
 */
using WELTADOR.Common;

namespace IXVIVAN.Taurus.HddLogisticsProvider.Implementation
{
  public interface IHddLogisticsRequest
  {
    string HddServiceRequest(string url, string method, string request);
    string WsmAgentRequest(string url, string method, string request);
    bool   HddMediaServerRequest(string url);
  }

}
