/*
 * Starts the application framework from the console: a dispatcher from the factory is initialized
 * with the XML configuration stream and either runs diagnostics or works until Enter is pressed.
 * The stream stays open until the dispatcher is terminated or diagnostics end, and the result code
 * is printed last.
 */
using System;
using System.Collections.Generic;
using System.IO;
using WELTADOR.Argo.Application;
using WELTADOR.Common;

namespace WELTADOR.Taurus.DataProcurement.Implementation
{
    static internal class Program
    {
        private static void Main(string[] args)
        {
            IDispatcherExternal dispatcher = DispatcherFactory.GetInstance(new System.Version(1, 0, 0, 0));
            if (dispatcher == null)
            {
                Console.WriteLine("Kein Anwendungsrahmen erzeugt!");
                Console.WriteLine("<ENTER> druecken zum Beenden...");
                Console.ReadLine();
                // Exit code -1 ends the process, so later code can rely on a non-null dispatcher.
                Environment.Exit(-1);
            }

            // Stays Undefined, and is printed as such, when diagnostics are requested but the
            // dispatcher lacks IDiagnostics.
            ErrorCode ResultCode = ErrorCode.Undefined;
            string configPath = Path.Combine(Pathfinder.MirroredApplicationPath, @"cfg\ApplicationConfig.xml");
            if ( File.Exists(configPath))
            {
                using (Stream configStream = File.OpenRead(configPath))
                {
                    List<string> argsList = new List<string>(args);
                    // Only the exact argument "-diagnostic" selects diagnostic mode; any other
                    // spelling falls through to a normal start.
                    if (argsList.Contains("-diagnostic"))
                    {
                        IDiagnostics dispatcherDiagnostics = dispatcher as IDiagnostics;
                        if (dispatcherDiagnostics != null)
                        { 
                            ResultCode = dispatcherDiagnostics.InitDiagnostics(configStream);
                            PluginStateDO.DiagnosticState stateDO;
                            ResultCode = dispatcherDiagnostics.RunDiagnostics(out stateDO);
                            Console.WriteLine("DiagnosticState: " + stateDO.ToString() + " Code: " + (int)ResultCode);
                        }
                    }
                    else
                    {
                        ResultCode = dispatcher.Initialize(name, configStream);
                        if (ErrorCode.OK == ResultCode)
                        {
                            // The dispatcher works during this wait; Terminate runs only after an
                            // OK initialization.
                            Console.ReadLine();
                            dispatcher.Terminate();
                        }
                    }
                }
                Console.WriteLine("Fehler Nachricht: " + ResultCode.ToString() + " Code: " + (int)ResultCode);
            }
            else
            {
                Console.WriteLine("Fehler: Kann Datei {0} nicht finden", configPath);
            }
        }
        /// <summary>
        /// Passed to Initialize as the application name; static initialization sets it before Main
        /// runs.
        /// </summary>
        private static string name = "DataProcurement";
    }
}
