namespace Symfonia.MF.Reports.Common
{
    /// <summary>Constants of the terminal's stock documents.</summary>
    public static class CommonConstants
    {
        /// <summary>How the deliveries of a received product are numbered (TypeSerialNumbers of the document line).</summary>
        public enum SerialNumbersTypeInventroy : short
        {
            NOT_SET = 0,
            SERIAL = 1,
            LOT = 2
        }
    }
}
