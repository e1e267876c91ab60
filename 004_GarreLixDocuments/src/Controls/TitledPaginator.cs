using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace GarreLix.Documents.Controls
{
    /// <summary>
    /// The paginator DocSchemaView prints with: it lays the wrapped document out inside the page
    /// less the margin on each side, and writes Title in the top margin of every page.
    /// </summary>
    public class TitledPaginator : DocumentPaginator
    {
        private readonly DocumentPaginator inner;
        private readonly Size margin;
        private Size pageSize;

        public string Title { get; set; }

        public TitledPaginator(DocumentPaginator paginator, Size pageSize, Size margin)
        {
            inner = paginator;
            this.margin = margin;
            PageSize = pageSize;
        }

        public override Size PageSize
        {
            get { return pageSize; }
            set
            {
                pageSize = value;
                inner.PageSize = new Size(value.Width - margin.Width * 2, value.Height - margin.Height * 2);
            }
        }

        public override DocumentPage GetPage(int pageNumber)
        {
            DocumentPage page = inner.GetPage(pageNumber);
            ContainerVisual body = new ContainerVisual();
            body.Children.Add(page.Visual);
            body.Transform = new TranslateTransform(margin.Width, margin.Height);

            DrawingVisual title = new DrawingVisual();
            using (DrawingContext dc = title.RenderOpen())
            {
                FormattedText text = new FormattedText(Title ?? "", CultureInfo.CurrentUICulture, FlowDirection.LeftToRight,
                    new Typeface("Segoe UI"), 12, Brushes.Black);
                dc.DrawText(text, new Point(margin.Width, (margin.Height - text.Height) / 2));
            }

            ContainerVisual result = new ContainerVisual();
            result.Children.Add(body);
            result.Children.Add(title);
            return new DocumentPage(result, pageSize, new Rect(pageSize), new Rect(margin.Width, margin.Height,
                pageSize.Width - margin.Width * 2, pageSize.Height - margin.Height * 2));
        }

        public override bool IsPageCountValid { get { return inner.IsPageCountValid; } }
        public override int PageCount { get { return inner.PageCount; } }
        public override IDocumentPaginatorSource Source { get { return inner.Source; } }
    }

    /// <summary>
    /// What a selection hands the GoToPage command: the list's selection change (DocSchemaView's
    /// path dropdown jumps to the first added node).
    /// </summary>
    public class SelectionCommandParameter
    {
        public SelectionChangedEventArgs SelectionArgs { get; set; }
    }
}
