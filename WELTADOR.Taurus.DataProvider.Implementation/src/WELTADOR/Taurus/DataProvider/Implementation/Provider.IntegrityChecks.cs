using System;
using System.Text;

using WELTADOR.Common.Logger;

namespace WELTADOR.Taurus.DataProvider.Implementation
{
	public partial class Provider
	{
		#region Assembly Integrity Methods
		/// <summary>
		/// Runs the checks in the order their results chain: the outcome of PerformIntegrityChecks
		/// selects the CRC, and CompareCRC takes the outcome's bytes with that CRC. Unless the
		/// comparison passes, the provider offers no vehicle. A failing check is logged, not thrown,
		/// so Initialize keeps its base result.
		/// </summary>
		private void RunIntegrityChecks()
		{
			LocalLogger.Enter();
			bool passed = false;
			try
			{
				Priority priority = PerformIntegrityChecks();
				uint crc = ComputeCRC(priority);
				passed = CompareCRC(GetBytes(priority), crc);
			}
			catch (Exception ex)
			{
				LocalLogger.Catch(ex);
			}

			if (!passed)
			{
				this.mVehicle = null;
				LocalLogger.Log(LogLevel.Warning, "Integritätsprüfung nicht bestanden, kein Fahrzeug verfügbar");
			}
			LocalLogger.Leave(passed);
		}

		/// <summary>
		/// The bytes of a registry value or of a check outcome as they are held: binary values
		/// unchanged, text as UTF-16, numbers and enum values in machine byte order. Any other
		/// value, and no value, gives no bytes.
		/// </summary>
		private byte[] GetBytes(object value)
		{
			if (value is byte[])
				return (byte[])value;
			if (value is string)
				return Encoding.Unicode.GetBytes((string)value);
			if (value is long)
				return BitConverter.GetBytes((long)value);
			if (value is int || value is Enum)
				return BitConverter.GetBytes(Convert.ToInt32(value));
			return new byte[0];
		}
		#endregion Assembly Integrity Methods
	}
}
