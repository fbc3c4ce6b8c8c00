namespace CipherModels {
    /// <summary>
    /// One device type's settings from a section of ProtocolConfig.ini. A value type, so
    /// LoadProtocolConfig can reuse one variable for every section and store a copy of each.
    /// </summary>
    public struct CipherSpec {
        /// <summary>SectorNum: sectors to erase.</summary>
        public int Code;
        /// <summary>WaitTime.</summary>
        public int Flags;
        /// <summary>AddressStage1: first address written; erasing starts here.</summary>
        public int FirstValue;
        /// <summary>SectorSize: last address written; data past it ends the file.</summary>
        public int SecondValue;
        /// <summary>AddressStage2: address of the feature record.</summary>
        public int ThirdValue;
        /// <summary>ClickOn: first four data characters of the feature record.</summary>
        public string CodeText;
        /// <summary>SendSpeedMs: bytes per address, 2 for 128-address blocks, 1 for 256.</summary>
        public int Rounds;
        /// <summary>SendClickOn.</summary>
        public byte Mode;
        /// <summary>Stage2Timeout: timeout ticks allowed while the device erases.</summary>
        public ushort Stage2Timeout;
        /// <summary>SendPackageNum.</summary>
        public byte Padding;
        /// <summary>if1024SendType.</summary>
        public byte Index;
        /// <summary>OneSectorWaitTime: Mask_enum flags.</summary>
        public ushort Length;
    }
}
