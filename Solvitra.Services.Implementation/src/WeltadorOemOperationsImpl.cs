using System.Linq;
using WELTADOR.Common.Logger;
using Solvitra.DataModel;
using Solvitra.Services.Interface;

namespace Solvitra.Services.Implementation
{
    /// <summary>
    /// The implementation of the OEM interface <see cref="WeltadorOemOperationsImpl"/>.
    /// </summary>
    public class WeltadorOemOperationsImpl : OEMOperationsImplBase
    {
        /// <summary>
        /// Initializes a new instance of <see cref="WeltadorOemOperationsImpl"/>.
        /// </summary>
        public WeltadorOemOperationsImpl()
        {
        }

        /// <summary>
        /// Get the WELTADOR-internal database name for the backing data structure from the property type <see cref="SolvitraEcuPropertyType"/>
        /// </summary>
        public override string GetOEMPropertyName(SolvitraEcuPropertyType ecuPropertyType)
        {
            switch (ecuPropertyType)
            {
                case SolvitraEcuPropertyType.DeterminationData_3:
                    return "ECU_DATA_TYPE_3";
                case SolvitraEcuPropertyType.DeterminationData_2:
                    return "ECU_DATA_TYPE_2";
                default:
                    throw new SolvitraServiceArgumentValueException("WeltadorOemOperationsImpl; ", ecuPropertyType, "");
            }
        }
    }
}
