using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Holders
{
    internal sealed class EmbeddedData
    {
        internal static readonly byte[] data;
        internal readonly int baseOffset;

        static EmbeddedData()
        {
            if (data == null)
            {
                string resourceName = "TmV0d29ya1Rvb2wgVjIuMSU=";
                byte[] nameBytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                data = ResourceDecoder.Decode(97L, stream);
            }
        }

        /// <summary>
        /// Values are read in machine byte order, and offset plus 4 must lie within data.
        /// </summary>
        internal static int ReadInt32(int offset)
        {
            return BitConverter.ToInt32(data, offset);
        }

        internal static long ReadInt64(int offset)
        {
            return BitConverter.ToInt64(data, offset);
        }

        internal static float ReadSingle(int offset)
        {
            return BitConverter.ToSingle(data, offset);
        }

        internal static double ReadDouble(int offset)
        {
            return BitConverter.ToDouble(data, offset);
        }

        /// <summary>
        /// The length prefix has three forms. A clear top bit means one byte (0-127). Top bits 10
        /// mean two bytes holding 14 bits. Top bits 11 mean four bytes holding 30 bits. For
        /// example, 0x81 0x02 gives 258. Copying always starts at destination index 0.
        /// </summary>
        internal static void CopyBlock(Array destination, int offset)
        {
            int length = 0;
            if ((data[offset] & 128) == 0)
            {
                length = data[offset];
                offset++;
            }
            else if ((data[offset] & 64) == 0)
            {
                length = (data[offset] & ~128) << 8;
                length |= data[offset + 1];
                offset += 2;
            }
            else
            {
                length = (data[offset] & ~192) << 24;
                length |= data[offset + 1] << 16;
                length |= data[offset + 2] << 8;
                length |= data[offset + 3];
                offset += 4;
            }
            // A zero length copies nothing.
            if (length < 1)
                return;
            Buffer.BlockCopy(data, offset, destination, 0, length);
        }
    }
}
