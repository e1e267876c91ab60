using GarreLix.FileSystem.UI.FileSystemVShellDB;

namespace GarreLix.FileSystem.View.FileSystemVShellDB
{
    /// <summary>
    /// A parse token of the filter language (QueryToken) as the filter builder hands it out: a copy of the
    /// token, with the text it stands for in the query and whether whitespace stood before it there, so
    /// the tokens joined give the query again with each run of whitespace as one space.
    /// </summary>
    public class FilterToken : QueryToken
    {
        public FilterToken(QueryToken token, bool spaceBefore)
        {
            CopyFrom(token);
            QuerySyntaxSpaceSync = spaceBefore;
        }

        public string QueryText
        {
            get { return Text; }
        }

        public bool QuerySyntaxSpaceSync { get; private set; }
    }
}
