namespace Sap.Data.UltraLite
{
    /// <summary>
    /// Messages are returned using this interface. To receive messages, subscribe to this interface and implement a class that implements
    /// the ServerSyncInvoked function to receive the messages.
    /// </summary>
    public interface ULServerSyncListener
    {
        /// <summary>
        /// The message name is passed as the server sent it; the listener decides what to do with
        /// each name.
        /// </summary>
        void ServerSyncInvoked(string messageName);
    };
}
