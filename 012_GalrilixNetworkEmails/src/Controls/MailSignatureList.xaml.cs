/*
 * Lists the e-mail signatures of one format from a MessageEditorViewModel. Format is a dependency
 * property that defaults to TextSig. It sets the insert button's command parameter and hides the
 * preview area for non-HTML formats. When the data context becomes a MessageEditorViewModel, the
 * list's ItemsSource is bound to its TextSignatures or HtmlSignatures, depending on Format.
 */
namespace Galrilix.Network.Emails.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using Galrilix.Network.Emails.ViewModels;
    using System.Windows.Data;

    public partial class MailSignatureList : UserControl
    {
        public MailSignatureList()
        {
            InitializeComponent();
        }
        public Galrilix.Network.Emails.ViewModels.SignatureFormat Format
        {
            get { return (Galrilix.Network.Emails.ViewModels.SignatureFormat)GetValue(FormatProperty); }
            // Each set updates the insert button's parameter; for TextSig or any other non-HTML
            // value, the preview row is collapsed to zero height and the preview group is hidden.
            set { if (Format != value) SetValue(FormatProperty, value);
            InsertButton.CommandParameter = value;
            if (value != Galrilix.Network.Emails.ViewModels.SignatureFormat.HtmlSig)
            {
                PreviewRow.Height = new GridLength(0);
                PreviewGroup.Visibility = System.Windows.Visibility.Collapsed;
            }
            }
        }
        public static readonly DependencyProperty FormatProperty =
            DependencyProperty.Register("Format", typeof(Galrilix.Network.Emails.ViewModels.SignatureFormat), typeof(MailSignatureList),
            new UIPropertyMetadata(Galrilix.Network.Emails.ViewModels.SignatureFormat.TextSig,
                    (d, e) =>
                        {
                            // Forwards changes made through bindings, styles or XAML into the
                            // setter, so its side effects run for them too.
                            var list = d as MailSignatureList;
                            list.Format = (Galrilix.Network.Emails.ViewModels.SignatureFormat)e.NewValue;
                        }
                    )
            );
        bool isLoaded = false;

        private void OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!isLoaded)
            {
                isLoaded = true;
            }
        }

        private void OnDataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // A data context of any other type, or null, leaves the current ItemsSource binding as
            // it is.
            if(e.NewValue != null && e.NewValue is Galrilix.Network.Emails.ViewModels.MessageEditorViewModel)
            {
                BindSignatures(e.NewValue as Galrilix.Network.Emails.ViewModels.MessageEditorViewModel);
            }
        }

        /// <summary>
        /// The collection is chosen from Format at the time of the call, so Format must be set
        /// before the data context for the matching list to appear; any value other than the two
        /// formats clears the list.
        /// </summary>
        private void BindSignatures(Galrilix.Network.Emails.ViewModels.MessageEditorViewModel viewModel)
        {
            switch (Format)
            {
                case Galrilix.Network.Emails.ViewModels.SignatureFormat.TextSig:
                    var textBinding = new Binding("TextSignatures");
                    textBinding.Source = viewModel;
                    SignatureList.SetBinding(ItemsControl.ItemsSourceProperty, textBinding);
                    break;
                case Galrilix.Network.Emails.ViewModels.SignatureFormat.HtmlSig:
                    var htmlBinding = new Binding("HtmlSignatures");
                    htmlBinding.Source = viewModel;
                    SignatureList.SetBinding(ItemsControl.ItemsSourceProperty, htmlBinding);
                    break;
                default:
                    SignatureList.ItemsSource = null;
                    break;
            }
        }
    }

}
