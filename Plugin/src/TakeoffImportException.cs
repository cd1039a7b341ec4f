using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

using Autodesk.Takeoff.Plugin.Properties;

namespace Autodesk.Takeoff.Plugin
{
    /// <summary>
    /// Exception class of the Takeoff Import Plugin.
    /// </summary>
    [Serializable]
    public class TakeoffImportException : Exception
    {
        /// <summary>
        /// Enumeration of exception types.
        /// </summary>
        public enum eError
        {
            /// <summary>
            /// The values are explicit. Unknown is 0, the default of the field, and it is the only
            /// type whose Message shows the text passed to a constructor.
            /// </summary>
            Unknown = 0,
            InvalidData = 1,
            InvalidIndexes = 2,
            CircularDependencies = 3,
            ColorCollision = 4,
            InconsistentUnits = 5,
            UserCanceled = 6
        }

        /// <summary>
        /// Object constructor.
        /// </summary>
        /// <param name="err">Exception type of created object.</param>
        public TakeoffImportException(TakeoffImportException.eError err)
            : base()
        {
            // No message is passed to the base class. Message comes from the resource for err, or
            // from the base default when err is Unknown.
            mError = err;
        }

        /// <summary>
        /// Object constructor.
        /// </summary>
        public TakeoffImportException()
            : base()
        {
            // An untyped exception, so Message falls back to the base class text.
            mError = TakeoffImportException.eError.Unknown;
        }

        /// <summary>
        /// Object constructor.
        /// </summary>
        /// <param name="err">Exception type of created object.</param>
        /// <param name="errMsg">Exception message.</param>
        public TakeoffImportException(TakeoffImportException.eError err, string errMsg)
            : base(errMsg)
        {
            // For any type other than Unknown, errMsg is kept by the base class but hidden by the
            // Message override. It still travels with the exception object.
            mError = err;
        }
        
        /// <summary>
        /// Object constructor.
        /// </summary>
        /// <param name="errMsg">Exception message.</param>
        public TakeoffImportException(string errMsg)
            : base(errMsg)
        {
            // Unknown keeps errMsg visible through Message.
            mError = TakeoffImportException.eError.Unknown;
        }

        /// <summary>
        /// Object constructor.
        /// </summary>
        /// <param name="errMsg">Exception message.</param>
        /// <param name="innerException">Inner exception.</param>
        public TakeoffImportException(string errMsg, Exception innerException)
            : base(errMsg, innerException)
        {
            // The inner exception is kept. With Unknown, Message returns errMsg.
            mError = TakeoffImportException.eError.Unknown;
        }

        /// <summary>
        /// Object constructor.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
        protected TakeoffImportException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // A deserialized instance always has the Unknown type here, so its Message is the
            // serialized base message.
            mError = TakeoffImportException.eError.Unknown;
        }

        /// <summary>
        /// Object constructor.
        /// </summary>
        /// <param name="err">Exception type of created object.</param>
        /// <param name="errMsg">Exception message.</param>
        /// <param name="innerException">Inner exception.</param>
        public TakeoffImportException(TakeoffImportException.eError err, string errMsg, Exception innerException)
            : base(errMsg, innerException)
        {
            mError = err;
        }

        /// <summary>
        /// Object constructor.
        /// </summary>
        /// <param name="err">Exception type of created object.</param>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
        protected TakeoffImportException(TakeoffImportException.eError err, SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The type is supplied by the caller rather than read from info.
            mError = err;
        }

        /// <summary>
        /// Serialization object.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Null info is rejected before the base class writes the standard exception data. The
            // error type is not added here.
            if (info == null) { throw new ArgumentNullException("info"); }

            base.GetObjectData(info, context);
        }



        /// <summary>
        /// Exception type property.
        /// </summary>
        public TakeoffImportException.eError ErrorValue { get { return mError; } set { mError = value; } }

        /// <summary>
        /// A message that describes the current exception.
        /// </summary>
        public override string Message
        {
            get
            {
                // Typed errors map to fixed resource strings and ignore the constructor message.
                // Unknown, and any value outside the enum, falls back to the base message.
                switch (mError)
                {
                    case TakeoffImportException.eError.CircularDependencies:
                        return Autodesk.Takeoff.Plugin.Properties.Resources.STR_EXCEPTIONMSG_CIRCULARDEPENDENCIES;
                    case TakeoffImportException.eError.ColorCollision:
                        return Autodesk.Takeoff.Plugin.Properties.Resources.STR_EXCEPTIONMSG_COLORCOLLISION;
                    case TakeoffImportException.eError.InconsistentUnits:
                        return Autodesk.Takeoff.Plugin.Properties.Resources.STR_EXCEPTIONMSG_INCONSISTENTUNITS;
                    case TakeoffImportException.eError.InvalidData:
                        return Autodesk.Takeoff.Plugin.Properties.Resources.STR_EXCEPTIONMSG_INVALIDDATA;
                    case TakeoffImportException.eError.InvalidIndexes:
                        return Autodesk.Takeoff.Plugin.Properties.Resources.STR_EXCEPTIONMSG_INVALIDINDEXES;
                    case TakeoffImportException.eError.UserCanceled:
                        return Autodesk.Takeoff.Plugin.Properties.Resources.STR_EXCEPTIONMSG_USERCANCELLED;
                    default:
                        return base.Message;
                }
            }
        }

        private TakeoffImportException.eError mError;
    }
}
