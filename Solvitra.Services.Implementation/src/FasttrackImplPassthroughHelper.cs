/*
 * Keeps the object passed to the constructor, unchecked and possibly null, and hands it back from
 * the GetServiceInstance override.
 */
namespace Solvitra.Services.Implementation
{
    public class FasttrackImplPassthroughHelper : SolvitraPassthroughHelper<IFasttrackNative>
    {
        private object serviceInstance;
        public FasttrackImplPassthroughHelper(object instance)
        {
            serviceInstance = instance;
        }
        protected override object GetServiceInstance()
        {
            return serviceInstance;
        }
    }
}
