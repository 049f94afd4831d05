namespace JaldeMex.Automation.SoMachineBasic.Common.CommonHelper
{
    /// <summary>
    /// Used to specify different types of temperature measure units
    /// </summary>
    public enum TemperatureUnit
    {
        /// <summary>
        /// None comes first, so a default-initialized value means no unit.
        /// </summary>
        None,
        Kelvin,
        Celcius,
        Fahrenheit
    }
}
