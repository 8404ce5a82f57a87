/*
 * Represents a closed set of three connection kinds, NET, ODBC and OLEDB, each identified by an
 * integer tag of 0, 1 or 2. The static NET, ODBC and OLEDB properties return one shared instance
 * per case. Equality, hashing and ordering all read only the tag, so values compare by case and
 * sort in tag order. ToString maps the tag to a display label. The Is* properties and Tag expose
 * the case so callers can branch on it.
 */
namespace SqlDynamite.Common
{
    using Microsoft.FSharp.Core;
    using System;
    using System.Collections;

    [global::System.Serializable, global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Auto, CharSet = global::System.Runtime.InteropServices.CharSet.Auto), global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}"), CompilationMapping(SourceConstructFlags.SumType)]
    public sealed class ConnectionType : IEquatable<ConnectionType>, IStructuralEquatable, IComparable<ConnectionType>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// Case number: 0 for NET, 1 for ODBC, 2 for OLEDB. Every comparison, hash and label below
        /// reads only this value.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly int _tag;
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal static readonly ConnectionType _unique_NET = new ConnectionType(0);
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal static readonly ConnectionType _unique_ODBC = new ConnectionType(1);
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal static readonly ConnectionType _unique_OLEDB = new ConnectionType(2);

        [global::System.Diagnostics.DebuggerNonUserCode]
        internal ConnectionType(int _tag)
        {
            this._tag = _tag;
        }

        /// <summary>
        /// Orders by tag difference, so only the sign is meaningful, not the size. ODBC against
        /// OLEDB gives 1 - 2 = -1, and NET against OLEDB gives 0 - 2 = -2. A null argument sorts
        /// before any instance, so the result is 1.
        /// </summary>
        public int CompareTo(ConnectionType obj)
        {
            if (this == null)
            {
                return (obj == null) ? 0 : -1;
            }
            if (obj == null)
            {
                return 1;
            }
            int j = this._tag;
            int i = obj._tag;
            return ((j != i) ? (j - i) : 0);
        }

        /// <summary>
        /// An argument that is not a ConnectionType fails the cast with InvalidCastException. A
        /// null argument passes through as a null ConnectionType and yields 1.
        /// </summary>
        public int CompareTo(object obj)
        {
            return this.CompareTo((ConnectionType) obj);
        }

        /// <summary>
        /// The supplied comparer is never consulted, so the result matches the typed CompareTo for
        /// the same pair.
        /// </summary>
        public int CompareTo(object obj, IComparer comp)
        {
            ConnectionType type = (ConnectionType) obj;
            if (this == null)
            {
                return (type == null) ? 0 : -1;
            }
            if (type == null)
            {
                return 1;
            }
            int j = this._tag;
            int i = type._tag;
            return ((j != i) ? (j - i) : 0);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        internal object __DebugDisplay()
        {
            // Renders the value with the F# structured %A printer, which the DebuggerDisplay
            // attribute on the class shows in the debugger.
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<ConnectionType, string>>(new PrintfFormat<FSharpFunc<ConnectionType, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);
        }

        /// <summary>
        /// The hash is the tag itself, so NET, ODBC and OLEDB hash to 0, 1 and 2. This stays
        /// consistent with the tag-based Equals, because equal values always share a tag.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            if (this != null)
            {
                return this._tag;
            }
            return 0;
        }

        /// <summary>
        /// Any object that is not a ConnectionType, including null, makes the as-cast yield null
        /// and the result false. The comparer is ignored.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            if (this == null)
            {
                return obj == null;
            }
            ConnectionType y = obj as ConnectionType;
            if (y == null)
            {
                return false;
            }
            return this._tag == y._tag;
        }

        public bool Equals(ConnectionType obj)
        {
            if (this != null)
            {
                if (obj == null)
                {
                    return false;
                }
                return this._tag == obj._tag;
            }
            return obj == null;
        }

        public override int GetHashCode()
        {
            return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        /// <summary>
        /// The as-cast turns objects of other types into null, which the typed Equals then reports
        /// as unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as ConnectionType);
        }

        /// <summary>
        /// Maps the tag to its label. A tag outside 0 to 2 falls through to the ".NET" label, the
        /// same as case 0.
        /// </summary>
        public override string ToString()
        {
            switch (this.Tag)
            {
                case 0:
                    return ".NET";

                case 1:
                    return "ODBC";

                case 2:
                    return "OLEDB";
            }
            return ".NET";
        }

        [global::System.Diagnostics.DebuggerNonUserCode, global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        public static ConnectionType NET
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
            get
            {
                return _unique_NET;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode, global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsNET
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return (this.Tag == 0);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode, global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        public static ConnectionType ODBC
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
            get
            {
                return _unique_ODBC;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode, global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsODBC
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return (this.Tag == 1);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode, global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        public static ConnectionType OLEDB
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
            get
            {
                return _unique_OLEDB;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode, global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsOLEDB
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return (this.Tag == 2);
            }
        }

        /// <summary>
        /// Exposes the raw case number for switch-style branching. IsNET, IsODBC and IsOLEDB are
        /// shorthand for testing this value against 0, 1 and 2.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode, global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        public int Tag
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return this._tag;
            }
        }
    }
}
