/*
 * Builds SQL text from schema data, in the form of F# function objects. One object turns a column
 * row into a column-definition line, two turn table rows into string lists, and two assemble
 * union-all search queries over the rdb$ system tables. The list and query builders share one
 * pattern: Invoke(n, acc) walks the indexes from n down to 1 and conses each new string onto acc,
 * so results come out in ascending index order ahead of whatever acc already held.
 * ColumnListBuilder takes its row-to-string function as a field, so a ColumnDefinitionBuilder can
 * be handed to it. Both search builders splice the search text into quoted SQL literals only after
 * passing it through EscapeLiteral.
 */
using Microsoft.FSharp.Core;

namespace DatabaseScripting
{
    internal static class ScriptBuilders
    {
        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal, e.g. O'Brien
        /// becomes O''Brien. A null value stays null, and string.Format or concatenation then
        /// renders it as empty text.
        /// </summary>
        private static string EscapeLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Maps one column row to a definition line. It reads the columns column_name, type_name,
        /// sub_type_name, length, precision, scale, nullable and computed_source, so every row it
        /// receives must carry all of them.
        /// </summary>
        [System.Serializable]
        internal sealed class ColumnDefinitionBuilder : Microsoft.FSharp.Core.FSharpFunc<System.Data.DataRow, string>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            internal ColumnDefinitionBuilder()
            {
            }

            public override string Invoke(System.Data.DataRow record)
            {
                // The sub-type wins over the type unless it is DBNull or its trimmed text is
                // "unspecified". Sub-type "text" with type "blob" yields text; sub-type
                // "unspecified" or DBNull yields blob. The case is kept as stored, and only the
                // comparisons below use the lowered copy.
                object subType = record["sub_type_name"];
                string typeName = record["type_name"].ToString();
                var dataType = (subType as System.DBNull) == null
                    ? string.Equals(subType.ToString().Trim(), "unspecified") ? typeName.ToString().Trim() : subType.ToString().Trim()
                    : typeName.ToString().Trim();

                var lowerType = dataType.ToLower();
                string size;
                // Only char and varchar get a length suffix, e.g. VARCHAR with length 50 gives
                // "(50)". The comparison uses the lowered type, so stored upper-case names match
                // too.
                if (string.Equals(lowerType, "char") || string.Equals(lowerType, "varchar"))
                {
                    size = string.Concat("(" + record["length"].ToString().Trim(), ")");
                }
                else
                {
                    // Decimal and numeric get "(precision, scale)", with any minus sign stripped
                    // from the scale, so precision 18 and scale -2 give "(18, 2)". Every other
                    // type gets an empty size, which leaves two spaces between type and
                    // nullability in the output line.
                    size = string.Equals(lowerType, "decimal") || string.Equals(lowerType, "numeric")
                        ? string.Concat("(" + record["precision"].ToString().Trim() + ", " + record["scale"].ToString().Replace("-", "").Trim(), ")")
                        : "";
                }

                // Only a nullable value whose trimmed text is exactly "1" counts as nullable. Any
                // other value, including DBNull (which renders as empty text), produces NOT NULL.
                string nullability = string.Equals(record["nullable"].ToString().Trim(), "1") ? "NULL" : "NOT NULL";
                object computedSource = record["computed_source"];
                // When computed_source is present, the expression replaces type, size and
                // nullability entirely in the output below.
                string computedExpression = (computedSource is System.DBNull) ? "" : "COMPUTED BY " + record["computed_source"].ToString().Trim();
                // Every line starts with a newline and tab and ends with a comma, the last one
                // included. Example: column ID, type INTEGER, no sub-type, nullable "0" gives
                // "\n\tID INTEGER  NOT NULL,". A computed column gives "\n\tTOTAL COMPUTED BY
                // (a+b),".
                return string.Concat(
                    "\n\t" + record["column_name"].ToString().Trim() + " ",
                    computedSource is System.DBNull ? dataType + " " + size + " " + nullability : computedExpression,
                    ","
                );
            }
        }

        /// <summary>
        /// Applies rowdef to the first n rows of fields and prepends the results to acc in row
        /// order.
        /// </summary>
        [System.Serializable]
        internal sealed class ColumnListBuilder : Microsoft.FSharp.Core.OptimizedClosures.FSharpFunc<int, Microsoft.FSharp.Collections.FSharpList<string>, Microsoft.FSharp.Collections.FSharpList<string>>
        {
            /// <summary>
            /// Both fields are public and are read at each Invoke, so reassigning them changes
            /// later calls.
            /// </summary>
            public System.Data.DataTable fields;
            public Microsoft.FSharp.Core.FSharpFunc<System.Data.DataRow, string> rowdef;

            [System.Diagnostics.DebuggerNonUserCode]
            internal ColumnListBuilder(System.Data.DataTable fields, Microsoft.FSharp.Core.FSharpFunc<System.Data.DataRow, string> rowdef)
            {
                this.fields = fields;
                this.rowdef = rowdef;
            }

            public override Microsoft.FSharp.Collections.FSharpList<string> Invoke(int n, Microsoft.FSharp.Collections.FSharpList<string> acc)
            {
                // Rows are visited from the last index down, so consing leaves them in ascending
                // order. With n = 3 and an empty acc: row 2 goes in, then row 1, then row 0,
                // giving [r0, r1, r2]. A zero or negative n returns acc unchanged, and n must not
                // exceed Rows.Count.
                while (n > 0)
                {
                    acc = Microsoft.FSharp.Collections.FSharpList<string>.Cons(rowdef.Invoke(fields.Rows[n - 1]), acc);
                    n--;
                }

                return acc;
            }
        }

        /// <summary>
        /// Collects the first column of each of the first n rows of lst as text, in row order,
        /// ahead of acc.
        /// </summary>
        [System.Serializable]
        internal sealed class NameListBuilder : Microsoft.FSharp.Core.OptimizedClosures.FSharpFunc<int, Microsoft.FSharp.Collections.FSharpList<string>, Microsoft.FSharp.Collections.FSharpList<string>>
        {
            public System.Data.DataTable lst;

            [System.Diagnostics.DebuggerNonUserCode]
            internal NameListBuilder(System.Data.DataTable lst)
            {
                this.lst = lst;
            }

            public override Microsoft.FSharp.Collections.FSharpList<string> Invoke(int n, Microsoft.FSharp.Collections.FSharpList<string> acc)
            {
                while (n > 0)
                {
                    // Only column 0 of each row is read, and a DBNull cell becomes empty text
                    // through ToString.
                    acc = Microsoft.FSharp.Collections.FSharpList<string>.Cons(lst.Rows[n - 1][0].ToString(), acc);
                    n--;
                }

                return acc;
            }
        }

        /// <summary>
        /// Builds one select per supported object type that finds objects whose stored source text
        /// contains searchStr. The output is a list in the same order as types. Each select returns
        /// a name column and a typ label.
        /// </summary>
        [System.Serializable]
        internal sealed class SourceSearchQueryBuilder : Microsoft.FSharp.Core.OptimizedClosures.FSharpFunc<int, Microsoft.FSharp.Collections.FSharpList<string>, Microsoft.FSharp.Collections.FSharpList<string>>
        {
            public Microsoft.FSharp.Collections.FSharpList<SqlDynamite.Common.ObjectType> types;
            public string searchStr;
            public bool caseSensitive;

            [System.Diagnostics.DebuggerNonUserCode]
            internal SourceSearchQueryBuilder(Microsoft.FSharp.Collections.FSharpList<SqlDynamite.Common.ObjectType> types, string searchStr, bool caseSensitive)
            {
                this.types = types;
                this.searchStr = searchStr;
                this.caseSensitive = caseSensitive;
            }

            public override Microsoft.FSharp.Collections.FSharpList<string> Invoke(int n, Microsoft.FSharp.Collections.FSharpList<string> acc)
            {
                // Each pass handles types[n - 1] and lowers n by exactly one, whether or not a
                // part was added, so the loop ends after n passes.
                while (true)
                {
                    if (n <= 0)
                        return acc;

                    // A part gets a trailing " union all " only when acc already holds a later
                    // part and n is below the list length. With types [PROCEDURE, VIEW] and an
                    // empty acc: at n = 2 the VIEW part gets no suffix, and at n = 1 the PROCEDURE
                    // part gets one. The joined result reads as "proc union all view".
                    var additionalUnions = string.Join("", acc).Length > 0 && n < types.Length ? " union all " : "";
                    if (caseSensitive)
                    {
                        // Case-sensitive matching relies on position(), which returns 0 when the
                        // text is absent, so only sources containing the exact casing pass.
                        if (types[n - 1].Equals(SqlDynamite.Common.ObjectType.PROCEDURE, LanguagePrimitives.GenericEqualityComparer))
                        {
                            // The type label is cast to varchar(20) so every branch of the union
                            // yields the same type for the typ column.
                            var queryPart = string.Format("select rdb$procedure_name as name, cast('PROCEDURE' as varchar(20)) as typ from rdb$procedures where position('{0}' in rdb$procedure_source) > 0" + additionalUnions, EscapeLiteral(searchStr));
                            acc = Microsoft.FSharp.Collections.FSharpList<string>.Cons(queryPart, acc);
                            n--;
                            continue;
                        }

                        if (types[n - 1].Equals(SqlDynamite.Common.ObjectType.TRIGGER, LanguagePrimitives.GenericEqualityComparer))
                        {
                            var queryPart = string.Format("select rdb$trigger_name as name, cast('TRIGGER' as varchar(20)) as typ from rdb$triggers where position('{0}' in rdb$trigger_source) > 0" + additionalUnions, EscapeLiteral(searchStr));
                            acc = Microsoft.FSharp.Collections.FSharpList<string>.Cons(queryPart, acc);
                            n--;
                            continue;
                        }

                        if (types[n - 1].Equals(SqlDynamite.Common.ObjectType.VIEW, LanguagePrimitives.GenericEqualityComparer))
                        {
                            var queryPart = string.Format("select rdb$relation_name as name, cast('VIEW' as varchar(20)) as typ from rdb$relations where position('{0}' in rdb$view_source) > 0" + additionalUnions, EscapeLiteral(searchStr));
                            acc = Microsoft.FSharp.Collections.FSharpList<string>.Cons(queryPart, acc);
                            n--;
                            continue;
                        }

                        if (types[n - 1].Equals(SqlDynamite.Common.ObjectType.FUNCTION, LanguagePrimitives.GenericEqualityComparer))
                        {
                            // Functions are matched against their entry point column rather than a
                            // source body.
                            var queryPart = string.Format("select rdb$function_name as name, cast('FUNCTION' as varchar(20)) as typ from rdb$functions where position('{0}' in rdb$entrypoint) > 0" + additionalUnions, EscapeLiteral(searchStr));
                            acc = Microsoft.FSharp.Collections.FSharpList<string>.Cons(queryPart, acc);
                            n--;
                            continue;
                        }

                        if (types[n - 1].Equals(SqlDynamite.Common.ObjectType.COMPUTED_COLUMN, LanguagePrimitives.GenericEqualityComparer))
                        {
                            // Finds tables that own a computed field, when either the field's
                            // expression or the field's own name contains the text. Such rows are
                            // labelled TABLE. The is-not-null test keeps plain fields from
                            // matching by name alone.
                            var queryPart = string.Format("select rdb$relation_name as name, cast('TABLE' as varchar(20)) as typ from rdb$relation_fields r left join rdb$fields f on r.rdb$field_source = f.rdb$field_name where position('{0}' in f.rdb$computed_source) > 0 or (f.rdb$computed_source is not null and position('{0}' in r.rdb$field_name) > 0)" + additionalUnions, EscapeLiteral(searchStr));
                            acc = Microsoft.FSharp.Collections.FSharpList<string>.Cons(queryPart, acc);
                            n--;
                            continue;
                        }

                        // Types without a source query here, such as TABLE or INDEX, are skipped
                        // without adding a part.
                        n--;
                    }
                    else
                    {
                        if (types[n - 1].Equals(SqlDynamite.Common.ObjectType.PROCEDURE, LanguagePrimitives.GenericEqualityComparer))
                        {
                            // In this branch both the column and the search text are upper-cased
                            // before the containing test. A null searchStr makes ToUpper throw
                            // here, whereas the case-sensitive branch would render it as empty
                            // text.
                            var queryPart = string.Format("select rdb$procedure_name as name, cast('PROCEDURE' as varchar(20)) as typ from rdb$procedures where upper(rdb$procedure_source) containing ('{0}')" + additionalUnions, EscapeLiteral(searchStr.ToUpper()));
                            acc = Microsoft.FSharp.Collections.FSharpList<string>.Cons(queryPart, acc);
                            n--;
                            continue;
                        }

                        if (types[n - 1].Equals(SqlDynamite.Common.ObjectType.TRIGGER, LanguagePrimitives.GenericEqualityComparer))
                        {
                            var queryPart = string.Format("select rdb$trigger_name as name, cast('TRIGGER' as varchar(20)) as typ from rdb$triggers where upper(rdb$trigger_source) containing ('{0}')" + additionalUnions, EscapeLiteral(searchStr.ToUpper()));
                            acc = Microsoft.FSharp.Collections.FSharpList<string>.Cons(queryPart, acc);
                            n--;
                            continue;
                        }

                        if (types[n - 1].Equals(SqlDynamite.Common.ObjectType.VIEW, LanguagePrimitives.GenericEqualityComparer))
                        {
                            var queryPart = string.Format("select rdb$relation_name as name, cast('VIEW' as varchar(20)) as typ from rdb$relations where upper(rdb$view_source) containing ('{0}')" + additionalUnions, EscapeLiteral(searchStr.ToUpper()));
                            acc = Microsoft.FSharp.Collections.FSharpList<string>.Cons(queryPart, acc);
                            n--;
                            continue;
                        }

                        if (types[n - 1].Equals(SqlDynamite.Common.ObjectType.FUNCTION, LanguagePrimitives.GenericEqualityComparer))
                        {
                            var queryPart = string.Format("select rdb$function_name as name, cast('FUNCTION' as varchar(20)) as typ from rdb$functions where upper(rdb$entrypoint) containing ('{0}')" + additionalUnions, EscapeLiteral(searchStr.ToUpper()));
                            acc = Microsoft.FSharp.Collections.FSharpList<string>.Cons(queryPart, acc);
                            n--;
                            continue;
                        }

                        if (types[n - 1].Equals(SqlDynamite.Common.ObjectType.COMPUTED_COLUMN, LanguagePrimitives.GenericEqualityComparer))
                        {
                            // The case-sensitive form's match, as containing with both sides
                            // upper-cased. The .NET ToUpper uses the current culture, so non-ASCII
                            // text may map differently from the database's upper().
                            var queryPart = string.Format("select rdb$relation_name as name, cast('TABLE' as varchar(20)) as typ from rdb$relation_fields r left join rdb$fields f on r.rdb$field_source = f.rdb$field_name where upper(f.rdb$computed_source) containing ('{0}') or (f.rdb$computed_source is not null and upper(r.rdb$field_name) containing ('{0}'))" + additionalUnions, EscapeLiteral(searchStr.ToUpper()));
                            acc = Microsoft.FSharp.Collections.FSharpList<string>.Cons(queryPart, acc);
                            n--;
                            continue;
                        }

                        // As in the case-sensitive branch, unsupported types only advance n.
                        n--;
                    }
                }
            }
        }

        /// <summary>
        /// Builds one select per supported object type that finds objects whose name contains
        /// search. It uses the same reverse walk and union-all suffix rule as the source search,
        /// but covers tables, keys, indexes, sequences and types as well.
        /// </summary>
        [System.Serializable]
        internal sealed class NameSearchQueryBuilder : Microsoft.FSharp.Core.OptimizedClosures.FSharpFunc<int, Microsoft.FSharp.Collections.FSharpList<string>, Microsoft.FSharp.Collections.FSharpList<string>>
        {
            public Microsoft.FSharp.Collections.FSharpList<SqlDynamite.Common.ObjectType> types;
            public string search;
            public bool caseSensitive;

            [System.Diagnostics.DebuggerNonUserCode]
            internal NameSearchQueryBuilder(Microsoft.FSharp.Collections.FSharpList<SqlDynamite.Common.ObjectType> types, string search, bool caseSensitive)
            {
                this.types = types;
                this.search = search;
                this.caseSensitive = caseSensitive;
            }

            public override Microsoft.FSharp.Collections.FSharpList<string> Invoke(int n, Microsoft.FSharp.Collections.FSharpList<string> acc)
            {
                while (true)
                {
                    if (n <= 0)
                        break;

                    if (caseSensitive)
                    {
                        // Same suffix rule as the source search: a part is joined with " union all
                        // " only if a later part already sits in acc and n is below types.Length.
                        var additionalUnions = string.Join("", acc).Length != 0 && n < types.Length ? " union all " : "";
                        if (types[n - 1].Equals(SqlDynamite.Common.ObjectType.PROCEDURE, LanguagePrimitives.GenericEqualityComparer))
                        {
                            var queryPart = "select rdb$procedure_name as name, cast('PROCEDURE' as varchar(20)) as typ from rdb$procedures where position('" + EscapeLiteral(search) + "' in rdb$procedure_name) > 0 " + additionalUnions;
                            acc = Microsoft.FSharp.Collections.FSharpList<string>.Cons(queryPart, acc);
                            n--;
                            continue;
                        }

                        if (types[n - 1].Equals(SqlDynamite.Common.ObjectType.TRIGGER, LanguagePrimitives.GenericEqualityComparer))
                        {
                            var queryPart = "select rdb$trigger_name as name, cast('TRIGGER' as varchar(20)) as typ from rdb$triggers where position('" + EscapeLiteral(search) + "' in rdb$trigger_name) > 0 " + additionalUnions;
                            acc = Microsoft.FSharp.Collections.FSharpList<string>.Cons(queryPart, acc);
                            n--;
                            continue;
                        }

                        if (types[n - 1].Equals(SqlDynamite.Common.ObjectType.VIEW, LanguagePrimitives.GenericEqualityComparer))
                        {
                            // Views and tables share rdb$relations and are told apart by
                            // rdb$view_blr. A non-null value marks a view here, and a null value
                            // marks a table in the TABLE branch.
                            var queryPart = "select rdb$relation_name as name, cast('VIEW' as varchar(20)) as typ from rdb$relations where rdb$view_blr is not null and position('" + EscapeLiteral(search) + "' in rdb$relation_name) > 0 " + additionalUnions;
                            acc = Microsoft.FSharp.Collections.FSharpList<string>.Cons(queryPart, acc);
                            n--;
                            continue;
                        }

                        if (types[n - 1].Equals(SqlDynamite.Common.ObjectType.FUNCTION, LanguagePrimitives.GenericEqualityComparer))
                        {
                            var queryPart = "select rdb$function_name as name, cast('FUNCTION' as varchar(20)) as typ from rdb$functions where position('" + EscapeLiteral(search) + "' in rdb$function_name) > 0 " + additionalUnions;
                            acc = Microsoft.FSharp.Collections.FSharpList<string>.Cons(queryPart, acc);
                            n--;
                            continue;
                        }

                        if (types[n - 1].Equals(SqlDynamite.Common.ObjectType.TABLE, LanguagePrimitives.GenericEqualityComparer))
                        {
                            var queryPart = "select rdb$relation_name as name, cast('TABLE' as varchar(20)) as typ from rdb$relations where rdb$view_blr is null and position('" + EscapeLiteral(search) + "' in rdb$relation_name) > 0 " + additionalUnions;
                            acc = Microsoft.FSharp.Collections.FSharpList<string>.Cons(queryPart, acc);
                            n--;
                            continue;
                        }

                        if (types[n - 1].Equals(SqlDynamite.Common.ObjectType.FOREIGN_KEY, LanguagePrimitives.GenericEqualityComparer))
                        {
                            // Foreign keys are drawn from rdb$ref_constraints, so every constraint
                            // listed there counts as a foreign key.
                            var queryPart = "select rdb$constraint_name as name, cast('FOREIGN_KEY' as varchar(20)) as typ from rdb$ref_constraints where position('" + EscapeLiteral(search) + "' in rdb$constraint_name) > 0 " + additionalUnions;
                            acc = Microsoft.FSharp.Collections.FSharpList<string>.Cons(queryPart, acc);
                            n--;
                            continue;
                        }

                        // This branch ends through the if/else rather than continue. Its n-- runs
                        // and the loop restarts, so exactly one decrement still happens per pass.
                        if (types[n - 1].Equals(SqlDynamite.Common.ObjectType.PRIMARY_KEY, LanguagePrimitives.GenericEqualityComparer))
                        {
                            // Only rows typed 'PRIMARY KEY' are kept, so unique and check
                            // constraints in the same table are excluded.
                            var queryPart = "select rdb$constraint_name as name, cast('PRIMARY_KEY' as varchar(20)) as typ from rdb$relation_constraints where rdb$constraint_type = 'PRIMARY KEY' and position('" + EscapeLiteral(search) + "' in rdb$constraint_name) > 0 " + additionalUnions;
                            acc = Microsoft.FSharp.Collections.FSharpList<string>.Cons(queryPart, acc);
                            n--;
                        }
                        else
                        {
                            if (types[n - 1].Equals(SqlDynamite.Common.ObjectType.INDEX, LanguagePrimitives.GenericEqualityComparer))
                            {
                                var queryPart = "select rdb$index_name as name, cast('INDEX' as varchar(20)) as typ from rdb$indices where position('" + EscapeLiteral(search) + "' in rdb$index_name) > 0 " + additionalUnions;
                                acc = Microsoft.FSharp.Collections.FSharpList<string>.Cons(queryPart, acc);
                                n--;
                                continue;
                            }

                            if (types[n - 1].Equals(SqlDynamite.Common.ObjectType.SEQUENCE, LanguagePrimitives.GenericEqualityComparer))
                            {
                                var queryPart = "select rdb$generator_name as name, cast('SEQUENCE' as varchar(20)) as typ from rdb$generators where position('" + EscapeLiteral(search) + "' in rdb$generator_name) > 0 " + additionalUnions;
                                acc = Microsoft.FSharp.Collections.FSharpList<string>.Cons(queryPart, acc);
                                n--;
                                continue;
                            }

                            if (types[n - 1].Equals(SqlDynamite.Common.ObjectType.TYPE, LanguagePrimitives.GenericEqualityComparer))
                            {
                                // TYPE entries are matched against every name in rdb$fields.
                                var queryPart = "select rdb$field_name as name, cast('TYPE' as varchar(20)) as typ from rdb$fields where position('" + EscapeLiteral(search) + "' in rdb$field_name) > 0 " + additionalUnions;
                                acc = Microsoft.FSharp.Collections.FSharpList<string>.Cons(queryPart, acc);
                                n--;
                                continue;
                            }

                            // Types with no name query here, such as COMPUTED_COLUMN, add nothing
                            // and only advance n.
                            n--;
                        }
                    }
                    else
                    {
                        // The case-insensitive branch computes the suffix the same way. The search
                        // text is upper-cased once per part and compared against the upper-cased
                        // name column.
                        var additionalUnions = string.Join("", acc).Length != 0 && n < types.Length ? " union all " : "";
                        if (types[n - 1].Equals(SqlDynamite.Common.ObjectType.PROCEDURE, LanguagePrimitives.GenericEqualityComparer))
                        {
                            var queryPart = "select rdb$procedure_name as name, cast('PROCEDURE' as varchar(20)) as typ from rdb$procedures where upper(rdb$procedure_name) containing ('" + EscapeLiteral(search.ToUpper()) + "') " + additionalUnions;
                            acc = Microsoft.FSharp.Collections.FSharpList<string>.Cons(queryPart, acc);
                            n--;
                            continue;
                        }

                        if (types[n - 1].Equals(SqlDynamite.Common.ObjectType.TRIGGER, LanguagePrimitives.GenericEqualityComparer))
                        {
                            var queryPart = "select rdb$trigger_name as name, cast('TRIGGER' as varchar(20)) as typ from rdb$triggers where upper(rdb$trigger_name) containing ('" + EscapeLiteral(search.ToUpper()) + "') " + additionalUnions;
                            acc = Microsoft.FSharp.Collections.FSharpList<string>.Cons(queryPart, acc);
                            n--;
                            continue;
                        }

                        if (types[n - 1].Equals(SqlDynamite.Common.ObjectType.VIEW, LanguagePrimitives.GenericEqualityComparer))
                        {
                            var queryPart = "select rdb$relation_name as name, cast('VIEW' as varchar(20)) as typ from rdb$relations where rdb$view_blr is not null and upper(rdb$relation_name) containing ('" + EscapeLiteral(search.ToUpper()) + "') " + additionalUnions;
                            acc = Microsoft.FSharp.Collections.FSharpList<string>.Cons(queryPart, acc);
                            n--;
                            continue;
                        }

                        if (types[n - 1].Equals(SqlDynamite.Common.ObjectType.FUNCTION, LanguagePrimitives.GenericEqualityComparer))
                        {
                            var queryPart = "select rdb$function_name as name, cast('FUNCTION' as varchar(20)) as typ from rdb$functions where upper(rdb$function_name) containing ('" + EscapeLiteral(search.ToUpper()) + "') " + additionalUnions;
                            acc = Microsoft.FSharp.Collections.FSharpList<string>.Cons(queryPart, acc);
                            n--;
                            continue;
                        }

                        if (types[n - 1].Equals(SqlDynamite.Common.ObjectType.TABLE, LanguagePrimitives.GenericEqualityComparer))
                        {
                            var queryPart = "select rdb$relation_name as name, cast('TABLE' as varchar(20)) as typ from rdb$relations where rdb$view_blr is null and upper(rdb$relation_name) containing ('" + EscapeLiteral(search.ToUpper()) + "') " + additionalUnions;
                            acc = Microsoft.FSharp.Collections.FSharpList<string>.Cons(queryPart, acc);
                            n--;
                            continue;
                        }

                        if (types[n - 1].Equals(SqlDynamite.Common.ObjectType.FOREIGN_KEY, LanguagePrimitives.GenericEqualityComparer))
                        {
                            var queryPart = "select rdb$constraint_name as name, cast('FOREIGN_KEY' as varchar(20)) as typ from rdb$ref_constraints where upper(rdb$constraint_name) containing ('" + EscapeLiteral(search.ToUpper()) + "') " + additionalUnions;
                            acc = Microsoft.FSharp.Collections.FSharpList<string>.Cons(queryPart, acc);
                            n--;
                            continue;
                        }

                        if (types[n - 1].Equals(SqlDynamite.Common.ObjectType.PRIMARY_KEY, LanguagePrimitives.GenericEqualityComparer))
                        {
                            // As in the case-sensitive branch, only rows typed 'PRIMARY KEY' are
                            // selected.
                            var queryPart = "select rdb$constraint_name as name, cast('PRIMARY_KEY' as varchar(20)) as typ from rdb$relation_constraints where rdb$constraint_type = 'PRIMARY KEY' and upper(rdb$constraint_name) containing ('" + EscapeLiteral(search.ToUpper()) + "') " + additionalUnions;
                            acc = Microsoft.FSharp.Collections.FSharpList<string>.Cons(queryPart, acc);
                            n--;
                            continue;
                        }

                        if (types[n - 1].Equals(SqlDynamite.Common.ObjectType.INDEX, LanguagePrimitives.GenericEqualityComparer))
                        {
                            var queryPart = "select rdb$index_name as name, cast('INDEX' as varchar(20)) as typ from rdb$indices where upper(rdb$index_name) containing ('" + EscapeLiteral(search.ToUpper()) + "') " + additionalUnions;
                            acc = Microsoft.FSharp.Collections.FSharpList<string>.Cons(queryPart, acc);
                            n--;
                            continue;
                        }

                        if (types[n - 1].Equals(SqlDynamite.Common.ObjectType.SEQUENCE, LanguagePrimitives.GenericEqualityComparer))
                        {
                            var queryPart = "select rdb$generator_name as name, cast('SEQUENCE' as varchar(20)) as typ from rdb$generators where upper(rdb$generator_name) containing ('" + EscapeLiteral(search.ToUpper()) + "') " + additionalUnions;
                            acc = Microsoft.FSharp.Collections.FSharpList<string>.Cons(queryPart, acc);
                            n--;
                            continue;
                        }

                        if (types[n - 1].Equals(SqlDynamite.Common.ObjectType.TYPE, LanguagePrimitives.GenericEqualityComparer))
                        {
                            var queryPart = "select rdb$field_name as name, cast('TYPE' as varchar(20)) as typ from rdb$fields where upper(rdb$field_name) containing ('" + EscapeLiteral(search.ToUpper()) + "') " + additionalUnions;
                            acc = Microsoft.FSharp.Collections.FSharpList<string>.Cons(queryPart, acc);
                            n--;
                            continue;
                        }

                        // Skipped types add nothing here either.
                        n--;
                    }
                }

                // Reached only through the break at n <= 0, so acc holds every generated part in
                // the same order as types.
                return acc;
            }
        }
    }
}
