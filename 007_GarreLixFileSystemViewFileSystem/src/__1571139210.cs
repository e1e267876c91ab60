using System;
using GarreLix.FileSystem.UI.FileSystemVShellDB;

namespace GarreLix.FileSystem.View.FileSystemVShellDB
{
    /// <summary>
    /// The filter dialog as API.EditFilter opens it: FilterEditor, with the members the API sets before
    /// ShowDialog and reads after it under the names it uses. The save-as name is the editor's Query (its
    /// name box), the expression text its FilterQuery, the save-as handler its CallBackClose, the accepted
    /// flag its DoneModified and the filter returned its template after OK (null after Cancel, and for an
    /// empty expression).
    /// </summary>
    public class __1571139210 : FilterEditor
    {
        public __1571139210(FilterExpression filterTemplate, Type Type)
            : base(filterTemplate, Type)
        {
        }

        public string __766612239
        {
            get { return Query; }
            set { Query = value; }
        }

        public string _919083631
        {
            get { return FilterQuery; }
            set { FilterQuery = value; }
        }

        public Func<string, string> _1887980178
        {
            get { return CallBackClose; }
            set { CallBackClose = value; }
        }

        /// <summary>
        /// Shows the name box (RTLMode). Our choice: the flag the API sets to true before showing the
        /// dialog is the one that shows the box holding the save-as name it hands in.
        /// </summary>
        public bool _1573994154
        {
            get { return RTLMode; }
            set { RTLMode = value; }
        }

        public bool _1151876238
        {
            get { return DoneModified; }
        }

        public __1613773853 __2028713705
        {
            get { return FilterExpressionTemplate as __1613773853; }
        }
    }
}
