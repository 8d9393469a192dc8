using Sollanex;

namespace SolviVik {
    /// <summary>
    /// Base for server response data. isInitialized becomes true only when a subclass calls
    /// Initialize. isReceiveFailed and errorCode keep their default values unless a subclass sets
    /// them.
    /// </summary>
    public abstract class BaseReceivedData {
        private bool isInitialized;
        protected bool isReceiveFailed;
        protected ErrorID.ID errorCode;

        /// <summary>
        /// Initializes a new instance of the <see cref="SolviVik.BaseReceivedData"/> class.
        /// </summary>
        protected BaseReceivedData() {
        }

        /// <summary>
        /// Initialize this instance.
        /// </summary>
        protected void Initialize() {
            // Nothing shown ever resets this flag to false.
            this.isInitialized = true;
        }

        /// <summary>
        /// Determines whether this instance is initialized.
        /// </summary>
        /// <returns><c>true</c> if this instance is initialized; otherwise, <c>false</c>.</returns>
        public bool IsInitialized() {
            return isInitialized;
        }

        /// <summary>
        /// Debug the log.
        /// </summary>
        public virtual void DebugLog() {
        }


        /// <summary>
        /// Gets the error code.
        /// </summary>
        /// <returns>The error code.</returns>
        public ErrorID.ID GetErrorCode() {
            return this.errorCode;
        }

        /// <summary>
        /// Determines whether this instance is receive failed.
        /// </summary>
        /// <returns><c>true</c> if this instance is receive failed; otherwise, <c>false</c>.</returns>
        public bool IsReceiveFailed() {
            return this.isReceiveFailed;
        }
    }
}
