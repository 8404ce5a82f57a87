/*
 * Supplies F# closures over ObjectType values: a predicate that picks out JOB, and two folds that
 * turn a list of types into SQL text fragments. Both folds read types[n-1] down to types[0] and
 * cons onto acc, so fragments come out in list order ahead of acc.
 */
using System;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using SqlDynamite.Common;

namespace App.Scripting
{
    internal static class ObjectTypeHelpers
    {
        [Serializable]
        internal class IsJobType : FSharpFunc<ObjectType, bool>
        {
            internal IsJobType()
            {
            }

            public override bool Invoke(ObjectType x)
            {
                return x.Equals(ObjectType.JOB);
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

            public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
            {
                while (n > 0)
                {
                    ObjectType type = types[n - 1];
                    // Only PROCEDURE, TRIGGER, FUNCTION and PACKAGE yield a fragment; any other
                    // type is skipped. Each fragment carries its own leading comma, so for [TABLE;
                    // PROCEDURE; TRIGGER] and n = 3 the result is [",'PROCEDURE'"; ",'TRIGGER'"],
                    // which joins to ",'PROCEDURE','TRIGGER'".
                    if (type.Equals(ObjectType.PROCEDURE))
                        acc = FSharpList<string>.Cons(",'PROCEDURE'", acc);
                    else if (type.Equals(ObjectType.TRIGGER))
                        acc = FSharpList<string>.Cons(",'TRIGGER'", acc);
                    else if (type.Equals(ObjectType.FUNCTION))
                        acc = FSharpList<string>.Cons(",'FUNCTION'", acc);
                    else if (type.Equals(ObjectType.PACKAGE))
                        acc = FSharpList<string>.Cons(",'PACKAGE'", acc);
                    n--;
                }
                return acc;
            }
        }

        [Serializable]
        internal class ObjectTypeClauseBuilder : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
        {
            public FSharpList<ObjectType> types;

            internal ObjectTypeClauseBuilder(FSharpList<ObjectType> types)
            {
                this.types = types;
            }

            public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
            {
                while (n > 0)
                {
                    ObjectType type = types[n - 1];
                    // Every type yields a fragment; PRIMARY_KEY and FOREIGN_KEY both become
                    // 'INDEX', so a list holding both gives two identical conditions, while other
                    // types use their upper-cased ToString text. Each fragment starts with " or ",
                    // so it has to follow an existing condition in the WHERE clause.
                    string typeName = type.Equals(ObjectType.PRIMARY_KEY) || type.Equals(ObjectType.FOREIGN_KEY)
                        ? "INDEX"
                        : type.ToString().ToUpper();
                    acc = FSharpList<string>.Cons(" or OBJECT_TYPE = '" + typeName + "'", acc);
                    n--;
                }
                return acc;
            }
        }
    }
}
