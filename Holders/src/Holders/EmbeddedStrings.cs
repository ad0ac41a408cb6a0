using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Holders
{
    internal sealed class EmbeddedStrings
    {
        internal static readonly byte[] data;

        static EmbeddedStrings()
        {
            if (data == null)
            {
                string resourceName = "TmV0d29ya1Rvb2wgVjIuMSQ=";
                byte[] nameBytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                data = ResourceDecoder.Decode(97L, stream);
            }
        }

        /// <summary>
        /// This uses the same length prefix as CopyBlock. The length counts bytes of UTF-16 text,
        /// so it is twice the character count: 6 gives three characters.
        /// </summary>
        internal static string ReadString(int offset)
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
            // A zero length gives an empty string.
            if (length < 1)
                return string.Empty;
            string text = Encoding.Unicode.GetString(data, offset, length);
            // Interning makes repeated reads of one offset return the same instance.
            return string.Intern(text);
        }
    }
}
