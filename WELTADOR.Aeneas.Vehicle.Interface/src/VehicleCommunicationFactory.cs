/*
 * Loads a vehicle communication implementation by reflection and caches it in a static field, so
 * once one load succeeds, later calls return that instance whatever arguments they pass. The
 * parameterless overload derives the assembly path from the calling assembly's location, falls
 * back to a relative bin folder, and then hands off to the two-argument overload with a fixed
 * class name. Failures are written to the console and give null instead of an exception.
 */
using System;
using System.Reflection;
using System.IO;
using WELTADOR.Aeneas.Vehicle.Interface;

namespace WELTADOR.Aeneas.Vehicle.Interface
{
    /// <summary>
    /// Factory zur VehicleCommunication
    /// </summary>    
    public class VehicleCommunicationFactory
    {
        /// <summary>
        /// Shared by both overloads; the first successful load decides the instance for the whole
        /// process.
        /// </summary>
        private static IVehicleCommunication s_VehicleCommunication;

        /// <summary>
        /// Liefert eine Instanz der VehicleCommunication-Schnittstelle zurück.
        /// </summary>
        /// <param name="assemblyUri">Pfad, unter der die Datei mit der VehicleCommunication liegt.</param>
        /// <param name="className">Name dei Klasse, die den Fahrzeugkommunikationsdienst beinhaltet.</param>
        /// <returns>Instanz der VehicleCommunication oder null, wenn sie nicht erstellt werden konnte.</returns>
        public static IVehicleCommunication GetVehicleCommunicationInstance(string assemblyUri, string className)
        {
            if (s_VehicleCommunication != null)
            {
                return s_VehicleCommunication;
            }
            try
            {
                AssemblyName assembly = AssemblyName.GetAssemblyName(assemblyUri);
                Assembly assm = Assembly.Load(assembly);
                Type[] asmtypes = assm.GetTypes();
                Type type = null;

                // Matches on the simple type name only, ignoring the namespace; the first match in
                // GetTypes order wins.
                foreach (Type t in asmtypes)
                {
                    if (t.Name == className)
                    {
                        type = t;
                        break;
                    }
                }

                // If no type matched, type is null and this throws; the catch turns that into a
                // null return, as it does when there is no parameterless constructor.
                ConstructorInfo ctor = type.GetConstructor(new Type[0]);
                object obj = ctor.Invoke(new object[0]);
                // A non-matching object is not cached, so the next call tries loading again.
                if (obj is IVehicleCommunication)
                {
                    Console.WriteLine("VehicleCommunication wurde erfolgreich erstellt");
                    s_VehicleCommunication = (IVehicleCommunication)obj;
                    return s_VehicleCommunication;
                }
                Console.WriteLine("VehicleCommunication wurde NICHT erfolgreich erstellt");
            }
            catch (Exception ex)
            {
                Console.WriteLine("Ausnahme in GetVehicleCommunicationInstance: " + ex.ToString());
            }
            return null;
        }

        /// <summary>
        /// Liefert eine Instanz der VehicleCommunication-Schnittstelle zurück.
        /// </summary>        
        public static IVehicleCommunication GetVehicleCommunicationInstance()
        {
            if (s_VehicleCommunication != null)
            {
                return s_VehicleCommunication;
            }

            string assemblyUri = string.Empty;
            try
            {
                // CodeBase is a file URI; Uri.LocalPath turns it into a file-system path.
                string assemblyLocation = Assembly.GetCallingAssembly().CodeBase;
                FileInfo fileInfo = null;
                Uri p = new Uri(assemblyLocation);
                fileInfo = new FileInfo(p.LocalPath);
                string tmpUri = Path.Combine(fileInfo.Directory.FullName, "WELTADOR.Aeneas.VehicleCommunication.dll");

                if (File.Exists(tmpUri))
                {
                    assemblyUri = tmpUri;
                }
                else
                {
                    // Three folders up, then into bin; this path is not checked for existence.
                    assemblyUri = Path.Combine(fileInfo.DirectoryName, @"..\..\..\bin\WELTADOR.Aeneas.VehicleCommunication.dll");
                }
                
                // Resolves the ".." segments into an absolute path.
                assemblyUri = Path.GetFullPath(assemblyUri);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Ausnahme in GetVehicleCommunicationInstance(): " + ex.ToString());
            }
            // If the path steps threw, assemblyUri is still empty and the load fails inside the
            // catch, returning null.
            return GetVehicleCommunicationInstance(assemblyUri, "VehicleCommunication");
        }
    }
}
