using System;

namespace WELTADOR.Aeneas.Vehicle.Interface
{
    /// <summary>
    /// Informationen zum Fahrzeug, zu dem eine Verbindung über die VCP möglich ist.
    /// </summary>
    [Serializable]
    public class VehicleConnectionInfoDO
    {
        /// <summary>
        /// Fahrzeugkennung
        /// </summary>
        public string VehicleId
        {
            get { return vehicleId; }
            set { vehicleId = value; }
        }

        /// <summary>
        /// IP-Adresse des Fahrzeugs.
        /// </summary>
        public string VehicleIpAddress
        {
            get { return vehicleIpAddress; }
            set { vehicleIpAddress = value; }
        }

        /// <summary>
        /// Port des Fahrzeugs.
        /// </summary>
        public int VehiclePort
        {
            // Stays 0 until set. No range check is applied, while VcpPort is kept as text.
            get { return vehiclePort; }
            set { vehiclePort = value; }
        }

        /// <summary>
        /// IP-Adresse, unter der die VCP ansprechbar ist.
        /// </summary>
        public string VcpIpAddress
        {
            get { return vcpIpAddress; }
            set { vcpIpAddress = value; }
        }

        /// <summary>
        /// Port, unter dem die VCP ansprechbar ist.
        /// </summary>
        public string VcpPort
        {
            // Kept as a string, so nothing here checks that it is numeric.
            get { return vcpPort; }
            set { vcpPort = value; }
        }

        /// <summary>
        /// Name des Fahrzeugs.
        /// </summary>
        public string VehicleType 
        {
            get { return vehicleType; }
            set { vehicleType = value; }
        }

        /// <summary>
        /// VIN des Fahrzeugs.
        /// </summary>
        public string Vin
        {
            get { return vin; }
            set { vin = value; }
        }

        /// <summary>
        /// Instanziiert eine <see cref="VehicleConnectionInfoDO"/> Instanz.
        /// </summary>
        public VehicleConnectionInfoDO()
        {
        }

        /// <summary>
        /// Fahrzeugkennung
        /// </summary>
        private string vehicleId;
        /// <summary>
        /// IP-Adresse des Fahrzeugs.
        /// </summary>
        private string vehicleIpAddress;
        /// <summary>
        /// Port des Fahrzeugs.
        /// </summary>
        private int vehiclePort;
        /// <summary>
        /// IP-Adresse, unter der die VCP ansprechbar ist.
        /// </summary>
        private string vcpIpAddress;
        /// <summary>
        /// Port, unter dem die VCP ansprechbar ist.
        /// </summary>
        private string vcpPort;
        /// <summary>
        /// Name des Fahrzeugs.
        /// </summary>
        private string vehicleType;
        /// <summary>
        /// VIN des Fahrzeugs.
        /// </summary>
        private string vin;
    }
}
