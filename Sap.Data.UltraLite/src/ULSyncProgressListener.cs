namespace Sap.Data.UltraLite
{
    /// <summary>
    /// Synchronization progress messages are handled with this interface. To receive these messages, subscribe to this interface and implement a class that implements
    /// the SyncProgressed function to receive the messages.
    /// </summary>
    public interface ULSyncProgressListener
    {
        /// <summary>
        /// The returned flag goes back to the synchronization, so a listener must return a value on
        /// every call.
        /// </summary>
        bool SyncProgressed(ULSyncProgressData data);
    };
}
