// Stand-in for the ePlanet VehicleSupplier, the vehicle supplier (VCP) that reports the vehicles it
// holds connections to; the ePlanet provider's EPlanetFactory reaches it over .NET Remoting (tcp, port 20100, object
// VehicleSupplier, the vehicle interface's IVehicleConnection). It has no vehicle: on each call it reports the
// connections listed in vehiclesupplier/connections.xml of its data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Xml.Serialization;
using WELTADOR.Aeneas.Vehicle.Interface;
using WELTADOR.Common;
using WELTADOR.Common.Communication;

namespace StandInServers
{
    public class VehicleSupplierServer : IStandInServer
    {
        private IChannel channel;
        private VehicleSupplier supplier;

        public string Name
        {
            get { return "vehiclesupplier"; }
        }

        public void Start(string dataDirectory)
        {
            supplier = new VehicleSupplier(Path.Combine(Path.Combine(dataDirectory, "vehiclesupplier"), "connections.xml"));
            ObjRef objRef;
            if (CommunicationServices.ProvideChannel(CommunicationServices.Transport.Tcp, CommunicationServices.Formatter.Binary,
                    CommunicationServices.Direction.Server, "20100", TimeSpan.Zero, out channel) != ErrorCode.OK
                || CommunicationServices.PublishService(supplier, "VehicleSupplier", typeof(IVehicleConnection), out objRef) != ErrorCode.OK)
                throw new InvalidOperationException("VehicleSupplier not published on port 20100");
        }

        public void Stop()
        {
            RemotingServices.Disconnect(supplier);
            CommunicationServices.CloseChannel(channel);
        }

        private class VehicleSupplier : MarshalByRefObject, IVehicleConnection
        {
            private readonly string file;

            public VehicleSupplier(string file)
            {
                this.file = file;
            }

            public override object InitializeLifetimeService()
            {
                return null;
            }

            public IList<VehicleConnectionInfoDO> GetVehicleConnections()
            {
                XmlSerializer serializer = new XmlSerializer(typeof(List<VehicleConnectionInfoDO>), new XmlRootAttribute("VehicleConnections"));
                using (FileStream stream = File.OpenRead(file))
                    return (List<VehicleConnectionInfoDO>)serializer.Deserialize(stream);
            }
        }
    }
}
