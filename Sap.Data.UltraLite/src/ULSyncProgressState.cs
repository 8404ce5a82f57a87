namespace Sap.Data.UltraLite
{
    /// <summary>
    /// Synchronization is composed of a set of smaller steps. This enumeration describes more fully each of the steps that are reported to your synchronization progress listener.
    /// Use this information to provide more feedback to users about the progress of the synchronization operation.
    /// </summary>
    public enum ULSyncProgressState : short
    {
        /// <summary>
        /// Indicates the beginning of the synchronization.
        /// </summary>
        STATE_STARTING = 0,
        /// <summary>
        /// Indicates that the synchronization has progressed to the connecting phase.
        /// </summary>
        STATE_CONNECTING = 1,
        /// <summary>
        /// Indicates that the synchronization has progressed to the resuming download phase.
        /// </summary>
        STATE_RESUMING_DOWNLOAD = 2,
        /// <summary>
        /// Indicates that the synchronization has progressed to the send header phase.
        /// </summary>
        STATE_SENDING_HEADER = 3,
        /// <summary>
        /// Indicates that the synchronization has progressed to the sending check synchronization request phase.
        /// </summary>
        STATE_SENDING_CHECK_SYNC_REQUEST = 4,
        /// <summary>
        /// Indicates that the synchronization has progressed to the waiting for check synchronization response phase.
        /// </summary>
        STATE_WAITING_FOR_CHECK_SYNC_RESPONSE = 5,
        /// <summary>
        /// Indicates that the synchronization has progressed to the processing check synchronization response phase.
        /// </summary>
        STATE_PROCESSING_CHECK_SYNC_RESPONSE = 6,
        /// <summary>
        /// Indicates that the synchronization has progressed to the sending table phase.
        /// </summary>
        STATE_SENDING_TABLE = 7,
        /// <summary>
        /// Indicates that the synchronization has progressed to the sending upload data phase.
        /// </summary>
        STATE_SENDING_DATA = 8,
        /// <summary>
        /// Indicates that the synchronization has progressed to the waiting finishing upload phase.
        /// </summary>
        STATE_FINISHING_UPLOAD = 9,
        /// <summary>
        /// Indicates that the synchronization has progressed to the waiting for upload acknowledge phase.
        /// </summary>
        STATE_WAITING_FOR_UPLOAD_ACK = 10,
        /// <summary>
        /// Indicates that the synchronization has progressed to the processing upload acknowledge phase.
        /// </summary>
        STATE_PROCESSING_UPLOAD_ACK = 11,
        /// <summary>
        /// Indicates that the synchronization has progressed to the waiting for download phase.
        /// </summary>
        STATE_WAITING_FOR_DOWNLOAD = 12,
        /// <summary>
        /// Indicates that the synchronization has progressed to the receiving table phase.
        /// </summary>
        STATE_RECEIVING_TABLE = 13,
        /// <summary>
        /// Indicates that the synchronization has progressed to the receiving data phase.
        /// </summary>
        STATE_RECEIVING_DATA = 14,
        /// <summary>
        /// Indicates that the synchronization has progressed to the committing phase.
        /// </summary>
        STATE_COMMITTING_DOWNLOAD = 15,
        /// <summary>
        /// Indicates that the synchronization has progressed to the rolling back phase.
        /// </summary>
        STATE_ROLLING_BACK_DOWNLOAD = 16,
        /// <summary>
        /// Indicates that the synchronization has progressed to the sending download acknowledge phase.
        /// </summary>
        STATE_SENDING_DOWNLOAD_ACK = 17,
        /// <summary>
        /// Indicates that the synchronization has progressed to the disconnecting phase.
        /// </summary>
        STATE_DISCONNECTING = 18,
        /// <summary>
        /// Indicates that the synchronization is completed and the progress listener is called to provide the final status.
        /// </summary>
        STATE_DONE = 19,
        /// <summary>
        /// Indicates that the synchronization is stopped because an error has occurred and the progress listener is called to provide the final status.
        /// </summary>
        STATE_ERROR = 20,
        /// <summary>
        /// Indicates that the synchronization is stopped because an interrupt has occurred and the progress listener is called to provide the final status.
        /// </summary>
        STATE_CANCELLED = 21,
    };
}
