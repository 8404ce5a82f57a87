/*
 * Turns MongoDB metadata held as BSON documents into lines of text. DocumentTreeFormatter renders
 * a document's fields as an indented tree of "name : BsonType" lines, recursing into embedded
 * documents and wrapping each one in braces. CollectionScriptSource and IndexKeyElementSequence
 * are lazy string sequences, each a resumable state machine over a list of BSON documents. The
 * first yields the JavaScript code of every document whose _id equals a collection name; the
 * second yields the string form of each key element of every index whose name matches. Both keep
 * their enumerators in fields between calls to GenerateNext, and dispose of them when the walk
 * ends or Close runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Core.CompilerServices;
using MongoDB.Bson;

namespace DatabaseScripting
{
    internal static class MongoMetadata
    {
        [Serializable]
        internal sealed class DocumentTreeFormatter : FSharpFunc<Tuple<BsonDocument, FSharpList<string>, int, int, FSharpList<string>>, FSharpList<string>>
        {
            [DebuggerNonUserCode]
            internal DocumentTreeFormatter()
            {
            }

            /// <summary>
            /// Example: {a: 1, b: {c: "x"}} at depth 0 with count 2 first handles b. The child pass
            /// starts from ["}"] and gives ["\tc : String"; "}"], so b adds "b : Document", "{",
            /// then those two lines. Then a is consed on the front, giving a, b, {, c, } in
            /// document order.
            /// </summary>
            public override FSharpList<string> Invoke(Tuple<BsonDocument, FSharpList<string>, int, int, FSharpList<string>> tupledArg)
            {
                // The loop stands in for tail recursion. Each pass handles names[count - 1] and
                // continues with count - 1, so names are taken last to first, and consing onto
                // lines keeps the result in their original order.
                while (true)
                {
                    BsonDocument document = tupledArg.Item1;
                    FSharpList<string> names = tupledArg.Item2;
                    int count = tupledArg.Item3;
                    int depth = tupledArg.Item4;
                    FSharpList<string> lines = tupledArg.Item5;
                    // A count of zero or less returns the accumulator as it is. A count above the
                    // length of names makes the list index fail.
                    if (count <= 0)
                    {
                        return lines;
                    }
                    string name = names[count - 1];
                    Type indexType = typeof(string);
                    Type[] types = new Type[] { indexType.IsGenericType ? indexType.GetGenericTypeDefinition() : indexType };
                    // The indexer is found by reflection with a string parameter list, so the
                    // string-keyed overload is the one called with the field name.
                    BsonValue value = (BsonValue)document.GetType().GetProperty("Item", types).GetValue(document, new object[] { name });
                    BsonType bsonType = value.BsonType;
                    // Each nesting level adds one tab, so depth 2 gives two tabs before the name.
                    string indent = StringModule.Replicate(depth, "\t");
                    string line = indent + name + " : " + bsonType.ToString();
                    if (bsonType == BsonType.Document)
                    {
                        BsonDocument child = (BsonDocument)value;
                        FSharpList<string> childNames = ListModule.OfSeq<string>(child.Names);
                        // The child's accumulator starts with the closing brace at the parent's
                        // indent, so the brace ends up after all the child lines, and their indent
                        // is one tab deeper.
                        FSharpList<string> childLines = Invoke(new Tuple<BsonDocument, FSharpList<string>, int, int, FSharpList<string>>(child, childNames, childNames.Length, depth + 1, FSharpList<string>.Cons(indent + "}", FSharpList<string>.Empty)));
                        FSharpList<string> header = FSharpList<string>.Cons(line, FSharpList<string>.Cons(indent + "{", FSharpList<string>.Empty));
                        // The result is the header, then the child block, then the siblings
                        // already built, which lie later in the document.
                        lines = ListModule.Append<string>(ListModule.Append<string>(header, childLines), ListModule.Append<string>(FSharpList<string>.Empty, lines));
                    }
                    else
                    {
                        lines = FSharpList<string>.Cons(line, lines);
                    }
                    tupledArg = new Tuple<BsonDocument, FSharpList<string>, int, int, FSharpList<string>>(document, names, count - 1, depth, lines);
                }
            }
        }

        /// <summary>
        /// pc tracks progress: 0 means not started, 1 means walking funcList, 2 means a script was
        /// just yielded and the walk resumes from the next document, and 3 means finished.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.Closure)]
        internal sealed class CollectionScriptSource : GeneratedSequenceBase<string>
        {
            /// <summary>
            /// Compared ordinally with each document's _id rendered as a string.
            /// </summary>
            public string col;

            public IEnumerable<BsonDocument> funcList;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public IEnumerator<BsonDocument> @enum;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public int pc;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public string current;

            public CollectionScriptSource(string col, IEnumerable<BsonDocument> funcList, IEnumerator<BsonDocument> @enum, int pc, string current)
            {
                this.col = col;
                this.funcList = funcList;
                this.@enum = @enum;
                this.pc = pc;
                this.current = current;
            }

            /// <summary>
            /// A return of 1 means current holds a new script; 0 ends the sequence. next is never
            /// set.
            /// </summary>
            public override int GenerateNext(ref IEnumerable<string> next)
            {
                if (pc == 3)
                {
                    current = null;
                    return 0;
                }

                // In state 2 the existing enumerator is reused, so every matching document is
                // yielded, not only the first.
                if (pc != 1)
                {
                    if (pc != 2)
                    {
                        @enum = funcList.GetEnumerator();
                        pc = 1;
                    }

                    while (@enum.MoveNext())
                    {
                        BsonDocument document = @enum.Current;
                        string id = document.GetValue("_id").ToString();

                        if (string.Equals(id, col))
                        {
                            BsonJavaScript function = (BsonJavaScript)document.GetValue("value");
                            pc = 2;
                            current = function.Code;
                            return 1;
                        }
                    }
                }

                // The enumerator is used up: it is disposed and cleared, and state 3 makes any
                // later call return 0 at once.
                pc = 3;
                LanguagePrimitives.IntrinsicFunctions.Dispose<IEnumerator<BsonDocument>>(@enum);
                @enum = null;
                pc = 3;
                current = null;
                return 0;
            }

            /// <summary>
            /// The enumerator is disposed only after it has been started (pc not 0). pc is set to 3
            /// before Dispose, so a throwing Dispose still ends the loop, and the caught exception
            /// is rethrown afterwards.
            /// </summary>
            public override void Close()
            {
                Exception exception = null;

                while (pc != 3)
                {
                    try
                    {
                        if (pc != 0)
                        {
                            pc = 3;
                            LanguagePrimitives.IntrinsicFunctions.Dispose<IEnumerator<BsonDocument>>(@enum);
                        }
                        pc = 3;
                        current = null;
                    }
                    catch (Exception ex)
                    {
                        exception = ex;
                    }
                }

                if (exception != null)
                {
                    throw exception;
                }
            }

            /// <summary>
            /// True only in states 1 and 2, while an enumerator may still be open.
            /// </summary>
            public override bool CheckClose
            {
                get
                {
                    switch (pc)
                    {
                        case 0:
                        case 3:
                            return false;
                        default:
                            return true;
                    }
                }
            }

            [DebuggerNonUserCode]
            public override string LastGenerated
            {
                get
                {
                    return current;
                }
            }

            /// <summary>
            /// Each new enumeration gets its own state from the same inputs, so several
            /// enumerations don't share enumerators.
            /// </summary>
            [DebuggerNonUserCode]
            public override IEnumerator<string> GetFreshEnumerator()
            {
                return new CollectionScriptSource(col, funcList, null, 0, null);
            }
        }

        /// <summary>
        /// pc: 0 means not started, 1 means walking indexes, 2 means a key enumerator was just
        /// opened, 3 means a key element was yielded and its enumerator resumes, and 4 means
        /// finished.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.Closure)]
        internal sealed class IndexKeyElementSequence : GeneratedSequenceBase<string>
        {
            public string indexName;

            public IEnumerable<BsonDocument> indexNameList;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public IEnumerator<BsonDocument> @enum;

            /// <summary>
            /// Enumerator over the key elements of the matching index currently being read. It is
            /// open only in states 2 and 3.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public IEnumerator<BsonElement> enum0;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public int pc;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public string current;

            public IndexKeyElementSequence(string indexName, IEnumerable<BsonDocument> indexNameList, IEnumerator<BsonDocument> @enum, IEnumerator<BsonElement> enum0, int pc, string current)
            {
                this.indexName = indexName;
                this.indexNameList = indexNameList;
                this.@enum = @enum;
                this.enum0 = enum0;
                this.pc = pc;
                this.current = current;
            }

            public override int GenerateNext(ref IEnumerable<string> next)
            {
                if (pc == 4)
                {
                    current = null;
                    return 0;
                }

                if (pc != 1)
                {
                    // In state 3 the next call goes straight to the next key element, without
                    // advancing to another index.
                    bool resumeKeys = pc == 3;

                    // Entered in state 2, the open key enumerator is dropped, and the walk moves
                    // on to the next index.
                    if (pc == 2)
                    {
                        pc = 1;
                        LanguagePrimitives.IntrinsicFunctions.Dispose<IEnumerator<BsonElement>>(enum0);
                        enum0 = null;
                    }
                    else if (pc != 3)
                    {
                        @enum = indexNameList.GetEnumerator();
                        pc = 1;
                    }

                    while (true)
                    {
                        if (!resumeKeys)
                        {
                            if (!@enum.MoveNext())
                            {
                                break;
                            }

                            BsonDocument index = @enum.Current;
                            string name = index.GetValue("name").ToString();

                            if (!string.Equals(name, indexName))
                            {
                                continue;
                            }

                            // The index's key sub-document supplies the elements. Several indexes
                            // with the same name are each walked in turn.
                            BsonDocument key = (BsonDocument)index.GetValue("key");
                            IEnumerable<BsonElement> elements = key.Elements;
                            enum0 = elements.GetEnumerator();
                            pc = 2;
                        }

                        resumeKeys = false;

                        if (enum0.MoveNext())
                        {
                            BsonElement element = enum0.Current;
                            pc = 3;
                            current = element.ToString();
                            return 1;
                        }

                        // When the keys of one index are used up, its enumerator is disposed, and
                        // the outer loop looks for the next index with that name.
                        pc = 1;
                        LanguagePrimitives.IntrinsicFunctions.Dispose<IEnumerator<BsonElement>>(enum0);
                        enum0 = null;
                    }
                }

                pc = 4;
                LanguagePrimitives.IntrinsicFunctions.Dispose<IEnumerator<BsonDocument>>(@enum);
                @enum = null;
                pc = 4;
                current = null;
                return 0;
            }

            public override void Close()
            {
                Exception exception = null;

                while (pc != 4)
                {
                    try
                    {
                        if (pc != 0)
                        {
                            // In states 2 and 3 the key enumerator is disposed first, then the
                            // index enumerator.
                            if (pc != 1)
                            {
                                pc = 1;
                                LanguagePrimitives.IntrinsicFunctions.Dispose<IEnumerator<BsonElement>>(enum0);
                            }
                            pc = 4;
                            LanguagePrimitives.IntrinsicFunctions.Dispose<IEnumerator<BsonDocument>>(@enum);
                        }
                        pc = 4;
                        current = null;
                    }
                    catch (Exception ex)
                    {
                        exception = ex;
                    }
                }

                if (exception != null)
                {
                    throw exception;
                }
            }

            /// <summary>
            /// True in states 1 to 3, while an enumerator may be open.
            /// </summary>
            public override bool CheckClose
            {
                get
                {
                    switch (pc)
                    {
                        case 0:
                        case 4:
                            return false;
                        default:
                            return true;
                    }
                }
            }

            [DebuggerNonUserCode]
            public override string LastGenerated
            {
                get
                {
                    return current;
                }
            }

            [DebuggerNonUserCode]
            public override IEnumerator<string> GetFreshEnumerator()
            {
                return new IndexKeyElementSequence(indexName, indexNameList, null, null, 0, null);
            }
        }
    }
}
