/*
 * Callback receiving an asynchronous operation's result together with sync progress data.
 */
using System;

namespace Sap.Data.UltraLite
{
    public delegate void ULSyncProgressedDlg(System.IAsyncResult result, ULSyncProgressData data);
}
