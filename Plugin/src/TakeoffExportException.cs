/*
 * Carries an export error code along with the usual exception data, and the code decides what
 * Message returns. Constructors that take no eError store Unknown, so Message falls back to the
 * base text. The code can also be changed later through ErrorValue.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Autodesk.Takeoff.Plugin
{
    [Serializable]
    public class TakeoffExportException : Exception
    {
        /// <summary>
        /// These are the codes Message reads: NoData and CheckSecurity pick resource text, while
        /// Unknown and any other value keep the base message.
        /// </summary>
        public enum eError : int
        {
            Unknown = 0,
            NoData = 1,
            CheckSecurity = 2,
        }
        private eError mError;

        public TakeoffExportException(eError err)
        {
            mError = err;
        }
        public TakeoffExportException()
        {
            mError = eError.Unknown;
        }

        public TakeoffExportException(eError err, string errMsg)
            : base(errMsg)
        {
            mError = err;
        }
        public TakeoffExportException(string errMsg)
            : base(errMsg)
        {
            mError = eError.Unknown;
        }

        public TakeoffExportException(string errMsg, Exception innerException):
            base (errMsg, innerException)
        {
            mError = eError.Unknown;
        }

        /// <summary>
        /// GetObjectData writes no error code, so an instance rebuilt through this constructor
        /// reports Unknown.
        /// </summary>
        protected TakeoffExportException(SerializationInfo info, StreamingContext context)
            :base (info, context)
        {
            mError = eError.Unknown;
        }

        public TakeoffExportException(eError err, string errMsg, Exception innerException):
            base (errMsg, innerException)
        {
            mError = err;
        }

        protected TakeoffExportException(eError err, SerializationInfo info, StreamingContext context)
            :base (info, context)
        {
            mError = err;
        }
        #region IException Members
        public override string Message
        {
            get
            {
                // For example, eError.CheckSecurity with message "m" returns the security resource
                // format with "m" passed as its format argument, while eError.NoData returns its
                // resource text and ignores any message given to the constructor.
                switch (mError)
                {
                    case eError.NoData:
                        return (Properties.Resources.STR_EXPORT_EXCEPTIONMSG_NODATA);
                    case eError.CheckSecurity:
                        return (string.Format(Properties.Resources.STR_SAVEREADONLYFILETEXT, base.Message));
                    default:
                        return (base.Message);
                }
            }
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // A null info is rejected before the base class adds its own data.
            if(null == info)
            {
                throw(new ArgumentNullException("info"));
            }
            base.GetObjectData(info, context);
        }
        #endregion
        /// <summary>
        /// This is writable, so a handler can change the code after construction and with it the
        /// text that Message returns.
        /// </summary>
        public eError ErrorValue
        {
            get
            {
                return mError;
            }
            set
            {
                mError = value;
            }
        }
   }
}
