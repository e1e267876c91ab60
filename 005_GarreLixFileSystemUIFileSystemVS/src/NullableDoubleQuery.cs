/*
 * Holds the filter column names for a query and can produce a copy of itself along with its
 * ParameterExpr.
 */
using System;
using System.Linq.Expressions;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView17
    {
        public partial class NullableDoubleQuery<ItemType> : QueryBase<ItemType>
            where ItemType : IFileEntry
        {
            #region Поля

            protected String[] FilterNames = null;

            #endregion

            #region Конструкторы и деструкторы

            public NullableDoubleQuery(String[] filterNames)
            {
                FilterNames = filterNames;
            }

            #endregion

            #region Функции

            /// <summary>
            /// The copy receives the same FilterNames array instance, so changes to its elements
            /// show in both queries.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new NullableDoubleQuery<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
            }

           
            #endregion
        }
    }
}
