using System;

namespace JaldeMex.Automation.SoMachineBasic.Common.CommonHelper.Exceptions
{
    /// <summary>
    /// Management Level exception, thrown when a management level do not exist
    /// </summary>
    public class ManagementLevelException : Exception
    {
        /// <summary>
        /// Get the errorType of the exception
        /// </summary>
        public ManagementLevelErrorType ManagementLevelErrorType { get; private set;}

        /// <summary>
        /// Get the management level parameter
        /// </summary>
        public string ManagementLevel { get; private set; }

        /// <summary>
        /// Create instance of the Management level format exception
        /// </summary>
        public ManagementLevelException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the ManagementLevelException class
        /// </summary>
        /// <param name="managementLevelErrorType">Error reason for the exception</param>
        /// <param name="managementLevel">The number of the management level</param>
        public ManagementLevelException(ManagementLevelErrorType managementLevelErrorType, string managementLevel)
            : this()
        {
            // The base message stays the default one. Callers read the error through these two
            // properties.
            this.ManagementLevelErrorType = managementLevelErrorType;
            this.ManagementLevel = managementLevel;
        }
    }
}
