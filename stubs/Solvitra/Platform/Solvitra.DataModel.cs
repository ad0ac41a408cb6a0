// Stand-in for Solvitra.DataModel of the Solvitra services platform (not rebuilt here): the data
// objects that the services read and fill.
using System.Collections.Generic;

namespace Solvitra.DataModel
{
    #region ECU, DTC, strings

    /// <summary>
    /// An ECU: its address, base variant, states and properties.
    /// </summary>
    public class SolvitraEcuDO2
    {
        private readonly Dictionary<string, string> properties = new Dictionary<string, string>();
        private readonly List<string> states = new List<string>();

        public SolvitraEcuDO2(string ecuAddress)
        {
            EcuAddress = ecuAddress;
        }

        public string EcuAddress { get; private set; }

        public string BaseVariant { get; set; }

        public IList<string> States
        {
            get { return states; }
        }

        public IEnumerable<string> PropertyNames
        {
            get { return properties.Keys; }
        }

        public string this[string name]
        {
            get { string value; return properties.TryGetValue(name, out value) ? value : null; }
            set { properties[name] = value; }
        }

        public void SetState(string state)
        {
            if (!states.Contains(state))
                states.Add(state);
        }

        public override string ToString()
        {
            return "ECU " + EcuAddress;
        }
    }

    /// <summary>
    /// A text with its text id and category.
    /// </summary>
    public class SolvitraStringDO
    {
        public SolvitraStringDO(string defaultString)
        {
            DefaultString = defaultString;
        }

        public string DefaultString { get; set; }

        public string TextId { get; set; }

        public string TextCategory { get; set; }

        public override string ToString()
        {
            return DefaultString;
        }
    }

    public class SolvitraPropertyDO
    {
        public string key;
        public SolvitraStringDO value;
    }

    public class SolvitraPropertyListDO
    {
        public SolvitraPropertyListDO()
        {
            Data = new List<SolvitraPropertyDO>();
        }

        public List<SolvitraPropertyDO> Data { get; private set; }
    }

    /// <summary>
    /// A diagnostic trouble code as a list of named properties.
    /// </summary>
    public class SolvitraDtcDO
    {
        public SolvitraDtcDO()
        {
            Properties = new SolvitraPropertyListDO();
        }

        public string DtcNumber { get; set; }

        public SolvitraPropertyListDO Properties { get; private set; }

        public SolvitraStringDO this[string key]
        {
            get
            {
                SolvitraPropertyDO entry = Properties.Data.Find(p => p.key == key);
                return entry == null ? null : entry.value;
            }
            set
            {
                SolvitraPropertyDO entry = Properties.Data.Find(p => p.key == key);
                if (entry == null)
                    Properties.Data.Add(new SolvitraPropertyDO { key = key, value = value });
                else
                    entry.value = value;
            }
        }
    }

    public enum SolvitraEcuPropertyType
    {
        DeterminationData_2,
        DeterminationData_3
    }

    #endregion

    #region Vehicle context

    public class SolvitraDataDO<T>
    {
        public T Data { get; set; }
    }

    public class SolvitraVehicleOrderDO2
    {
        public SolvitraVehicleOrderDO2(string modelSeries)
        {
            ModelSeries = modelSeries;
            VOElements = new Dictionary<string, List<string>>();
        }

        public string ModelSeries { get; private set; }

        public Dictionary<string, List<string>> VOElements { get; private set; }
    }

    public class SolvitraSharedVehicleSettingsDO
    {
        public SolvitraSharedVehicleSettingsDO()
        {
            VehicleOrder = new SolvitraDataDO<SolvitraVehicleOrderDO2>();
        }

        public string Vin17 { get; set; }

        public string ModelSeriesGroup { get; set; }

        public SolvitraDataDO<SolvitraVehicleOrderDO2> VehicleOrder { get; private set; }
    }

    public class SolvitraLogicalVehicleDO
    {
    }

    public class SolvitraLogicalContextDO
    {
        public SolvitraLogicalContextDO()
        {
            SharedSettings = new SolvitraSharedVehicleSettingsDO();
        }

        public SolvitraSharedVehicleSettingsDO SharedSettings { get; set; }
    }

    public class SolvitraCurrentLogicalContextDO : SolvitraLogicalContextDO
    {
        public SolvitraLogicalVehicleDO LogicalVehicle { get; set; }
    }

    public class SolvitraFutureLogicalContextDO : SolvitraLogicalContextDO
    {
    }

    /// <summary>
    /// The configuration of a vehicle context; the VIN is set together with whether it was read
    /// from the vehicle.
    /// </summary>
    public class SolvitraContextConfigurationDO
    {
        public string Vin17 { get; private set; }

        public bool Vin17FromVehicle { get; private set; }

        public void SetVin17(string vin17, bool fromVehicle)
        {
            Vin17 = vin17;
            Vin17FromVehicle = fromVehicle;
        }
    }

    public enum UpdateContextActionMode
    {
        Complete,
        Update
    }

    /// <summary>
    /// What UpdateContext shall do, with the properties it works on and the objects it adds.
    /// </summary>
    public class UpdateContextActions
    {
        public UpdateContextActionMode UpdateDtcByService { get; set; }

        public Dictionary<string, SolvitraStringDO> Properties { get; set; }

        public List<object> Objects { get; set; }
    }

    #endregion

    #region Objects the services take or give without looking into them

    public class SolvitraTherapyPlanDO2 { }
    public class SolvitraTherapyPlanActionDO2 { }
    public class SolvitraActionPlanDO2 { }
    public class SolvitraActivationCodeStateDO2 { }
    public class SolvitraCodingDescriptionDO { }
    public class SolvitraCurrentContextDO2 { }
    public class SolvitraFutureContextDO2 { }
    public class SolvitraFlashDescriptionDO2 { }
    public class SolvitraIntegrationLevelDO { }
    public class SolvitraOdometerDO { }
    public class SolvitraUserProfileDO2 { }
    public class SolvitraProgressElementDO { }
    public class ModelSeriesGroupDO { }
    public class OemVersionQueryResultDO { }
    public class ReevaluateContextActions { }

    #endregion
}
