// Stand-in for Solvitra.TestSupport and Solvitra.Services.Adapter.Common.Implementation of the
// Solvitra services platform (not rebuilt here): the mock-up plugins a factory offers for the
// platform's tests and the adapter types they stand for. The Solvitra services only name them.
namespace Solvitra.TestSupport
{
    public interface IMockupFactoryPlugin
    {
    }

    public class AsamParameterStubFactoryPlugin : IMockupFactoryPlugin { }
    public class AsamParameterListStubFactoryPlugin : IMockupFactoryPlugin { }
    public class AsamResponseListStubFactoryPlugin : IMockupFactoryPlugin { }
    public class EdiabasResultSetListStubFactoryPlugin : IMockupFactoryPlugin { }
}

namespace Solvitra.Services.Adapter.Common.Implementation
{
    public class AsamParameter { }
    public class AsamParameterList { }
    public class AsamResponseList { }
    public class EdiabasResultSetList { }
}
