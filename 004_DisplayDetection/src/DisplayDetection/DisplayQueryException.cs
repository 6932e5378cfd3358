/*
 * An exception that carries an optional byte error code and, when one is set, folds that code into
 * its Message text.
 */
using System;
using App.Text;

namespace DisplayDetection
{
    class DisplayQueryException : Exception
    {
        /// <summary>
        /// Null means no code; only the constructor taking a code sets it.
        /// </summary>
        private byte? errorCode;

        public DisplayQueryException() : base() { }
        public DisplayQueryException(string message) : base(message) { }
        protected DisplayQueryException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
        public DisplayQueryException(string message, Exception innerException) : base(message, innerException) { }
        public DisplayQueryException(string message, byte? errorCode) : base(message)
        { SetErrorCode(errorCode); }
        public virtual byte? GetErrorCode() => errorCode;
        public virtual void SetErrorCode(byte? value) { errorCode = value; }
        /// <summary>
        /// Reads through the virtual getter, so overrides change the text; with a code, the
        /// string-table template receives the code and the base message as format arguments.
        /// </summary>
        public override string Message
            => !GetErrorCode().HasValue ? base.Message : string.Format(StringTable.GetString5(), GetErrorCode(), base.Message);
    }
}
