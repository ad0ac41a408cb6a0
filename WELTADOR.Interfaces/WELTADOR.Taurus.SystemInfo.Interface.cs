using System;

namespace WELTADOR.Taurus.SystemInfo.Interface
{
    /// <summary>
    /// Eingabegeräte des Systems.
    /// </summary>
    [Flags]
    public enum InputDeviceFlags
    {
        InputCardReader = 1,
        InputIDCard = 2,
        InputOTG = 4,
    }

    /// <summary>
    /// Systeminformationen. Die Zusammenführung mehrerer Provider (dataMapping.xml) liest die
    /// Eigenschaften über diese Schnittstelle, deshalb stehen sie hier.
    /// </summary>
    public interface ISystemInfo
    {
        /// <summary>Sprache im .NET-Format, z.B. "de-DE".</summary>
        string CurrentLanguage { get; }
        string LogTransferDirectory { get; }
        string PrintTransferDirectory { get; }
        string HardwarePlatform { get; }
        InputDeviceFlags InputDevices { get; }
    }

    [Serializable]
    public class SystemInfoDO : ISystemInfo
    {
        public string CurrentLanguage { get; set; }
        public string LogTransferDirectory { get; set; }
        public string PrintTransferDirectory { get; set; }
        public string HardwarePlatform { get; set; }
        public InputDeviceFlags InputDevices { get; set; }
    }
}
