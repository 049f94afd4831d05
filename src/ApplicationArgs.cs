namespace JaldeMex.Automation.SoMachineBasic.Common.CommonHelper
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Class ApplicationArgs.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709", Justification = "IP address")]
    public static class ApplicationArgs
    {
        /// <summary>
        /// The project guid argument
        /// </summary>
        public const string GuidArgPrefix = "/guid=";

        /// <summary>
        /// The file argument
        /// </summary>
        public const string FileArgPrefix = "/file=";

        /// <summary>
        /// The device argument
        /// </summary>
        public const string DeviceArgPrefix = "/device=";

        /// <summary>
        /// The correlation id argument
        /// </summary>
        public const string CorrelationIdArgPrefix = "/corId=";

        /// <summary>
        /// The Slave memory block ID prefix
        /// </summary>
        public const string SmbIdArgPrefix = "/smbId=";

        /// <summary>
        /// The ui language argument
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709", Justification = "ui language")]
        public const string UiLanguageArgPrefix = "/uilanguage=";

        /// <summary>
        /// USB argument
        /// </summary>
        public const string UsbKeyPrefix = "/usb=";

        /// <summary>
        /// The Ip address argument
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709", Justification = "IP address")]
        public const string IpAddressPrefix = "/ipaddress=";

        /// <summary>
        /// The Ip port argument
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709", Justification = "IP address")]
        public const string IpPortPrefix = "/port=";

        /// <summary>
        /// The Ip port number of the boot firmware
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709", Justification = "IP address")]
        public const string IpBootPort = "/bootport=";
    }
}
