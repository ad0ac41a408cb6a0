using Solvitra.Services.Interface;
using WELTADOR.Common.Logger;

namespace Solvitra.Services.Implementation
{
    /// <summary>
    /// Proxy initialisation type for the <see cref="FasttrackProxy"/>
    /// </summary>
    public class FasttrackProxyInitType
    {
        private string _modelSeries = "";
        private string _vin17 = "";

        /// <summary>
        /// The ModelSeries the proxy shall be initialized to
        /// </summary>
        public string ModelSeries
        {
            get { return _modelSeries; }
            set { _modelSeries = value; }
        }

        /// <summary>
        /// The 17-character VIN of the vehicle
        /// </summary>
        public string Vin17
        {
            get { return _vin17; }
            set { _vin17 = value; }
        }
    }
}
