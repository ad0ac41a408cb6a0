using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using WELTADOR.Common;
using WELTADOR.Taurus.VehicleAccess.Interface;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The Implementation Data Provider as the shipped configuration lists it.
    /// </summary>
    public class ImplementationDataProviderTests
    {
        private const string ProviderType = "WELTADOR.Taurus.DataProvider.Implementation.Provider";

        [Fact]
        public void StartsListedAndAddsNoVehicleBehindItsIntegrityCheck()
        {
            // The shipped list with the Procurement plugin and this provider only, so every
            // vehicle in the list would be one of its own.
            string directory = DataProcurementProcess.CopyBin();
            string file = Path.Combine(directory, "cfg", "ApplicationConfig.xml");
            XDocument config = XDocument.Load(file);
            Assert.Single(config.Root.Elements("plugin"), p => (string)p.Attribute("type") == ProviderType);
            config.Root.Elements("plugin").Where(p => (string)p.Attribute("id") != "Procurement" && (string)p.Attribute("type") != ProviderType).Remove();
            config.Save(file);

            using (DataProcurementProcess program = new DataProcurementProcess(directory))
            {
                IList<IVehicleAccess> vehicles;
                Assert.Equal(ErrorCode.OK, program.Platform().GetVehicleList(out vehicles));
                Assert.Empty(vehicles);
                Assert.Contains("Fehler Nachricht: ErrorCode.OK Code: 0", program.Stop());
            }
        }
    }
}
