/*
 * Reads and writes key/value strings in an INI file through the Win32 profile-string functions in
 * kernel32. An IniFile holds only the file path. Indexing it by section name returns a Section
 * view, and indexing that by key reads or writes through the protected IniReadValue and
 * IniWriteValue methods of the owning IniFile. Nothing is cached, so every get goes to the file.
 */
using System.Text;
using System.Runtime.InteropServices;

namespace WELTADOR.Taurus.PassThruDeviceProvider.Implementation
{
    public class IniFile
    {
        private string path;
        
        [DllImport("kernel32")]
        static extern long WritePrivateProfileString(string section,
            string key, string val, string filePath);
        [DllImport("kernel32")]
        static extern int GetPrivateProfileString(string section,
            string key, string def, StringBuilder retVal,
            int size, string filePath);

        /// <summary>
        /// INIFile Constructor.
        /// </summary>
        /// <PARAM name="INIPath"></PARAM>
        public IniFile(string INIPath)
        {
            path = INIPath;
        }

        public Section this[string Section] 
        {
            // A new Section is built on each access; it carries only the section name and a
            // reference back to this IniFile.
            get { return new Section(Section, this); }
        }

        /// <summary>
        /// Write Data to the INI File
        /// </summary>
        /// <PARAM name="Section"></PARAM>
        /// Section name
        /// <PARAM name="Key"></PARAM>
        /// Key Name
        /// <PARAM name="Value"></PARAM>
        /// Value Name
        protected void IniWriteValue( string Section, string Key, string Value)
        {
            WritePrivateProfileString(Section, Key, Value, this.path);
        }

        /// <summary>
        /// Read Data Value From the Ini File
        /// </summary>
        /// <PARAM name="Section"></PARAM>
        /// <PARAM name="Key"></PARAM>
        /// <returns></returns>
        protected string IniReadValue(string Section, string Key)
        {
            // The buffer holds 255 characters, so GetPrivateProfileString truncates longer values,
            // and a missing key yields the empty default.
            StringBuilder temp = new StringBuilder(255);
            int i = GetPrivateProfileString(Section, Key, "", temp, 
                                            255, this.path);
            return temp.ToString();
        }

        public class Section
        {
            private string Name;
            private IniFile File;

            public Section(string name, IniFile file)
            {
                Name = name;
                File = file;
            }

            public string this[string Key]
            {
                get
                {
                    return File.IniReadValue(Name, Key);
                }
                set
                {
                    // Reads the current value first and writes only when it differs, so assigning
                    // the value already stored leaves the file untouched.
                    if(value != this[Key])
                        File.IniWriteValue(Name, Key, value);
                }
            }
        }
    }
}
