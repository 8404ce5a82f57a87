/*
 * Binds the native client library's flat C entry points to managed code. Each native entry point
 * it declares is paired with a public instance method that passes its arguments through unchanged
 * and returns the native result. Native objects never reach managed code as objects. Connections,
 * connection strings, callbacks, prepared statements, result sets and schemas travel as IntPtr
 * handles: one entry point hands a handle out, as a return value or through an IntPtr* out slot,
 * and later calls take it back as natConn, natPrepStmt, natRS, natRSS, natSchema or natObj. Most
 * calls report their outcome as a bool and deliver values through caller-supplied pointers or
 * StringBuilder buffers, while Close and Destroy entry points accept handles back. Managed code
 * keeps no state here; all of it sits behind the handles in the loaded library.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Sap.Data.UltraLite
{
    /// <summary>
    /// Declared with ULNativeIface as its base type. The static externs are the raw bindings, and
    /// the public instance methods further down mirror them one for one, so callers can reach the
    /// library through a ULNativeIface-typed reference without touching DllImport. Any member whose
    /// signature carries a pointer is marked unsafe, so callers need an unsafe context and the
    /// assembly must be built with unsafe code enabled.
    /// </summary>
    class ULClientIface : ULNativeIface
    {
        /// <summary>
        /// Attribute arguments must be compile-time constants, so the library name is a const that
        /// every DllImport here reads, and changing it retargets all entry points at once. The
        /// runtime loads the library on the first call to any of them. A missing file therefore
        /// surfaces as DllNotFoundException at that call rather than when the class loads, and a
        /// misspelled EntryPoint surfaces as EntryPointNotFoundException.
        /// </summary>
        private const string _dllName = @"ulnetclient17.dll";

        // DBMgr
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeDBMgrDropDatabase")]
        public unsafe static extern bool ULNativeDBMgrDropDatabase(string connParms, ULSQLCode* code, StringBuilder parms);
        /// <summary>
        /// Like the drop call above, this hands the native side a pointer to a caller-owned
        /// ULSQLCode and a StringBuilder with no capacity argument. The native side then gets only
        /// the buffer the marshaler builds from that StringBuilder's Capacity at call time, so
        /// Capacity is the only size bound. CharSet.Unicode sends connParms and createParms as
        /// null-terminated UTF-16 strings.
        /// </summary>
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeDBMgrCreateDatabase")]
        public static extern unsafe bool ULNativeDBMgrCreateDatabase(string connParms, string createParms, ULSQLCode* code, StringBuilder parms);
        /// <summary>
        /// how is a 32-bit int here, while the connection-level validation further down takes a
        /// 16-bit short. A value such as 40000 fits this call but would have to be narrowed for the
        /// other.
        /// </summary>
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeDBMgrValidateDatabase")]
        public static extern unsafe bool ULNativeDBMgrValidateDatabase(string connParms, int how, ULSQLCode* code, StringBuilder parms);
        /// <summary>
        /// Takes and returns nothing, so whatever it signals is not tied to any connection handle.
        /// No CharSet is given because no string crosses.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeDBMgrSignalSyncIsComplete")]
        public static extern void ULNativeDBMgrSignalSyncIsComplete();

        // Conn
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeConnOpen")]
        public static extern unsafe IntPtr ULNativeConnOpen(IntPtr connOpts, ULSQLCode* code, StringBuilder parms);
        /// <summary>
        /// ConnOpen, just above, returns an IntPtr, and this and the other Conn entry points take
        /// an IntPtr named natConn. The close has no bool result, so anything it reports can come
        /// back only through the ULSQLCode slot and the capacity-less StringBuilder, as with the
        /// DBMgr calls.
        /// </summary>
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeConnClose")]
        public static extern unsafe void ULNativeConnClose(IntPtr natConn, ULSQLCode* code, StringBuilder parms);
        /// <summary>
        /// The new native handle comes back through ret, an IntPtr* the caller points at its own
        /// IntPtr variable, while the bool return carries the outcome separately. The Table and
        /// ResultSet entry points take an IntPtr named natRS, which is the type this slot delivers.
        /// tableName and indexName cross as UTF-16 strings.
        /// </summary>
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeConnOpenTable")]
        public static extern unsafe bool ULNativeConnOpenTable(IntPtr natConn, string tableName, string indexName, IntPtr* ret);
        /// <summary>
        /// Writes a handle into *ret. The DatabaseSchema entry points near the end take an IntPtr
        /// named natSchema, and DatabaseSchemaClose accepts one back. No CharSet is needed since
        /// only handles cross.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeConnGetSchema")]
        public static extern unsafe bool ULNativeConnGetSchema(IntPtr natConn, IntPtr* ret);
        /// <summary>
        /// Commit and rollback take only the handle. Like every bool return in this class, the
        /// result is unmarshaled from a 4-byte native BOOL by default, so any nonzero native value
        /// reads as true and only zero reads as false.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeConnCommit")]
        public static extern bool ULNativeConnCommit(IntPtr natConn);
        [DllImport(_dllName, EntryPoint = "ULNativeConnRollback")]
        public static extern bool ULNativeConnRollback(IntPtr natConn);
        /// <summary>
        /// The usage figure lands in a 16-bit short the caller supplies. The pointer must address
        /// two writable bytes that stay in place for the call: the address of a local taken with
        /// &amp; needs no pinning, but a field of a heap object must be inside a fixed block.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeConnGlobalAutoIncrementUsage")]
        public static extern unsafe bool ULNativeConnGlobalAutoIncrementUsage(IntPtr natConn, short* val);
        /// <summary>
        /// Identity arrives as an unsigned 64-bit value. The instance wrapper spells the same type
        /// UInt64, an alias of ulong, so the two signatures match exactly.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeConnGetLastIdentity")]
        public static extern unsafe bool ULNativeConnGetLastIdentity(IntPtr natConn, ulong* val);
        /// <summary>
        /// newKey crosses as a UTF-16 string with a terminator the marshaler appends, and the
        /// native side receives no length. A null reference is sent as a null pointer.
        /// </summary>
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeConnChangeEncryptionKey")]
        public static extern bool ULNativeConnChangeEncryptionKey(IntPtr natConn, string newKey);
        /// <summary>
        /// threshold and count are both unsigned 32-bit, so a caller holding an int must convert.
        /// An unchecked cast of a negative int wraps around: -1 becomes 4294967295.
        /// </summary>
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeConnCountUploadRows")]
        public static extern unsafe bool ULNativeConnCountUploadRows(IntPtr natConn, string pubs, uint threshold, uint* count);
        /// <summary>
        /// pubList goes as one UTF-16 string, and the time is written into a caller's ULDateTime
        /// struct. A raw pointer gets no marshaling, so the struct's managed layout must match the
        /// native one field for field.
        /// </summary>
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeConnGetLastDownloadTime")]
        public static extern unsafe bool ULNativeConnGetLastDownloadTime(IntPtr natConn, string pubList, ULDateTime* ret);
        /// <summary>
        /// uuid is a raw byte pointer with no length argument, so the caller's buffer must hold a
        /// whole UUID, which is 16 bytes in the standard format. A 16-byte stackalloc or a fixed
        /// byte[16] serves.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeConnGetNewUUID")]
        public static extern unsafe bool ULNativeConnGetNewUUID(IntPtr natConn, byte* uuid);
        /// <summary>
        /// uid and pwd cross as UTF-16 strings with no length arguments, so the native side finds
        /// their ends only by the terminators the marshaler appends.
        /// </summary>
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeConnGrantConnectTo")]
        public static extern bool ULNativeConnGrantConnectTo(IntPtr natConn, string uid, string pwd);
        /// <summary>
        /// pubList is one UTF-16 string, so a caller naming several publications must already have
        /// combined them into that single argument.
        /// </summary>
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeConnResetLastDownloadTime")]
        public static extern bool ULNativeConnResetLastDownloadTime(IntPtr natConn, string pubList);
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeConnRevokeConnectFrom")]
        public static extern bool ULNativeConnRevokeConnectFrom(IntPtr natConn, string uid);
        [DllImport(_dllName, EntryPoint = "ULNativeConnRollbackPartialDownload")]
        public static extern bool ULNativeConnRollbackPartialDownload(IntPtr natConn);
        /// <summary>
        /// Start and stop take only the handle, so the state they switch lives behind natConn.
        /// Nothing in this class pairs the two calls, so a caller that relies on both must order
        /// them itself, for example with the stop in a finally block.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeConnStartSynchronizationDelete")]
        public static extern bool ULNativeConnStartSynchronizationDelete(IntPtr natConn);
        [DllImport(_dllName, EntryPoint = "ULNativeConnStopSynchronizationDelete")]
        public static extern bool ULNativeConnStopSynchronizationDelete(IntPtr natConn);
        /// <summary>
        /// how is a short here, narrower than the int the DBMgr validation takes. tableName crosses
        /// as UTF-16, and a null reference becomes a null pointer.
        /// </summary>
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeConnValidateDatabase")]
        public static extern bool ULNativeConnValidateDatabase(IntPtr natConn, short how, string tableName);
        /// <summary>
        /// The property text fills a StringBuilder sized by the caller in capacity, counted in
        /// UTF-16 characters under CharSet.Unicode, and isNull is a separate byte slot, so the text
        /// and the flag come back independently. The marshaler sizes the native buffer from the
        /// StringBuilder's Capacity, while the native side sees only the number passed. Keep
        /// capacity at or below Capacity: Capacity 128 with capacity 128 covers 128 characters, or
        /// 256 bytes.
        /// </summary>
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeConnGetDatabaseProperty")]
        public unsafe static extern bool ULNativeConnGetDatabaseProperty(IntPtr natConn, string propName, StringBuilder value, int capacity, byte* isNull);
        /// <summary>
        /// Both the option name and its value cross as UTF-16 strings, so a non-string option value
        /// has to be formatted to text by the caller first.
        /// </summary>
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeConnSetDatabaseOption")]
        public static extern bool ULNativeConnSetDatabaseOption(IntPtr natConn, string optName, string value);
        /// <summary>
        /// data is an opaque IntPtr passed through untouched. syncParms is a single UTF-16 string,
        /// so the caller must already have flattened any parameter list into it.
        /// </summary>
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeConnSynchronize")]
        public static extern bool ULNativeConnSynchronize(IntPtr natConn, string syncParms, IntPtr data);
        /// <summary>
        /// Ten parameters: the handle, eight raw pointers and one StringBuilder. Each pointer must
        /// reference writable storage of its declared size and stay in place for the whole call.
        /// The enums need their own widths, long needs 8 bytes, int needs 4, each byte flag needs
        /// 1, and ULDateTime needs its struct size. streamErrorParameters has no capacity argument,
        /// so its Capacity before the call is its only bound.
        /// </summary>
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeConnGetSyncResult")]
        public unsafe static extern bool ULNativeConnGetSyncResult(IntPtr natConn, ULAuthStatusCode* authStatus, long* authValue, byte* ignoredRows, byte* partialDownloadRetained, ULStreamErrorCode* streamErrorCode, StringBuilder streamErrorParameters, int* streamErrorSystem, ULDateTime* timestamp, byte* uploadOK);
        /// <summary>
        /// isNull is a managed bool, which the marshaler widens to a 4-byte BOOL by default, so
        /// true arrives as 1 and false as 0. callback is an opaque IntPtr rather than a delegate,
        /// so no managed delegate marshaling takes place here.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeConnSetSyncListener")]
        public static extern bool ULNativeConnSetSyncListener(IntPtr natConn, IntPtr callback, bool isNull);
        /// <summary>
        /// Takes the same natConn and callback pair as SetSyncListener above, and returns nothing,
        /// so it reports no outcome to the caller.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeConnTerminateSyncListener")]
        public static extern void ULNativeConnTerminateSyncListener(IntPtr natConn, IntPtr callback);
        /// <summary>
        /// Besides the bool outcome, an int result lands in the caller's ret slot, which must be a
        /// writable 4-byte location for the call.
        /// </summary>
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeConnCancelGetNotification")]
        public static extern unsafe bool ULNativeConnCancelGetNotification(IntPtr natConn, string queueName, int* ret);
        /// <summary>
        /// queueName and parameters are separate UTF-16 strings; any structure inside parameters is
        /// left to the caller and the native side to agree on.
        /// </summary>
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeConnCreateNotificationQueue")]
        public static extern bool ULNativeConnCreateNotificationQueue(IntPtr natConn, string queueName, string parameters);
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeConnDeclareEvent")]
        public static extern bool ULNativeConnDeclareEvent(IntPtr natConn, string eventName);
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeConnDestroyNotificationQueue")]
        public static extern bool ULNativeConnDestroyNotificationQueue(IntPtr natConn, string queueName);
        /// <summary>
        /// wait_ms crosses as a plain 32-bit int, so the largest value it can carry is 2147483647.
        /// The notification text is written into sb, bounded by capacity characters, as with the
        /// other StringBuilder-plus-capacity calls.
        /// </summary>
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeConnGetNotification")]
        public static extern bool ULNativeConnGetNotification(IntPtr natConn, string queueName, int wait_ms, StringBuilder sb, int capacity);
        /// <summary>
        /// Takes both a queue name and a parameter name, so reading several parameters takes one
        /// call per name. One StringBuilder can be reused across calls as long as its Capacity
        /// stays at least capacity.
        /// </summary>
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeConnGetNotificationParameter")]
        public static extern bool ULNativeConnGetNotificationParameter(IntPtr natConn, string queueName, string parameterName, StringBuilder sb, int capacity);
        /// <summary>
        /// regNotUnreg is the only flag and is marshaled as a 4-byte BOOL, so one entry point
        /// serves both of its settings. eventName, objectName and queueName are three separate
        /// UTF-16 strings.
        /// </summary>
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeConnRegisterForEvent")]
        public static extern bool ULNativeConnRegisterForEvent(IntPtr natConn, string eventName, string objectName, string queueName, bool regNotUnreg);
        /// <summary>
        /// Like TriggerEvent below, it returns both a bool and an int through ret, so the two
        /// results are read separately.
        /// </summary>
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeConnSendNotification")]
        public static extern unsafe bool ULNativeConnSendNotification(IntPtr natConn, string queueName, string eventName, string parameters, int* ret);
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeConnTriggerEvent")]
        public static extern unsafe bool ULNativeConnTriggerEvent(IntPtr natConn, string eventName, string parameters, int* ret);

        // ConnString
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeConnStringCreate")]
        public static extern unsafe IntPtr ULNativeConnStringCreate(string connString, int* ecode);
        /// <summary>
        /// ConnStringCreate, just above, returns the IntPtr that GetFullString, GetItem, AppendItem
        /// and this call take as natObj. Its int* ecode receives a separate 32-bit code, so a
        /// caller checks both the returned handle and the code.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeConnStringDestroy")]
        public static extern void ULNativeConnStringDestroy(IntPtr natObj);
        /// <summary>
        /// Unlike its neighbours, this returns an int rather than a bool. The full text is written
        /// into sb, bounded by capacity UTF-16 characters.
        /// </summary>
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeConnStringGetFullString")]
        public static extern int ULNativeConnStringGetFullString(IntPtr natObj, StringBuilder sb, int capacity);
        /// <summary>
        /// The item is looked up by name and its value written into value, up to capacity
        /// characters; the bool carries the outcome.
        /// </summary>
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeConnStringGetItem")]
        public static extern bool ULNativeConnStringGetItem(IntPtr natObj, string name, StringBuilder value, int capacity);
        /// <summary>
        /// name and value are separate UTF-16 strings, so the caller supplies no delimiter between
        /// them.
        /// </summary>
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeConnStringAppendItem")]
        public static extern bool ULNativeConnStringAppendItem(IntPtr natObj, string name, string value);
        
        /// <summary>
        /// Returns ULSQLCode by value, which the marshaler treats as the enum's underlying integer
        /// type, so that width must match the native return. No import here sets SetLastError, so
        /// Marshal.GetLastWin32Error says nothing about these calls; this group is where error
        /// detail comes from.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeConnGetErrorCode")]
        public static extern ULSQLCode ULNativeConnGetErrorCode(IntPtr natConn);
        /// <summary>
        /// The count from this call bounds the index the caller passes to ConnGetErrorParameter
        /// below.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeConnGetErrorParameterCount")]
        public static extern int ULNativeConnGetErrorParameterCount(IntPtr natConn);
        /// <summary>
        /// Returns void, so it reports nothing about whether index was in range; callers bound
        /// index by the count from ConnGetErrorParameterCount. After the call, sb holds whatever
        /// text the native buffer contained, up to capacity characters.
        /// </summary>
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeConnGetErrorParameter")]
        public static extern void ULNativeConnGetErrorParameter(IntPtr natConn, int index, StringBuilder sb, int capacity);
        /// <summary>
        /// Returns a plain int by value, with no out slot and no bool outcome.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeConnGetSQLCount")]
        public static extern int ULNativeConnGetSQLCount(IntPtr natConn);
        
        // Callback
        [DllImport(_dllName, EntryPoint = "ULNativeCallbackCreate")]
        public static extern IntPtr ULNativeCallbackCreate();
        /// <summary>
        /// CallbackCreate, just above, takes nothing and returns an IntPtr. The SyncCallback and
        /// FileTransferCallback pairs and this Destroy take that value as natObj.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeCallbackDestroy")]
        public static extern void ULNativeCallbackDestroy(IntPtr natObj);
        /// <summary>
        /// Fills a caller's ULSyncStatus struct through a raw pointer, so its managed layout must
        /// match the native one. The table name goes into tableName, bounded by capacity UTF-16
        /// characters.
        /// </summary>
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeSyncCallback")]
        public unsafe static extern bool ULNativeSyncCallback(IntPtr natObj, ULSyncStatus* status, StringBuilder tableName, int capacity);
        /// <summary>
        /// cancel is the only data sent back, marshaled as a 4-byte BOOL, and the call returns
        /// nothing.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeSyncCallbackDone")]
        public static extern void ULNativeSyncCallbackDone(IntPtr natObj, bool cancel);
        /// <summary>
        /// Only a handle and a struct pointer cross, so no CharSet is given. ULFileTransferStatus
        /// must match the native layout exactly because no marshaling touches it.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeFileTransferCallback")]
        public unsafe static extern bool ULNativeFileTransferCallback(IntPtr natObj, ULFileTransferStatus* status);
        /// <summary>
        /// Mirrors SyncCallbackDone: a handle plus a cancel flag widened to a 4-byte BOOL.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeFileTransferCallbackDone")]
        public static extern void ULNativeFileTransferCallbackDone(IntPtr natObj, bool cancel);

        // PrepStmt
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativePrepStmtPrepare")]
        public static extern unsafe bool ULNativePrepStmtPrepare(IntPtr natConn, string sql, IntPtr* ret);
        /// <summary>
        /// PrepStmtPrepare, just above, writes the new handle into *ret. That value is the
        /// natPrepStmt taken by this call and by the other PrepStmt entry points, including the
        /// parameter setters.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativePrepStmtClose")]
        public static extern void ULNativePrepStmtClose(IntPtr natPrepStmt);
        /// <summary>
        /// Writes a handle into *ret that the ResultSetSchema entry points take as natRSS.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativePrepStmtGetSchema")]
        public static extern unsafe bool ULNativePrepStmtGetSchema(IntPtr natPrepStmt, IntPtr* ret);
        /// <summary>
        /// ExecuteStatement returns only the bool. ExecuteQuery, just below, also writes a new
        /// handle into *ret, which the ResultSet entry points take as natRS and ResultSetClose
        /// takes back.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativePrepStmtExecuteStatement")]
        public static extern bool ULNativePrepStmtExecuteStatement(IntPtr natPrepStmt);
        [DllImport(_dllName, EntryPoint = "ULNativePrepStmtExecuteQuery")]
        public static extern unsafe bool ULNativePrepStmtExecuteQuery(IntPtr natPrepStmt, IntPtr* ret);
        /// <summary>
        /// The answer is a single byte in the caller's slot, tested against zero, separate from the
        /// bool outcome.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativePrepStmtHasResultSet")]
        public static extern unsafe bool ULNativePrepStmtHasResultSet(IntPtr natPrepStmt, byte* ret);
        /// <summary>
        /// The plan text is written into plan, bounded by capacity UTF-16 characters.
        /// </summary>
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativePrepStmtGetPlan")]
        public static extern bool ULNativePrepStmtGetPlan(IntPtr natPrepStmt, StringBuilder plan, int capacity);
        /// <summary>
        /// Writes an int into the caller's slot. GetPlan above needs a capacity, and its signature
        /// offers no other source for one.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativePrepStmtGetPlanSize")]
        public static extern unsafe bool ULNativePrepStmtGetPlanSize(IntPtr natPrepStmt, int* size);
        /// <summary>
        /// The rows-affected figure arrives as a 32-bit int through ret, separate from the bool
        /// outcome.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativePrepStmtGetRowsAffectedCount")]
        public static extern unsafe bool ULNativePrepStmtGetRowsAffectedCount(IntPtr natPrepStmt, int* ret);

        /// <summary>
        /// Parameter ids are ushort, so they run from 0 to 65535 and cannot be negative, unlike the
        /// short column ids the ResultSet calls use.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativePrepStmtSetParameterNull")]
        public static extern bool ULNativePrepStmtSetParameterNull(IntPtr natPrepStmt, ushort pid);
        /// <summary>
        /// value is a managed bool marshaled as a 4-byte BOOL, so the native side receives 1 or 0.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativePrepStmtSetParameterBool")]
        public static extern bool ULNativePrepStmtSetParameterBool(IntPtr natPrepStmt, ushort pid, bool value);
        [DllImport(_dllName, EntryPoint = "ULNativePrepStmtSetParameterByte")]
        public static extern bool ULNativePrepStmtSetParameterByte(IntPtr natPrepStmt, ushort pid, byte value);
        /// <summary>
        /// The native side sees only the pointer and length, so length must not exceed the bytes
        /// the pointer covers. With a fixed byte[10], a length of 10 covers the whole array.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativePrepStmtSetParameterBytes")]
        public static extern unsafe bool ULNativePrepStmtSetParameterBytes(IntPtr natPrepStmt, ushort pid, byte* value, int length);
        /// <summary>
        /// Passes a pointer to a caller's ULDateTime, not a copy by value, so the struct must stay
        /// in place for the call.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativePrepStmtSetParameterDateTime")]
        public static extern unsafe bool ULNativePrepStmtSetParameterDateTime(IntPtr natPrepStmt, ushort pid, ULDateTime* value);
        /// <summary>
        /// Each integer width has its own entry point, so a value reaches native code at exactly
        /// the width the method names. Choosing Int16 for 40000 needs an explicit cast, which wraps
        /// to -25536 in an unchecked context.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativePrepStmtSetParameterInt16")]
        public static extern bool ULNativePrepStmtSetParameterInt16(IntPtr natPrepStmt, ushort pid, short value);
        [DllImport(_dllName, EntryPoint = "ULNativePrepStmtSetParameterUInt16")]
        public static extern bool ULNativePrepStmtSetParameterUInt16(IntPtr natPrepStmt, ushort pid, ushort value);
        [DllImport(_dllName, EntryPoint = "ULNativePrepStmtSetParameterInt32")]
        public static extern bool ULNativePrepStmtSetParameterInt32(IntPtr natPrepStmt, ushort pid, int value);
        /// <summary>
        /// The signed and unsigned forms differ only in the managed type: a uint of 3000000000 goes
        /// through here intact, but would need narrowing to fit SetParameterInt32.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativePrepStmtSetParameterUInt32")]
        public static extern bool ULNativePrepStmtSetParameterUInt32(IntPtr natPrepStmt, ushort pid, uint value);
        [DllImport(_dllName, EntryPoint = "ULNativePrepStmtSetParameterInt64")]
        public static extern bool ULNativePrepStmtSetParameterInt64(IntPtr natPrepStmt, ushort pid, long value);
        [DllImport(_dllName, EntryPoint = "ULNativePrepStmtSetParameterUInt64")]
        public static extern bool ULNativePrepStmtSetParameterUInt64(IntPtr natPrepStmt, ushort pid, ulong value);
        /// <summary>
        /// value must point at 16 bytes. System.Guid.ToByteArray stores its first three fields
        /// little-endian, so the byte order handed here is whatever order the caller builds.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativePrepStmtSetParameterGuid")]
        public static extern unsafe bool ULNativePrepStmtSetParameterGuid(IntPtr natPrepStmt, ushort pid, byte* value);
        /// <summary>
        /// float and double are passed by value at 4 and 8 bytes, with no conversion between them.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativePrepStmtSetParameterFloat")]
        public static extern bool ULNativePrepStmtSetParameterFloat(IntPtr natPrepStmt, ushort pid, float value);
        [DllImport(_dllName, EntryPoint = "ULNativePrepStmtSetParameterDouble")]
        public static extern bool ULNativePrepStmtSetParameterDouble(IntPtr natPrepStmt, ushort pid, double value);
        /// <summary>
        /// The value crosses as a UTF-16 string, and a null reference becomes a null pointer.
        /// SetParameterNull above is the entry point that takes no value at all.
        /// </summary>
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativePrepStmtSetParameterString")]
        public static extern bool ULNativePrepStmtSetParameterString(IntPtr natPrepStmt, ushort pid, string value);
        /// <summary>
        /// Same signature as SetParameterString, so a long value can be sent as several UTF-16
        /// strings for the same pid, one call per piece.
        /// </summary>
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativePrepStmtAppendParameterStringChunk")]
        public static extern bool ULNativePrepStmtAppendParameterStringChunk(IntPtr natPrepStmt, ushort pid, string value);
        /// <summary>
        /// Each piece is a pointer plus a length, so every chunk must cover at least length bytes.
        /// A 10000-byte value sent as 4096, 4096 and 1808 takes three calls.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativePrepStmtAppendParameterByteChunk")]
        public static extern unsafe bool ULNativePrepStmtAppendParameterByteChunk(IntPtr natPrepStmt, ushort pid, byte* value, int length);

        // ResultSet
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetClose")]
        public static extern void ULNativeResultSetClose(IntPtr natRS);

        /// <summary>
        /// Writes a handle into *ret that the ResultSetSchema entry points take as natRSS.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetGetSchema")]
        public static extern unsafe bool ULNativeResultSetGetSchema(IntPtr natRS, IntPtr* ret);
        /// <summary>
        /// None of UpdateBegin, Update or the ResultSetSet calls take a row number, so row position
        /// is state kept behind natRS and moved by the navigation entry points below.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetUpdateBegin")]
        public static extern bool ULNativeResultSetUpdateBegin(IntPtr natRS);
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetUpdate")]
        public static extern bool ULNativeResultSetUpdate(IntPtr natRS);
        /// <summary>
        /// Takes only the handle, so which row it acts on is held behind natRS.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetDelete")]
        public static extern bool ULNativeResultSetDelete(IntPtr natRS);

        /// <summary>
        /// Writes one byte into the caller's slot, tested against zero, alongside the bool outcome.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetHasRows")]
        public static extern unsafe bool ULNativeResultSetHasRows(IntPtr natRS, byte* ret);
        /// <summary>
        /// threshold goes in and the count comes back, both as signed 32-bit ints.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetGetRowCount")]
        public static extern unsafe bool ULNativeResultSetGetRowCount(IntPtr natRS, int threshold, int* count);
        /// <summary>
        /// Both position tests return a byte through ret, so the caller reads it after checking the
        /// bool.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetIsBeforeFirst")]
        public static extern unsafe bool ULNativeResultSetIsBeforeFirst(IntPtr natRS, byte* ret);
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetIsAfterLast")]
        public static extern unsafe bool ULNativeResultSetIsAfterLast(IntPtr natRS, byte* ret);
        /// <summary>
        /// BeforeFirst and AfterLast return only the bool, unlike First, Last, Next and Previous,
        /// which also write a byte through ret.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetBeforeFirst")]
        public static extern bool ULNativeResultSetBeforeFirst(IntPtr natRS);
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetAfterLast")]
        public static extern bool ULNativeResultSetAfterLast(IntPtr natRS);
        /// <summary>
        /// First and Last, like Next and Previous, return two results: the bool and a byte in *ret.
        /// The signature keeps them apart, so callers check both.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetFirst")]
        public static extern unsafe bool ULNativeResultSetFirst(IntPtr natRS, byte* ret);
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetLast")]
        public static extern unsafe bool ULNativeResultSetLast(IntPtr natRS, byte* ret);
        /// <summary>
        /// A loop that steps with Next reads both results on every pass. Passing the address of one
        /// local byte works, since each call writes it afresh.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetNext")]
        public static extern unsafe bool ULNativeResultSetNext(IntPtr natRS, byte* ret);
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetPrevious")]
        public static extern unsafe bool ULNativeResultSetPrevious(IntPtr natRS, byte* ret);
        /// <summary>
        /// offset is signed 32-bit, so any value from -2147483648 to 2147483647 crosses as given.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetRelative")]
        public static extern unsafe bool ULNativeResultSetRelative(IntPtr natRS, int offset, byte* ret);
        
        /// <summary>
        /// Column ids are signed 16-bit shorts throughout the ResultSet and schema calls. GetBool
        /// writes a byte, not a bool, so the caller tests it against zero.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetGetBool")]
        public static extern unsafe bool ULNativeResultSetGetBool(IntPtr natRS, short colID, byte* value);
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetGetByte")]
        public static extern unsafe bool ULNativeResultSetGetByte(IntPtr natRS, short colID, byte* value);
        /// <summary>
        /// srcOffset is 64-bit while dstOffset and count are 32-bit, so a long column can be read
        /// in chunks that each fit an int. Reading in 4096-byte pieces means srcOffset 0, 4096,
        /// 8192 and so on, with dstOffset 0. dst must cover dstOffset plus count bytes.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetGetBytes")]
        public static extern unsafe bool ULNativeResultSetGetBytes(IntPtr natRS, short colID, long srcOffset, byte* dst, int dstOffset, int count, long* ret);
        /// <summary>
        /// The length arrives as a 64-bit long. GetBytes above takes an int count, so a length
        /// above 2147483647 has to be read in several calls.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetGetBinaryLength")]
        public static extern unsafe bool ULNativeResultSetGetBinaryLength(IntPtr natRS, short colID, long* ret);
        /// <summary>
        /// dst is a raw char pointer, so CharSet does not affect it. A C# char is a 2-byte UTF-16
        /// unit, so a count of 100 spans 200 bytes.
        /// </summary>
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeResultSetGetChars")]
        public static extern unsafe bool ULNativeResultSetGetChars(IntPtr natRS, short colID, long srcOffset, char* dst, int dstOffset, int count, long* ret);
        /// <summary>
        /// Writes into a caller's ULDateTime through a raw pointer, so the struct layout must match
        /// the native one.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetGetDateTime")]
        public static extern unsafe bool ULNativeResultSetGetDateTime(IntPtr natRS, short colID, ULDateTime* value);
        /// <summary>
        /// Each numeric getter writes exactly its declared width: double 8 bytes, float 4, Int16 2,
        /// Int32 4, Int64 8.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetGetDouble")]
        public static extern unsafe bool ULNativeResultSetGetDouble(IntPtr natRS, short colID, double* value);
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetGetFloat")]
        public static extern unsafe bool ULNativeResultSetGetFloat(IntPtr natRS, short colID, float* value);
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetGetInt16")]
        public static extern unsafe bool ULNativeResultSetGetInt16(IntPtr natRS, short colID, Int16* value);
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetGetInt32")]
        public static extern unsafe bool ULNativeResultSetGetInt32(IntPtr natRS, short colID, Int32* value);
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetGetInt64")]
        public static extern unsafe bool ULNativeResultSetGetInt64(IntPtr natRS, short colID, Int64* value);
        /// <summary>
        /// length plays the role capacity plays elsewhere, bounding a StringBuilder marshaled as a
        /// UTF-16 buffer. GetStringLength below writes a long, but length is an int, so a reported
        /// length above 2147483647 cannot be passed as is.
        /// </summary>
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeResultSetGetString")]
        public static extern bool ULNativeResultSetGetString(IntPtr natRS, short colID, StringBuilder value, int length);
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetGetStringLength")]
        public static extern unsafe bool ULNativeResultSetGetStringLength(IntPtr natRS, short colID, long* ret);
        /// <summary>
        /// The unsigned getters mirror the signed ones width for width; only the managed type
        /// differs.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetGetUInt16")]
        public static extern unsafe bool ULNativeResultSetGetUInt16(IntPtr natRS, short colID, UInt16* value);
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetGetUInt32")]
        public static extern unsafe bool ULNativeResultSetGetUInt32(IntPtr natRS, short colID, UInt32* value);
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetGetUInt64")]
        public static extern unsafe bool ULNativeResultSetGetUInt64(IntPtr natRS, short colID, UInt64* value);
        /// <summary>
        /// value must point at 16 writable bytes, with no length argument to guard the buffer.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetGetGuid")]
        public static extern unsafe bool ULNativeResultSetGetGuid(IntPtr natRS, short colID, byte* value);
        /// <summary>
        /// The null test writes a byte, separate from the bool outcome, so the caller reads it
        /// rather than the return value.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetIsNull")]
        public static extern unsafe bool ULNativeResultSetIsNull(IntPtr natRS, short colID, byte* value);

        /// <summary>
        /// value is marshaled as a 4-byte BOOL here, while GetBool returns a single byte.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetSetBool")]
        public static extern bool ULNativeResultSetSetBool(IntPtr natRS, short colID, bool value);
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetSetByte")]
        public static extern bool ULNativeResultSetSetByte(IntPtr natRS, short colID, byte value);
        /// <summary>
        /// The native side sees only the pointer and length, so length must stay within the
        /// caller's buffer.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetSetBytes")]
        public static extern unsafe bool ULNativeResultSetSetBytes(IntPtr natRS, short colID, byte* value, int length);
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetSetDateTime")]
        public static extern unsafe bool ULNativeResultSetSetDateTime(IntPtr natRS, short colID, ULDateTime* value);
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetSetDouble")]
        public static extern bool ULNativeResultSetSetDouble(IntPtr natRS, short colID, double value);
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetSetFloat")]
        public static extern bool ULNativeResultSetSetFloat(IntPtr natRS, short colID, float value);
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetSetInt16")]
        public static extern bool ULNativeResultSetSetInt16(IntPtr natRS, short colID, Int16 value);
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetSetInt32")]
        public static extern bool ULNativeResultSetSetInt32(IntPtr natRS, short colID, Int32 value);
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetSetInt64")]
        public static extern bool ULNativeResultSetSetInt64(IntPtr natRS, short colID, Int64 value);
        /// <summary>
        /// The value crosses as a UTF-16 string. SetNull and SetDefault below take no value at all.
        /// </summary>
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeResultSetSetString")]
        public static extern bool ULNativeResultSetSetString(IntPtr natRS, short colID, string value);
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetSetUInt16")]
        public static extern bool ULNativeResultSetSetUInt16(IntPtr natRS, short colID, UInt16 value);
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetSetUInt32")]
        public static extern bool ULNativeResultSetSetUInt32(IntPtr natRS, short colID, UInt32 value);
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetSetUInt64")]
        public static extern bool ULNativeResultSetSetUInt64(IntPtr natRS, short colID, UInt64 value);
        /// <summary>
        /// Like the getter, value must point at 16 bytes, in whatever order the caller laid them
        /// out.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetSetGuid")]
        public static extern unsafe bool ULNativeResultSetSetGuid(IntPtr natRS, short colID, byte* value);

        /// <summary>
        /// Takes only the column id; no value crosses.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetSetDefault")]
        public static extern bool ULNativeResultSetSetDefault(IntPtr natRS, short colID);
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetSetNull")]
        public static extern bool ULNativeResultSetSetNull(IntPtr natRS, short colID);
        /// <summary>
        /// value, offset and size arrive separately and the native side gets no total length, so
        /// the caller keeps offset plus size within the buffer. A 1000-byte buffer with offset 500
        /// and size 500 reaches exactly its end.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetAppendBytes")]
        public static extern unsafe bool ULNativeResultSetAppendBytes(IntPtr natRS, short colID, byte* value, int offset, int size);
        /// <summary>
        /// CharSet.Unicode does not change a raw char pointer. Chars are 2-byte UTF-16 units, so a
        /// size of 500 spans 1000 bytes.
        /// </summary>
        [DllImport(_dllName, CharSet=CharSet.Unicode, EntryPoint = "ULNativeResultSetAppendChars")]
        public static extern unsafe bool ULNativeResultSetAppendChars(IntPtr natRS, short colID, char* value, int offset, int size);


        // Table methods given room
        [DllImport(_dllName, EntryPoint = "ULNativeTableDeleteAllRows")]
        public static extern bool ULNativeTableDeleteAllRows(IntPtr natRS);
        /// <summary>
        /// The Table entry points take an IntPtr named natRS, the type ConnOpenTable writes.
        /// FindBegin and LookupBegin take only the handle, so any search values must already be
        /// held behind it.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeTableFindBegin")]
        public static extern bool ULNativeTableFindBegin(IntPtr natRS);
        /// <summary>
        /// The Find and Lookup calls add numColumns as a short and a result byte through ret,
        /// alongside the bool outcome.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeTableFindFirst")]
        public static extern unsafe bool ULNativeTableFindFirst(IntPtr natRS, short numColumns, byte* ret);
        [DllImport(_dllName, EntryPoint = "ULNativeTableFindLast")]
        public static extern unsafe bool ULNativeTableFindLast(IntPtr natRS, short numColumns, byte* ret);
        [DllImport(_dllName, EntryPoint = "ULNativeTableFindNext")]
        public static extern unsafe bool ULNativeTableFindNext(IntPtr natRS, short numColumns, byte* ret);
        [DllImport(_dllName, EntryPoint = "ULNativeTableFindPrevious")]
        public static extern unsafe bool ULNativeTableFindPrevious(IntPtr natRS, short numColumns, byte* ret);
        /// <summary>
        /// Writes a handle into *ret that the TableSchema entry points take as natSchema and
        /// TableSchemaClose takes back.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeTableGetTableSchema")]
        public static extern unsafe bool ULNativeTableGetTableSchema(IntPtr natRS, IntPtr* ret);
        /// <summary>
        /// InsertBegin and Insert take only the handle, so the row Insert writes comes from state
        /// held behind natRS, which the ResultSetSet calls on the same handle change.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeTableInsertBegin")]
        public static extern bool ULNativeTableInsertBegin(IntPtr natRS);
        [DllImport(_dllName, EntryPoint = "ULNativeTableInsert")]
        public static extern bool ULNativeTableInsert(IntPtr natRS);
        [DllImport(_dllName, EntryPoint = "ULNativeTableLookupBegin")]
        public static extern bool ULNativeTableLookupBegin(IntPtr natRS);
        /// <summary>
        /// Forward and backward lookups share a signature with the Find calls: a column count as a
        /// short and a byte result.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeTableLookupForward")]
        public static extern unsafe bool ULNativeTableLookupForward(IntPtr natRS, short numColumns, byte* ret);
        [DllImport(_dllName, EntryPoint = "ULNativeTableLookupBackward")]
        public static extern unsafe bool ULNativeTableLookupBackward(IntPtr natRS, short numColumns, byte* ret);
        /// <summary>
        /// Like DeleteAllRows, this takes only the handle and returns just a bool.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeTableTruncateTable")]
        public static extern bool ULNativeTableTruncateTable(IntPtr natRS);

        // Schema methods on ResultSet
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetSchemaGetColumnCount")]
        public static extern unsafe bool ULNativeResultSetSchemaGetColumnCount(IntPtr natRSS, short* count);
        /// <summary>
        /// A name-to-id lookup: the short written to *id is the colID the other calls take. The
        /// name crosses as UTF-16.
        /// </summary>
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeResultSetSchemaGetColumnID")]
        public static extern unsafe bool ULNativeResultSetSchemaGetColumnID(IntPtr natRSS, string name, short* id);
        /// <summary>
        /// type is a ULColumnNameType passed by value as its underlying integer. The name is
        /// written into name, bounded by capacity characters.
        /// </summary>
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeResultSetSchemaGetColumnName")]
        public static extern bool ULNativeResultSetSchemaGetColumnName(IntPtr natRSS, short colID, StringBuilder name, int capacity, ULColumnNameType type);
        /// <summary>
        /// Size, scale and precision each come back as a 32-bit int through the caller's slot.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetSchemaGetColumnSize")]
        public static extern unsafe bool ULNativeResultSetSchemaGetColumnSize(IntPtr natRSS, short colID, int* size);
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetSchemaGetColumnScale")]
        public static extern unsafe bool ULNativeResultSetSchemaGetColumnScale(IntPtr natRSS, short colID, int* scale);
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetSchemaGetColumnPrecision")]
        public static extern unsafe bool ULNativeResultSetSchemaGetColumnPrecision(IntPtr natRSS, short colID, int* precision);
        /// <summary>
        /// The type code arrives as a 16-bit short through the pointer named scale, as a plain
        /// integer rather than an enum.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetSchemaGetColumnType")]
        public static extern unsafe bool ULNativeResultSetSchemaGetColumnType(IntPtr natRSS, short colID, short* scale);
        /// <summary>
        /// Writes one byte, tested against zero, for the given colID.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeResultSetSchemaIsAliased")]
        public static extern unsafe bool ULNativeResultSetSchemaIsAliased(IntPtr natRSS, short colID, byte* ret);

        // Schema methods on TableSchema
        [DllImport(_dllName, EntryPoint = "ULNativeTableSchemaClose")]
        public static extern void ULNativeTableSchemaClose(IntPtr natSchema);
        /// <summary>
        /// The default is returned as text into value, bounded by capacity, whatever the column's
        /// type.
        /// </summary>
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeTableSchemaGetColumnDefault")]
        public static extern bool ULNativeTableSchemaGetColumnDefault(IntPtr natSchema, short colID, StringBuilder value, int capacity);
        /// <summary>
        /// The partition size is unsigned 64-bit, written through a ulong pointer.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeTableSchemaGetColumnPartitionSize")]
        public static extern unsafe bool ULNativeTableSchemaGetColumnPartitionSize(IntPtr natSchema, short colID, ulong* value);
        /// <summary>
        /// The index count is a short, matching the short indexID that GetIndexName takes, so the
        /// two compare without conversion.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeTableSchemaGetIndexCount")]
        public static extern unsafe bool ULNativeTableSchemaGetIndexCount(IntPtr natSchema, short* count);
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeTableSchemaGetIndexName")]
        public static extern bool ULNativeTableSchemaGetIndexName(IntPtr natSchema, short indexID, StringBuilder name, int capacity);
        /// <summary>
        /// Looks an index up by name and writes a handle into *ret that the IndexSchema entry
        /// points take and IndexSchemaClose takes back.
        /// </summary>
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeTableSchemaGetIndexSchema")]
        public static extern unsafe bool ULNativeTableSchemaGetIndexSchema(IntPtr natSchema, string name, IntPtr* ret);
        /// <summary>
        /// Takes a column id and returns an index name as text, which can then be passed to
        /// GetIndexSchema above.
        /// </summary>
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeTableSchemaGetOptimalIndex")]
        public static extern bool ULNativeTableSchemaGetOptimalIndex(IntPtr natSchema, short colID, StringBuilder value, int capacity);
        /// <summary>
        /// Writes an IndexSchema handle into *ret, the same kind GetIndexSchema gives, but needs no
        /// name.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeTableSchemaGetPrimaryKey")]
        public static extern unsafe bool ULNativeTableSchemaGetPrimaryKey(IntPtr natSchema, IntPtr* ret);
        /// <summary>
        /// Takes a publication name and writes the predicate text into pred, bounded by capacity.
        /// </summary>
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeTableSchemaGetPublicationPredicate")]
        public static extern bool ULNativeTableSchemaGetPublicationPredicate(IntPtr natSchema, string pubName, StringBuilder pred, int capacity);
        /// <summary>
        /// Each column flag test writes one byte through ret for the given colID and returns a
        /// separate bool outcome.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeTableSchemaIsColumnAutoIncrement")]
        public static extern unsafe bool ULNativeTableSchemaIsColumnAutoIncrement(IntPtr natSchema, short colID, byte* ret);
        [DllImport(_dllName, EntryPoint = "ULNativeTableSchemaIsColumnCurrentDate")]
        public static extern unsafe bool ULNativeTableSchemaIsColumnCurrentDate(IntPtr natSchema, short colID, byte* ret);
        [DllImport(_dllName, EntryPoint = "ULNativeTableSchemaIsColumnCurrentTime")]
        public static extern unsafe bool ULNativeTableSchemaIsColumnCurrentTime(IntPtr natSchema, short colID, byte* ret);
        [DllImport(_dllName, EntryPoint = "ULNativeTableSchemaIsColumnCurrentTimestamp")]
        public static extern unsafe bool ULNativeTableSchemaIsColumnCurrentTimestamp(IntPtr natSchema, short colID, byte* ret);
        [DllImport(_dllName, EntryPoint = "ULNativeTableSchemaIsColumnCurrentUTCTimestamp")]
        public static extern unsafe bool ULNativeTableSchemaIsColumnCurrentUTCTimestamp(IntPtr natSchema, short colID, byte* ret);
        [DllImport(_dllName, EntryPoint = "ULNativeTableSchemaIsColumnGlobalAutoIncrement")]
        public static extern unsafe bool ULNativeTableSchemaIsColumnGlobalAutoIncrement(IntPtr natSchema, short colID, byte* ret);
        [DllImport(_dllName, EntryPoint = "ULNativeTableSchemaIsColumnNewUUID")]
        public static extern unsafe bool ULNativeTableSchemaIsColumnNewUUID(IntPtr natSchema, short colID, byte* ret);
        [DllImport(_dllName, EntryPoint = "ULNativeTableSchemaIsColumnNullable")]
        public static extern unsafe bool ULNativeTableSchemaIsColumnNullable(IntPtr natSchema, short colID, byte* ret);
        /// <summary>
        /// Publication membership is tested by name, not by id, and writes a single byte.
        /// </summary>
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeTableSchemaIsInPublication")]
        public static extern unsafe bool ULNativeTableSchemaIsInPublication(IntPtr natSchema, string pubName, byte* ret);
        /// <summary>
        /// Whole-table flags take no column id, only the handle and a byte slot.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeTableSchemaIsNeverSynchronized")]
        public static extern unsafe bool ULNativeTableSchemaIsNeverSynchronized(IntPtr natSchema, byte* ret);
        [DllImport(_dllName, EntryPoint = "ULNativeTableSchemaUploadUnchangedRows")]
        public static extern unsafe bool ULNativeTableSchemaUploadUnchangedRows(IntPtr natSchema, byte* ret);

        // Schema methods on IndexSchema
        [DllImport(_dllName, EntryPoint = "ULNativeIndexSchemaClose")]
        public static extern void ULNativeIndexSchemaClose(IntPtr natSchema);
        /// <summary>
        /// The column count is a short. GetColumnName below addresses columns by ordinal within the
        /// index, while IsColumnDescending addresses them by name.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeIndexSchemaGetColumnCount")]
        public static extern unsafe bool ULNativeIndexSchemaGetColumnCount(IntPtr natSchema, short* count);
        /// <summary>
        /// colOrdinalInIndex is a position inside the index, not a table colID.
        /// </summary>
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeIndexSchemaGetColumnName")]
        public static extern bool ULNativeIndexSchemaGetColumnName(IntPtr natSchema, short colOrdinalInIndex, StringBuilder sb, int capacity);
        /// <summary>
        /// The three name getters share the StringBuilder-plus-capacity pattern and take no column
        /// argument.
        /// </summary>
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeIndexSchemaGetName")]
        public static extern bool ULNativeIndexSchemaGetName(IntPtr natSchema, StringBuilder sb, int capacity);
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeIndexSchemaGetReferencedIndexName")]
        public static extern bool ULNativeIndexSchemaGetReferencedIndexName(IntPtr natSchema, StringBuilder sb, int capacity);
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeIndexSchemaGetReferencedTableName")]
        public static extern bool ULNativeIndexSchemaGetReferencedTableName(IntPtr natSchema, StringBuilder sb, int capacity);
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeIndexSchemaIsColumnDescending")]
        public static extern unsafe bool ULNativeIndexSchemaIsColumnDescending(IntPtr natSchema, string name, byte* ret);
        /// <summary>
        /// Each index flag writes one byte through ret, with no other argument besides the handle.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeIndexSchemaIsForeignKey")]
        public static extern unsafe bool ULNativeIndexSchemaIsForeignKey(IntPtr natSchema, byte* ret);
        [DllImport(_dllName, EntryPoint = "ULNativeIndexSchemaIsForeignKeyCheckOnCommit")]
        public static extern unsafe bool ULNativeIndexSchemaIsForeignKeyCheckOnCommit(IntPtr natSchema, byte* ret);
        [DllImport(_dllName, EntryPoint = "ULNativeIndexSchemaIsForeignKeyNullable")]
        public static extern unsafe bool ULNativeIndexSchemaIsForeignKeyNullable(IntPtr natSchema, byte* ret);
        [DllImport(_dllName, EntryPoint = "ULNativeIndexSchemaIsPrimaryKey")]
        public static extern unsafe bool ULNativeIndexSchemaIsPrimaryKey(IntPtr natSchema, byte* ret);
        [DllImport(_dllName, EntryPoint = "ULNativeIndexSchemaIsUniqueIndex")]
        public static extern unsafe bool ULNativeIndexSchemaIsUniqueIndex(IntPtr natSchema, byte* ret);
        [DllImport(_dllName, EntryPoint = "ULNativeIndexSchemaIsUniqueKey")]
        public static extern unsafe bool ULNativeIndexSchemaIsUniqueKey(IntPtr natSchema, byte* ret);

        // Schema methods on DatabaseSchema
        [DllImport(_dllName, EntryPoint = "ULNativeDatabaseSchemaClose")]
        public static extern void ULNativeDatabaseSchemaClose(IntPtr natSchema);
        /// <summary>
        /// The publication count is a 32-bit int, wider than the short that GetPublicationID
        /// writes.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeDatabaseSchemaGetPublicationCount")]
        public static extern unsafe bool ULNativeDatabaseSchemaGetPublicationCount(IntPtr natSchema, int* ret);
        /// <summary>
        /// Writes a short id. GetPublicationName below takes an int pubID, so a short widens into
        /// it without loss.
        /// </summary>
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeDatabaseSchemaGetPublicationID")]
        public static extern unsafe bool ULNativeDatabaseSchemaGetPublicationID(IntPtr natSchema, string name, short* ret);
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeDatabaseSchemaGetPublicationName")]
        public static extern bool ULNativeDatabaseSchemaGetPublicationName(IntPtr natSchema, int pubID, StringBuilder sb, int capacity);
        /// <summary>
        /// Tables are counted and named with int ids, unlike the short index ids in TableSchema.
        /// </summary>
        [DllImport(_dllName, EntryPoint = "ULNativeDatabaseSchemaGetTableCount")]
        public static extern unsafe bool ULNativeDatabaseSchemaGetTableCount(IntPtr natSchema, int* ret);
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeDatabaseSchemaGetTableName")]
        public static extern bool ULNativeDatabaseSchemaGetTableName(IntPtr natSchema, int tableID, StringBuilder sb, int capacity);
        /// <summary>
        /// Looks a table up by name and writes a TableSchema handle into *ret.
        /// </summary>
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeDatabaseSchemaGetTableSchema")]
        public static extern unsafe bool ULNativeDatabaseSchemaGetTableSchema(IntPtr natSchema, string tableName, IntPtr* ret);
        
        // Filetransfer
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeFileTransfer")]
        public static extern unsafe bool ULNativeFileTransfer(bool isDownload, string fileName, string localPath, string localFileName, ULStreamType streamType, string streamParms, string userName, string remoteKey, string password, string version, bool enableResume, string[] authParms, int authParmCount, ULFileTransferResult* result, IntPtr callback);
        
        // SSW
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeSSWAdd")]
        public static extern int ULNativeSSWAdd(string messageName);
        /// <summary>
        /// The SSW entry points trade only ints and UTF-16 strings. SSWAdd and SSWCreateWindow
        /// return an int, and SSWCheckForMsg, SSWDestroyWindow and SSWPostDone take an int key, so
        /// that key stays 32 bits wide even in a 64-bit process.
        /// </summary>
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeSSWCreateWindow")]
        public static extern int ULNativeSSWCreateWindow(string className);
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeSSWCheckForMsg")]
        public static extern int ULNativeSSWCheckForMsg(int key);
        /// <summary>
        /// Takes both a key and a className, the same kind of string SSWCreateWindow takes.
        /// </summary>
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeSSWDestroyWindow")]
        public static extern int ULNativeSSWDestroyWindow(int key, string className);
        [DllImport(_dllName, CharSet = CharSet.Unicode, EntryPoint = "ULNativeSSWPostDone")]
        public static extern void ULNativeSSWPostDone(int key);

        /// <summary>
        /// Each instance method from here on forwards its arguments unchanged to the extern
        /// carrying the ULNative prefix and returns its result untouched. The wrappers add no
        /// checks, so the pointer, buffer and width rules of the externs apply to their callers
        /// too.
        /// </summary>
        public unsafe bool DBMgrDropDatabase(string connParms, ULSQLCode* code, StringBuilder parms)
        {
            return ULNativeDBMgrDropDatabase(connParms, code, parms);
        }

        public unsafe bool DBMgrCreateDatabase(string connParms, string createParms, ULSQLCode* code, StringBuilder parms)
        {
            return ULNativeDBMgrCreateDatabase(connParms, createParms, code, parms);
        }

        public unsafe bool DBMgrValidateDatabase(string connParms, int how, ULSQLCode* code, StringBuilder parms)
        {
            return ULNativeDBMgrValidateDatabase(connParms, how, code, parms);
        }

        /// <summary>
        /// No arguments and no result; only the call itself reaches native code.
        /// </summary>
        public void DBMgrSignalSyncIsComplete()
        {
            ULNativeDBMgrSignalSyncIsComplete();
        }

        /// <summary>
        /// This class stores nothing, so the returned handle exists only in the caller's hands, and
        /// the caller must keep it for ConnClose.
        /// </summary>
        public unsafe IntPtr ConnOpen(IntPtr connOpts, ULSQLCode* code, StringBuilder parms)
        {
            return ULNativeConnOpen(connOpts, code, parms);
        }

        /// <summary>
        /// Returns void, so the caller learns about the close only through the code slot and parms.
        /// </summary>
        public unsafe void ConnClose(IntPtr natConn, ULSQLCode* code, StringBuilder parms)
        {
            ULNativeConnClose(natConn, code, parms);
        }

        public unsafe bool ConnOpenTable(IntPtr natConn, string tableName, string indexName, IntPtr* ret)
        {
            return ULNativeConnOpenTable(natConn, tableName, indexName, ret);
        }

        public unsafe bool ConnGetSchema(IntPtr natConn, IntPtr* ret)
        {
            return ULNativeConnGetSchema(natConn, ret);
        }

        public bool ConnCommit(IntPtr natConn)
        {
            return ULNativeConnCommit(natConn);
        }
        public bool ConnRollback(IntPtr natConn)
        {
            return ULNativeConnRollback(natConn);
        }
        public unsafe bool ConnGlobalAutoIncrementUsage(IntPtr natConn, short* val)
        {
            return ULNativeConnGlobalAutoIncrementUsage(natConn, val);
        }
        /// <summary>
        /// Declared with UInt64 where the extern says ulong; the two are the same type.
        /// </summary>
        public unsafe bool ConnGetLastIdentity(IntPtr natConn, UInt64* val)
        {
            return ULNativeConnGetLastIdentity(natConn, val);
        }
        public bool ConnChangeEncryptionKey(IntPtr natConn, string newKey)
        {
            return ULNativeConnChangeEncryptionKey(natConn, newKey);
        }
        public unsafe bool ConnCountUploadRows(IntPtr natConn, string pubs, uint threshold, uint* count)
        {
            return ULNativeConnCountUploadRows(natConn, pubs, threshold, count);
        }
        public unsafe bool ConnGetLastDownloadTime(IntPtr natConn, string pubList, ULDateTime* ret)
        {
            return ULNativeConnGetLastDownloadTime(natConn, pubList, ret);
        }
        public unsafe bool ConnGetNewUUID(IntPtr natConn, byte* uuid)
        {
            return ULNativeConnGetNewUUID(natConn, uuid);
        }
        public bool ConnGrantConnectTo(IntPtr natConn, string uid, string pwd)
        {
            return ULNativeConnGrantConnectTo(natConn, uid, pwd);
        }
        public bool ConnResetLastDownloadTime(IntPtr natConn, string pubList)
        {
            return ULNativeConnResetLastDownloadTime(natConn, pubList);
        }
        public bool ConnRevokeConnectFrom(IntPtr natConn, string uid)
        {
            return ULNativeConnRevokeConnectFrom(natConn, uid);
        }
        public bool ConnRollbackPartialDownload(IntPtr natConn)
        {
            return ULNativeConnRollbackPartialDownload(natConn);
        }
        public bool ConnStartSynchronizationDelete(IntPtr natConn)
        {
            return ULNativeConnStartSynchronizationDelete(natConn);
        }
        public bool ConnStopSynchronizationDelete(IntPtr natConn)
        {
            return ULNativeConnStopSynchronizationDelete(natConn);
        }
        public bool ConnValidateDatabase(IntPtr natConn, short how, string tableName)
        {
            return ULNativeConnValidateDatabase(natConn, how, tableName);
        }
        /// <summary>
        /// Byte here and byte in the extern are the same type, so the pointer passes through
        /// without conversion.
        /// </summary>
        public unsafe bool ConnGetDatabaseProperty(IntPtr natConn, string propName, StringBuilder value, int capacity, Byte* isNull)
        {
            return ULNativeConnGetDatabaseProperty(natConn, propName, value, capacity, isNull);
        }
        public bool ConnSetDatabaseOption(IntPtr natConn, string optName, string value)
        {
            return ULNativeConnSetDatabaseOption(natConn, optName, value);
        }
        public bool ConnSynchronize(IntPtr natConn, string syncParms, IntPtr data)
        {
            return ULNativeConnSynchronize(natConn, syncParms, data);
        }
        /// <summary>
        /// The eight pointers must stay valid until this call returns; Int32 and int name the same
        /// type.
        /// </summary>
        public unsafe bool ConnGetSyncResult(IntPtr natConn, ULAuthStatusCode* authStatus, long* authValue, byte* ignoredRows, byte* partialDownloadRetained, ULStreamErrorCode* streamErrorCode, StringBuilder streamErrorParameters, Int32* streamErrorSystem, ULDateTime* timestamp, byte* uploadOK)
        {
            return ULNativeConnGetSyncResult(natConn, authStatus, authValue, ignoredRows, partialDownloadRetained, streamErrorCode, streamErrorParameters, streamErrorSystem, timestamp, uploadOK);
        }
        public bool ConnSetSyncListener(IntPtr natConn, IntPtr callback, bool isNull)
        {
            return ULNativeConnSetSyncListener(natConn, callback, isNull);
        }
        public void ConnTerminateSyncListener(IntPtr natConn, IntPtr callback)
        {
            ULNativeConnTerminateSyncListener(natConn, callback);
        }
        public unsafe bool ConnCancelGetNotification(IntPtr natConn, string queueName, Int32* ret)
        {
            return ULNativeConnCancelGetNotification(natConn, queueName, ret);
        }
        public bool ConnCreateNotificationQueue(IntPtr natConn, string queueName, string parameters)
        {
            return ULNativeConnCreateNotificationQueue(natConn, queueName, parameters);
        }
        public bool ConnDeclareEvent(IntPtr natConn, string eventName)
        {
            return ULNativeConnDeclareEvent(natConn, eventName);
        }
        public bool ConnDestroyNotificationQueue(IntPtr natConn, string queueName)
        {
            return ULNativeConnDestroyNotificationQueue(natConn, queueName);
        }
        public bool ConnGetNotification(IntPtr natConn, string queueName, int wait_ms, StringBuilder sb, int capacity)
        {
            return ULNativeConnGetNotification(natConn, queueName, wait_ms, sb, capacity);
        }
        public bool ConnGetNotificationParameter(IntPtr natConn, string queueName, string parameterName, StringBuilder sb, int capacity)
        {
            return ULNativeConnGetNotificationParameter(natConn, queueName, parameterName, sb, capacity);
        }
        public bool ConnRegisterForEvent(IntPtr natConn, string eventName, string objectName, string queueName, bool regNotUnreg)
        {
            return ULNativeConnRegisterForEvent(natConn, eventName, objectName, queueName, regNotUnreg);
        }
        public unsafe bool ConnSendNotification(IntPtr natConn, string queueName, string eventName, string parameters, int* ret)
        {
            return ULNativeConnSendNotification(natConn, queueName, eventName, parameters, ret);
        }
        public unsafe bool ConnTriggerEvent(IntPtr natConn, string eventName, string parameters, int* ret)
        {
            return ULNativeConnTriggerEvent(natConn, eventName, parameters, ret);
        }

        /// <summary>
        /// ecode must point at a writable int, and the returned IntPtr must reach ConnStringDestroy
        /// for that handle to be released.
        /// </summary>
        public unsafe IntPtr ConnStringCreate(string connString, int* ecode)
        {
            return ULNativeConnStringCreate(connString, ecode);
        }
        public void ConnStringDestroy(IntPtr natObj)
        {
            ULNativeConnStringDestroy(natObj);
        }
        public int ConnStringGetFullString(IntPtr natObj, StringBuilder sb, int capacity)
        {
            return ULNativeConnStringGetFullString(natObj, sb, capacity);
        }
        public bool ConnStringGetItem(IntPtr natObj, string name, StringBuilder value, int capacity)
        {
            return ULNativeConnStringGetItem(natObj, name, value, capacity);
        }
        public bool ConnStringAppendItem(IntPtr natObj, string name, string value)
        {
            return ULNativeConnStringAppendItem(natObj, name, value);
        }

        public ULSQLCode ConnGetErrorCode(IntPtr natConn)
        {
            return ULNativeConnGetErrorCode(natConn);
        }
        public int ConnGetErrorParameterCount(IntPtr natConn)
        {
            return ULNativeConnGetErrorParameterCount(natConn);
        }
        public void ConnGetErrorParameter(IntPtr natConn, int index, StringBuilder sb, int capacity)
        {
            ULNativeConnGetErrorParameter(natConn, index, sb, capacity);
        }
        public int ConnGetSQLCount(IntPtr natConn)
        {
            return ULNativeConnGetSQLCount(natConn);
        }

        /// <summary>
        /// The returned IntPtr is the natObj for the callback calls and for CallbackDestroy.
        /// </summary>
        public IntPtr CallbackCreate()
        {
            return ULNativeCallbackCreate();
        }
        public void CallbackDestroy(IntPtr natObj)
        {
            ULNativeCallbackDestroy(natObj);
        }
        public unsafe bool SyncCallback(IntPtr natObj, ULSyncStatus* status, StringBuilder tableName, int capacity)
        {
            return ULNativeSyncCallback(natObj, status, tableName, capacity);
        }
        public void SyncCallbackDone(IntPtr natObj, bool cancel)
        {
            ULNativeSyncCallbackDone(natObj, cancel);
        }
        public unsafe bool FileTransferCallback(IntPtr natObj, ULFileTransferStatus* status)
        {
            return ULNativeFileTransferCallback(natObj, status);
        }
        public void FileTransferCallbackDone(IntPtr natObj, bool cancel)
        {
            ULNativeFileTransferCallbackDone(natObj, cancel);
        }

        /// <summary>
        /// ret must point at a writable IntPtr; the value written there becomes natPrepStmt.
        /// </summary>
        public unsafe bool PrepStmtPrepare(IntPtr natConn, string sql, IntPtr* ret)
        {
            return ULNativePrepStmtPrepare(natConn, sql, ret);
        }
        public void PrepStmtClose(IntPtr natPrepStmt)
        {
            ULNativePrepStmtClose(natPrepStmt);
        }
        public unsafe bool PrepStmtGetSchema(IntPtr natPrepStmt, IntPtr* ret)
        {
            return ULNativePrepStmtGetSchema(natPrepStmt, ret);
        }
        public bool PrepStmtExecuteStatement(IntPtr natPrepStmt)
        {
            return ULNativePrepStmtExecuteStatement(natPrepStmt);
        }
        /// <summary>
        /// ret receives a natRS handle that ResultSetClose takes back.
        /// </summary>
        public unsafe bool PrepStmtExecuteQuery(IntPtr natPrepStmt, IntPtr* ret)
        {
            return ULNativePrepStmtExecuteQuery(natPrepStmt, ret);
        }
        public unsafe bool PrepStmtHasResultSet(IntPtr natPrepStmt, byte* ret)
        {
            return ULNativePrepStmtHasResultSet(natPrepStmt, ret);
        }
        public bool PrepStmtGetPlan(IntPtr natPrepStmt, StringBuilder plan, int capacity)
        {
            return ULNativePrepStmtGetPlan(natPrepStmt, plan, capacity);
        }
        public unsafe bool PrepStmtGetPlanSize(IntPtr natPrepStmt, int* size)
        {
            return ULNativePrepStmtGetPlanSize(natPrepStmt, size);
        }
        public unsafe bool PrepStmtGetRowsAffectedCount(IntPtr natPrepStmt, int* ret)
        {
            return ULNativePrepStmtGetRowsAffectedCount(natPrepStmt, ret);
        }

        /// <summary>
        /// pid is ushort in every setter wrapper, matching the externs.
        /// </summary>
        public bool PrepStmtSetParameterNull(IntPtr natPrepStmt, ushort pid)
        {
            return ULNativePrepStmtSetParameterNull(natPrepStmt, pid);
        }
        public bool PrepStmtSetParameterBool(IntPtr natPrepStmt, ushort pid, bool value)
        {
            return ULNativePrepStmtSetParameterBool(natPrepStmt, pid, value);
        }
        public bool PrepStmtSetParameterByte(IntPtr natPrepStmt, ushort pid, byte value)
        {
            return ULNativePrepStmtSetParameterByte(natPrepStmt, pid, value);
        }
        public unsafe bool PrepStmtSetParameterBytes(IntPtr natPrepStmt, ushort pid, byte* value, int length)
        {
            return ULNativePrepStmtSetParameterBytes(natPrepStmt, pid, value, length);
        }
        public unsafe bool PrepStmtSetParameterDateTime(IntPtr natPrepStmt, ushort pid, ULDateTime* value)
        {
            return ULNativePrepStmtSetParameterDateTime(natPrepStmt, pid, value);
        }
        public bool PrepStmtSetParameterInt16(IntPtr natPrepStmt, ushort pid, short value)
        {
            return ULNativePrepStmtSetParameterInt16(natPrepStmt, pid, value);
        }
        public bool PrepStmtSetParameterUInt16(IntPtr natPrepStmt, ushort pid, ushort value)
        {
            return ULNativePrepStmtSetParameterUInt16(natPrepStmt, pid, value);
        }
        public bool PrepStmtSetParameterInt32(IntPtr natPrepStmt, ushort pid, int value)
        {
            return ULNativePrepStmtSetParameterInt32(natPrepStmt, pid, value);
        }
        public bool PrepStmtSetParameterUInt32(IntPtr natPrepStmt, ushort pid, uint value)
        {
            return ULNativePrepStmtSetParameterUInt32(natPrepStmt, pid, value);
        }
        public bool PrepStmtSetParameterInt64(IntPtr natPrepStmt, ushort pid, long value)
        {
            return ULNativePrepStmtSetParameterInt64(natPrepStmt, pid, value);
        }
        public bool PrepStmtSetParameterUInt64(IntPtr natPrepStmt, ushort pid, ulong value)
        {
            return ULNativePrepStmtSetParameterUInt64(natPrepStmt, pid, value);
        }
        public unsafe bool PrepStmtSetParameterGuid(IntPtr natPrepStmt, ushort pid, byte* value)
        {
            return ULNativePrepStmtSetParameterGuid(natPrepStmt, pid, value);
        }
        public bool PrepStmtSetParameterFloat(IntPtr natPrepStmt, ushort pid, float value)
        {
            return ULNativePrepStmtSetParameterFloat(natPrepStmt, pid, value);
        }
        public bool PrepStmtSetParameterDouble(IntPtr natPrepStmt, ushort pid, double value)
        {
            return ULNativePrepStmtSetParameterDouble(natPrepStmt, pid, value);
        }
        public bool PrepStmtSetParameterString(IntPtr natPrepStmt, ushort pid, string value)
        {
            return ULNativePrepStmtSetParameterString(natPrepStmt, pid, value);
        }
        public bool PrepStmtAppendParameterStringChunk(IntPtr natPrepStmt, ushort pid, string value)
        {
            return ULNativePrepStmtAppendParameterStringChunk(natPrepStmt, pid, value);
        }
        public unsafe bool PrepStmtAppendParameterByteChunk(IntPtr natPrepStmt, ushort pid, byte* value, int length)
        {
            return ULNativePrepStmtAppendParameterByteChunk(natPrepStmt, pid, value, length);
        }

        /// <summary>
        /// Returns void, so closing a result set reports no outcome.
        /// </summary>
        public void ResultSetClose(IntPtr natRS)
        {
            ULNativeResultSetClose(natRS);
        }

        public unsafe bool ResultSetGetSchema(IntPtr natRS, IntPtr* ret)
        {
            return ULNativeResultSetGetSchema(natRS, ret);
        }
        public bool ResultSetUpdateBegin(IntPtr natRS)
        {
            return ULNativeResultSetUpdateBegin(natRS);
        }
        public bool ResultSetUpdate(IntPtr natRS)
        {
            return ULNativeResultSetUpdate(natRS);
        }
        public bool ResultSetDelete(IntPtr natRS)
        {
            return ULNativeResultSetDelete(natRS);
        }

        public unsafe bool ResultSetHasRows(IntPtr natRS, byte* ret)
        {
            return ULNativeResultSetHasRows(natRS, ret);
        }
        public unsafe bool ResultSetGetRowCount(IntPtr natRS, int threshold, int* count)
        {
            return ULNativeResultSetGetRowCount(natRS, threshold, count);
        }
        public unsafe bool ResultSetIsBeforeFirst(IntPtr natRS, byte* ret)
        {
            return ULNativeResultSetIsBeforeFirst(natRS, ret);
        }
        public unsafe bool ResultSetIsAfterLast(IntPtr natRS, byte* ret)
        {
            return ULNativeResultSetIsAfterLast(natRS, ret);
        }
        public bool ResultSetBeforeFirst(IntPtr natRS)
        {
            return ULNativeResultSetBeforeFirst(natRS);
        }
        public bool ResultSetAfterLast(IntPtr natRS)
        {
            return ULNativeResultSetAfterLast(natRS);
        }
        public unsafe bool ResultSetFirst(IntPtr natRS, byte* ret)
        {
            return ULNativeResultSetFirst(natRS, ret);
        }
        public unsafe bool ResultSetLast(IntPtr natRS, byte* ret)
        {
            return ULNativeResultSetLast(natRS, ret);
        }
        public unsafe bool ResultSetNext(IntPtr natRS, byte* ret)
        {
            return ULNativeResultSetNext(natRS, ret);
        }
        public unsafe bool ResultSetPrevious(IntPtr natRS, byte* ret)
        {
            return ULNativeResultSetPrevious(natRS, ret);
        }
        public unsafe bool ResultSetRelative(IntPtr natRS, int offset, byte* ret)
        {
            return ULNativeResultSetRelative(natRS, offset, ret);
        }
        
        public unsafe bool ResultSetGetBool(IntPtr natRS, short colID, byte* value)
        {
            return ULNativeResultSetGetBool(natRS, colID, value);
        }
        public unsafe bool ResultSetGetByte(IntPtr natRS, short colID, byte* value)
        {
            return ULNativeResultSetGetByte(natRS, colID, value);
        }
        /// <summary>
        /// The buffer behind dst must cover dstOffset plus count bytes, because the value is passed
        /// through unchanged.
        /// </summary>
        public unsafe bool ResultSetGetBytes(IntPtr natRS, short colID, long srcOffset, byte* dst, int dstOffset, int count, long* ret)
        {
            return ULNativeResultSetGetBytes(natRS, colID, srcOffset, dst, dstOffset, count, ret);
        }
        public unsafe bool ResultSetGetBinaryLength(IntPtr natRS, short colID, long* ret)
        {
            return ULNativeResultSetGetBinaryLength(natRS, colID, ret);
        }
        public unsafe bool ResultSetGetChars(IntPtr natRS, short colID, long srcOffset, char* dst, int dstOffset, int count, long* ret)
        {
            return ULNativeResultSetGetChars(natRS, colID, srcOffset, dst, dstOffset, count, ret);
        }
        public unsafe bool ResultSetGetDateTime(IntPtr natRS, short colID, ULDateTime* value)
        {
            return ULNativeResultSetGetDateTime(natRS, colID, value);
        }
        public unsafe bool ResultSetGetDouble(IntPtr natRS, short colID, double* value)
        {
            return ULNativeResultSetGetDouble(natRS, colID, value);
        }
        public unsafe bool ResultSetGetFloat(IntPtr natRS, short colID, float* value)
        {
            return ULNativeResultSetGetFloat(natRS, colID, value);
        }
        public unsafe bool ResultSetGetInt16(IntPtr natRS, short colID, Int16* value)
        {
            return ULNativeResultSetGetInt16(natRS, colID, value);
        }
        public unsafe bool ResultSetGetInt32(IntPtr natRS, short colID, Int32* value)
        {
            return ULNativeResultSetGetInt32(natRS, colID, value);
        }
        public unsafe bool ResultSetGetInt64(IntPtr natRS, short colID, Int64* value)
        {
            return ULNativeResultSetGetInt64(natRS, colID, value);
        }
        /// <summary>
        /// length must not exceed the StringBuilder's Capacity, since the marshaled buffer is sized
        /// from Capacity.
        /// </summary>
        public bool ResultSetGetString(IntPtr natRS, short colID, StringBuilder value, int length)
        {
            return ULNativeResultSetGetString(natRS, colID, value, length);
        }
        public unsafe bool ResultSetGetStringLength(IntPtr natRS, short colID, long* ret)
        {
            return ULNativeResultSetGetStringLength(natRS, colID, ret);
        }
        public unsafe bool ResultSetGetUInt16(IntPtr natRS, short colID, UInt16* value)
        {
            return ULNativeResultSetGetUInt16(natRS, colID, value);
        }
        public unsafe bool ResultSetGetUInt32(IntPtr natRS, short colID, UInt32* value)
        {
            return ULNativeResultSetGetUInt32(natRS, colID, value);
        }
        public unsafe bool ResultSetGetUInt64(IntPtr natRS, short colID, UInt64* value)
        {
            return ULNativeResultSetGetUInt64(natRS, colID, value);
        }
        public unsafe bool ResultSetGetGuid(IntPtr natRS, short colID, byte* value)
        {
            return ULNativeResultSetGetGuid(natRS, colID, value);
        }
        public unsafe bool ResultSetIsNull(IntPtr natRS, short colID, byte* value)
        {
            return ULNativeResultSetIsNull(natRS, colID, value);
        }

        public bool ResultSetSetBool(IntPtr natRS, short colID, bool value)
        {
            return ULNativeResultSetSetBool(natRS, colID, value);
        }
        public bool ResultSetSetByte(IntPtr natRS, short colID, byte value)
        {
            return ULNativeResultSetSetByte(natRS, colID, value);
        }
        public unsafe bool ResultSetSetBytes(IntPtr natRS, short colID, byte* value, int length)
        {
            return ULNativeResultSetSetBytes(natRS, colID, value, length);
        }
        public unsafe bool ResultSetSetDateTime(IntPtr natRS, short colID, ULDateTime* value)
        {
            return ULNativeResultSetSetDateTime(natRS, colID, value);
        }
        public bool ResultSetSetDouble(IntPtr natRS, short colID, double value)
        {
            return ULNativeResultSetSetDouble(natRS, colID, value);
        }
        public bool ResultSetSetFloat(IntPtr natRS, short colID, float value)
        {
            return ULNativeResultSetSetFloat(natRS, colID, value);
        }
        public bool ResultSetSetInt16(IntPtr natRS, short colID, Int16 value)
        {
            return ULNativeResultSetSetInt16(natRS, colID, value);
        }
        public bool ResultSetSetInt32(IntPtr natRS, short colID, Int32 value)
        {
            return ULNativeResultSetSetInt32(natRS, colID, value);
        }
        public bool ResultSetSetInt64(IntPtr natRS, short colID, Int64 value)
        {
            return ULNativeResultSetSetInt64(natRS, colID, value);
        }
        public bool ResultSetSetString(IntPtr natRS, short colID, string value)
        {
            return ULNativeResultSetSetString(natRS, colID, value);
        }
        public bool ResultSetSetUInt16(IntPtr natRS, short colID, UInt16 value)
        {
            return ULNativeResultSetSetUInt16(natRS, colID, value);
        }
        public bool ResultSetSetUInt32(IntPtr natRS, short colID, UInt32 value)
        {
            return ULNativeResultSetSetUInt32(natRS, colID, value);
        }
        public bool ResultSetSetUInt64(IntPtr natRS, short colID, UInt64 value)
        {
            return ULNativeResultSetSetUInt64(natRS, colID, value);
        }
        public unsafe bool ResultSetSetGuid(IntPtr natRS, short colID, byte* value)
        {
            return ULNativeResultSetSetGuid(natRS, colID, value);
        }

        public bool ResultSetSetDefault(IntPtr natRS, short colID)
        {
            return ULNativeResultSetSetDefault(natRS, colID);
        }
        public bool ResultSetSetNull(IntPtr natRS, short colID)
        {
            return ULNativeResultSetSetNull(natRS, colID);
        }
        public unsafe bool ResultSetAppendBytes(IntPtr natRS, short colID, byte* value, int offset, int size)
        {
            return ULNativeResultSetAppendBytes(natRS, colID, value, offset, size);
        }
        public unsafe bool ResultSetAppendChars(IntPtr natRS, short colID, char* value, int offset, int size)
        {
            return ULNativeResultSetAppendChars(natRS, colID, value, offset, size);
        }
        
        // Table methods given room
        public bool TableDeleteAllRows(IntPtr natRS)
        {
            // The Table wrappers below forward natRS exactly as the ResultSet wrappers do.
            return ULNativeTableDeleteAllRows(natRS);
        }
        public bool TableFindBegin(IntPtr natRS)
        {
            return ULNativeTableFindBegin(natRS);
        }
        public unsafe bool TableFindFirst(IntPtr natRS, short numColumns, byte* ret)
        {
            return ULNativeTableFindFirst(natRS, numColumns, ret);
        }
        public unsafe bool TableFindLast(IntPtr natRS, short numColumns, byte* ret)
        {
            return ULNativeTableFindLast(natRS, numColumns, ret);
        }
        public unsafe bool TableFindNext(IntPtr natRS, short numColumns, byte* ret)
        {
            return ULNativeTableFindNext(natRS, numColumns, ret);
        }
        public unsafe bool TableFindPrevious(IntPtr natRS, short numColumns, byte* ret)
        {
            return ULNativeTableFindPrevious(natRS, numColumns, ret);
        }
        public unsafe bool TableGetTableSchema(IntPtr natRS, IntPtr* ret)
        {
            return ULNativeTableGetTableSchema(natRS, ret);
        }
        public bool TableInsertBegin(IntPtr natRS)
        {
            return ULNativeTableInsertBegin(natRS);
        }
        public bool TableInsert(IntPtr natRS)
        {
            return ULNativeTableInsert(natRS);
        }
        public bool TableLookupBegin(IntPtr natRS)
        {
            return ULNativeTableLookupBegin(natRS);
        }
        public unsafe bool TableLookupForward(IntPtr natRS, short numColumns, byte* ret)
        {
            return ULNativeTableLookupForward(natRS, numColumns, ret);
        }
        public unsafe bool TableLookupBackward(IntPtr natRS, short numColumns, byte* ret)
        {
            return ULNativeTableLookupBackward(natRS, numColumns, ret);
        }
        public bool TableTruncateTable(IntPtr natRS)
        {
            return ULNativeTableTruncateTable(natRS);
        }
        
        // Schema methods on ResultSet
        public unsafe bool ResultSetSchemaGetColumnCount(IntPtr natRSS, short* count)
        {
            // Schema wrappers take natRSS, the handle from ResultSetGetSchema or
            // PrepStmtGetSchema.
            return ULNativeResultSetSchemaGetColumnCount(natRSS, count);
        }
        public unsafe bool ResultSetSchemaGetColumnID(IntPtr natRSS, string name, short* id)
        {
            return ULNativeResultSetSchemaGetColumnID(natRSS, name, id);
        }
        public bool ResultSetSchemaGetColumnName(IntPtr natRSS, short colID, StringBuilder name, int capacity, ULColumnNameType type)
        {
            return ULNativeResultSetSchemaGetColumnName(natRSS, colID, name, capacity, type);
        }
        public unsafe bool ResultSetSchemaGetColumnSize(IntPtr natRSS, short colID, int* size)
        {
            return ULNativeResultSetSchemaGetColumnSize(natRSS, colID, size);
        }
        public unsafe bool ResultSetSchemaGetColumnScale(IntPtr natRSS, short colID, int* scale)
        {
            return ULNativeResultSetSchemaGetColumnScale(natRSS, colID, scale);
        }
        public unsafe bool ResultSetSchemaGetColumnPrecision(IntPtr natRSS, short colID, int* precision)
        {
            return ULNativeResultSetSchemaGetColumnPrecision(natRSS, colID, precision);
        }
        /// <summary>
        /// The short is written through the scale pointer unchanged.
        /// </summary>
        public unsafe bool ResultSetSchemaGetColumnType(IntPtr natRSS, short colID, short* scale)
        {
            return ULNativeResultSetSchemaGetColumnType(natRSS, colID, scale);
        }
        public unsafe bool ResultSetSchemaIsAliased(IntPtr natRSS, short colID, byte* ret)
        {
            return ULNativeResultSetSchemaIsAliased(natRSS, colID, ret);
        }

        // Schema methods on TableSchema
        public void TableSchemaClose(IntPtr natSchema)
        {
            // Returns void, so closing a table schema reports nothing.
            ULNativeTableSchemaClose(natSchema);
        }
        public bool TableSchemaGetColumnDefault(IntPtr natSchema, short colID, StringBuilder value, int capacity)
        {
            return ULNativeTableSchemaGetColumnDefault(natSchema, colID, value, capacity);
        }
        public unsafe bool TableSchemaGetColumnPartitionSize(IntPtr natSchema, short colID, ulong* value)
        {
            return ULNativeTableSchemaGetColumnPartitionSize(natSchema, colID, value);
        }
        public unsafe bool TableSchemaGetIndexCount(IntPtr natSchema, short* count)
        {
            return ULNativeTableSchemaGetIndexCount(natSchema, count);
        }
        public bool TableSchemaGetIndexName(IntPtr natSchema, short indexID, StringBuilder name, int capacity)
        {
            return ULNativeTableSchemaGetIndexName(natSchema, indexID, name, capacity);
        }
        public unsafe bool TableSchemaGetIndexSchema(IntPtr natSchema, string name, IntPtr* ret)
        {
            return ULNativeTableSchemaGetIndexSchema(natSchema, name, ret);
        }
        public bool TableSchemaGetOptimalIndex(IntPtr natSchema, short colID, StringBuilder value, int capacity)
        {
            return ULNativeTableSchemaGetOptimalIndex(natSchema, colID, value, capacity);
        }
        public unsafe bool TableSchemaGetPrimaryKey(IntPtr natSchema, IntPtr* ret)
        {
            return ULNativeTableSchemaGetPrimaryKey(natSchema, ret);
        }
        public bool TableSchemaGetPublicationPredicate(IntPtr natSchema, string pubName, StringBuilder pred, int capacity)
        {
            return ULNativeTableSchemaGetPublicationPredicate(natSchema, pubName, pred, capacity);
        }
        public unsafe bool TableSchemaIsColumnAutoIncrement(IntPtr natSchema, short colID, byte* ret)
        {
            return ULNativeTableSchemaIsColumnAutoIncrement(natSchema, colID, ret);
        }
        public unsafe bool TableSchemaIsColumnCurrentDate(IntPtr natSchema, short colID, byte* ret)
        {
            return ULNativeTableSchemaIsColumnCurrentDate(natSchema, colID, ret);
        }
        public unsafe bool TableSchemaIsColumnCurrentTime(IntPtr natSchema, short colID, byte* ret)
        {
            return ULNativeTableSchemaIsColumnCurrentTime(natSchema, colID, ret);
        }
        public unsafe bool TableSchemaIsColumnCurrentTimestamp(IntPtr natSchema, short colID, byte* ret)
        {
            return ULNativeTableSchemaIsColumnCurrentTimestamp(natSchema, colID, ret);
        }
        public unsafe bool TableSchemaIsColumnCurrentUTCTimestamp(IntPtr natSchema, short colID, byte* ret)
        {
            return ULNativeTableSchemaIsColumnCurrentUTCTimestamp(natSchema, colID, ret);
        }
        public unsafe bool TableSchemaIsColumnGlobalAutoIncrement(IntPtr natSchema, short colID, byte* ret)
        {
            return ULNativeTableSchemaIsColumnGlobalAutoIncrement(natSchema, colID, ret);
        }
        public unsafe bool TableSchemaIsColumnNewUUID(IntPtr natSchema, short colID, byte* ret)
        {
            return ULNativeTableSchemaIsColumnNewUUID(natSchema, colID, ret);
        }
        public unsafe bool TableSchemaIsColumnNullable(IntPtr natSchema, short colID, byte* ret)
        {
            return ULNativeTableSchemaIsColumnNullable(natSchema, colID, ret);
        }
        public unsafe bool TableSchemaIsInPublication(IntPtr natSchema, string pubName, byte* ret)
        {
            return ULNativeTableSchemaIsInPublication(natSchema, pubName, ret);
        }
        public unsafe bool TableSchemaIsNeverSynchronized(IntPtr natSchema, byte* ret)
        {
            return ULNativeTableSchemaIsNeverSynchronized(natSchema, ret);
        }
        public unsafe bool TableSchemaUploadUnchangedRows(IntPtr natSchema, byte* ret)
        {
            return ULNativeTableSchemaUploadUnchangedRows(natSchema, ret);
        }

        // Schema methods on IndexSchema
        public void IndexSchemaClose(IntPtr natSchema)
        {
            // Takes an IndexSchema handle from GetIndexSchema or GetPrimaryKey.
            ULNativeIndexSchemaClose(natSchema);
        }
        public unsafe bool IndexSchemaGetColumnCount(IntPtr natSchema, short* count)
        {
            return ULNativeIndexSchemaGetColumnCount(natSchema, count);
        }
        public bool IndexSchemaGetColumnName(IntPtr natSchema, short colOrdinalInIndex, StringBuilder sb, int capacity)
        {
            return ULNativeIndexSchemaGetColumnName(natSchema, colOrdinalInIndex, sb, capacity);
        }
        public bool IndexSchemaGetName(IntPtr natSchema, StringBuilder sb, int capacity)
        {
            return ULNativeIndexSchemaGetName(natSchema, sb, capacity);
        }
        public bool IndexSchemaGetReferencedIndexName(IntPtr natSchema, StringBuilder sb, int capacity)
        {
            return ULNativeIndexSchemaGetReferencedIndexName(natSchema, sb, capacity);
        }
        public bool IndexSchemaGetReferencedTableName(IntPtr natSchema, StringBuilder sb, int capacity)
        {
            return ULNativeIndexSchemaGetReferencedTableName(natSchema, sb, capacity);
        }
        public unsafe bool IndexSchemaIsColumnDescending(IntPtr natSchema, string name, byte* ret)
        {
            return ULNativeIndexSchemaIsColumnDescending(natSchema, name, ret);
        }
        public unsafe bool IndexSchemaIsForeignKey(IntPtr natSchema, byte* ret)
        {
            return ULNativeIndexSchemaIsForeignKey(natSchema, ret);
        }
        public unsafe bool IndexSchemaIsForeignKeyCheckOnCommit(IntPtr natSchema, byte* ret)
        {
            return ULNativeIndexSchemaIsForeignKeyCheckOnCommit(natSchema, ret);
        }
        public unsafe bool IndexSchemaIsForeignKeyNullable(IntPtr natSchema, byte* ret)
        {
            return ULNativeIndexSchemaIsForeignKeyNullable(natSchema, ret);
        }
        public unsafe bool IndexSchemaIsPrimaryKey(IntPtr natSchema, byte* ret)
        {
            return ULNativeIndexSchemaIsPrimaryKey(natSchema, ret);
        }
        public unsafe bool IndexSchemaIsUniqueIndex(IntPtr natSchema, byte* ret)
        {
            return ULNativeIndexSchemaIsUniqueIndex(natSchema, ret);
        }
        public unsafe bool IndexSchemaIsUniqueKey(IntPtr natSchema, byte* ret)
        {
            return ULNativeIndexSchemaIsUniqueKey(natSchema, ret);
        }

        // Schema methods on DatabaseSchema
        public void DatabaseSchemaClose(IntPtr natSchema)
        {
            // Takes the handle ConnGetSchema wrote.
            ULNativeDatabaseSchemaClose(natSchema);
        }
        public unsafe bool DatabaseSchemaGetPublicationCount(IntPtr natSchema, int* ret)
        {
            return ULNativeDatabaseSchemaGetPublicationCount(natSchema, ret);
        }
        /// <summary>
        /// ret must point at a 2-byte short, not an int.
        /// </summary>
        public unsafe bool DatabaseSchemaGetPublicationID(IntPtr natSchema, string name, short* ret)
        {
            return ULNativeDatabaseSchemaGetPublicationID(natSchema, name, ret);
        }
        public bool DatabaseSchemaGetPublicationName(IntPtr natSchema, int pubID, StringBuilder sb, int capacity)
        {
            return ULNativeDatabaseSchemaGetPublicationName(natSchema, pubID, sb, capacity);
        }
        public unsafe bool DatabaseSchemaGetTableCount(IntPtr natSchema, int* ret)
        {
            return ULNativeDatabaseSchemaGetTableCount(natSchema, ret);
        }
        public bool DatabaseSchemaGetTableName(IntPtr natSchema, int tableID, StringBuilder sb, int capacity)
        {
            return ULNativeDatabaseSchemaGetTableName(natSchema, tableID, sb, capacity);
        }
        public unsafe bool DatabaseSchemaGetTableSchema(IntPtr natSchema, string tableName, IntPtr* ret)
        {
            return ULNativeDatabaseSchemaGetTableSchema(natSchema, tableName, ret);
        }

        // Filetransfer
        public unsafe bool FileTransfer(bool isDownload, string fileName, string localPath, string localFileName, ULStreamType streamType, string streamParms, string userName, string remoteKey, string password, string version, bool enableResume, string[] authParms, int authParmCount, ULFileTransferResult* result, IntPtr callback)
        {
            // All fifteen arguments pass straight through. Under CharSet.Unicode, authParms, a
            // string[], is sent as a native array of UTF-16 string pointers, with null entries as
            // null pointers. authParmCount travels separately: an array of 3 with a count of 2
            // sends three pointers but names two. result points at a caller's ULFileTransferResult
            // struct, and isDownload and enableResume become 4-byte BOOLs.
            return ULNativeFileTransfer(isDownload, fileName, localPath, localFileName, streamType, streamParms, userName, remoteKey, password, version, enableResume, authParms, authParmCount, result, callback);
        }        
        
        // SSW
        public int SSWAdd(string messageName)
        {
            // Returns the int the native call gives, unchanged.
            return ULNativeSSWAdd(messageName);
        }
        public int SSWCreateWindow(string className)
        {
            return ULNativeSSWCreateWindow(className);
        }
        public int SSWCheckForMsg(int key)
        {
            // key is the only argument and the int result is passed back as is.
            return ULNativeSSWCheckForMsg(key);
        }
        public int SSWDestroyWindow(int key, string className)
        {
            // Both key and className must be supplied.
            return ULNativeSSWDestroyWindow(key, className);
        }
        public void SSWPostDone(int key)
        {
            // Returns void, so nothing comes back from this call.
            ULNativeSSWPostDone(key);
        }
    }
}
