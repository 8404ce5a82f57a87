/*
 * Sequential-layout record of synchronization progress counters; field order and each field's size
 * fix the layout, so changing either changes how the data is read.
 */
using System.Runtime.InteropServices;
namespace Sap.Data.UltraLite
{
  [StructLayout(LayoutKind.Sequential)]
  struct ULSyncStatus
  {
    /// <summary>
    /// Two bytes wide, since ULSyncProgressState is short-based.
    /// </summary>
    public ULSyncProgressState state;
    public short tableCount;
    public short tableIndex;
    public short tableID;
    
    public int sentBytes;
    public int sentInserts;
    public int sentUpdates;
    public int sentDeletes;

    public int recvBytes;
    public int recvInserts;
    public int recvUpdates;
    public int ignoredUpdates;
    public int recvDeletes;
    public int ignoredDeletes;
    public int truncateDeletes;
    public ushort flags;
    public int currentDownloadRowCount;
    public int totalDownloadRowCount;
  }
}
