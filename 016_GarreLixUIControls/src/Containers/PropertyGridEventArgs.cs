/*
 * Event argument types for the property grid. One carries an item path. Another reports a value
 * change with the text and the parsed object before and after, plus the editor that made it. The
 * third carries a request whose Key is to be turned into Text and keeps its IsHandled flag in step
 * with the routed Handled flag.
 */
namespace GarreLix.UIControls.Containers
{
    using System.Windows;
    public class PropertyGridNameEventArgs : RoutedEventArgs
    {
        private string itemName = null;
        /// <summary>
        /// プロパティのパスを取得。
        /// カテゴリ/プロパティ
        /// </summary>
        public string ItemName { get { return itemName; } set { itemName = value; } }
    }
    public class PropertyGridValueChangedEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// 古いValue
        /// </summary>
        public string OldValue;

        /// <summary>
        /// Parsed counterparts of OldValue and NewValue. EditorControl fills them with the object
        /// previously held by the list wrapper, which is null for a new wrapper, and with the newly
        /// parsed object.
        /// </summary>
        public object OldObjectValue;

        /// <summary>
        /// 新しいValue
        /// </summary>
        public string NewValue;

        public object NewObjectValue;

        /// <summary>
        /// プロパティを格納しているコンテナ
        /// </summary>
        private ContainerType item;
        public ContainerType Item
        {
            get { return item; }
            set { item = value; }
        }

        /// <summary>
        /// 値を更新したエディタ
        /// </summary>
        private EditorControl view;
        public EditorControl View { get { return view; } set { view = value; } }

        public PropertyGridValueChangedEventArgs() : base() { }
        public PropertyGridValueChangedEventArgs(RoutedEvent ev) : base(ev) { }
        public PropertyGridValueChangedEventArgs(RoutedEvent ev, object source) : base(ev, source) { }
    }
    public class PropertyGridRequestEventArgs : RoutedEventArgs
    {
        public PropertyGridRequestEventArgs() : base() { }
        public PropertyGridRequestEventArgs(RoutedEvent ev) : base(ev) { }
        public PropertyGridRequestEventArgs(RoutedEvent ev, object source) : base(ev, source) { }
        /// <summary>
        /// 変換元データ(代入されているプロパティの値)
        /// </summary>
        private string key;
        /// <summary>
        /// 変換元データ(代入されているプロパティの値)
        /// </summary>
        public string Key { get { return key; } set { key = value; } }
        /// <summary>
        ///  Value = になる文字列
        /// </summary>
        private string text;
        /// <summary>
        /// Value = になる文字列
        /// </summary>
        public string Text { get { return text; } set { text = value; } }

        private bool isHandled = false;

        public bool IsHandled 
        {
            get { return isHandled; }
            // Setting IsHandled also sets RoutedEventArgs.Handled, so the two flags stay equal as
            // long as IsHandled is the one assigned.
            set { isHandled = value; this.Handled = value; }
        }
    }
}
