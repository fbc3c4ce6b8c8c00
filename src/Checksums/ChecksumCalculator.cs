namespace Checksums {
    public static class ChecksumCalculator {
        /// <summary>
        /// The frame checksum: the low 8 bits of the sum of the first count bytes.
        /// </summary>
        public static byte Calculate(byte[] data, int count) {
            int sum = 0;
            for (int i = 0; i < count; i++) {
                sum += data[i];
            }
            return (byte)(sum & 0xFF);
        }
    }
}
