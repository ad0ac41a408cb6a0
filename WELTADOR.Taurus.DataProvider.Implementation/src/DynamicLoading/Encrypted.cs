/*
 * Supplies constant numbers, strings and raw byte blocks read from two manifest resources of the
 * executing assembly, and resolves an assembly that is itself carried as a resource. ConstantPool
 * and StringPool each fill a static byte array in their static constructors, and callers then read
 * values at byte offsets into that array. Blocks and strings share a prefix format that encodes
 * the length in one, two or four bytes. EmbeddedAssemblyLoader hooks the current AppDomain's
 * resolve events when its static constructor runs, and those handlers load the embedded assembly
 * on request.
 */
using System;
using System.Reflection;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace DynamicLoading
{
    internal sealed class ConstantPool
    {
        internal static readonly global::System.Byte[] Data = null;
        internal readonly global::System.Int32 DataSize;
        
        /// <summary>
        /// The resource name is held as Base64 text of UTF-8 bytes, and the stream for that name is
        /// read into Data through StreamBytesReader.
        /// </summary>
        static ConstantPool()
        {
			if (Data == null)
			{
			    string resourceName = string.Empty;
				resourceName = "SUZTLlRhdXJ1cy5EYXRhUHJvdmlkZXIuSW1wbGVtZW50YXRpb24l";
				Byte[] nameBytes = Convert.FromBase64String(resourceName);
				resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);

				global::System.IO.Stream resourceStream;
				resourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				Data = StreamBytesReader.ReadBytes(97L, resourceStream);
			}
        }
        
        // constructor
        public ConstantPool() { }
        
        /// <summary>
        /// Offset `a` is a byte index into Data. BitConverter reads with the machine's byte order
        /// and throws if too few bytes remain, as do the other readers below.
        /// </summary>
        internal static global::System.Int32 ReadInt32(global::System.Int32 a)
		{
			return BitConverter.ToInt32(Data, a);
		}
        
		internal static global::System.Int64 ReadInt64(global::System.Int32 a)
		{
			return BitConverter.ToInt64(Data, a);
		}
        
		internal static global::System.Single ReadSingle(global::System.Int32 a)
		{
			return BitConverter.ToSingle(Data, a);
		}
        
		internal static global::System.Double ReadDouble(global::System.Int32 a)
		{
			return BitConverter.ToDouble(Data, a);
		}

		/// <summary>
		/// The top bits of the first byte pick the prefix size: 0xxxxxxx is one byte (0–127),
		/// 10xxxxxx is two bytes big-endian (14 bits), and 11xxxxxx is four bytes (30 bits). For
		/// example, 0x81 0x02 gives (1 &lt;&lt; 8) | 2 = 258, so 258 bytes are copied from offset +
		/// 2.
		/// </summary>
		internal static void CopyBlock(global::System.Array target, global::System.Int32 offset)
		{
			global::System.Int32 length = 0;

			if (((Data[offset] & 128) == 0))
			{
				length = Data[offset]; offset++;
			}
			else if (((Data[offset] & 64) == 0))
			{
				length = (Data[offset] & ~128) << 8;
				length |= Data[offset + 1];
				offset += 2;
			}
			else
			{
				length = (Data[offset] & ~192) << 24;
				length |= Data[offset + 1] << 16;
				length |= Data[offset + 2] << 8;
				length |= Data[offset + 3];
				offset += 4;
			}

			// A zero length leaves target untouched. Otherwise target must be a primitive array
			// with room for length bytes from its start.
			if (length < 1) { return;  }
			global::System.Buffer.BlockCopy(Data, offset, target, 0, length);
		}
    }
    
	internal sealed class StringPool
    {
        internal static readonly global::System.Byte[] Data = null;
        
        static StringPool()
        {
			if (Data == null)
			{
			    string resourceName = string.Empty;
				resourceName = "SUZTLlRhdXJ1cy5EYXRhUHJvdmlkZXIuSW1wbGVtZW50YXRpb24k";
				Byte[] nameBytes = Convert.FromBase64String(resourceName);
				resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);

				global::System.IO.Stream resourceStream;
				resourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				Data = StreamBytesReader.ReadBytes(97L, resourceStream);
			}
        }
        
        // constructor
        public StringPool() { }
        
		/// <summary>
		/// Uses the same length prefix as ConstantPool.CopyBlock. The length counts bytes, so 6
		/// decodes to three UTF-16 characters.
		/// </summary>
		internal static global::System.String ReadString(global::System.Int32 offset)
		{
			global::System.Int32 length = 0;
			if (((Data[offset] & 128) == 0))
			{
				length = Data[offset];
				offset++;
			}
			else if (((Data[offset] & 64) == 0))
			{
				length = (Data[offset] & ~128) << 8;
				length |= Data[offset + 1];
				offset += 2;
			}
			else
			{
				length = (Data[offset] & ~192) << 24;
				length |= Data[offset + 1] << 16;
				length |= Data[offset + 2] << 8;
				length |= Data[offset + 3];
				offset += 4;
			}
			
			if(length < 1) { return String.Empty; }
			string text = Encoding.Unicode.GetString(Data, offset, length);
			// Interning makes equal pool strings share one instance.
			text = String.Intern(text);
			return text;
		}

    }
    
    internal sealed class EmbeddedAssemblyLoader
    {
        private static readonly Assembly mResourceAssembly = null;
        
        /// <summary>
        /// Both handlers are attached before the resource assembly is loaded reflection-only by its
        /// '&amp;'-suffixed name.
        /// </summary>
        static EmbeddedAssemblyLoader()
        {
			AppDomain currentDomain = AppDomain.CurrentDomain;
			currentDomain.AssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);
			currentDomain.ResourceResolve += new ResolveEventHandler(OnResourceResolve);
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			String resourceName = GetResourceName(executingAssembly);
			mResourceAssembly = Assembly.ReflectionOnlyLoad(resourceName);
        }

        // constructor
        public EmbeddedAssemblyLoader() { }

        #region Static Methods

        /// <summary>
        /// Calling this empty method is enough to make the static constructor run and attach the
        /// handlers.
        /// </summary>
        internal static void Touch() { }

        private static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
        {
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			String resourceName = GetResourceName(executingAssembly);
			// Only requests whose name contains the '&'-suffixed resource name are served.
			// Returning null lets the lookup go on elsewhere.
			if(args.Name.Contains(resourceName))
			{
				Stream resourceStream = executingAssembly.GetManifestResourceStream(resourceName);
				Byte[] assemblyBytes = StreamBytesReader.ReadBytes(97L, resourceStream);
				return Assembly.Load(assemblyBytes);
			}
			
			return null;
        }
        
		private static String GetResourceName(Assembly assembly)
		{
			String resourceName = assembly.FullName;
			
			Int32 index = resourceName.IndexOf(',');
			if(index >= 0)
				resourceName = resourceName.Substring(0, index);
				
			return resourceName + '&';
		}
		
        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
			// The resource assembly is returned only when one of its manifest resource names
			// equals the requested name exactly. Otherwise the result is null.
			if(mResourceAssembly != null)
			{
				String[] resourceNames = mResourceAssembly.GetManifestResourceNames();
				for(Int32 index = 0; index < resourceNames.Length; index++)
				{
					String resourceName = resourceNames[index];
					if(resourceName == args.Name)
						return mResourceAssembly;
				}
				
				return null;
			}
			
			return mResourceAssembly;
        }
        #endregion Static Methods
    }
}
