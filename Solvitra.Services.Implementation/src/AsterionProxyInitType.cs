using System;
using Solvitra.Services.Interface;

namespace Solvitra.Services.Implementation
{
    /// <summary>
    /// Contains all information needed to initialize an <see cref="SolvitraServiceProxyBase"/> object.
    /// </summary>
    public class AsterionProxyInitType
    {
        private String _modelSeries = "";
        private String _vin17 = "";

        /// <summary>
        /// ModelSeries of the project the proxy shall be initialized to
        /// </summary>
        public String ModelSeries
        {
            get { return _modelSeries; }
            set { _modelSeries = value; }
        }

        /// <summary>
        ///  17-character VIN of the vehicle the proxy shall be initialized to
        /// </summary>
        public String Vin17
        {
            get { return _vin17; }
            set { _vin17 = value; }
        }
    }
}
