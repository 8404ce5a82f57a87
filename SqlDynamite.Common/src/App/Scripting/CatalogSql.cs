/*
 * Builds DB2 catalog SQL text and column-definition lines as F# closures that fill an F# string
 * list. Each accumulator takes a count n and a starting list, walks from item n-1 down to item 0
 * and conses each result onto the front, so the finished list keeps source order ahead of whatever
 * the list already held. The two union builders also choose per fragment whether to append " union
 * all ", so joining the list yields a single query.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Xml;
using System.Linq;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using SqlDynamite.Common;

namespace App.Scripting{internal static class CatalogSql{
[Serializable]
internal class ColumnDefinitionFormatter : FSharpFunc<DataRow,String>
{
internal ColumnDefinitionFormatter()
{
}
/// <summary>
/// Builds one column line from a catalog row. For column ID, type INTEGER and nullable "N", the
/// pieces join to "\n\tID INTEGER NOT NULL,". CHARACTER and VARCHAR also get the trimmed length in
/// parentheses, DECIMAL and NUMERIC get length and scale, and any nullable value other than "Y"
/// gives NOT NULL. Every line ends with a comma, including the last.
/// </summary>
public override string Invoke(DataRow record)
{
return String.Join("",new string [7] {("\n\t" + record["column_name"].ToString()),
" ",
record["type_name"].ToString(),
" ",
record["type_name"].ToString().ToUpper() switch {
"CHARACTER"
or "VARCHAR"=> ("(" + record["length"].ToString().Trim() + ")"),
"DECIMAL"
or "NUMERIC"=> ("(" + record["length"].ToString().Trim() + ", " + record["scale"].ToString().Trim() + ")"),
_=> "",
},
record["nullable"].ToString().Trim() switch {
"Y"=> "NULL",
_=> "NOT NULL",
},
","});}}
/// <summary>
/// Maps the first n rows of fields through definition, producing one formatted line per row.
/// </summary>
[Serializable]
internal class ColumnDefinitionAccumulator : OptimizedClosures.FSharpFunc<int,FSharpList<String>,FSharpList<String>>
{
public DataTable fields;
public FSharpFunc<DataRow,String> definition;
internal ColumnDefinitionAccumulator(DataTable fields,FSharpFunc<DataRow,String> definition)
{
this.fields = fields;
this.definition = definition;
}
/// <summary>
/// Walking backwards keeps row order. For rows A, B and C with n = 3, it conses C, then B, then A,
/// giving [A; B; C] followed by the original acc. If n is zero or less, acc comes back unchanged.
/// </summary>
public override FSharpList<String> Invoke(int n,FSharpList<String> acc)
{
while (true){
if (n <= 0){
break;
}
acc = FSharpList<string>.Cons(definition.Invoke(this.fields.Rows[n - 1]),acc);
n--;
}
return acc;
}
}
/// <summary>
/// Collects the first-column value of each of the first n rows as text, in row order.
/// </summary>
[Serializable]
internal class NameListAccumulator : OptimizedClosures.FSharpFunc<int,FSharpList<String>,FSharpList<String>>
{
public DataTable NameTable;
internal NameListAccumulator(DataTable lst)
{
this.NameTable = lst;
}
public override FSharpList<String> Invoke(int n,FSharpList<String> acc)
{
while (true){
if (n <= 0){
break;
}
acc = FSharpList<string>.Cons(this.NameTable.Rows[n - 1][0].ToString(),acc);
n--;
}
return acc;
}
}
/// <summary>
/// Makes one LIKE query per searchable object type, each returning name and type columns. Only
/// PROCEDURE, TRIGGER, VIEW, FUNCTION and COMPUTED_COLUMN produce a fragment. Any other type is
/// skipped, although n still decreases.
/// </summary>
[Serializable]
internal class SearchUnionBuilder : OptimizedClosures.FSharpFunc<int,FSharpList<String>,FSharpList<String>>
{
public FSharpList<ObjectType> types;
public string searchStr;
public bool caseSensitive;
internal SearchUnionBuilder(FSharpList<ObjectType> types,string searchStr,bool caseSensitive)
{
this.types = types;
this.searchStr = searchStr;
this.caseSensitive = caseSensitive;
}
public override FSharpList<String> Invoke(int n,FSharpList<String> acc)
{
// Doubling single quotes keeps the search text inside the quoted LIKE literal. When searchStr is
// null, string.Format inserts empty text, so the case-sensitive pattern becomes '%%'.
string pattern = (searchStr == null) ? null : searchStr.Replace("'", "''");
while (true){
if (n <= 0){
break;
}
string separator;
// The last type is handled first and, with an empty acc, gets no separator. Each later fragment
// belongs to an earlier type, so it gets " union all " at its end. For [PROCEDURE; VIEW], the VIEW
// query is added bare and then the PROCEDURE query ending in " union all " is consed in front of
// it. Joined, they read as one union.
if (String.Join("",acc).Length > 0){
if (n < types.Length){
separator = " union all ";
}
else {
separator = "";
}
}
else {
separator = "";
}
// The case-sensitive branch compares raw text. The branch below lowercases both the catalog column
// and the pattern.
if (caseSensitive){
if (types[n - 1].Equals(ObjectType.PROCEDURE,LanguagePrimitives.GenericEqualityComparer)){
acc = FSharpList<string>.Cons(string.Format(String.Join("",new string [2] {
"select PROCNAME as name, 'PROCEDURE' as type from SYSCAT.PROCEDURES where IMPLEMENTATION like '%{0}%'",
separator}),pattern),acc);
n--;
continue;
}
if (types[n - 1].Equals(ObjectType.TRIGGER,LanguagePrimitives.GenericEqualityComparer)){
acc = FSharpList<string>.Cons(string.Format(String.Join("",new string [2] {
"select TRIGNAME as name, 'TRIGGER' as type from SYSCAT.TRIGGERS where TEXT like '%{0}%'",
separator}),pattern),acc);
n--;
continue;
}
if (types[n - 1].Equals(ObjectType.VIEW,LanguagePrimitives.GenericEqualityComparer)){
acc = FSharpList<string>.Cons(string.Format(String.Join("",new string [2] {
"select VIEWNAME, 'VIEW' as type from SYSCAT.VIEWS where TEXT like '%{0}%'",
separator}),pattern),acc);
n--;
continue;
}
if (types[n - 1].Equals(ObjectType.FUNCTION,LanguagePrimitives.GenericEqualityComparer)){
acc = FSharpList<string>.Cons(string.Format(String.Join("",new string [2] {
"select FUNCNAME as name, 'FUNCTION' as type from SYSCAT.FUNCTIONS where IMPLEMENTATION like '%{0}%'",
separator}),pattern),acc);
n--;
continue;
}
// A computed column is reported under its table's name with type 'TABLE'. It matches on either the
// generation expression or the column name, for columns whose GENERATED value is 'A'.
if (types[n - 1].Equals(ObjectType.COMPUTED_COLUMN,LanguagePrimitives.GenericEqualityComparer)){
acc = FSharpList<string>.Cons(string.Format(String.Join("",new string [2] {
"select TABNAME as name, 'TABLE' as type from SYSCAT.COLUMNS where GENERATED = 'A' and (TEXT like '%{0}%' or COLNAME like '%{0}%')",
separator}),pattern),acc);
n--;
continue;
}
n--;
continue;
}
if (types[n - 1].Equals(ObjectType.PROCEDURE,LanguagePrimitives.GenericEqualityComparer)){
acc = FSharpList<string>.Cons(string.Format(String.Join("",new string [2] {
"select PROCNAME as name, 'PROCEDURE' as type from SYSCAT.PROCEDURES where lower(IMPLEMENTATION) like '%{0}%'",
separator}),pattern.ToLower()),acc);
n--;
continue;
}
if (types[n - 1].Equals(ObjectType.TRIGGER,LanguagePrimitives.GenericEqualityComparer)){
acc = FSharpList<string>.Cons(string.Format(String.Join("",new string [2] {
"select TRIGNAME as name, 'TRIGGER' as type from SYSCAT.TRIGGERS where lower(TEXT) like '%{0}%'",
separator}),pattern.ToLower()),acc);
n--;
continue;
}
if (types[n - 1].Equals(ObjectType.VIEW,LanguagePrimitives.GenericEqualityComparer)){
acc = FSharpList<string>.Cons(string.Format(String.Join("",new string [2] {
"select VIEWNAME, 'VIEW' as type from SYSCAT.VIEWS where lower(TEXT) like '%{0}%'",
separator}),pattern.ToLower()),acc);
n--;
continue;
}
if (types[n - 1].Equals(ObjectType.FUNCTION,LanguagePrimitives.GenericEqualityComparer)){
acc = FSharpList<string>.Cons(string.Format(String.Join("",new string [2] {
"select FUNCNAME as name, 'FUNCTION' as type from SYSCAT.FUNCTIONS where lower(IMPLEMENTATION) like '%{0}%'",
separator}),pattern.ToLower()),acc);
n--;
continue;
}
if (types[n - 1].Equals(ObjectType.COMPUTED_COLUMN,LanguagePrimitives.GenericEqualityComparer)){
acc = FSharpList<string>.Cons(string.Format(String.Join("",new string [2] {
"select TABNAME as name, 'TABLE' as type from SYSCAT.COLUMNS where GENERATED = 'A' and (lower(TEXT) like '%{0}%' or lower(COLNAME) like '%{0}%')",
separator}),pattern.ToLower()),acc);
n--;
continue;
}
n--;
}
return acc;
}
}
/// <summary>
/// Makes an unfiltered listing query for each object type, with every fragment returning name and
/// type columns.
/// </summary>
[Serializable]
internal class ObjectListUnionBuilder : OptimizedClosures.FSharpFunc<int,FSharpList<String>,FSharpList<String>>
{
public FSharpList<ObjectType> types;
public string startQuery;
internal ObjectListUnionBuilder(FSharpList<ObjectType> types,string startQuery)
{
this.types = types;
this.startQuery = startQuery;
}
public override FSharpList<String> Invoke(int n,FSharpList<String> acc)
{
while (true){
if (n <= 0){
break;
}
// An acc whose joined length still equals startQuery's length is treated as having no fragments
// yet, so acc is expected to start out holding startQuery. After that, each fragment for an
// earlier type gets " union all " appended.
string separator = (string.Join("",acc).Length != startQuery.Length && n < types.Length) ? " union all " : "";
if (types[n - 1].Equals(ObjectType.PROCEDURE,LanguagePrimitives.GenericEqualityComparer)){
acc = FSharpList<string>.Cons(("select PROCNAME as name, 'PROCEDURE' as type from SYSCAT.PROCEDURES" + separator),acc);
n--;
continue;
}
if (types[n - 1].Equals(ObjectType.TRIGGER,LanguagePrimitives.GenericEqualityComparer)){
acc = FSharpList<string>.Cons(("select TRIGNAME as name, 'TRIGGER' as type from SYSCAT.TRIGGERS" + separator),acc);
n--;
continue;
}
if (types[n - 1].Equals(ObjectType.VIEW,LanguagePrimitives.GenericEqualityComparer)){
acc = FSharpList<string>.Cons(("select VIEWNAME as name, 'VIEW' as type from SYSCAT.VIEWS" + separator),acc);
n--;
continue;
}
if (types[n - 1].Equals(ObjectType.FUNCTION,LanguagePrimitives.GenericEqualityComparer)){
acc = FSharpList<string>.Cons(("select FUNCNAME as name, 'FUNCTION' as type from SYSCAT.FUNCTIONS" + separator),acc);
n--;
continue;
}
if (types[n - 1].Equals(ObjectType.TABLE,LanguagePrimitives.GenericEqualityComparer)){
// TYPE != 'V' leaves views out of the table list, because views come from SYSCAT.VIEWS.
acc = FSharpList<string>.Cons(("select TABNAME as name, 'TABLE' as type from SYSCAT.TABLES where TYPE != 'V'" + separator),acc);
n--;
continue;
}
if (types[n - 1].Equals(ObjectType.FOREIGN_KEY,LanguagePrimitives.GenericEqualityComparer)){
acc = FSharpList<string>.Cons(("select CONSTNAME as name, 'FOREIGN KEY' as type from SYSCAT.TABCONST where TYPE = 'F'" + separator),acc);
n--;
continue;
}
if (types[n - 1].Equals(ObjectType.PRIMARY_KEY,LanguagePrimitives.GenericEqualityComparer)){
acc = FSharpList<string>.Cons(("select CONSTNAME as name, 'PRIMARY KEY' as type from SYSCAT.TABCONST where TYPE = 'P'" + separator),acc);
n--;
continue;
}
// Indexes come from unique constraints in TABCONST (TYPE 'U'), not from a separate index catalog.
if (types[n - 1].Equals(ObjectType.INDEX,LanguagePrimitives.GenericEqualityComparer)){
acc = FSharpList<string>.Cons(("select CONSTNAME as name, 'INDEX' as type from SYSCAT.TABCONST where TYPE = 'U'" + separator),acc);
n--;
continue;
}
if (types[n - 1].Equals(ObjectType.SEQUENCE,LanguagePrimitives.GenericEqualityComparer)){
acc = FSharpList<string>.Cons(("select SEQNAME as name, 'SEQUENCE' as type from SYSCAT.SEQUENCES" + separator),acc);
n--;
continue;
}
// Computed columns add a placeholder row with empty name and type, so the union still has a
// fragment in this position.
if (types[n - 1].Equals(ObjectType.COMPUTED_COLUMN,LanguagePrimitives.GenericEqualityComparer)){
acc = FSharpList<string>.Cons(("select '' as name, '' as type from SYSIBM.DUAL" + separator),acc);
n--;
continue;
}
n--;
}
return acc;
}
}
}}
