using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using AccessKeyEntry = GarreLix.FileSystem.Data.FileSystemVShellDB.AccessKeyEntry;

namespace GarreLix.FileSystem.VShell
{
    /// <summary>
    /// ShellBrowser's DBSQLWHR read as its name says: a text of the shell's filter language (e.g. FileExt == ".eml"),
    /// parsed by 005's QueryParser over the file filter root FileFilterGroup, whose fields are the catalogue's file
    /// columns, and turned (ToExpression) into a test over the records that ShellFolderItem.RecordOf makes for the
    /// listed files. The filter nodes are WPF dependency objects: a filter is made on the thread that uses it.
    /// </summary>
    public static class ShellFileFilter
    {
        /// <summary>
        /// The test that text gives the listed files: null (every file) for an empty text; a test that passes no file
        /// for a text the filter language does not read (our choice: as a query whose condition fails returns no
        /// rows); else the parsed condition, compiled.
        /// FileFilterGroup types its fields on AccessKeyEntry while the shell's sync view is off
        /// (FileSystemSyncView.IsInitialized false), which holds wherever the shell's window lists the disk.
        /// </summary>
        public static Func<AccessKeyEntry, bool> Of(string text)
        {
            bool hasError;
            FilterExpression root = QueryParser.ParseQuery(new FileFilterGroup() { Context = new RootToken() }, text, out hasError);
            if (hasError)
                return record => false;
            if (root == null)
                return null;
            Unquote(root, new HashSet<FilterExpression>());
            ParameterExpression d = Expression.Parameter(typeof(AccessKeyEntry), "d");
            string sqlText;
            Expression body = root.ToExpression(d, false, out sqlText);
            if (body == null)
                return null;
            return Expression.Lambda<Func<AccessKeyEntry, bool>>(body, d).Compile();
        }

        /// <summary>
        /// The text fields of the parsed terms keep a quoted value as typed, quotes included (FieldDescriptor2 reads
        /// ".eml" with its quotes); the value the language means is the text inside them, as FieldDescriptor2 writes
        /// it back in its SQL text (quotes around the value).
        /// </summary>
        static void Unquote(FilterExpression node, HashSet<FilterExpression> seen)
        {
            if (node == null || !seen.Add(node))
                return;
            FieldDescriptor2 field = node as FieldDescriptor2;
            if (field != null && field.Value != null)
            {
                string value = field.Value.Trim();
                if (value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"')
                    field.Value = value.Substring(1, value.Length - 2);
            }
            // A term sits in its node's Children, as the node's First or as a group's Node (after && or ||).
            SearchNode search = node as SearchNode;
            if (search != null)
            {
                Unquote(search.First, seen);
                if (search.Groups != null)
                    foreach (SearchGroup group in search.Groups.ToArray())
                        Unquote(group.Node, seen);
            }
            if (node.Children != null)
                foreach (FilterExpression child in node.Children.ToArray())
                    Unquote(child, seen);
        }
    }
}
