/*
 * Defines an exception that carries an integer error code beside its message. The code is set by
 * the code-taking constructors and survives binary serialization: GetObjectData writes it under a
 * fixed key, and the protected serialization constructor reads it back.
 */
using System;
using System.Runtime.Serialization;

namespace JaldeMex.Automation.SoMachineBasic.Common.CommonHelper.Exceptions
{

    [Serializable]
    public class FunctionalBaseException : Exception
    {
        #region Constants
        /// <summary>
        /// Key shared by GetObjectData and the serialization constructor; both must use the same
        /// name or the code is lost on a round trip.
        /// </summary>
        private const string ERRORCODE = "errorcode";
        #endregion
        #region Properties
        /// <summary>
        /// Stays 0 when one of the constructors without a code is used.
        /// </summary>
        public int ErrorCode
        {
            get;
            protected set;
        }
        #endregion
        #region Constructor
        public FunctionalBaseException(int code, string message) :
            base(message)
        {
            ErrorCode = code;
        }
        public FunctionalBaseException(int code, string message, Exception innerException) :
            base(message, innerException)
        {
            ErrorCode = code;
        }
        #endregion

        #region Base constructors
        public FunctionalBaseException(string message) :
            base(message)
        {
        }

        public FunctionalBaseException(string message, Exception innerException) :
            base(message, innerException)
        {
        }
        #endregion
        #region Serialization
        public FunctionalBaseException()
        { }
        protected FunctionalBaseException(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
            ErrorCode = info.GetInt32(ERRORCODE);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info != null)
                info.AddValue(ERRORCODE, ErrorCode);
            base.GetObjectData(info, context);
        }
        #endregion
    }
}
