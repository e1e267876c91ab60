/*
 * Declares three WPF DependencyObject types whose values live in registered dependency properties,
 * so they can be set from XAML and take part in data binding. __1659592526 carries a string
 * message and an integer. __1337078629 and __537101049 implement IHtmlXamlAttribRoot and
 * IHtmlXamlAttrib explicitly. Each interface property forwards to a dependency property, so code
 * using the interface and XAML read and write the same stored value.
 */
using System.Windows;
using GarreLix.FileSystem.UI.FileSystemVShellDB;

namespace GarreLix.FileSystem.View.FileSystemVShellDB
{
    public class __1659592526 : DependencyObject
    {
        public string message
        {
            get
            {
                return (string)GetValue(messageProperty);
            }
            set
            {
                SetValue(messageProperty, value);
            }
        }

        /// <summary>
        /// The registered name must match the CLR property name for XAML and bindings to resolve
        /// it. The default "" means an unset message reads as an empty string rather than null.
        /// </summary>
        public static readonly DependencyProperty messageProperty = DependencyProperty.Register("message", typeof(string), typeof(__1659592526), new UIPropertyMetadata(""));

        public int __464338736
        {
            get
            {
                // The cast cannot fail on a wrong type, because the registration below only
                // accepts int values for this property.
                return (int)GetValue(__464338736Property);
            }
            set
            {
                SetValue(__464338736Property, value);
            }
        }

        /// <summary>
        /// Because the default is -1, an unset value reads as -1 rather than 0.
        /// </summary>
        public static readonly DependencyProperty __464338736Property = DependencyProperty.Register("__464338736", typeof(int), typeof(__1659592526), new UIPropertyMetadata(-1));
    }
    public class __1337078629 : DependencyObject, IHtmlXamlAttribRoot
    {
        public string __1140677059
        {
            get
            {
                return (string)GetValue(__1140677059Property);
            }
            set
            {
                SetValue(__1140677059Property, value);
            }
        }

        public static readonly DependencyProperty __1140677059Property = DependencyProperty.Register("__1140677059", typeof(string), typeof(__1337078629), new UIPropertyMetadata(""));

        public bool _1566901990
        {
            get
            {
                return (bool)GetValue(_1566901990Property);
            }
            set
            {
                SetValue(_1566901990Property, value);
            }
        }

        /// <summary>
        /// Registrations are per owner type. __537101049 can register the same name "_1566901990"
        /// for itself, but registering it twice on one owner type would throw when the type is
        /// initialised.
        /// </summary>
        public static readonly DependencyProperty _1566901990Property = DependencyProperty.Register("_1566901990", typeof(bool), typeof(__1337078629), new UIPropertyMetadata(false));


        public IHtmlXamlAttribRoot __1360680120()
        {
            return new __1337078629();
        }

        /// <summary>
        /// Being explicit, ElementName is visible only through the interface. It stores into
        /// __1140677059, so setting either one changes what the other returns.
        /// </summary>
        string IHtmlXamlAttribRoot.ElementName { get { return __1140677059; } set { __1140677059 = value; } }
        bool IHtmlXamlAttribRoot.IsPersisted { get { return _1566901990; } set { _1566901990 = value; } }
        IHtmlXamlAttribRoot IHtmlXamlAttribRoot.ShallowCopy() { return __1360680120(); }
    }
    public class __537101049 : DependencyObject, IHtmlXamlAttrib
    {
        public string _1805308616
        {
            get
            {
                return (string)GetValue(_1805308616Property);
            }
            set
            {
                SetValue(_1805308616Property, value);
            }
        }

        public static readonly DependencyProperty _1805308616Property = DependencyProperty.Register("_1805308616", typeof(string), typeof(__537101049), new UIPropertyMetadata(""));

        public string _368927215
        {
            get
            {
                return (string)GetValue(_368927215Property);
            }
            set
            {
                SetValue(_368927215Property, value);
            }
        }

        public static readonly DependencyProperty _368927215Property = DependencyProperty.Register("_368927215", typeof(string), typeof(__537101049), new UIPropertyMetadata(""));

        public bool _1566901990
        {
            get
            {
                return (bool)GetValue(_1566901990Property);
            }
            set
            {
                SetValue(_1566901990Property, value);
            }
        }

        public static readonly DependencyProperty _1566901990Property = DependencyProperty.Register("_1566901990", typeof(bool), typeof(__537101049), new UIPropertyMetadata(false));

        public IHtmlXamlAttrib __1360680120()
        {
            return new __537101049();
        }

        /// <summary>
        /// Name and Value forward to _1805308616 and _368927215. Both read as "" until they are
        /// assigned.
        /// </summary>
        string IHtmlXamlAttrib.Name { get { return _1805308616; } set { _1805308616 = value; } }
        string IHtmlXamlAttrib.Value { get { return _368927215; } set { _368927215 = value; } }
        /// <summary>
        /// IsPersisted shares its storage with _1566901990 and reads false until it is set.
        /// </summary>
        bool IHtmlXamlAttrib.IsPersisted { get { return _1566901990; } set { _1566901990 = value; } }
        IHtmlXamlAttrib IHtmlXamlAttrib.ShallowCopy() { return __1360680120(); }
    }
}
