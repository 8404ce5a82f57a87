/*
 * Binds managed code to the native UltraLite library named by _dllName, in two layers. Static
 * extern declarations P/Invoke that library's exports, and public instance methods forward their
 * arguments unchanged to the matching extern and return its result. Connections, statements,
 * result sets, schemas, connection strings and callbacks appear only as opaque IntPtr values: one
 * call hands them out, through a return value or an IntPtr* out-parameter, and later calls take
 * them back in. Callers supply every pointer and StringBuilder buffer. The class keeps no state
 * beyond the library name and adds no checks of its own.
 */
using System;
using System.Runtime.InteropServices;

namespace Sap.Data.UltraLite
{
    // - adaptor class for stand-alone interface

    unsafe class ULStandAloneIface : ULNativeIface
    {
    	#region Private definitions

        /// <summary>
        /// Kept as a const because attribute arguments must be compile-time constants; every
        /// DllImport below reads it, so changing it retargets all bindings at once. The platform
        /// loader searches for the file when an extern is first called, so a missing library
        /// surfaces then as DllNotFoundException, not when the class loads.
        /// </summary>
        private const string _dllName = "ulnet17.dll";

        /// <summary>
        /// No EntryPoint is set on any import, so each extern's C# name is the exported symbol that
        /// gets looked up; renaming one makes its first call throw EntryPointNotFoundException.
        /// CharSet.Unicode sends connParms as UTF-16 and lets native code write UTF-16 text into
        /// parms, while code points at caller-owned ULSQLCode storage.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeDBMgrDropDatabase(string connParms, ULSQLCode * code, System.Text.StringBuilder parms);
        
        /// <summary>
        /// Same reporting shape as the drop call: a bool return, a ULSQLCode through code and text
        /// in parms, with createParms as a second UTF-16 string beside connParms.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeDBMgrCreateDatabase(string connParms, string createParms, ULSQLCode * code, System.Text.StringBuilder parms);
        
        /// <summary>
        /// how crosses as a 32-bit int here, while the connection-level validate import further
        /// down takes a short, so one variable cannot feed both without a cast.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeDBMgrValidateDatabase(string connParms, int how, ULSQLCode * code, System.Text.StringBuilder parms);

        /// <summary>
        /// No arguments and a void return, so nothing about the outcome is visible to managed code;
        /// no CharSet is needed because no string crosses.
        /// </summary>
        [DllImport (_dllName)]
        public static extern void ULNativeDBMgrSignalSyncIsComplete();

        /// <summary>
        /// The connection handle is the return value rather than an out-pointer; connOpts is itself
        /// a raw pointer, so whatever it addresses must stay valid until the call returns.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern IntPtr ULNativeConnOpen(IntPtr connOpts, ULSQLCode* code, System.Text.StringBuilder parms);

        /// <summary>
        /// Returns void, so code and parms are the only places a caller can see how the close went.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern void ULNativeConnClose(IntPtr natConn, ULSQLCode* code, System.Text.StringBuilder parms);

        /// <summary>
        /// The table handle is written through ret, so ret must address a caller-owned IntPtr, such
        /// as a local whose address is taken inside an unsafe block.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeConnOpenTable(IntPtr natConn, string tableName, string indexName, IntPtr* ret);

        /// <summary>
        /// Same out-handle pattern as opening a table: the schema handle arrives through ret,
        /// separate from the bool return.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeConnGetSchema(IntPtr natConn, IntPtr* ret);

        /// <summary>
        /// Takes only the handle; the error getters declared further down accept the same natConn
        /// and can be queried after the bool comes back.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeConnCommit(IntPtr natConn);

        /// <summary>
        /// Its signature is identical to commit's, so swapping the two would still compile; only
        /// the symbol name decides which native routine runs.
        /// </summary>
        [DllImport (_dllName)] 
        public static extern bool ULNativeConnRollback(IntPtr natConn);

        /// <summary>
        /// A 16-bit value is written through val, so val must address at least two writable bytes.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeConnGlobalAutoIncrementUsage(IntPtr natConn, short* val);

        /// <summary>
        /// Writes an unsigned 64-bit value through val; storing it in a signed long needs an
        /// explicit conversion.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeConnGetLastIdentity(IntPtr natConn, ulong* val);
        
        /// <summary>
        /// newKey crosses as UTF-16; a null managed string is marshaled as a null pointer, leaving
        /// its meaning to the native routine.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeConnChangeEncryptionKey(IntPtr natConn, string newKey);

        /// <summary>
        /// threshold and the result written through count are both 32-bit unsigned.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeConnCountUploadRows(IntPtr natConn, string pubs, uint threshold, uint* count);
        
        /// <summary>
        /// ULDateTime travels as a raw pointer, so no field-by-field marshaling happens; its
        /// managed layout must match the native structure exactly.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeConnGetLastDownloadTime(IntPtr natConn, string pubList, ULDateTime* ret);
        
        /// <summary>
        /// uuid is a byte pointer with no length argument, so the native side alone decides how
        /// many bytes it touches; the caller's buffer must be large enough.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeConnGetNewUUID(IntPtr natConn, byte* uuid);
        
        /// <summary>
        /// The user name and password travel as two UTF-16 strings in the same call.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeConnGrantConnectTo(IntPtr natConn, string uid, string pwd);

        /// <summary>
        /// pubList is one string, so several publications must already be combined into a single
        /// value by the caller.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeConnResetLastDownloadTime(IntPtr natConn, string pubList);

        /// <summary>
        /// The revoke counterpart takes only uid, while the grant import above also carries pwd.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeConnRevokeConnectFrom(IntPtr natConn, string uid);
        
        /// <summary>
        /// A handle-only call whose single output is the bool return.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeConnRollbackPartialDownload(IntPtr natConn);

        /// <summary>
        /// Start and stop below form a pair; nothing in this class records whether a start was
        /// matched by a stop.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeConnStartSynchronizationDelete(IntPtr natConn);

        /// <summary>
        /// Same handle-only signature as the start call it pairs with.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeConnStopSynchronizationDelete(IntPtr natConn);

        /// <summary>
        /// how is a short here, unlike the 32-bit how of the database-manager validate; tableName
        /// becomes a null pointer if null is passed.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeConnValidateDatabase(IntPtr natConn, short how, string tableName);

        /// <summary>
        /// value receives UTF-16 text and isNull a one-byte flag. The marshaler sizes the native
        /// buffer from the builder's own Capacity, so capacity should not exceed it.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeConnGetDatabaseProperty(IntPtr natConn, string propName, System.Text.StringBuilder value, int capacity, byte* isNull);

        /// <summary>
        /// Option name and value are both strings, so numeric settings reach native code as text
        /// the caller has formatted.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeConnSetDatabaseOption(IntPtr natConn, string optName, string value);

        /// <summary>
        /// syncParms crosses as UTF-16, while data is an untyped pointer forwarded as is; the
        /// memory it addresses must stay valid for the call.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeConnSynchronize(IntPtr natConn, string syncParms, IntPtr data);

        /// <summary>
        /// Eight pointers plus a StringBuilder, all into caller storage; ignoredRows,
        /// partialDownloadRetained and uploadOK are single bytes. streamErrorParameters has no
        /// capacity argument, so its builder must already have enough Capacity.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeConnGetSyncResult(IntPtr natConn, ULAuthStatusCode* authStatus, long* authValue, byte* ignoredRows, byte* partialDownloadRetained, ULStreamErrorCode* streamErrorCode, System.Text.StringBuilder streamErrorParameters, int* streamErrorSystem, ULDateTime* timestamp, byte* uploadOK);

        /// <summary>
        /// bool parameters default to a 4-byte Win32 BOOL in P/Invoke, so isNull crosses as four
        /// bytes beside the callback pointer rather than being inferred from IntPtr.Zero.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeConnSetSyncListener(IntPtr natConn, IntPtr callback, bool isNull);

        /// <summary>
        /// Void return, taking the same connection and callback pair as the listener setter above.
        /// </summary>
        [DllImport (_dllName)]
        public static extern void ULNativeConnTerminateSyncListener(IntPtr natConn, IntPtr callback);

        /// <summary>
        /// ret addresses a 32-bit int slot; queueName crosses as UTF-16.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeConnCancelGetNotification(IntPtr natConn, string queueName, int * ret);

        /// <summary>
        /// parameters is a single string, so any queue options reach native code already formatted
        /// as text.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeConnCreateNotificationQueue(IntPtr natConn, string queueName, string parameters);

        /// <summary>
        /// Takes only an event name; registering, triggering and sending are separate imports
        /// below.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeConnDeclareEvent(IntPtr natConn, string eventName);

        /// <summary>
        /// queueName is the only identifier any queue import takes, so queues are addressed purely
        /// by name across create, get, send and destroy.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeConnDestroyNotificationQueue(IntPtr natConn, string queueName);

        /// <summary>
        /// wait_ms is forwarded as a plain int with no conversion. sb receives text and capacity
        /// travels beside it, so capacity should stay within sb.Capacity.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeConnGetNotification(IntPtr natConn, string queueName, int wait_ms, System.Text.StringBuilder sb, int capacity);

        /// <summary>
        /// Two names select the value; its text is written into sb, with capacity passed alongside.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeConnGetNotificationParameter(IntPtr natConn, string queueName, string parameterName, System.Text.StringBuilder sb, int capacity);

        /// <summary>
        /// One import covers both cases, chosen by regNotUnreg, which crosses as a 4-byte BOOL.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeConnRegisterForEvent(IntPtr natConn, string eventName, string objectName, string queueName, bool regNotUnreg);

        /// <summary>
        /// Three independent UTF-16 strings go in and one 32-bit int comes back through ret.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeConnSendNotification(IntPtr natConn, string queueName, string eventName, string parameters, int * ret);

        /// <summary>
        /// Same int* result slot as the send call, but with no queue name.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeConnTriggerEvent(IntPtr natConn, string eventName, string parameters, int* ret);

        /// <summary>
        /// Takes no connection handle. The new handle is the return value and a status int is
        /// written through ecode, so both need checking.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern IntPtr ULNativeConnStringCreate(string connString, int * ecode);

        /// <summary>
        /// Releases a handle returned by ULNativeConnStringCreate; after this the same IntPtr must
        /// not reach any other ConnString import.
        /// </summary>
        [DllImport (_dllName)]
        public static extern void ULNativeConnStringDestroy(IntPtr natObj);

        /// <summary>
        /// Returns an int rather than a bool; the text goes into sb, bounded on the managed side by
        /// sb.Capacity.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern int ULNativeConnStringGetFullString(IntPtr natObj, System.Text.StringBuilder sb, int capacity);

        /// <summary>
        /// name selects the item; the bool return and the text in value are the only outputs.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeConnStringGetItem(IntPtr natObj, string name, System.Text.StringBuilder value, int capacity);

        /// <summary>
        /// Both name and value cross as UTF-16 strings.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeConnStringAppendItem(IntPtr natObj, string name, string value);

        /// <summary>
        /// Returns ULSQLCode by value, so its managed definition must match the size of the native
        /// return type.
        /// </summary>
        [DllImport (_dllName)]
        public static extern ULSQLCode ULNativeConnGetErrorCode(IntPtr natConn);
        
        /// <summary>
        /// With the next import, this lets a caller loop over error parameters by index up to this
        /// count.
        /// </summary>
        [DllImport (_dllName)]
        public static extern int ULNativeConnGetErrorParameterCount(IntPtr natConn);
        
        /// <summary>
        /// Returns void, so the builder's contents after the call are the only result.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern void ULNativeConnGetErrorParameter(IntPtr natConn, int index, System.Text.StringBuilder sb, int capacity);
        
        /// <summary>
        /// Returns a count directly as an int, with no separate error channel.
        /// </summary>
        [DllImport (_dllName)]
        public static extern int ULNativeConnGetSQLCount(IntPtr natConn);

		// - Callback methods
                
        [DllImport (_dllName)]
        public static extern IntPtr ULNativeCallbackCreate();

        /// <summary>
        /// Takes the IntPtr that ULNativeCallbackCreate returned; once destroyed, that value must
        /// not be passed to any callback import again.
        /// </summary>
        [DllImport (_dllName)]
        public static extern void ULNativeCallbackDestroy(IntPtr natObj);

        /// <summary>
        /// status points at caller-owned ULSyncStatus storage, which must be an unmanaged type laid
        /// out like the native one; tableName receives text with capacity alongside.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeSyncCallback(IntPtr natObj, ULSyncStatus* status, System.Text.StringBuilder tableName, int capacity);
        
        /// <summary>
        /// cancel crosses as a 4-byte BOOL; the void return gives no confirmation.
        /// </summary>
        [DllImport (_dllName)]
        public static extern void ULNativeSyncCallbackDone(IntPtr natObj, bool cancel);
        
        /// <summary>
        /// The file-transfer variant carries only a status pointer, with no table-name buffer.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeFileTransferCallback(IntPtr natObj, ULFileTransferStatus* status);

        /// <summary>
        /// Mirrors the sync done import: the same callback handle and a cancel flag.
        /// </summary>
        [DllImport (_dllName)]
        public static extern void ULNativeFileTransferCallbackDone(IntPtr natObj, bool cancel);

		// - PreparedStatement methods
        
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativePrepStmtPrepare(IntPtr natConn, string sql, IntPtr * ret);

        /// <summary>
        /// Releases a statement handle obtained through the prepare import's ret pointer; void
        /// return.
        /// </summary>
        [DllImport (_dllName)]
        public static extern void ULNativePrepStmtClose(IntPtr natPrepStmt);

        /// <summary>
        /// The schema handle comes back through ret, as with the connection and result-set schema
        /// getters.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativePrepStmtGetSchema(IntPtr natPrepStmt, IntPtr* ret);

        /// <summary>
        /// Produces no result-set handle; only the query variant below writes one through ret.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativePrepStmtExecuteStatement(IntPtr natPrepStmt);

        /// <summary>
        /// The handle written through ret has the type the ResultSet imports take as natRS.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativePrepStmtExecuteQuery(IntPtr natPrepStmt, IntPtr* ret);
        
        /// <summary>
        /// ret receives a single byte, not a BOOL, so callers read it as a byte instead of a
        /// managed bool.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativePrepStmtHasResultSet(IntPtr natPrepStmt, byte* ret);
        
        /// <summary>
        /// plan receives text with capacity alongside; the size import below writes an int a caller
        /// can use when choosing that capacity.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativePrepStmtGetPlan(IntPtr natPrepStmt, System.Text.StringBuilder plan, int capacity);

        /// <summary>
        /// size addresses a 32-bit int in caller storage.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativePrepStmtGetPlanSize(IntPtr natPrepStmt, int * size);
        
        /// <summary>
        /// The count arrives as a signed 32-bit int through ret.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativePrepStmtGetRowsAffectedCount(IntPtr natPrepStmt, int * ret);

        /// <summary>
        /// pid is an unsigned 16-bit id in every statement setter, so ids above 65535 cannot be
        /// expressed.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativePrepStmtSetParameterNull(IntPtr natPrepStmt, ushort pid);
        
        /// <summary>
        /// value is marshaled as a 4-byte Win32 BOOL, the P/Invoke default for bool, not as one
        /// byte.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativePrepStmtSetParameterBool(IntPtr natPrepStmt, ushort pid, bool value);

        /// <summary>
        /// One byte passed by value; no pointer or pinning involved.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativePrepStmtSetParameterByte(IntPtr natPrepStmt, ushort pid, byte value); 

        /// <summary>
        /// value must stay pinned, for example with fixed, until the call returns; length is a
        /// signed int, so one call cannot send more than int.MaxValue bytes.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativePrepStmtSetParameterBytes(IntPtr natPrepStmt, ushort pid, byte* value , int length);
        
        /// <summary>
        /// ULDateTime is passed by pointer, not by value, so it must live in pinned or stack
        /// storage for the call.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativePrepStmtSetParameterDateTime(IntPtr natPrepStmt, ushort pid, ULDateTime* value);
        
        /// <summary>
        /// Each width and signedness has its own named entry point, so the caller chooses the
        /// native conversion by choosing the method.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativePrepStmtSetParameterInt16(IntPtr natPrepStmt, ushort pid, short value);

        /// <summary>
        /// Unsigned 16-bit counterpart of the previous setter.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativePrepStmtSetParameterUInt16(IntPtr natPrepStmt, ushort pid, ushort value);

        /// <summary>
        /// Signed 32-bit value by value.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativePrepStmtSetParameterInt32(IntPtr natPrepStmt, ushort pid, int value);

        /// <summary>
        /// Unsigned 32-bit value by value.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativePrepStmtSetParameterUInt32(IntPtr natPrepStmt, ushort pid, uint value);
        
        /// <summary>
        /// Signed 64-bit value by value.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativePrepStmtSetParameterInt64(IntPtr natPrepStmt, ushort pid, long value);

        /// <summary>
        /// Unsigned 64-bit value by value.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativePrepStmtSetParameterUInt64(IntPtr natPrepStmt, ushort pid, ulong value);
        
        /// <summary>
        /// The Guid arrives as a byte pointer with no length, so the native side fixes how many
        /// bytes it reads.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativePrepStmtSetParameterGuid(IntPtr natPrepStmt, ushort pid, byte* value);
        
        /// <summary>
        /// A 32-bit float is passed as is; it is not widened to double on the way.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativePrepStmtSetParameterFloat(IntPtr natPrepStmt, ushort pid, float value);

        /// <summary>
        /// A 64-bit double passed by value.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativePrepStmtSetParameterDouble(IntPtr natPrepStmt, ushort pid, double value);
        
        /// <summary>
        /// Sends the whole string in one call; null becomes a null pointer.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativePrepStmtSetParameterString(IntPtr natPrepStmt, ushort pid, string value);

        /// <summary>
        /// Chunk counterpart of the string setter; each call sends one piece of text for pid.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativePrepStmtAppendParameterStringChunk(IntPtr natPrepStmt, ushort pid, string value);

        /// <summary>
        /// Byte counterpart: value and length describe one piece, and value must stay pinned for
        /// the call.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativePrepStmtAppendParameterByteChunk(IntPtr natPrepStmt, ushort pid, byte* value, int length);
	
		// - ResultSet methods
		
        [DllImport (_dllName)]
        public static extern void ULNativeResultSetClose(IntPtr natRS);
     
        /// <summary>
        /// The schema handle comes back through ret, separate from the bool return.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetGetSchema(IntPtr natRS, IntPtr* ret);

        /// <summary>
        /// UpdateBegin and Update bracket the column setters; this class does not track whether a
        /// begin came first.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetUpdateBegin(IntPtr natRS);
        
        /// <summary>
        /// Takes only the handle, like the begin call.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetUpdate(IntPtr natRS);
        
        /// <summary>
        /// Handle-only call with a bool return.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetDelete(IntPtr natRS);
        
        /// <summary>
        /// ret is a one-byte flag in caller storage.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetHasRows(IntPtr natRS, byte* ret);

        /// <summary>
        /// threshold is a signed int, and the count is written through count as an int.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetGetRowCount(IntPtr natRS, int threshold, int * count);

        /// <summary>
        /// One-byte flag through ret.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetIsBeforeFirst(IntPtr natRS, byte* ret);
        
        /// <summary>
        /// One-byte flag through ret, like the before-first check.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetIsAfterLast(IntPtr natRS, byte* ret);
        
        /// <summary>
        /// Positioning call with no out-value.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetBeforeFirst(IntPtr natRS);
        
        /// <summary>
        /// Positioning call with no out-value, like BeforeFirst.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetAfterLast(IntPtr natRS);
        
        /// <summary>
        /// After the move, ret receives one byte; the bool return and that byte are separate
        /// outputs.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetFirst(IntPtr natRS, byte* ret);
        
        /// <summary>
        /// Same two-output shape as First.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetLast(IntPtr natRS, byte* ret);

        /// <summary>
        /// Same two-output shape as First: a bool return plus one byte through ret.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetNext(IntPtr natRS, byte* ret);
        
        /// <summary>
        /// Backward counterpart of Next.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetPrevious(IntPtr natRS, byte* ret);
        
        /// <summary>
        /// offset is a signed int, so negative values cross unchanged.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetRelative(IntPtr natRS, int offset, byte* ret);
        
        /// <summary>
        /// colID is a signed 16-bit id in every result-set getter and setter, while statement
        /// parameter ids are unsigned 16-bit.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetGetBool(IntPtr natRS, short colID, byte* value);

        /// <summary>
        /// One byte through value.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetGetByte(IntPtr natRS, short colID, byte* value);

        /// <summary>
        /// srcOffset and ret are 64-bit, while dstOffset and count are 32-bit. dst must stay pinned
        /// for the call and have room for dstOffset plus count bytes.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetGetBytes(IntPtr natRS, short colID, long srcOffset, byte* dst, int dstOffset, int count, long* ret);
        
        /// <summary>
        /// A 64-bit length is written through ret.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetGetBinaryLength(IntPtr natRS, short colID, long* ret);

        /// <summary>
        /// char* is a raw UTF-16 pointer that the marshaler does not touch, so CharSet.Unicode has
        /// no effect on dst, and the text is written in place with no copy-back.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeResultSetGetChars(IntPtr natRS, short colID, long srcOffset, char* dst, int dstOffset, int count, long* ret);
        
        /// <summary>
        /// ULDateTime is filled through a raw pointer, so its layout must match the native struct.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetGetDateTime(IntPtr natRS, short colID, ULDateTime* value);
        
        /// <summary>
        /// A 64-bit double through value.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetGetDouble(IntPtr natRS, short colID, double* value);
        
        /// <summary>
        /// A 32-bit float through value.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetGetFloat(IntPtr natRS, short colID, float* value);
        
        /// <summary>
        /// Signed 16-bit result through value.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetGetInt16(IntPtr natRS, short colID, short* value);

        /// <summary>
        /// Signed 32-bit result through value.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetGetInt32(IntPtr natRS, short colID, int* value);

        /// <summary>
        /// Signed 64-bit result through value.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetGetInt64(IntPtr natRS, short colID, long* value);

        /// <summary>
        /// value is a StringBuilder and length is passed beside it; the StringLength import below
        /// reports a 64-bit length a caller can use to size it.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeResultSetGetString(IntPtr natRS, short colID, System.Text.StringBuilder value, int length);
        
        /// <summary>
        /// Writes a 64-bit length through ret.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetGetStringLength(IntPtr natRS, short colID, long* ret);
        
        /// <summary>
        /// Unsigned 16-bit result.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetGetUInt16(IntPtr natRS, short colID, ushort* value);

        /// <summary>
        /// Unsigned 32-bit result.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetGetUInt32(IntPtr natRS, short colID, uint* value);

        /// <summary>
        /// Unsigned 64-bit result.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetGetUInt64(IntPtr natRS, short colID, ulong* value);
        
        /// <summary>
        /// Byte pointer with no length; the buffer must be as large as the native side expects.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetGetGuid(IntPtr natRS, short colID, byte* value);

        /// <summary>
        /// The null state is a separate query, since the typed getters themselves carry no null
        /// flag.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetIsNull(IntPtr natRS, short colID, byte* value);
        
        /// <summary>
        /// bool crosses as a 4-byte BOOL.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetSetBool(IntPtr natRS, short colID, bool value);

        /// <summary>
        /// One byte by value.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetSetByte(IntPtr natRS, short colID, byte value);

        /// <summary>
        /// value must stay pinned until the call returns; length is a signed int.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetSetBytes(IntPtr natRS, short colID, byte* value , int length);
        
        /// <summary>
        /// ULDateTime passed by pointer, so it must stay in stack or pinned storage for the call.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetSetDateTime(IntPtr natRS, short colID, ULDateTime* value);
        
        /// <summary>
        /// Double by value.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetSetDouble(IntPtr natRS, short colID, double value);
        
        /// <summary>
        /// Float by value, not widened.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetSetFloat(IntPtr natRS, short colID, float value);
        
        /// <summary>
        /// Signed 16-bit by value.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetSetInt16(IntPtr natRS, short colID, short value);

        /// <summary>
        /// Signed 32-bit by value.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetSetInt32(IntPtr natRS, short colID, int value);

        /// <summary>
        /// Signed 64-bit by value.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetSetInt64(IntPtr natRS, short colID, long value);

        /// <summary>
        /// A UTF-16 string; null becomes a null pointer.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeResultSetSetString(IntPtr natRS, short colID, string value);
        
        /// <summary>
        /// Unsigned 16-bit by value.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetSetUInt16(IntPtr natRS, short colID, ushort value);

        /// <summary>
        /// Unsigned 32-bit by value.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetSetUInt32(IntPtr natRS, short colID, uint value);

        /// <summary>
        /// Unsigned 64-bit by value.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetSetUInt64(IntPtr natRS, short colID, ulong value);
        
        /// <summary>
        /// Guid bytes through a pointer without a length.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetSetGuid(IntPtr natRS, short colID, byte* value);

        /// <summary>
        /// No value argument; only the column id is sent.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetSetDefault(IntPtr natRS, short colID);

        /// <summary>
        /// Null is set through its own entry point instead of a sentinel value.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetSetNull(IntPtr natRS, short colID);
        
        /// <summary>
        /// Unlike the statement chunk imports, offset is a separate argument, so the caller can
        /// pass the buffer start and let native code apply the offset.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetAppendBytes(IntPtr natRS, short colID, byte* value, int offset, int size);

        /// <summary>
        /// char* is passed raw, so CharSet.Unicode leaves it unchanged; offset and size work as in
        /// the byte variant.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeResultSetAppendChars(IntPtr natRS, short colID, char* value, int offset, int size);
        
        /// <summary>
        /// Table imports take the same natRS parameter name as the result-set imports; takes only
        /// the handle.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeTableDeleteAllRows(IntPtr natRS);

        /// <summary>
        /// FindBegin takes only the handle; the Find calls below add numColumns.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeTableFindBegin(IntPtr natRS);

        /// <summary>
        /// numColumns is a short, and ret receives a one-byte flag.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeTableFindFirst(IntPtr natRS, short numColumns, byte* ret);

        /// <summary>
        /// Same shape as FindFirst.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeTableFindLast(IntPtr natRS, short numColumns, byte* ret);

        /// <summary>
        /// Same shape as FindFirst.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeTableFindNext(IntPtr natRS, short numColumns, byte* ret);

        /// <summary>
        /// Same shape as FindFirst.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeTableFindPrevious(IntPtr natRS, short numColumns, byte* ret);

        /// <summary>
        /// The table schema handle comes back through ret.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeTableGetTableSchema(IntPtr natRS, IntPtr* ret);

        /// <summary>
        /// InsertBegin and Insert bracket the column setters, like UpdateBegin and Update.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeTableInsertBegin(IntPtr natRS);

        /// <summary>
        /// Handle-only, bool return.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeTableInsert(IntPtr natRS);

        /// <summary>
        /// LookupBegin precedes the forward and backward lookups by name; takes only the handle.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeTableLookupBegin(IntPtr natRS);

        /// <summary>
        /// numColumns is a short; ret receives one byte.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeTableLookupForward(IntPtr natRS, short numColumns, byte* ret);

        /// <summary>
        /// Same shape as the forward lookup.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeTableLookupBackward(IntPtr natRS, short numColumns, byte* ret);

        /// <summary>
        /// Handle-only, bool return.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeTableTruncateTable(IntPtr natRS);

		// - ResultSetSchema methods
		
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetSchemaGetColumnCount(IntPtr natRSS, short* count);
     
        /// <summary>
        /// The id comes back as a short, the same width the column getters and setters take.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeResultSetSchemaGetColumnID(IntPtr natRSS, string name, short* id);

        /// <summary>
        /// type is a ULColumnNameType passed by value, so it only selects; the name itself arrives
        /// in the builder.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeResultSetSchemaGetColumnName(IntPtr natRSS, short colID, System.Text.StringBuilder name, int capacity, ULColumnNameType type);
        
        /// <summary>
        /// A 32-bit int through size.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetSchemaGetColumnSize(IntPtr natRSS, short colID, int* size);
        
        /// <summary>
        /// A 32-bit int through scale.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetSchemaGetColumnScale(IntPtr natRSS, short colID, int* scale);
        
        /// <summary>
        /// A 32-bit int through precision.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetSchemaGetColumnPrecision(IntPtr natRSS, short colID, int* precision);

        /// <summary>
        /// The out-parameter is named scale but receives the type query's result, and it is a
        /// short, unlike the int slots of the size, scale and precision imports.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetSchemaGetColumnType(IntPtr natRSS, short colID, short* scale);

        /// <summary>
        /// One-byte flag through ret.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeResultSetSchemaIsAliased(IntPtr natRSS, short colID, byte* ret);
        
		// - TableSchema methods
		
        [DllImport (_dllName)]
        public static extern void ULNativeTableSchemaClose(IntPtr natSchema);

        /// <summary>
        /// The default comes back as text, whatever the column's type.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeTableSchemaGetColumnDefault(IntPtr natSchema, short colID, System.Text.StringBuilder value, int capacity);

        /// <summary>
        /// An unsigned 64-bit value through value.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeTableSchemaGetColumnPartitionSize(IntPtr natSchema, short colID, ulong* value);
        
        /// <summary>
        /// Index count is a short.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeTableSchemaGetIndexCount(IntPtr natSchema, short* count);

        /// <summary>
        /// indexID is a short; the name is written into the builder with capacity alongside.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeTableSchemaGetIndexName(IntPtr natSchema, short indexID, System.Text.StringBuilder name, int capacity);

        /// <summary>
        /// Looks up an index schema by name, so text from the index-name getter above can be fed
        /// straight in.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeTableSchemaGetIndexSchema(IntPtr natSchema, string name, IntPtr* ret);

        /// <summary>
        /// The index name comes back as text for the given colID.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeTableSchemaGetOptimalIndex(IntPtr natSchema, short colID, System.Text.StringBuilder value, int capacity);

        /// <summary>
        /// The primary key comes back as an IntPtr through ret.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeTableSchemaGetPrimaryKey(IntPtr natSchema, IntPtr* ret);
        
        /// <summary>
        /// pubName goes in as UTF-16 and the predicate comes back as text.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeTableSchemaGetPublicationPredicate(IntPtr natSchema, string pubName, System.Text.StringBuilder pred, int capacity);
        
        /// <summary>
        /// Each column property below returns a one-byte flag through ret for one colID.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeTableSchemaIsColumnAutoIncrement(IntPtr natSchema, short colID, byte* ret);

        /// <summary>
        /// One-byte flag for colID.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeTableSchemaIsColumnCurrentDate(IntPtr natSchema, short colID, byte* ret);

        /// <summary>
        /// One-byte flag for colID.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeTableSchemaIsColumnCurrentTime(IntPtr natSchema, short colID, byte* ret);

        /// <summary>
        /// One-byte flag for colID.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeTableSchemaIsColumnCurrentTimestamp(IntPtr natSchema, short colID, byte* ret);
        
        /// <summary>
        /// One-byte flag for colID.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeTableSchemaIsColumnCurrentUTCTimestamp(IntPtr natSchema, short colID, byte* ret);

        /// <summary>
        /// One-byte flag for colID.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeTableSchemaIsColumnGlobalAutoIncrement(IntPtr natSchema, short colID, byte* ret);

        /// <summary>
        /// One-byte flag for colID.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeTableSchemaIsColumnNewUUID(IntPtr natSchema, short colID, byte* ret);

        /// <summary>
        /// One-byte flag for colID.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeTableSchemaIsColumnNullable(IntPtr natSchema, short colID, byte* ret);
        
        /// <summary>
        /// pubName is a UTF-16 string; ret receives one byte.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeTableSchemaIsInPublication(IntPtr natSchema, string pubName, byte* ret);
        
        /// <summary>
        /// A table-level flag, so no column id is passed.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeTableSchemaIsNeverSynchronized(IntPtr natSchema, byte* ret);
        
        /// <summary>
        /// Table-level one-byte flag, like the never-synchronized query.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeTableSchemaUploadUnchangedRows(IntPtr natSchema, byte* ret);
        
		// - IndexSchema methods
		
        [DllImport (_dllName)]
        public static extern void ULNativeIndexSchemaClose(IntPtr natSchema);

        /// <summary>
        /// Column count as a short.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeIndexSchemaGetColumnCount(IntPtr natSchema, short* count);

        /// <summary>
        /// Takes colOrdinalInIndex, a different parameter from the colID the table schema imports
        /// use.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeIndexSchemaGetColumnName(IntPtr natSchema, short colOrdinalInIndex, System.Text.StringBuilder sb, int capacity);

        /// <summary>
        /// The index's own name as text.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeIndexSchemaGetName(IntPtr natSchema, System.Text.StringBuilder sb, int capacity);

        /// <summary>
        /// Text output with capacity passed alongside.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeIndexSchemaGetReferencedIndexName(IntPtr natSchema, System.Text.StringBuilder sb, int capacity);

        /// <summary>
        /// Text output with capacity passed alongside.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeIndexSchemaGetReferencedTableName(IntPtr natSchema, System.Text.StringBuilder sb, int capacity);

        /// <summary>
        /// Looks the column up by name rather than by ordinal, unlike the column-name getter above.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeIndexSchemaIsColumnDescending(IntPtr natSchema, string name, byte * ret);

        /// <summary>
        /// Index-level one-byte flag.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeIndexSchemaIsForeignKey(IntPtr natSchema, byte* ret);

        /// <summary>
        /// Index-level one-byte flag.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeIndexSchemaIsForeignKeyCheckOnCommit(IntPtr natSchema, byte* ret);
        
        /// <summary>
        /// Index-level one-byte flag.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeIndexSchemaIsForeignKeyNullable(IntPtr natSchema, byte* ret);

        /// <summary>
        /// Index-level one-byte flag.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeIndexSchemaIsPrimaryKey(IntPtr natSchema, byte* ret);
        
        /// <summary>
        /// Index-level one-byte flag.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeIndexSchemaIsUniqueIndex(IntPtr natSchema, byte* ret);

        /// <summary>
        /// Index-level one-byte flag.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeIndexSchemaIsUniqueKey(IntPtr natSchema, byte* ret);
        
		// - DatabaseSchema methods

        [DllImport (_dllName)]
        public static extern void ULNativeDatabaseSchemaClose(IntPtr natSchema);

        /// <summary>
        /// The count is an int, but GetPublicationID writes a short and GetPublicationName takes an
        /// int pubID, so ids change width between calls.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeDatabaseSchemaGetPublicationCount(IntPtr natSchema, int * ret);

        /// <summary>
        /// The id is written as a short.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeDatabaseSchemaGetPublicationID(IntPtr natSchema, string name, short* ret);

        /// <summary>
        /// pubID is an int here.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeDatabaseSchemaGetPublicationName(IntPtr natSchema, int pubID, System.Text.StringBuilder sb, int capacity);

        /// <summary>
        /// Table count as an int.
        /// </summary>
        [DllImport (_dllName)]
        public static extern bool ULNativeDatabaseSchemaGetTableCount(IntPtr natSchema, int * ret);

        /// <summary>
        /// tableID is an int; the name comes back as text.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeDatabaseSchemaGetTableName(IntPtr natSchema, int tableID, System.Text.StringBuilder sb, int capacity);
        
        /// <summary>
        /// Looks a table schema up by name and writes its handle through ret.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeDatabaseSchemaGetTableSchema(IntPtr natSchema, string tableName, IntPtr* ret);
        
		// - Stream API methods

        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern bool ULNativeFileTransfer(bool isDownload, string fileName, string localPath, string localFileName, ULStreamType streamType, string streamParms, string userName, string remoteKey, string password, string version, bool enableResume, string[] authParms, int authParmCount, ULFileTransferResult* result, IntPtr callback);

		// - SSW methods

        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern int ULNativeSSWAdd(string messageName);
        
        /// <summary>
        /// className crosses as UTF-16 and the result is an int; CheckForMsg, DestroyWindow and
        /// PostDone each take an int named key.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern int ULNativeSSWCreateWindow(string className);

        /// <summary>
        /// CharSet has no effect here because no string or StringBuilder crosses.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern int ULNativeSSWCheckForMsg(int key);

        /// <summary>
        /// Takes a key and the same kind of className string as the create call.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern int ULNativeSSWDestroyWindow(int key, string className);
        
        /// <summary>
        /// Void return; only the key is sent.
        /// </summary>
        [DllImport (_dllName, CharSet = CharSet.Unicode)]
        public static extern void ULNativeSSWPostDone(int key);

    	#endregion
    	
    	#region Public "native" methods
    	
    	/// <summary>
    	/// Pointers pass straight through, so the caller's pinned or stack storage must last for
    	/// the whole call. No exception handling is added, so interop failures such as
    	/// DllNotFoundException reach the caller unchanged.
    	/// </summary>
    	public unsafe bool DBMgrDropDatabase(string connParms, ULSQLCode * code, System.Text.StringBuilder parms)
    	{
    		return ULNativeDBMgrDropDatabase(connParms, code, parms);
   		}
    	
    	/// <summary>
    	/// Pure forward; the bool and the text in parms are whatever native code produced.
    	/// </summary>
    	public unsafe bool DBMgrCreateDatabase(string connParms, string createParms, ULSQLCode * code, System.Text.StringBuilder parms)
    	{
    		return ULNativeDBMgrCreateDatabase(connParms, createParms, code, parms);    	
    	}    	
    	
    	/// <summary>
    	/// how stays a 32-bit int on the way through.
    	/// </summary>
    	public unsafe bool DBMgrValidateDatabase(string connParms, int how, ULSQLCode * code, System.Text.StringBuilder parms)
    	{
    		return ULNativeDBMgrValidateDatabase(connParms, how, code, parms);   	
    	}
    	
    	/// <summary>
    	/// Nothing to return; the call either completes or throws from the interop layer.
    	/// </summary>
    	public void DBMgrSignalSyncIsComplete()
    	{
    		ULNativeDBMgrSignalSyncIsComplete();    	
    	} 
    	
    	
    	/// <summary>
    	/// The handle returned here is the IntPtr type the remaining Conn wrappers take as natConn.
    	/// </summary>
    	public unsafe IntPtr ConnOpen(IntPtr connOpts, ULSQLCode* code, System.Text.StringBuilder parms)
    	{
    		return ULNativeConnOpen(connOpts, code, parms);    		
    	}

    	/// <summary>
    	/// Void forward; code and parms carry the outcome.
    	/// </summary>
    	public unsafe void ConnClose(IntPtr natConn, ULSQLCode* code, System.Text.StringBuilder parms)
    	{
    		ULNativeConnClose(natConn, code, parms);
    	}
    	
    	/// <summary>
    	/// ret must address caller storage for the table handle.
    	/// </summary>
    	public unsafe bool ConnOpenTable(IntPtr natConn, string tableName, string indexName, IntPtr* ret)
    	{
    		return ULNativeConnOpenTable(natConn, tableName, indexName, ret);    	
    	}
    	
    	/// <summary>
    	/// Schema handle through ret, unchanged.
    	/// </summary>
    	public unsafe bool ConnGetSchema(IntPtr natConn, IntPtr* ret)
    	{
    		return ULNativeConnGetSchema(natConn, ret);
   		}
    	
    	/// <summary>
    	/// Forwards the handle only.
    	/// </summary>
    	public bool ConnCommit(IntPtr natConn)
    	{
    		return ULNativeConnCommit(natConn);
    	}
    	
    	/// <summary>
    	/// Forwards the handle only.
    	/// </summary>
    	public bool ConnRollback(IntPtr natConn)
    	{
    		return ULNativeConnRollback(natConn);    	
    	}
    	
    	/// <summary>
    	/// val must address two writable bytes.
    	/// </summary>
    	public unsafe bool ConnGlobalAutoIncrementUsage(IntPtr natConn, short* val)
    	{
    		return ULNativeConnGlobalAutoIncrementUsage(natConn, val);    	
    	}
    	
    	/// <summary>
    	/// val must address eight writable bytes.
    	/// </summary>
    	public unsafe bool ConnGetLastIdentity(IntPtr natConn, ulong* val)
    	{
    		return ULNativeConnGetLastIdentity(natConn, val);
   		}
   		
    	/// <summary>
    	/// newKey is forwarded as is; null is not checked here.
    	/// </summary>
    	public bool ConnChangeEncryptionKey(IntPtr natConn, string newKey)
    	{
    		return ULNativeConnChangeEncryptionKey(natConn, newKey);    	
   		}
    	
    	/// <summary>
    	/// count must address caller storage.
    	/// </summary>
    	public unsafe bool ConnCountUploadRows(IntPtr natConn, string pubs, uint threshold, uint* count)
    	{
    		return ULNativeConnCountUploadRows(natConn, pubs, threshold, count);
    	}
    	
    	/// <summary>
    	/// ret must address a ULDateTime the caller owns.
    	/// </summary>
    	public unsafe bool ConnGetLastDownloadTime(IntPtr natConn, string pubList, ULDateTime* ret)
    	{
    		return ULNativeConnGetLastDownloadTime(natConn, pubList, ret);    	
   		}
   		
    	/// <summary>
    	/// uuid must address a buffer sized for the native side.
    	/// </summary>
    	public unsafe bool ConnGetNewUUID(IntPtr natConn, byte* uuid)
    	{
    		return ULNativeConnGetNewUUID(natConn, uuid);    	
    	}
    	
    	/// <summary>
    	/// Both strings forwarded unchanged.
    	/// </summary>
    	public bool ConnGrantConnectTo(IntPtr natConn, string uid, string pwd)
    	{
    		return ULNativeConnGrantConnectTo(natConn, uid, pwd);    	
    	}
    	
    	/// <summary>
    	/// pubList forwarded as a single string.
    	/// </summary>
    	public bool ConnResetLastDownloadTime(IntPtr natConn, string pubList)
    	{
    		return ULNativeConnResetLastDownloadTime(natConn, pubList);    	
    	}
    	
    	/// <summary>
    	/// uid forwarded unchanged.
    	/// </summary>
    	public bool ConnRevokeConnectFrom(IntPtr natConn, string uid)
    	{
    		return ULNativeConnRevokeConnectFrom(natConn, uid);    	
    	}
    	
    	/// <summary>
    	/// Handle-only forward.
    	/// </summary>
    	public bool ConnRollbackPartialDownload(IntPtr natConn)
    	{
    		return ULNativeConnRollbackPartialDownload(natConn);    	
    	}
    	
    	/// <summary>
    	/// Handle-only forward; pairing with the stop call is up to the caller.
    	/// </summary>
    	public bool ConnStartSynchronizationDelete(IntPtr natConn)
    	{
    		return ULNativeConnStartSynchronizationDelete(natConn);    	
    	}
    	
    	/// <summary>
    	/// Handle-only forward.
    	/// </summary>
    	public bool ConnStopSynchronizationDelete(IntPtr natConn)
    	{
    		return ULNativeConnStopSynchronizationDelete(natConn);    	
    	}
    	
    	/// <summary>
    	/// how stays a short.
    	/// </summary>
    	public bool ConnValidateDatabase(IntPtr natConn, short how, string tableName)
    	{
    		return ULNativeConnValidateDatabase(natConn, how, tableName);    	
   		}
   		
    	/// <summary>
    	/// capacity should stay within value.Capacity, since the marshaler sizes the buffer from
    	/// the builder.
    	/// </summary>
    	public unsafe bool ConnGetDatabaseProperty(IntPtr natConn, string propName, System.Text.StringBuilder value, int capacity, byte * isNull)
    	{
    		return ULNativeConnGetDatabaseProperty(natConn, propName, value, capacity, isNull);    	
   		}
   		
    	/// <summary>
    	/// Two strings forwarded unchanged.
    	/// </summary>
    	public bool ConnSetDatabaseOption(IntPtr natConn, string optName, string value)
    	{
    		return ULNativeConnSetDatabaseOption(natConn, optName, value);    	
    	}
    	
    	/// <summary>
    	/// data is forwarded as an untyped pointer.
    	/// </summary>
    	public bool ConnSynchronize(IntPtr natConn, string syncParms, IntPtr data)
    	{
    		return ULNativeConnSynchronize(natConn, syncParms, data);    	
   		}
   		
    	/// <summary>
    	/// Every out-pointer must address caller storage for the duration of the call.
    	/// </summary>
    	public unsafe bool ConnGetSyncResult(IntPtr natConn, ULAuthStatusCode * authStatus, long * authValue, byte * ignoredRows, byte * partialDownloadRetained, ULStreamErrorCode * streamErrorCode, System.Text.StringBuilder streamErrorParameters, int * streamErrorSystem, ULDateTime * timestamp, byte * uploadOK)
    	{
    		return ULNativeConnGetSyncResult(natConn, authStatus, authValue, ignoredRows, partialDownloadRetained, streamErrorCode, streamErrorParameters, streamErrorSystem, timestamp, uploadOK);    	
    	}
    	
    	/// <summary>
    	/// isNull and callback are forwarded as given.
    	/// </summary>
    	public bool ConnSetSyncListener(IntPtr natConn, IntPtr callback, bool isNull)
    	{
    		return ULNativeConnSetSyncListener(natConn, callback, isNull);    	
    	}
    	
    	/// <summary>
    	/// Void forward.
    	/// </summary>
    	public void ConnTerminateSyncListener(IntPtr natConn, IntPtr callback)
    	{
    		ULNativeConnTerminateSyncListener(natConn, callback);    	
   		}
   		
    	/// <summary>
    	/// ret must address an int slot.
    	/// </summary>
    	public unsafe bool ConnCancelGetNotification(IntPtr natConn, string queueName, int * ret)
    	{
    		return ULNativeConnCancelGetNotification(natConn, queueName, ret);
   		}
   		
    	/// <summary>
    	/// Strings forwarded unchanged.
    	/// </summary>
    	public bool ConnCreateNotificationQueue(IntPtr natConn, string queueName, string parameters)
    	{
    		return ULNativeConnCreateNotificationQueue(natConn, queueName, parameters);    	
   		}
   		
    	/// <summary>
    	/// Forwards the event name.
    	/// </summary>
    	public bool ConnDeclareEvent(IntPtr natConn, string eventName)
    	{
    		return ULNativeConnDeclareEvent(natConn, eventName);    	
   		}
   		
    	/// <summary>
    	/// Forwards the queue name.
    	/// </summary>
    	public bool ConnDestroyNotificationQueue(IntPtr natConn, string queueName)
    	{
    		return ULNativeConnDestroyNotificationQueue(natConn, queueName);    	
   		}
   		
    	/// <summary>
    	/// wait_ms and capacity pass through untouched.
    	/// </summary>
    	public bool ConnGetNotification(IntPtr natConn, string queueName, int wait_ms, System.Text.StringBuilder sb, int capacity)
    	{
    		return ULNativeConnGetNotification(natConn, queueName, wait_ms, sb, capacity);    	
   		}
   		
    	/// <summary>
    	/// Text lands in sb.
    	/// </summary>
    	public bool ConnGetNotificationParameter(IntPtr natConn, string queueName, string parameterName, System.Text.StringBuilder sb, int capacity)
    	{
    		return ULNativeConnGetNotificationParameter(natConn, queueName, parameterName, sb, capacity);    	
    	}
    	
    	/// <summary>
    	/// regNotUnreg passes through as a bool.
    	/// </summary>
    	public bool ConnRegisterForEvent(IntPtr natConn, string eventName, string objectName, string queueName, bool regNotUnreg)
    	{
    		return ULNativeConnRegisterForEvent(natConn, eventName, objectName, queueName, regNotUnreg);    	
    	}
    	
    	/// <summary>
    	/// ret must address an int slot.
    	/// </summary>
    	public unsafe bool ConnSendNotification(IntPtr natConn, string queueName, string eventName, string parameters, int * ret)
    	{
    		return ULNativeConnSendNotification(natConn, queueName, eventName, parameters, ret);
    	}

    	/// <summary>
    	/// ret must address an int slot.
    	/// </summary>
    	public unsafe bool ConnTriggerEvent(IntPtr natConn, string eventName, string parameters, int* ret)
    	{
    		return ULNativeConnTriggerEvent(natConn, eventName, parameters, ret);    	
    	}
    	
    	/// <summary>
    	/// Returns the native handle directly; ConnStringDestroy is the matching release.
    	/// </summary>
    	public unsafe IntPtr ConnStringCreate(string connString, int * ecode)
    	{
    		return ULNativeConnStringCreate(connString, ecode);    	
    	}
    	
    	/// <summary>
    	/// After this, natObj must not be used again.
    	/// </summary>
    	public void ConnStringDestroy(IntPtr natObj)
    	{
    		ULNativeConnStringDestroy(natObj);    	
    	}
    	
    	/// <summary>
    	/// Returns the int from native code unchanged.
    	/// </summary>
    	public int ConnStringGetFullString(IntPtr natObj, System.Text.StringBuilder sb, int capacity)
    	{
    		return ULNativeConnStringGetFullString(natObj, sb, capacity);    	
   		}
   		
    	/// <summary>
    	/// value receives the item's text.
    	/// </summary>
    	public bool ConnStringGetItem(IntPtr natObj, string name, System.Text.StringBuilder value, int capacity)
    	{
    		return ULNativeConnStringGetItem(natObj, name, value, capacity);
   		}
   		
    	/// <summary>
    	/// Both strings forwarded unchanged.
    	/// </summary>
    	public bool ConnStringAppendItem(IntPtr natObj, string name, string value)
    	{
    		return ULNativeConnStringAppendItem(natObj, name, value);    	
    	}
    	
    	/// <summary>
    	/// Returns the ULSQLCode from native code unchanged.
    	/// </summary>
    	public ULSQLCode ConnGetErrorCode(IntPtr natConn)
    	{
    		return ULNativeConnGetErrorCode(natConn);    	
    	}

    	/// <summary>
    	/// Count returned unchanged.
    	/// </summary>
    	public int ConnGetErrorParameterCount(IntPtr natConn)
    	{
    		return ULNativeConnGetErrorParameterCount(natConn);    	
    	}
    	
    	/// <summary>
    	/// Void; sb holds the result.
    	/// </summary>
    	public void ConnGetErrorParameter(IntPtr natConn, int index, System.Text.StringBuilder sb, int capacity)
    	{
    		ULNativeConnGetErrorParameter(natConn, index, sb, capacity);    	
   		}
   		
    	/// <summary>
    	/// Count returned unchanged.
    	/// </summary>
    	public int ConnGetSQLCount(IntPtr natConn)
    	{
    		return ULNativeConnGetSQLCount(natConn);    	
    	}
    	
       	/// <summary>
       	/// The returned handle is released by CallbackDestroy.
       	/// </summary>
       	public IntPtr CallbackCreate()
       	{
       		return ULNativeCallbackCreate();
       	}

       	/// <summary>
       	/// After this, natObj must not be reused.
       	/// </summary>
       	public void CallbackDestroy(IntPtr natObj)
       	{
       		ULNativeCallbackDestroy(natObj);
       	}
       	
    	/// <summary>
    	/// status must address caller-owned ULSyncStatus storage.
    	/// </summary>
    	public unsafe bool SyncCallback(IntPtr natObj, ULSyncStatus* status, System.Text.StringBuilder tableName, int capacity)    	
    	{
    		return ULNativeSyncCallback(natObj, status, tableName, capacity);    	
    	}
    	
    	/// <summary>
    	/// cancel forwarded as a bool.
    	/// </summary>
    	public void SyncCallbackDone(IntPtr natObj, bool cancel)
    	{
    		ULNativeSyncCallbackDone(natObj, cancel);    	
   		}
   		
    	/// <summary>
    	/// status must address caller-owned ULFileTransferStatus storage.
    	/// </summary>
    	public unsafe bool FileTransferCallback(IntPtr natObj, ULFileTransferStatus* status)
    	{
    		return ULNativeFileTransferCallback(natObj, status);    	
   		}
   		
       	/// <summary>
       	/// cancel forwarded as a bool.
       	/// </summary>
       	public void FileTransferCallbackDone(IntPtr natObj, bool cancel)
       	{
       		ULNativeFileTransferCallbackDone(natObj, cancel);
       	}

    	/// <summary>
    	/// The statement handle is written through ret; PrepStmtClose is its release.
    	/// </summary>
    	public unsafe bool PrepStmtPrepare(IntPtr natConn, string sql, IntPtr * ret)
    	{
    		return ULNativePrepStmtPrepare(natConn, sql, ret);    	
   		}
   		
    	/// <summary>
    	/// Void forward of the statement handle.
    	/// </summary>
    	public void PrepStmtClose(IntPtr natPrepStmt)
    	{
    		ULNativePrepStmtClose(natPrepStmt);    	
    	}
    	
    	/// <summary>
    	/// Schema handle through ret.
    	/// </summary>
    	public unsafe bool PrepStmtGetSchema(IntPtr natPrepStmt, IntPtr* ret)
    	{
    		return ULNativePrepStmtGetSchema(natPrepStmt, ret);    	
    	}
    	
    	/// <summary>
    	/// Handle-only forward.
    	/// </summary>
    	public bool PrepStmtExecuteStatement(IntPtr natPrepStmt)
    	{
    		return ULNativePrepStmtExecuteStatement(natPrepStmt);
    	}

    	/// <summary>
    	/// The result-set handle written through ret is later passed to the ResultSet wrappers and
    	/// released by ResultSetClose.
    	/// </summary>
    	public unsafe bool PrepStmtExecuteQuery(IntPtr natPrepStmt, IntPtr* ret)
    	{
    		return ULNativePrepStmtExecuteQuery(natPrepStmt, ret);
    	}
    	
    	/// <summary>
    	/// ret receives one byte.
    	/// </summary>
    	public unsafe bool PrepStmtHasResultSet(IntPtr natPrepStmt, byte* ret)
    	{
    		return ULNativePrepStmtHasResultSet(natPrepStmt, ret);    	
    	}
    	
    	/// <summary>
    	/// capacity should stay within plan.Capacity.
    	/// </summary>
    	public bool PrepStmtGetPlan(IntPtr natPrepStmt, System.Text.StringBuilder plan, int capacity)
    	{
    		return ULNativePrepStmtGetPlan(natPrepStmt, plan, capacity);    	
   		}
   		
    	/// <summary>
    	/// size must address an int slot.
    	/// </summary>
    	public unsafe bool PrepStmtGetPlanSize(IntPtr natPrepStmt, int* size)
    	{
    		return ULNativePrepStmtGetPlanSize(natPrepStmt, size);
    	}

    	/// <summary>
    	/// ret must address an int slot.
    	/// </summary>
    	public unsafe bool PrepStmtGetRowsAffectedCount(IntPtr natPrepStmt, int * ret)
    	{
    		return ULNativePrepStmtGetRowsAffectedCount(natPrepStmt, ret);
    	}

    	/// <summary>
    	/// pid is an unsigned 16-bit id.
    	/// </summary>
    	public bool PrepStmtSetParameterNull(IntPtr natPrepStmt, ushort pid)
    	{
    		return ULNativePrepStmtSetParameterNull(natPrepStmt, pid);    	
    	}
    	
    	/// <summary>
    	/// value crosses as a 4-byte BOOL.
    	/// </summary>
    	public bool PrepStmtSetParameterBool(IntPtr natPrepStmt, ushort pid, bool value)
    	{
    		return ULNativePrepStmtSetParameterBool(natPrepStmt, pid, value);
    	}

    	/// <summary>
    	/// Byte forwarded by value.
    	/// </summary>
    	public bool PrepStmtSetParameterByte(IntPtr natPrepStmt, ushort pid, byte value)
    	{
    		return ULNativePrepStmtSetParameterByte(natPrepStmt, pid, value);    	
    	}
    	
    	/// <summary>
    	/// value must stay pinned until this returns.
    	/// </summary>
    	public unsafe bool PrepStmtSetParameterBytes(IntPtr natPrepStmt, ushort pid, byte* value, int length)
    	{
    		return ULNativePrepStmtSetParameterBytes(natPrepStmt, pid, value, length);
    	}
    	
    	/// <summary>
    	/// value must address a ULDateTime the caller owns.
    	/// </summary>
    	public unsafe bool PrepStmtSetParameterDateTime(IntPtr natPrepStmt, ushort pid, ULDateTime* value)
    	{
    		return ULNativePrepStmtSetParameterDateTime(natPrepStmt, pid, value);
    	}

    	/// <summary>
    	/// Forwarded by value.
    	/// </summary>
    	public bool PrepStmtSetParameterInt16(IntPtr natPrepStmt, ushort pid, short value)
    	{
    		return ULNativePrepStmtSetParameterInt16(natPrepStmt, pid, value);
    	}
    	
    	/// <summary>
    	/// Forwarded by value.
    	/// </summary>
    	public bool PrepStmtSetParameterUInt16(IntPtr natPrepStmt, ushort pid, ushort value)
    	{
    		return ULNativePrepStmtSetParameterUInt16(natPrepStmt, pid, value);
    	}

    	/// <summary>
    	/// Forwarded by value.
    	/// </summary>
    	public bool PrepStmtSetParameterInt32(IntPtr natPrepStmt, ushort pid, int value)
    	{
    		return ULNativePrepStmtSetParameterInt32(natPrepStmt, pid, value);
    	}
    	
    	/// <summary>
    	/// Forwarded by value.
    	/// </summary>
    	public bool PrepStmtSetParameterUInt32(IntPtr natPrepStmt, ushort pid, uint value)
    	{
    		return ULNativePrepStmtSetParameterUInt32(natPrepStmt, pid, value);
    	}

    	/// <summary>
    	/// Forwarded by value.
    	/// </summary>
    	public bool PrepStmtSetParameterInt64(IntPtr natPrepStmt, ushort pid, long value)
    	{
    		return ULNativePrepStmtSetParameterInt64(natPrepStmt, pid, value);
    	}
    	
    	/// <summary>
    	/// Forwarded by value.
    	/// </summary>
    	public bool PrepStmtSetParameterUInt64(IntPtr natPrepStmt, ushort pid, ulong value)
    	{
    		return ULNativePrepStmtSetParameterUInt64(natPrepStmt, pid, value);
    	}
    	
    	/// <summary>
    	/// value must address the Guid bytes.
    	/// </summary>
    	public unsafe bool PrepStmtSetParameterGuid(IntPtr natPrepStmt, ushort pid, byte* value)
    	{
    		return ULNativePrepStmtSetParameterGuid(natPrepStmt, pid, value);    	
    	}
    	
    	/// <summary>
    	/// Float forwarded, not widened.
    	/// </summary>
    	public bool PrepStmtSetParameterFloat(IntPtr natPrepStmt, ushort pid, float value)
    	{
    		return ULNativePrepStmtSetParameterFloat(natPrepStmt, pid, value);    	
   		}
   		
    	/// <summary>
    	/// Double forwarded by value.
    	/// </summary>
    	public bool PrepStmtSetParameterDouble(IntPtr natPrepStmt, ushort pid, double value)
    	{
    		return ULNativePrepStmtSetParameterDouble(natPrepStmt, pid, value);    	
   		}
   		
    	/// <summary>
    	/// Whole string in one call.
    	/// </summary>
    	public bool PrepStmtSetParameterString(IntPtr natPrepStmt, ushort pid, string value)
    	{
    		return ULNativePrepStmtSetParameterString(natPrepStmt, pid, value);    	
   		}
   		
    	/// <summary>
    	/// One chunk per call.
    	/// </summary>
    	public bool PrepStmtAppendParameterStringChunk(IntPtr natPrepStmt, ushort pid, string value)
    	{
    		return ULNativePrepStmtAppendParameterStringChunk(natPrepStmt, pid, value);
    	}
    	
    	/// <summary>
    	/// value must stay pinned until this returns.
    	/// </summary>
    	public unsafe bool PrepStmtAppendParameterByteChunk(IntPtr natPrepStmt, ushort pid, byte* value, int length)    	
    	{
    		return ULNativePrepStmtAppendParameterByteChunk(natPrepStmt, pid, value, length);    	
    	}
    	
    	/// <summary>
    	/// Void release of the result-set handle.
    	/// </summary>
    	public void ResultSetClose(IntPtr natRS)
    	{
    		ULNativeResultSetClose(natRS);    	
    	}
    	
    	/// <summary>
    	/// Schema handle through ret.
    	/// </summary>
    	public unsafe bool ResultSetGetSchema(IntPtr natRS, IntPtr* ret)
    	{
    		return ULNativeResultSetGetSchema(natRS, ret);
    	}

    	/// <summary>
    	/// Begins an update; Update must follow for it to take effect natively.
    	/// </summary>
    	public bool ResultSetUpdateBegin(IntPtr natRS)
    	{
    		return ULNativeResultSetUpdateBegin(natRS);    	
    	}
    	
    	/// <summary>
    	/// Handle-only forward.
    	/// </summary>
    	public bool ResultSetUpdate(IntPtr natRS)
    	{
    		return ULNativeResultSetUpdate(natRS);    	
    	}
    	
    	/// <summary>
    	/// Handle-only forward.
    	/// </summary>
    	public bool ResultSetDelete(IntPtr natRS)
    	{
    		return ULNativeResultSetDelete(natRS);    	
    	}
    	
    	/// <summary>
    	/// ret receives one byte.
    	/// </summary>
    	public unsafe bool ResultSetHasRows(IntPtr natRS, byte* ret)
    	{
    		return ULNativeResultSetHasRows(natRS, ret);    	
    	}
    	
    	/// <summary>
    	/// threshold and count pass through unchanged.
    	/// </summary>
    	public unsafe bool ResultSetGetRowCount(IntPtr natRS, int threshold, int * count)
    	{
    		return ULNativeResultSetGetRowCount(natRS, threshold, count);    	
    	}
    	
    	/// <summary>
    	/// One-byte flag through ret.
    	/// </summary>
    	public unsafe bool ResultSetIsBeforeFirst(IntPtr natRS, byte* ret)
    	{
    		return ULNativeResultSetIsBeforeFirst(natRS, ret);    	
    	}
    	
    	/// <summary>
    	/// One-byte flag through ret.
    	/// </summary>
    	public unsafe bool ResultSetIsAfterLast(IntPtr natRS, byte* ret)
    	{
    		return ULNativeResultSetIsAfterLast(natRS, ret);    	
    	}
    	
    	/// <summary>
    	/// Handle-only forward.
    	/// </summary>
    	public bool ResultSetBeforeFirst(IntPtr natRS)
    	{
    		return ULNativeResultSetBeforeFirst(natRS);    	
   		}
   		
    	/// <summary>
    	/// Handle-only forward.
    	/// </summary>
    	public bool ResultSetAfterLast(IntPtr natRS)
    	{
    		return ULNativeResultSetAfterLast(natRS);    	
   		}
   		
    	/// <summary>
    	/// ret receives one byte.
    	/// </summary>
    	public unsafe bool ResultSetFirst(IntPtr natRS, byte* ret)
    	{
    		return ULNativeResultSetFirst(natRS, ret);    	
    	}
    	
    	/// <summary>
    	/// ret receives one byte.
    	/// </summary>
    	public unsafe bool ResultSetLast(IntPtr natRS, byte* ret)
    	{
    		return ULNativeResultSetLast(natRS, ret);    	
    	}
    	
    	/// <summary>
    	/// ret receives one byte.
    	/// </summary>
    	public unsafe bool ResultSetNext(IntPtr natRS, byte* ret)
    	{
    		return ULNativeResultSetNext(natRS, ret);    	
    	}
    	
    	/// <summary>
    	/// ret receives one byte.
    	/// </summary>
    	public unsafe bool ResultSetPrevious(IntPtr natRS, byte* ret)
    	{
    		return ULNativeResultSetPrevious(natRS, ret);    	
    	}
    	
    	/// <summary>
    	/// offset passes through signed.
    	/// </summary>
    	public unsafe bool ResultSetRelative(IntPtr natRS, int offset, byte* ret)
    	{
    		return ULNativeResultSetRelative(natRS, offset, ret);    	
    	}
    	
    	/// <summary>
    	/// value receives one byte.
    	/// </summary>
    	public unsafe bool ResultSetGetBool(IntPtr natRS, short colID, byte* value)
    	{
    		return ULNativeResultSetGetBool(natRS, colID, value);    	
    	}

    	/// <summary>
    	/// value receives one byte.
    	/// </summary>
    	public unsafe bool ResultSetGetByte(IntPtr natRS, short colID, byte* value)
    	{
    		return ULNativeResultSetGetByte(natRS, colID, value);    	
    	}

    	/// <summary>
    	/// dst must stay pinned and have room for dstOffset plus count bytes.
    	/// </summary>
    	public unsafe bool ResultSetGetBytes(IntPtr natRS, short colID, long srcOffset, byte* dst, int dstOffset, int count, long * ret)
    	{
    		return ULNativeResultSetGetBytes(natRS, colID, srcOffset, dst, dstOffset, count, ret);    	
   		}
   		
    	/// <summary>
    	/// ret must address a long slot.
    	/// </summary>
    	public unsafe bool ResultSetGetBinaryLength(IntPtr natRS, short colID, long* ret)
    	{
    		return ULNativeResultSetGetBinaryLength(natRS, colID, ret);    	
    	}
    	
    	/// <summary>
    	/// dst is written in place; the caller must keep it pinned.
    	/// </summary>
    	public unsafe bool ResultSetGetChars(IntPtr natRS, short colID, long srcOffset, char* dst, int dstOffset, int count, long * ret)
    	{
    		return ULNativeResultSetGetChars(natRS, colID, srcOffset, dst, dstOffset, count, ret);
    	}

    	/// <summary>
    	/// value must address a ULDateTime the caller owns.
    	/// </summary>
    	public unsafe bool ResultSetGetDateTime(IntPtr natRS, short colID, ULDateTime* value)
    	{
    		return ULNativeResultSetGetDateTime(natRS, colID, value);    	
    	}
    	
    	/// <summary>
    	/// value must address a double slot.
    	/// </summary>
    	public unsafe bool ResultSetGetDouble(IntPtr natRS, short colID, double* value)
    	{
    		return ULNativeResultSetGetDouble(natRS, colID, value);    	
    	}
    	
    	/// <summary>
    	/// value must address a float slot.
    	/// </summary>
    	public unsafe bool ResultSetGetFloat(IntPtr natRS, short colID, float* value)
    	{
    		return ULNativeResultSetGetFloat(natRS, colID, value);    	
    	}
    	
    	/// <summary>
    	/// value must address a short slot.
    	/// </summary>
    	public unsafe bool ResultSetGetInt16(IntPtr natRS, short colID, short* value)
    	{
    		return ULNativeResultSetGetInt16(natRS, colID, value);
    	}

    	/// <summary>
    	/// value must address an int slot.
    	/// </summary>
    	public unsafe bool ResultSetGetInt32(IntPtr natRS, short colID, int* value)
    	{
    		return ULNativeResultSetGetInt32(natRS, colID, value);    	
    	}

    	/// <summary>
    	/// value must address a long slot.
    	/// </summary>
    	public unsafe bool ResultSetGetInt64(IntPtr natRS, short colID, long* value)
    	{
    		return ULNativeResultSetGetInt64(natRS, colID, value);    	
    	}

    	/// <summary>
    	/// length passes beside the builder; it should not exceed value.Capacity.
    	/// </summary>
    	public bool ResultSetGetString(IntPtr natRS, short colID, System.Text.StringBuilder value, int length)
    	{
    		return ULNativeResultSetGetString(natRS, colID, value, length);    	
   		}
   		
    	/// <summary>
    	/// ret must address a long slot.
    	/// </summary>
    	public unsafe bool ResultSetGetStringLength(IntPtr natRS, short colID, long* ret)
    	{
    		return ULNativeResultSetGetStringLength(natRS, colID, ret);    	
    	}
    	
    	/// <summary>
    	/// value must address a ushort slot.
    	/// </summary>
    	public unsafe bool ResultSetGetUInt16(IntPtr natRS, short colID, ushort* value)
    	{
    		return ULNativeResultSetGetUInt16(natRS, colID, value);
    	}

    	/// <summary>
    	/// value must address a uint slot.
    	/// </summary>
    	public unsafe bool ResultSetGetUInt32(IntPtr natRS, short colID, uint* value)
    	{
    		return ULNativeResultSetGetUInt32(natRS, colID, value);    	
    	}

    	/// <summary>
    	/// value must address a ulong slot.
    	/// </summary>
    	public unsafe bool ResultSetGetUInt64(IntPtr natRS, short colID, ulong* value)
    	{
    		return ULNativeResultSetGetUInt64(natRS, colID, value);    	
    	}
    	
    	/// <summary>
    	/// value must address the Guid buffer.
    	/// </summary>
    	public unsafe bool ResultSetGetGuid(IntPtr natRS, short colID, byte* value)
    	{
    		return ULNativeResultSetGetGuid(natRS, colID, value);    	
    	}

    	/// <summary>
    	/// value receives one byte.
    	/// </summary>
    	public unsafe bool ResultSetIsNull(IntPtr natRS, short colID, byte* value)
    	{
    		return ULNativeResultSetIsNull(natRS, colID, value);    	
    	}
    	
    	/// <summary>
    	/// bool crosses as a 4-byte BOOL.
    	/// </summary>
    	public bool ResultSetSetBool(IntPtr natRS, short colID, bool value)
    	{
    		return ULNativeResultSetSetBool(natRS, colID, value);    	
    	}

    	/// <summary>
    	/// Byte forwarded by value.
    	/// </summary>
    	public bool ResultSetSetByte(IntPtr natRS, short colID, byte value)
    	{
    		return ULNativeResultSetSetByte(natRS, colID, value);    	
    	}

    	/// <summary>
    	/// value must stay pinned until this returns.
    	/// </summary>
    	public unsafe bool ResultSetSetBytes(IntPtr natRS, short colID, byte* value, int length)
    	{
    		return ULNativeResultSetSetBytes(natRS, colID, value, length);    	
   		}
   		
    	/// <summary>
    	/// value must address a ULDateTime the caller owns.
    	/// </summary>
    	public unsafe bool ResultSetSetDateTime(IntPtr natRS, short colID, ULDateTime* value)
    	{
    		return ULNativeResultSetSetDateTime(natRS, colID, value);    	
    	}
    	
    	/// <summary>
    	/// Double forwarded by value.
    	/// </summary>
    	public bool ResultSetSetDouble(IntPtr natRS, short colID, double value)
    	{
    		return ULNativeResultSetSetDouble(natRS, colID, value);    	
   		}
   		
    	/// <summary>
    	/// Float forwarded, not widened.
    	/// </summary>
    	public bool ResultSetSetFloat(IntPtr natRS, short colID, float value)
    	{
    		return ULNativeResultSetSetFloat(natRS, colID, value);    	
    	}
    	
    	/// <summary>
    	/// Forwarded by value.
    	/// </summary>
    	public bool ResultSetSetInt16(IntPtr natRS, short colID, short value)
    	{
    		return ULNativeResultSetSetInt16(natRS, colID, value);    	
    	}

    	/// <summary>
    	/// Forwarded by value.
    	/// </summary>
    	public bool ResultSetSetInt32(IntPtr natRS, short colID, int value)
    	{
    		return ULNativeResultSetSetInt32(natRS, colID, value);    	
    	}

    	/// <summary>
    	/// Forwarded by value.
    	/// </summary>
    	public bool ResultSetSetInt64(IntPtr natRS, short colID, long value)
    	{
    		return ULNativeResultSetSetInt64(natRS, colID, value);    	
    	}

    	/// <summary>
    	/// Null string becomes a null pointer.
    	/// </summary>
    	public bool ResultSetSetString(IntPtr natRS, short colID, string value)
    	{
    		return ULNativeResultSetSetString(natRS, colID, value);    	
   		}
   		
    	/// <summary>
    	/// Forwarded by value.
    	/// </summary>
    	public bool ResultSetSetUInt16(IntPtr natRS, short colID, ushort value)
    	{
    		return ULNativeResultSetSetUInt16(natRS, colID, value);    	
    	}

    	/// <summary>
    	/// Forwarded by value.
    	/// </summary>
    	public bool ResultSetSetUInt32(IntPtr natRS, short colID, uint value)
    	{
    		return ULNativeResultSetSetUInt32(natRS, colID, value);    	
    	}

    	/// <summary>
    	/// Forwarded by value.
    	/// </summary>
    	public bool ResultSetSetUInt64(IntPtr natRS, short colID, ulong value)
    	{
    		return ULNativeResultSetSetUInt64(natRS, colID, value);    	
    	}
    	
    	/// <summary>
    	/// value must address the Guid buffer.
    	/// </summary>
    	public unsafe bool ResultSetSetGuid(IntPtr natRS, short colID, byte* value)
    	{
    		return ULNativeResultSetSetGuid(natRS, colID, value);    	
    	}

    	/// <summary>
    	/// Only the column id is sent.
    	/// </summary>
    	public bool ResultSetSetDefault(IntPtr natRS, short colID)
    	{
    		return ULNativeResultSetSetDefault(natRS, colID);    	
    	}

    	/// <summary>
    	/// Only the column id is sent.
    	/// </summary>
    	public bool ResultSetSetNull(IntPtr natRS, short colID)
    	{
    		return ULNativeResultSetSetNull(natRS, colID);    	
    	}
    	
    	/// <summary>
    	/// offset and size pass through beside the raw pointer.
    	/// </summary>
    	public unsafe bool ResultSetAppendBytes(IntPtr natRS, short colID, byte* value, int offset, int size)
    	{
    		return ULNativeResultSetAppendBytes(natRS, colID, value, offset, size);    	
    	}

    	/// <summary>
    	/// value is a raw UTF-16 pointer written from offset for size chars, kept pinned by the
    	/// caller.
    	/// </summary>
    	public unsafe bool ResultSetAppendChars(IntPtr natRS, short colID, char* value, int offset, int size)
    	{
    		return ULNativeResultSetAppendChars(natRS, colID, value, offset, size);
    	}

    	/// <summary>
    	/// Handle-only forward.
    	/// </summary>
    	public bool TableDeleteAllRows(IntPtr natRS)
    	{
    		return ULNativeTableDeleteAllRows(natRS);    	
    	}
    	
    	/// <summary>
    	/// Handle-only forward.
    	/// </summary>
    	public bool TableFindBegin(IntPtr natRS)
    	{
    		return ULNativeTableFindBegin(natRS);    	
    	}
    	
    	/// <summary>
    	/// ret receives one byte.
    	/// </summary>
    	public unsafe bool TableFindFirst(IntPtr natRS, short numColumns, byte* ret)
    	{
    		return ULNativeTableFindFirst(natRS, numColumns, ret);    	
    	}
    	
    	/// <summary>
    	/// ret receives one byte.
    	/// </summary>
    	public unsafe bool TableFindLast(IntPtr natRS, short numColumns, byte* ret)
    	{
    		return ULNativeTableFindLast(natRS, numColumns, ret);    	
    	}
    	
    	/// <summary>
    	/// ret receives one byte.
    	/// </summary>
    	public unsafe bool TableFindNext(IntPtr natRS, short numColumns, byte* ret)
    	{
    		return ULNativeTableFindNext(natRS, numColumns, ret);    	
    	}
    	
    	/// <summary>
    	/// ret receives one byte.
    	/// </summary>
    	public unsafe bool TableFindPrevious(IntPtr natRS, short numColumns, byte* ret)
    	{
    		return ULNativeTableFindPrevious(natRS, numColumns, ret);    	
    	}
    	
    	/// <summary>
    	/// The table schema handle is released by TableSchemaClose.
    	/// </summary>
    	public unsafe bool TableGetTableSchema(IntPtr natRS, IntPtr* ret)
    	{
    		return ULNativeTableGetTableSchema(natRS, ret);
    	}

    	/// <summary>
    	/// Handle-only forward.
    	/// </summary>
    	public bool TableInsertBegin(IntPtr natRS)
    	{
    		return ULNativeTableInsertBegin(natRS);    	
    	}

    	/// <summary>
    	/// Handle-only forward.
    	/// </summary>
    	public bool TableInsert(IntPtr natRS)
    	{
    		return ULNativeTableInsert(natRS);    	
    	}

    	/// <summary>
    	/// Handle-only forward.
    	/// </summary>
    	public bool TableLookupBegin(IntPtr natRS)
    	{
    		return ULNativeTableLookupBegin(natRS);    	
    	}

    	/// <summary>
    	/// ret receives one byte.
    	/// </summary>
    	public unsafe bool TableLookupForward(IntPtr natRS, short numColumns, byte* ret)
    	{
    		return ULNativeTableLookupForward(natRS, numColumns, ret);    	
   		}
   		
    	/// <summary>
    	/// ret receives one byte.
    	/// </summary>
    	public unsafe bool TableLookupBackward(IntPtr natRS, short numColumns, byte* ret)
    	{
    		return ULNativeTableLookupBackward(natRS, numColumns, ret);    	
    	}
    	
    	/// <summary>
    	/// Handle-only forward.
    	/// </summary>
    	public bool TableTruncateTable(IntPtr natRS)
    	{
    		return ULNativeTableTruncateTable(natRS);    	
   		}
   		
    	/// <summary>
    	/// count must address a short slot.
    	/// </summary>
    	public unsafe bool ResultSetSchemaGetColumnCount(IntPtr natRSS, short* count)
    	{
    		return ULNativeResultSetSchemaGetColumnCount(natRSS, count);
    	}

    	/// <summary>
    	/// id must address a short slot.
    	/// </summary>
    	public unsafe bool ResultSetSchemaGetColumnID(IntPtr natRSS, string name, short* id)
    	{
    		return ULNativeResultSetSchemaGetColumnID(natRSS, name, id);    	
    	}

    	/// <summary>
    	/// type passes by value as a selector.
    	/// </summary>
    	public bool ResultSetSchemaGetColumnName(IntPtr natRSS, short colID, System.Text.StringBuilder name, int capacity, ULColumnNameType type)
    	{
    		return ULNativeResultSetSchemaGetColumnName(natRSS, colID, name, capacity, type);    	
   		}
   		
    	/// <summary>
    	/// size must address an int slot.
    	/// </summary>
    	public unsafe bool ResultSetSchemaGetColumnSize(IntPtr natRSS, short colID, int* size)
    	{
    		return ULNativeResultSetSchemaGetColumnSize(natRSS, colID, size);    	
    	}
    	
    	/// <summary>
    	/// scale must address an int slot.
    	/// </summary>
    	public unsafe bool ResultSetSchemaGetColumnScale(IntPtr natRSS, short colID, int* scale)
    	{
    		return ULNativeResultSetSchemaGetColumnScale(natRSS, colID, scale);    	
   		}
   		
    	/// <summary>
    	/// precision must address an int slot.
    	/// </summary>
    	public unsafe bool ResultSetSchemaGetColumnPrecision(IntPtr natRSS, short colID, int* precision)
    	{
    		return ULNativeResultSetSchemaGetColumnPrecision(natRSS, colID, precision);
   		}

    	/// <summary>
    	/// The slot named scale receives a short.
    	/// </summary>
    	public unsafe bool ResultSetSchemaGetColumnType(IntPtr natRSS, short colID, short* scale)
    	{
    		return ULNativeResultSetSchemaGetColumnType(natRSS, colID, scale);
    	}

    	/// <summary>
    	/// ret receives one byte.
    	/// </summary>
    	public unsafe bool ResultSetSchemaIsAliased(IntPtr natRSS, short colID, byte* ret)
    	{
    		return ULNativeResultSetSchemaIsAliased(natRSS, colID, ret);
    	}

    	/// <summary>
    	/// Void release of a table schema handle.
    	/// </summary>
    	public void TableSchemaClose(IntPtr natSchema)
    	{
    		ULNativeTableSchemaClose(natSchema);
   		}
   		
    	/// <summary>
    	/// The default comes back as text.
    	/// </summary>
    	public bool TableSchemaGetColumnDefault(IntPtr natSchema, short colID, System.Text.StringBuilder value, int capacity)
    	{
    		return ULNativeTableSchemaGetColumnDefault(natSchema, colID, value, capacity);    	
    	}

    	/// <summary>
    	/// value must address a ulong slot.
    	/// </summary>
    	public unsafe bool TableSchemaGetColumnPartitionSize(IntPtr natSchema, short colID, ulong* value)
    	{
    		return ULNativeTableSchemaGetColumnPartitionSize(natSchema, colID, value);
    	}

    	/// <summary>
    	/// count must address a short slot.
    	/// </summary>
    	public unsafe bool TableSchemaGetIndexCount(IntPtr natSchema, short* count)
    	{
    		return ULNativeTableSchemaGetIndexCount(natSchema, count);
    	}

    	/// <summary>
    	/// indexID passes as a short.
    	/// </summary>
    	public bool TableSchemaGetIndexName(IntPtr natSchema, short indexID, System.Text.StringBuilder name, int capacity)
    	{
    		return ULNativeTableSchemaGetIndexName(natSchema, indexID, name, capacity);
    	}
    	
    	/// <summary>
    	/// The index schema handle is released by IndexSchemaClose.
    	/// </summary>
    	public unsafe bool TableSchemaGetIndexSchema(IntPtr natSchema, string name, IntPtr* ret)
    	{
    		return ULNativeTableSchemaGetIndexSchema(natSchema, name, ret);
    	}

    	/// <summary>
    	/// Text output for the given colID.
    	/// </summary>
    	public bool TableSchemaGetOptimalIndex(IntPtr natSchema, short colID, System.Text.StringBuilder value, int capacity)
    	{
    		return ULNativeTableSchemaGetOptimalIndex(natSchema, colID, value, capacity);    	
    	}

    	/// <summary>
    	/// ret receives the primary key as an IntPtr.
    	/// </summary>
    	public unsafe bool TableSchemaGetPrimaryKey(IntPtr natSchema, IntPtr * ret)
    	{
    		return ULNativeTableSchemaGetPrimaryKey(natSchema, ret);    	
   		}
   		
    	/// <summary>
    	/// Text output for the publication named by pubName.
    	/// </summary>
    	public bool TableSchemaGetPublicationPredicate(IntPtr natSchema, string pubName, System.Text.StringBuilder pred, int capacity)
    	{
    		return ULNativeTableSchemaGetPublicationPredicate(natSchema, pubName, pred, capacity);    	
   		}
   		
    	/// <summary>
    	/// ret receives one byte.
    	/// </summary>
    	public unsafe bool TableSchemaIsColumnAutoIncrement(IntPtr natSchema, short colID, byte * ret)
    	{
    		return ULNativeTableSchemaIsColumnAutoIncrement(natSchema, colID, ret);
    	}
    	
    	/// <summary>
    	/// ret receives one byte.
    	/// </summary>
    	public unsafe bool TableSchemaIsColumnCurrentDate(IntPtr natSchema, short colID, byte * ret)
    	{
    		return ULNativeTableSchemaIsColumnCurrentDate(natSchema, colID, ret);
    	}

    	/// <summary>
    	/// ret receives one byte.
    	/// </summary>
    	public unsafe bool TableSchemaIsColumnCurrentTime(IntPtr natSchema, short colID, byte * ret)
    	{
    		return ULNativeTableSchemaIsColumnCurrentTime(natSchema, colID, ret);
    	}
    	
    	/// <summary>
    	/// ret receives one byte.
    	/// </summary>
    	public unsafe bool TableSchemaIsColumnCurrentTimestamp(IntPtr natSchema, short colID, byte * ret)
    	{
    		return ULNativeTableSchemaIsColumnCurrentTimestamp(natSchema, colID, ret);
    	}

    	/// <summary>
    	/// ret receives one byte.
    	/// </summary>
    	public unsafe bool TableSchemaIsColumnCurrentUTCTimestamp(IntPtr natSchema, short colID, byte * ret)
    	{
    		return ULNativeTableSchemaIsColumnCurrentUTCTimestamp(natSchema, colID, ret);
    	}
    	
    	/// <summary>
    	/// ret receives one byte.
    	/// </summary>
    	public unsafe bool TableSchemaIsColumnGlobalAutoIncrement(IntPtr natSchema, short colID, byte * ret)
    	{
    		return ULNativeTableSchemaIsColumnGlobalAutoIncrement(natSchema, colID, ret);
    	}

    	/// <summary>
    	/// ret receives one byte.
    	/// </summary>
    	public unsafe bool TableSchemaIsColumnNewUUID(IntPtr natSchema, short colID, byte * ret)
    	{
    		return ULNativeTableSchemaIsColumnNewUUID(natSchema, colID, ret);    	
    	}
    	
    	/// <summary>
    	/// ret receives one byte.
    	/// </summary>
    	public unsafe bool TableSchemaIsColumnNullable(IntPtr natSchema, short colID, byte * ret)
    	{
    		return ULNativeTableSchemaIsColumnNullable(natSchema, colID, ret);    	
    	}

    	/// <summary>
    	/// ret receives one byte.
    	/// </summary>
    	public unsafe bool TableSchemaIsInPublication(IntPtr natSchema, string pubName, byte * ret)
    	{
    		return ULNativeTableSchemaIsInPublication(natSchema, pubName, ret);    	
   		}
   		
    	/// <summary>
    	/// ret receives one byte.
    	/// </summary>
    	public unsafe bool TableSchemaIsNeverSynchronized(IntPtr natSchema, byte * ret)
    	{
    		return ULNativeTableSchemaIsNeverSynchronized(natSchema, ret);    	
    	}

    	/// <summary>
    	/// ret receives one byte.
    	/// </summary>
    	public unsafe bool TableSchemaUploadUnchangedRows(IntPtr natSchema, byte * ret)
    	{
    		return ULNativeTableSchemaUploadUnchangedRows(natSchema, ret);    	
   		}
   		
    	/// <summary>
    	/// Void release of an index schema handle.
    	/// </summary>
    	public void IndexSchemaClose(IntPtr natSchema)
    	{
    		ULNativeIndexSchemaClose(natSchema);    	
    	}
    	
    	/// <summary>
    	/// count must address a short slot.
    	/// </summary>
    	public unsafe bool IndexSchemaGetColumnCount(IntPtr natSchema, short* count)
    	{
    		return ULNativeIndexSchemaGetColumnCount(natSchema, count);    	
    	}

    	/// <summary>
    	/// colOrdinalInIndex passes as a short.
    	/// </summary>
    	public bool IndexSchemaGetColumnName(IntPtr natSchema, short colOrdinalInIndex, System.Text.StringBuilder sb, int capacity)
    	{
    		return ULNativeIndexSchemaGetColumnName(natSchema, colOrdinalInIndex, sb, capacity);    	
   		}
   		
    	/// <summary>
    	/// Text output for the index name.
    	/// </summary>
    	public bool IndexSchemaGetName(IntPtr natSchema, System.Text.StringBuilder sb, int capacity)
    	{
    		return ULNativeIndexSchemaGetName(natSchema, sb, capacity);    	
    	}
    	
    	/// <summary>
    	/// Text output.
    	/// </summary>
    	public bool IndexSchemaGetReferencedIndexName(IntPtr natSchema, System.Text.StringBuilder sb, int capacity)
    	{
    		return ULNativeIndexSchemaGetReferencedIndexName(natSchema, sb, capacity);    	
   		}
   		
    	/// <summary>
    	/// Text output.
    	/// </summary>
    	public bool IndexSchemaGetReferencedTableName(IntPtr natSchema, System.Text.StringBuilder sb, int capacity)
    	{
    		return ULNativeIndexSchemaGetReferencedTableName(natSchema, sb, capacity);    	
   		}
   		
    	/// <summary>
    	/// Column chosen by name.
    	/// </summary>
    	public unsafe bool IndexSchemaIsColumnDescending(IntPtr natSchema, string name, byte * ret)
    	{
    		return ULNativeIndexSchemaIsColumnDescending(natSchema, name, ret);
   		}

    	/// <summary>
    	/// ret receives one byte.
    	/// </summary>
    	public unsafe bool IndexSchemaIsForeignKey(IntPtr natSchema, byte* ret)
    	{
    		return ULNativeIndexSchemaIsForeignKey(natSchema, ret);    	
    	}
    	
    	/// <summary>
    	/// ret receives one byte.
    	/// </summary>
    	public unsafe bool IndexSchemaIsForeignKeyCheckOnCommit(IntPtr natSchema, byte * ret)
    	{
    		return ULNativeIndexSchemaIsForeignKeyCheckOnCommit(natSchema, ret);    	
   		}
   		
    	/// <summary>
    	/// ret receives one byte.
    	/// </summary>
    	public unsafe bool IndexSchemaIsForeignKeyNullable(IntPtr natSchema, byte * ret)
    	{
    		return ULNativeIndexSchemaIsForeignKeyNullable(natSchema, ret);    	
    	}
    	
    	/// <summary>
    	/// ret receives one byte.
    	/// </summary>
    	public unsafe bool IndexSchemaIsPrimaryKey(IntPtr natSchema, byte* ret)
    	{
    		return ULNativeIndexSchemaIsPrimaryKey(natSchema, ret);    	
    	}

    	/// <summary>
    	/// ret receives one byte.
    	/// </summary>
    	public unsafe bool IndexSchemaIsUniqueIndex(IntPtr natSchema, byte * ret)
    	{
    		return ULNativeIndexSchemaIsUniqueIndex(natSchema, ret);    	
   		}
   		
    	/// <summary>
    	/// ret receives one byte.
    	/// </summary>
    	public unsafe bool IndexSchemaIsUniqueKey(IntPtr natSchema, byte* ret)
    	{
    		return ULNativeIndexSchemaIsUniqueKey(natSchema, ret);    	
    	}
    	
    	/// <summary>
    	/// Void release of a database schema handle.
    	/// </summary>
    	public void DatabaseSchemaClose(IntPtr natSchema)
    	{
    		ULNativeDatabaseSchemaClose(natSchema);    	
    	}
    	
    	/// <summary>
    	/// ret must address an int slot.
    	/// </summary>
    	public unsafe bool DatabaseSchemaGetPublicationCount(IntPtr natSchema, int* ret)
    	{
    		return ULNativeDatabaseSchemaGetPublicationCount(natSchema, ret);    	
   		}
   		
    	/// <summary>
    	/// ret must address a short slot.
    	/// </summary>
    	public unsafe bool DatabaseSchemaGetPublicationID(IntPtr natSchema, string name, short* ret)
    	{
    		return ULNativeDatabaseSchemaGetPublicationID(natSchema, name, ret);
   		}

    	/// <summary>
    	/// pubID passes as an int.
    	/// </summary>
    	public bool DatabaseSchemaGetPublicationName(IntPtr natSchema, int pubID, System.Text.StringBuilder sb, int capacity)
    	{
    		return ULNativeDatabaseSchemaGetPublicationName(natSchema, pubID, sb, capacity);    	
    	}
    	
    	/// <summary>
    	/// ret must address an int slot.
    	/// </summary>
    	public unsafe bool DatabaseSchemaGetTableCount(IntPtr natSchema, int * ret)
    	{
    		return ULNativeDatabaseSchemaGetTableCount(natSchema, ret);
    	}
    	
    	/// <summary>
    	/// tableID passes as an int.
    	/// </summary>
    	public bool DatabaseSchemaGetTableName(IntPtr natSchema, int tableID, System.Text.StringBuilder sb, int capacity)
    	{
    		return ULNativeDatabaseSchemaGetTableName(natSchema, tableID, sb, capacity);
    	}
    	
    	/// <summary>
    	/// The table schema handle written through ret is released by TableSchemaClose.
    	/// </summary>
    	public unsafe bool DatabaseSchemaGetTableSchema(IntPtr natSchema, string tableName, IntPtr* ret)
    	{
    		return ULNativeDatabaseSchemaGetTableSchema(natSchema, tableName, ret);    	
    	}
    	
    	/// <summary>
    	/// Forwards fifteen arguments in order. The marshaler copies authParms into an array of
    	/// UTF-16 pointers just for the call, and authParmCount travels separately, so it should
    	/// not exceed authParms.Length.
    	/// </summary>
    	public unsafe bool FileTransfer(bool isDownload, string fileName, string localPath, string localFileName, ULStreamType streamType, string streamParms, string userName, string remoteKey, string password, string version, bool enableResume, string[] authParms, int authParmCount, ULFileTransferResult* result, IntPtr callback)
    	{
    		return ULNativeFileTransfer(isDownload, fileName, localPath, localFileName, streamType, streamParms, userName, remoteKey, password, version, enableResume, authParms, authParmCount, result, callback);    	
    	}
    	
    	/// <summary>
    	/// Returns the native int unchanged.
    	/// </summary>
    	public int SSWAdd(string messageName)
    	{
    		return ULNativeSSWAdd(messageName);    	
    	}
    	
    	/// <summary>
    	/// Returns the native int unchanged.
    	/// </summary>
    	public int SSWCreateWindow(string className)
    	{
    		return ULNativeSSWCreateWindow(className);    	
    	}
    	
    	/// <summary>
    	/// key forwarded unchanged.
    	/// </summary>
    	public int SSWCheckForMsg(int key)
    	{
    		return ULNativeSSWCheckForMsg(key);
   		}
   		
    	/// <summary>
    	/// key and className forwarded unchanged.
    	/// </summary>
    	public int SSWDestroyWindow(int key, string className)
    	{
    		return ULNativeSSWDestroyWindow(key, className);    	
   		}
   		
    	/// <summary>
    	/// Void forward of key.
    	/// </summary>
    	public void SSWPostDone(int key)
    	{
    		ULNativeSSWPostDone(key);    	
    	}
    	
    	#endregion
    }
}
