using System;
using System.IO;

namespace DynamicLoading
{
	/// <summary>
	/// Reads the byte tables of the pools from their embedded resources.
	/// </summary>
	internal static class StreamBytesReader
	{
		/// <summary>
		/// Returns what the stream holds, as it is; the key is not applied here. Without a stream,
		/// for a resource the assembly lacks, it returns null.
		/// </summary>
		internal static Byte[] ReadBytes(Int64 key, Stream stream)
		{
			if (stream == null)
				return null;

			using (stream)
			using (MemoryStream buffer = new MemoryStream())
			{
				stream.CopyTo(buffer);
				return buffer.ToArray();
			}
		}
	}
}
