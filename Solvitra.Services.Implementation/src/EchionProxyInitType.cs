using System;
using Solvitra.Common;

namespace Solvitra.Services.Implementation
{
    /// <summary>
    /// Type used for implementation of Proxy to create instance via reflection.
    /// It serves as initialization purpose for some services
    /// </summary>
    public class EchionProxyInitType
    {
    }
}
