/*
 * Wraps a DocumentNode found by a search, together with its score, as a bindable item. It derives
 * a display name and a loaded flag from the node.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace GarreLix.Documents.Models
{
    public class SearchResultItem : DependencyObject  
    {
        public string Name
        {
            get
            {
                // Falls back to the node type's name when the item has no name of its own. The
                // setter ignores assignments.
                if (String.IsNullOrEmpty(Result.Item.Name))
                    return Result.NodeType.Name;
                else
                    return Result.Item.Name;
            }
            set
            {

            }
        }

        public static readonly DependencyProperty ResultProperty = DependencyProperty.Register("Result", typeof(DocumentNode), typeof(SearchResultItem), new UIPropertyMetadata(null));

        
        public DocumentNode Result
        {
            get { return (DocumentNode)GetValue(ResultProperty); }
            set { SetValue(ResultProperty, value); }
        }
        

        
        public float Score
        {
            get { return (float)GetValue(ScoreProperty); }
            set { SetValue(ScoreProperty, value); }
        }

        /// <summary>
        /// Score starts at 0 until the search sets it.
        /// </summary>
        public static readonly DependencyProperty ScoreProperty = DependencyProperty.Register("Score", typeof(float), typeof(SearchResultItem), new UIPropertyMetadata((float)0));

        public bool IsLoaded
        {
            get
            {
                // A node without a host reports not loaded instead of reading through the null
                // Host. The setter ignores assignments.
                if (Result.Host == null)
                    return false;
                return Result.Host.IsLoaded;
            }
            set
            {
            }
        }
    }
}
