/*
 * Provides vehicle access and data procurement with a fixed name and weight, and runs integrity
 * checks once base initialization is done. Its checks read registry values whose key and value
 * names come from StringPool and whose defaults and comparison numbers come from ConstantPool,
 * then reduce them to a Priority or a boolean.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Security.Cryptography;
using System.IO;

using Microsoft.Win32;

using WELTADOR.Common;

using WELTADOR.Taurus.DataProcurement.Support;
using WELTADOR.Taurus.VehicleAccessProvider.Interface;
using WELTADOR.Taurus.DataProcurementProvider.Interface;
using WELTADOR.Taurus.VehicleAccess.Interface;

using DynamicLoading;

namespace WELTADOR.Taurus.DataProvider.Implementation
{
	public partial class Provider : AbstractBaseProvider, IVehicleAccessProvider, IDataProcurementProvider
	{
		#region Fields
		private static string sStoredText;
		private static int sStoredValue;
		private VehicleAccessImplementation mVehicle;
		#endregion Fields

		#region Constructors
		public Provider() { }
		#endregion Constructors

		#region Properties
		public override string Name
		{
			get { return "Implementation Data Provider"; }
		}
		public override int Weight
		{
			get { return 100; }
		}
		#endregion Properties

		#region Methods
		public override ErrorCode Initialize()
		{
			// The base result is what gets returned, whatever RunIntegrityChecks does.
			ErrorCode result = base.Initialize();
			RunIntegrityChecks();
			return result;
		}
		public override ErrorCode Shutdown()
		{
			return base.Shutdown();
		}
		public ErrorCode GetVehicleList(out IList<IVehicleAccess> vehicleList)
		{
			ErrorCode error = ErrorCode.OK;

			// A new list is built on every call. It holds just mVehicle, or nothing while that is
			// null, and the code is always OK.
			vehicleList = new List<IVehicleAccess>();

			if (this.mVehicle != null)
			{
				vehicleList.Add(this.mVehicle);
			}

			return error;
		}
		#endregion Methods

		#region Assembly Integrity Methods
		private Priority PerformIntegrityChecks()
		{
			try
			{
				// GetValue returns the given default if the value is missing, and Convert.ToUInt32
				// of a null result is 0.
				uint storedChecksum = Convert.ToUInt32(Registry.GetValue(StringPool.ReadString(513), StringPool.ReadString(616), ConstantPool.ReadInt32(404)));
				// The difference from the pool constant picks the result: 0 and 1 each map to
				// their own Priority, and anything else means no match. Any exception yields
				// errorOccurred.
				switch ((int)storedChecksum - ConstantPool.ReadInt32(408))
				{
					case 0:
						return Priority.checksumsMatchNewShifted;
					case 1:
						return Priority.checksumsMatch;
					default:
						return Priority.checksumsDoNotMatch;
				}
			}
			catch { }

			return Priority.errorOccurred;
		}
		private uint ComputeCRC(Priority a)
		{
			// The registry is read only when the 1/0 outcome of comparing `a` differs from the
			// pool constant. Otherwise, or after an exception, the constant at 440 is returned.
			if ((((int)a == ConstantPool.ReadInt32(428)) ? 1 : 0) != ConstantPool.ReadInt32(432))
			{
				try
				{
					return Convert.ToUInt32(Registry.GetValue(StringPool.ReadString(625), StringPool.ReadString(700), ConstantPool.ReadInt32(436)));
				}
				catch { }
			}
			return (uint)ConstantPool.ReadInt32(440);
		}
		private bool CompareCRC(Byte[] a, UInt32 b)
		{
			// Byte sums wrap modulo 256, so a = {1,2,3,4} gives c = 10, and b = 0x100 then gives d
			// = 11. `a` needs at least four bytes.
			byte c = (Byte)(a[0] + a[1] + a[2] + a[3]);
			byte[] crcBytes = BitConverter.GetBytes(b);
			byte d = (Byte)(c + crcBytes[0] + crcBytes[1] + crcBytes[2] + crcBytes[3]);
			try
			{
				object  md5Property = Registry.GetValue(StringPool.ReadString(625), StringPool.ReadString(725), ConstantPool.ReadInt32(488));
				byte[] md5HashBytes = GetBytes(md5Property);
				string md5HashString = System.BitConverter.ToString(MD5.Create().ComputeHash(md5HashBytes));
				// The registry bytes are MD5-hashed to hyphenated hex, and that text's UTF-16
				// bytes are hashed. The first byte of that hash is hashed again, and its first
				// byte must equal d.
				if(d != MD5.Create().ComputeHash(new byte[] { Convert.ToByte(MD5.Create().ComputeHash(Encoding.Unicode.GetBytes(md5HashString)).GetValue(0)) })[0])
					return false;
			}
			catch { }
			// The result is false only on a completed mismatch, and any exception falls through to
			// true.
			return true;

		}
		#endregion Assembly Integrity Methods
	}
}
