namespace JaldeMex.Automation.SoMachineBasic.Common.CommonHelper.Exceptions
{
    /// <summary>
    /// Defines the possible errors occurring while retrieving a DeviceDescription in the catalog
    /// </summary>
    public enum ManagementLevelErrorType
    {
        /// <summary>
        /// The catalog doesn't contains all needed Device Description
        /// </summary>
        CatalogNotExisting,

        /// <summary>
        /// A Device description specifies an unknown Management Level
        /// </summary>
        ManagementLevelUnknown,

        /// <summary>
        /// The project version is unknown
        /// </summary>
        ProjectVersionUnknown
    }
}
