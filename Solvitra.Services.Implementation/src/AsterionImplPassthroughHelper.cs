using System;
using WELTADOR.Asterion.Interface;
using Solvitra.Services.Interface;

namespace Solvitra.Services.Implementation
{
    /// <summary>
    /// Helper to do the passthrough call to <see cref="TargetServiceInstance"/>
    /// </summary>
    public class AsterionImplPassthroughHelper : SolvitraPassthroughHelper<IAsterionNative>
    {
        private Object _impl;

        /// <summary>
        /// Initializes a new instance of <see cref="AsterionImplPassthroughHelper"/>
        /// </summary>
        /// <param name="impl">service instance</param>
        public AsterionImplPassthroughHelper(Object impl)
        {
            _impl = impl;
        }

        /// <summary>
        /// Return the service instance
        /// </summary>
        /// <returns>service instance</returns>
        protected override Object GetServiceInstance()
        {
            return _impl;
        }
    }
}
