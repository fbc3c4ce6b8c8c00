using System.Collections.Generic;
using CipherModels;

namespace CipherTables {
    /// <summary>
    /// Device-type settings by section name of ProtocolConfig.ini; Form1.LoadProtocolConfig
    /// replaces the table once every section has parsed.
    /// </summary>
    public static class CipherTableRegistry {
        public static Dictionary<string, CipherSpec> SpecsByName = new Dictionary<string, CipherSpec>();
    }
}
