namespace CipherModels {
    /// <summary>
    /// One device type's settings from a section of ProtocolConfig.ini. A value type, so
    /// LoadProtocolConfig can reuse one variable for every section and store a copy of each.
    /// </summary>
    public struct CipherSpec {
        /// <summary>SectorNum: sectors to erase.</summary>
        public int SectorCount;
        /// <summary>WaitTime.</summary>
        public int WaitTime;
        /// <summary>AddressStage1: first address written; erasing starts here.</summary>
        public int FirstAddress;
        /// <summary>SectorSize: last address written; data past it ends the file.</summary>
        public int LastAddress;
        /// <summary>AddressStage2: address of the feature record.</summary>
        public int FeatureAddress;
        /// <summary>ClickOn: first four data characters of the feature record.</summary>
        public string FeatureCode;
        /// <summary>SendSpeedMs: bytes per address, 2 for 128-address blocks, 1 for 256.</summary>
        public int BytesPerAddress;
        /// <summary>SendClickOn.</summary>
        public byte SendClickOn;
        /// <summary>Stage2Timeout: timeout ticks allowed while the device erases.</summary>
        public ushort Stage2Timeout;
        /// <summary>SendPackageNum.</summary>
        public byte SendPackageNum;
        /// <summary>if1024SendType.</summary>
        public byte If1024SendType;
        /// <summary>OneSectorWaitTime: Mask_enum flags.</summary>
        public ushort Mask;
    }
}
