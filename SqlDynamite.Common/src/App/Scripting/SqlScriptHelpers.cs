/*
 * These F# closure classes turn database metadata rows and lists of ObjectType values into pieces
 * of SQL script text. ColumnDefinition renders one column-metadata row as a column clause.
 * ColumnDefinitionList applies a row-rendering closure across a DataTable, and NameListBuilder
 * does the same with the first cell of each row. Both walk from row n−1 down to row 0, putting
 * each result at the front of an accumulator, so the result list keeps table order. The
 * single-argument ObjectType closures each test for one kind, and TypeFilterBuilder and
 * TypeFilterClauseBuilder map a list of kinds to SQL type-code fragments, dropping kinds they do
 * not know.
 */
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using System;
using System.Data;
using System.Linq;
using SqlDynamite.Common;

namespace App.Scripting
{
    internal static class SqlScriptHelpers
    {
        [Serializable]
        internal class ColumnDefinition : FSharpFunc<DataRow, string>
        {
            internal ColumnDefinition()
            {
                
            }
            
            /// <summary>
            /// Builds the clause from the row's column_name, ss_type_name, width, scale, nulls,
            /// column_type and default fields, in that order. For example, Id, int, nulls "N" and a
            /// DBNull default give "\n\tId int NOT NULL ,".
            /// </summary>
            public override string Invoke(DataRow record)
            {
                // The leading newline and tab put each column on its own indented line when the
                // caller joins the clauses.
                string definition = "\n\t" + record["column_name"].ToString() + " " + record["ss_type_name"].ToString() + " ";
                string ss_type_name = record["ss_type_name"].ToString();
                string width = record["width"].ToString().Trim();
                string default_width;
                // Lower-casing makes the type match case-insensitive, so "NVARCHAR" gets the same
                // width handling as "nvarchar".
                switch (ss_type_name.ToLower()) {
                case "char":
                case "varchar":
                case "nchar":
                case "nvarchar":
                    // A width of "-1" or "0" becomes max: nvarchar with width -1 gives "(max) ",
                    // and width 50 gives "(50) ".
                    default_width = "(" + ((!width.Equals("-1") && !width.Equals("0")) ? width : "max") + ") ";
                    break;
                case "decimal":
                case "numeric":
                    // Precision and scale come from width and scale, so decimal with width 10 and
                    // scale 2 gives "(10, 2) ".
                    default_width = "(" + record["width"].ToString().Trim() + ", " + record["scale"].ToString().Trim() + ") ";
                    break;
                default:
                    // Any other type, such as int or datetime, gets no size suffix.
                    default_width = "";
                    break;
                }
                string null_def;
                string null_str = record["nulls"].ToString().Trim();
                // Only an exact, case-sensitive "Y" after trimming allows nulls, and any other
                // value, lowercase "y" included, gives NOT NULL.
                if (string.Equals(null_str, "Y")) {
                    null_def = "NULL ";
                }
                else {
                    null_def = "NOT NULL ";
                }
                string c_or_d = record["column_type"].ToString().Trim();
                object default_constraint = record["default"];
                string def_def;
                // A DBNull default adds no default clause. This check comes first, so a computed
                // column with no expression also gets none.
                if (default_constraint is System.DBNull) {
                    def_def = "";
                }
                else if (string.Equals(c_or_d, "C")) {
                    // Column type "C" wraps the value as a COMPUTE expression. Unlike the DEFAULT
                    // form, it has no trailing space before the comma.
                    def_def = string.Format("COMPUTE ({0})", default_constraint.ToString().Trim());
                }
                else {
                    def_def = string.Format("DEFAULT {0} ", default_constraint.ToString().Trim());
                }
                // Every clause ends with a comma, the last column's clause included.
                return String.Concat((new [] { definition, default_width, null_def, def_def, "," }).ToList());
            }
        }
        
        [Serializable]
        internal class ColumnDefinitionList : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
        {
            /// <summary>
            /// The table whose rows are rendered, indexed by position in Invoke.
            /// </summary>
            public DataTable fields;
            /// <summary>
            /// The closure applied to each row, such as a ColumnDefinition.
            /// </summary>
            public FSharpFunc<DataRow, string> definition;
            internal ColumnDefinitionList(DataTable fields, FSharpFunc<DataRow, string> definition)
            {
                this.fields = fields;
                this.definition = definition;
            }
            
            /// <summary>
            /// With n = 3 the loop conses the clauses for rows 2, 1 and then 0, giving [row0; row1;
            /// row2] followed by the incoming acc. An n of zero or less returns acc unchanged. An n
            /// above the row count fails in the Rows indexer.
            /// </summary>
            public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
            {
                while (true) {
                    if (n > 0) {
                        acc = FSharpList<string>.Cons(definition.Invoke(fields.Rows[n - 1]), acc);
                        n--;
                    }
                    else {
                        break;
                    }
                }
                return acc;
            }
        }
        
        [Serializable]
        internal class NameListBuilder : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
        {
            public DataTable Table;
            internal NameListBuilder(DataTable table)
            {
                this.Table = table;
            }
            
            /// <summary>
            /// Takes the first column of each of the first n rows as a string, in table order ahead
            /// of acc. For example, rows "a" and "b" with n = 2 give ["a"; "b"].
            /// </summary>
            public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
            {
                while (true) {
                    if (n > 0) {
                        // A DBNull cell converts to the empty string here rather than failing.
                        acc = FSharpList<string>.Cons(Table.Rows[n - 1][0].ToString(), acc);
                        n--;
                    }
                    else {
                        break;
                    }
                }
                return acc;
            }
        }
        
        [Serializable]
        internal class IsJob : FSharpFunc<ObjectType, bool>
        {
            internal IsJob()
            {
                
            }
            
            /// <summary>
            /// Compares with F# generic equality against ObjectType.JOB. It gives the same answer
            /// as IsJobType.
            /// </summary>
            public override bool Invoke(ObjectType x)
            {
                ObjectType objectType = x;
                ObjectType job = ObjectType.JOB;
                return objectType.Equals(job, LanguagePrimitives.GenericEqualityComparer);
            }
        }
        
        [Serializable]
        internal class IsComputedColumn : FSharpFunc<ObjectType, bool>
        {
            internal IsComputedColumn()
            {
                
            }
            
            /// <summary>
            /// Returns true only for ObjectType.COMPUTED_COLUMN.
            /// </summary>
            public override bool Invoke(ObjectType x)
            {
                ObjectType objectType = x;
                ObjectType computedColumn = ObjectType.COMPUTED_COLUMN;
                return objectType.Equals(computedColumn, LanguagePrimitives.GenericEqualityComparer);
            }
        }
        
        [Serializable]
        internal class TypeFilterBuilder : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
        {
            public FSharpList<ObjectType> types;
            internal TypeFilterBuilder(FSharpList<ObjectType> types)
            {
                this.types = types;
            }
            
            /// <summary>
            /// Maps procedures, triggers, views and functions to quoted codes, each starting with a
            /// comma. Kinds it does not know add nothing. For example, [VIEW; TABLE; PROCEDURE]
            /// with n = 3 gives [",'V'"; ",'P'"]: index 2 adds ",'P'", index 1 is skipped, and
            /// index 0 puts ",'V'" in front.
            /// </summary>
            public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
            {
                while (true) {
                    if (n > 0) {
                        // Indexing an F# list walks from its head, so each lookup costs time in
                        // proportion to n.
                        ObjectType procedureCandidate = types[n - 1];
                        ObjectType procedure = ObjectType.PROCEDURE;
                        if (procedureCandidate.Equals(procedure, LanguagePrimitives.GenericEqualityComparer)) {
                            acc = FSharpList<string>.Cons(",'P'", acc);
                            n--;
                            // Continuing after a match keeps a matched element from being tested
                            // again and makes one fragment at most per element.
                            continue;
                        }
                        ObjectType triggerCandidate = types[n - 1];
                        ObjectType trigger = ObjectType.TRIGGER;
                        if (triggerCandidate.Equals(trigger, LanguagePrimitives.GenericEqualityComparer)) {
                            acc = FSharpList<string>.Cons(",'TR'", acc);
                            n--;
                            continue;
                        }
                        ObjectType viewCandidate = types[n - 1];
                        ObjectType view = ObjectType.VIEW;
                        if (viewCandidate.Equals(view, LanguagePrimitives.GenericEqualityComparer)) {
                            acc = FSharpList<string>.Cons(",'V'", acc);
                            n--;
                            continue;
                        }
                        ObjectType functionCandidate = types[n - 1];
                        ObjectType function = ObjectType.FUNCTION;
                        if (functionCandidate.Equals(function, LanguagePrimitives.GenericEqualityComparer)) {
                            acc = FSharpList<string>.Cons(",'F'", acc);
                            n--;
                        }
                        else {
                            // An unmatched kind still decrements n, so the loop ends after n steps
                            // however many kinds match.
                            n--;
                        }
                    }
                    else {
                        break;
                    }
                }
                return acc;
            }
        }
        
        [Serializable]
        internal class IsPrimaryKey : FSharpFunc<ObjectType, bool>
        {
            internal IsPrimaryKey()
            {
                
            }
            
            /// <summary>
            /// Returns true only for ObjectType.PRIMARY_KEY.
            /// </summary>
            public override bool Invoke(ObjectType x)
            {
                ObjectType objectType = x;
                ObjectType primaryKey = ObjectType.PRIMARY_KEY;
                return objectType.Equals(primaryKey, LanguagePrimitives.GenericEqualityComparer);
            }
        }
        
        [Serializable]
        internal class IsForeignKey : FSharpFunc<ObjectType, bool>
        {
            internal IsForeignKey()
            {
                
            }
            
            /// <summary>
            /// Returns true only for ObjectType.FOREIGN_KEY.
            /// </summary>
            public override bool Invoke(ObjectType x)
            {
                ObjectType objectType = x;
                ObjectType foreignKey = ObjectType.FOREIGN_KEY;
                return objectType.Equals(foreignKey, LanguagePrimitives.GenericEqualityComparer);
            }
        }
        
        [Serializable]
        internal class IsIndex : FSharpFunc<ObjectType, bool>
        {
            internal IsIndex()
            {
                
            }
            
            /// <summary>
            /// Returns true only for ObjectType.INDEX.
            /// </summary>
            public override bool Invoke(ObjectType x)
            {
                ObjectType objectType = x;
                ObjectType index = ObjectType.INDEX;
                return objectType.Equals(index, LanguagePrimitives.GenericEqualityComparer);
            }
        }
        
        [Serializable]
        internal class IsSequence : FSharpFunc<ObjectType, bool>
        {
            internal IsSequence()
            {
                
            }
            
            /// <summary>
            /// Returns true only for ObjectType.SEQUENCE.
            /// </summary>
            public override bool Invoke(ObjectType x)
            {
                ObjectType objectType = x;
                ObjectType sequence = ObjectType.SEQUENCE;
                return objectType.Equals(sequence, LanguagePrimitives.GenericEqualityComparer);
            }
        }
        
        [Serializable]
        internal class IsType : FSharpFunc<ObjectType, bool>
        {
            internal IsType()
            {
                
            }
            
            /// <summary>
            /// Returns true only for ObjectType.TYPE.
            /// </summary>
            public override bool Invoke(ObjectType x)
            {
                ObjectType objectType = x;
                ObjectType type = ObjectType.TYPE;
                return objectType.Equals(type, LanguagePrimitives.GenericEqualityComparer);
            }
        }
        
        [Serializable]
        internal class IsJobType : FSharpFunc<ObjectType, bool>
        {
            internal IsJobType()
            {
                
            }
            
            /// <summary>
            /// Has the same test as IsJob, true only for ObjectType.JOB.
            /// </summary>
            public override bool Invoke(ObjectType x)
            {
                ObjectType objectType = x;
                ObjectType job = ObjectType.JOB;
                return objectType.Equals(job, LanguagePrimitives.GenericEqualityComparer);
            }
        }
        
        [Serializable]
        internal class TypeFilterClauseBuilder : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
        {
            public FSharpList<ObjectType> types;
            internal TypeFilterClauseBuilder(FSharpList<ObjectType> types)
            {
                this.types = types;
            }
            
            /// <summary>
            /// Builds " or type = '…'" fragments, so a caller can append them after a first
            /// condition. This covers more kinds than TypeFilterBuilder: tables, foreign keys,
            /// primary keys and indexes as well. For example, [TABLE; INDEX] gives [" or type = 'S'
            /// or type = 'U'"; " or type = 'UQ'"], in list order.
            /// </summary>
            public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
            {
                while (true) {
                    if (n > 0) {
                        ObjectType procedureCandidate = types[n - 1];
                        ObjectType procedure = ObjectType.PROCEDURE;
                        if (procedureCandidate.Equals(procedure, LanguagePrimitives.GenericEqualityComparer)) {
                            acc = FSharpList<string>.Cons(" or type = 'P'", acc);
                            n--;
                            continue;
                        }
                        ObjectType triggerCandidate = types[n - 1];
                        ObjectType trigger = ObjectType.TRIGGER;
                        if (triggerCandidate.Equals(trigger, LanguagePrimitives.GenericEqualityComparer)) {
                            acc = FSharpList<string>.Cons(" or type = 'TR'", acc);
                            n--;
                            continue;
                        }
                        ObjectType viewCandidate = types[n - 1];
                        ObjectType view = ObjectType.VIEW;
                        if (viewCandidate.Equals(view, LanguagePrimitives.GenericEqualityComparer)) {
                            acc = FSharpList<string>.Cons(" or type = 'V'", acc);
                            n--;
                            continue;
                        }
                        ObjectType functionCandidate = types[n - 1];
                        ObjectType function = ObjectType.FUNCTION;
                        if (functionCandidate.Equals(function, LanguagePrimitives.GenericEqualityComparer)) {
                            acc = FSharpList<string>.Cons(" or type = 'F'", acc);
                            n--;
                            continue;
                        }
                        ObjectType tableCandidate = types[n - 1];
                        ObjectType table = ObjectType.TABLE;
                        if (tableCandidate.Equals(table, LanguagePrimitives.GenericEqualityComparer)) {
                            // A table matches two type codes, so a single element adds both
                            // alternatives in one fragment.
                            acc = FSharpList<string>.Cons(" or type = 'S' or type = 'U'", acc);
                            n--;
                            continue;
                        }
                        ObjectType foreignKeyCandidate = types[n - 1];
                        ObjectType foreignKey = ObjectType.FOREIGN_KEY;
                        if (foreignKeyCandidate.Equals(foreignKey, LanguagePrimitives.GenericEqualityComparer)) {
                            // Foreign keys map to 'RI', a code unlike the ObjectType name.
                            acc = FSharpList<string>.Cons(" or type = 'RI'", acc);
                            n--;
                            continue;
                        }
                        ObjectType primaryKeyCandidate = types[n - 1];
                        ObjectType primaryKey = ObjectType.PRIMARY_KEY;
                        if (primaryKeyCandidate.Equals(primaryKey, LanguagePrimitives.GenericEqualityComparer)) {
                            acc = FSharpList<string>.Cons(" or type = 'PK'", acc);
                            n--;
                            continue;
                        }
                        ObjectType indexCandidate = types[n - 1];
                        ObjectType index = ObjectType.INDEX;
                        if (indexCandidate.Equals(index, LanguagePrimitives.GenericEqualityComparer)) {
                            // Indexes map to 'UQ', so this filter names only that code for
                            // indexes.
                            acc = FSharpList<string>.Cons(" or type = 'UQ'", acc);
                            n--;
                        }
                        else {
                            // Kinds with no mapping, such as sequences or jobs, add nothing, but n
                            // still decreases so the loop ends.
                            n--;
                        }
                    }
                    else {
                        break;
                    }
                }
                return acc;
            }
        }
    }
}
