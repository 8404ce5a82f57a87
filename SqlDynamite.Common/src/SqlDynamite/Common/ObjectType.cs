/*
 * Models the object kinds as a closed set of sixteen shared instances, each carrying an integer
 * tag from 0 to 15. The tag drives everything: ToString looks the name up in _names by tag,
 * equality and hashing use the tag alone, and ordering sorts by tag. Each static property returns
 * its case's single instance, and each Is property tests the tag for one case. The
 * CompilationMapping attributes mark the type and its cases the way the F# compiler marks a union
 * type.
 */
namespace SqlDynamite.Common
{
    using Microsoft.FSharp.Core;
    using System;
    using System.Collections;

    /// <summary>
    /// The kinds of database object a search can look for, as a sixteen-case choice shaped like
    /// ConnectionType. The case order is the order of CheckBoxes.Boxes, so a box's index is the
    /// case's Tag; ToString gives the case name.
    /// </summary>
    [Serializable, global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}"), CompilationMapping(SourceConstructFlags.SumType)]
    public sealed class ObjectType : IEquatable<ObjectType>, IStructuralEquatable, IComparable<ObjectType>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// Indexed by tag, so entry n must be the name of the case built with tag n; reordering it
        /// changes what ToString gives for every case that moves.
        /// </summary>
        private static readonly string[] _names = { "TABLE", "PRIMARY_KEY", "FOREIGN_KEY", "INDEX", "SEQUENCE", "PROCEDURE", "FUNCTION", "VIEW", "TRIGGER", "PACKAGE", "SYNONYM", "TYPE", "JOB", "REPORT", "SERVICE_QUEUE", "COMPUTED_COLUMN" };

        /// <summary>
        /// The case number, fixed at construction; every comparison, hash and name comes from it.
        /// </summary>
        internal readonly int _tag;
        /// <summary>
        /// One shared instance per case, built once when the type initializes; the static
        /// properties hand these out.
        /// </summary>
        internal static readonly ObjectType _unique_TABLE = new ObjectType(0);
        internal static readonly ObjectType _unique_PRIMARY_KEY = new ObjectType(1);
        internal static readonly ObjectType _unique_FOREIGN_KEY = new ObjectType(2);
        internal static readonly ObjectType _unique_INDEX = new ObjectType(3);
        internal static readonly ObjectType _unique_SEQUENCE = new ObjectType(4);
        internal static readonly ObjectType _unique_PROCEDURE = new ObjectType(5);
        internal static readonly ObjectType _unique_FUNCTION = new ObjectType(6);
        internal static readonly ObjectType _unique_VIEW = new ObjectType(7);
        internal static readonly ObjectType _unique_TRIGGER = new ObjectType(8);
        internal static readonly ObjectType _unique_PACKAGE = new ObjectType(9);
        internal static readonly ObjectType _unique_SYNONYM = new ObjectType(10);
        internal static readonly ObjectType _unique_TYPE = new ObjectType(11);
        internal static readonly ObjectType _unique_JOB = new ObjectType(12);
        internal static readonly ObjectType _unique_REPORT = new ObjectType(13);
        internal static readonly ObjectType _unique_SERVICE_QUEUE = new ObjectType(14);
        internal static readonly ObjectType _unique_COMPUTED_COLUMN = new ObjectType(15);

        /// <summary>
        /// Internal, so code outside the assembly gets instances only from the properties; an
        /// instance made here with an existing tag still equals that case, because equality looks
        /// at the tag and not the reference.
        /// </summary>
        internal ObjectType(int _tag)
        {
            this._tag = _tag;
        }

        public int Tag => this._tag;

        public int CompareTo(ObjectType obj)
        {
            // Any instance sorts after null; otherwise the order is the case order.
            return obj == null ? 1 : this._tag.CompareTo(obj._tag);
        }

        /// <summary>
        /// A null argument casts to null and sorts before this instance; an object of another type
        /// makes the cast throw InvalidCastException.
        /// </summary>
        public int CompareTo(object obj)
        {
            return this.CompareTo((ObjectType) obj);
        }

        /// <summary>
        /// The comparer is ignored; the result is the same plain tag comparison.
        /// </summary>
        public int CompareTo(object obj, IComparer comp)
        {
            return this.CompareTo((ObjectType) obj);
        }

        /// <summary>
        /// The hash is the tag itself, 0 to 15, and the comparer is ignored, which keeps it
        /// consistent with the tag-only Equals.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            return this._tag;
        }

        public override int GetHashCode()
        {
            return this._tag;
        }

        /// <summary>
        /// Two instances are equal exactly when their tags match; null is never equal.
        /// </summary>
        public bool Equals(ObjectType obj)
        {
            return obj != null && this._tag == obj._tag;
        }

        /// <summary>
        /// The as cast turns an object of another type into null, so it compares unequal instead of
        /// throwing; the comparer plays no part.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            return this.Equals(obj as ObjectType);
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as ObjectType);
        }

        /// <summary>
        /// Every built instance has a tag from 0 to 15, so the lookup stays inside the sixteen
        /// names.
        /// </summary>
        public override string ToString()
        {
            return _names[this._tag];
        }

        public static ObjectType TABLE
        {
            // The number in each UnionCase attribute equals the tag of the instance its getter
            // returns and that case's place in _names.
            [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
            get { return _unique_TABLE; }
        }

        /// <summary>
        /// Each Is property compares the tag with its case's number, so it agrees with Equals
        /// against the matching static property.
        /// </summary>
        public bool IsTable => this._tag == 0;

        public static ObjectType PRIMARY_KEY
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
            get { return _unique_PRIMARY_KEY; }
        }

        public bool IsPrimaryKey => this._tag == 1;

        public static ObjectType FOREIGN_KEY
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
            get { return _unique_FOREIGN_KEY; }
        }

        public bool IsForeignKey => this._tag == 2;

        public static ObjectType INDEX
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
            get { return _unique_INDEX; }
        }

        public bool IsIndex => this._tag == 3;

        public static ObjectType SEQUENCE
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 4)]
            get { return _unique_SEQUENCE; }
        }

        public bool IsSequence => this._tag == 4;

        public static ObjectType PROCEDURE
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 5)]
            get { return _unique_PROCEDURE; }
        }

        public bool IsProcedure => this._tag == 5;

        public static ObjectType FUNCTION
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 6)]
            get { return _unique_FUNCTION; }
        }

        public bool IsFunction => this._tag == 6;

        public static ObjectType VIEW
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 7)]
            get { return _unique_VIEW; }
        }

        public bool IsView => this._tag == 7;

        public static ObjectType TRIGGER
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 8)]
            get { return _unique_TRIGGER; }
        }

        public bool IsTrigger => this._tag == 8;

        public static ObjectType PACKAGE
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 9)]
            get { return _unique_PACKAGE; }
        }

        public bool IsPackage => this._tag == 9;

        public static ObjectType SYNONYM
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 10)]
            get { return _unique_SYNONYM; }
        }

        public bool IsSynonym => this._tag == 10;

        public static ObjectType TYPE
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 11)]
            get { return _unique_TYPE; }
        }

        public bool IsType => this._tag == 11;

        public static ObjectType JOB
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 12)]
            get { return _unique_JOB; }
        }

        public bool IsJob => this._tag == 12;

        public static ObjectType REPORT
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 13)]
            get { return _unique_REPORT; }
        }

        public bool IsReport => this._tag == 13;

        public static ObjectType SERVICE_QUEUE
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 14)]
            get { return _unique_SERVICE_QUEUE; }
        }

        public bool IsServiceQueue => this._tag == 14;

        public static ObjectType COMPUTED_COLUMN
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 15)]
            get { return _unique_COMPUTED_COLUMN; }
        }

        /// <summary>
        /// COMPUTED_COLUMN is the last case, tag 15; a new case needs the next tag, a name at that
        /// index in _names, and its own instance, property and test.
        /// </summary>
        public bool IsComputedColumn => this._tag == 15;
    }
}
