/*
 * Shows a progress dialog that draws one small square per item in a grid with a fixed number of
 * columns, and recolours each square as that item's pipeline status changes. Callers first set
 * ItemCount, which builds the row and column definitions and forgets earlier cells. They then add
 * cells by ID through AddCell or AddCells, which fill positions left to right and top to bottom,
 * and call SetCellStatus with an ID to recolour its square. Columns and CellSize are read only
 * when ItemCount is set, so they must be set before it. IsRunning turns false when the window
 * loads and true again when it closes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using GarreLix.FileSystem.VShell.Plugins;

namespace GarreLix.FileSystem.VShell.Dialogs
{
    /// <summary>
    /// Interaction logic for ProgressGridView.xaml
    /// </summary>
    public partial class ProgressGridDialog : Window
    {
        // Colors
        private Brush Green = null;
        /// <summary>
        /// These brushes, together with Green above, start null and are created on first use in
        /// SetCellStatus, then shared by every cell with that status.
        /// </summary>
        private Brush Yellow = null;
        private Brush Red = null;
        private Brush Blue = null;
        private Brush Gray = null;

        private int NO_cols = 100;   // GridView Columns
        
        private double widthheight = 12;    // Height and Width of one rectangle
        private int no_of_rect = 0;         // count of no of rectangles displayed
        /// <summary>
        /// Despite its name this is a running cell index, not a row; AddCell takes the row as
        /// curRow / NO_cols and the column as curRow % NO_cols, so with 100 columns index 234 lands
        /// in row 2, column 34.
        /// </summary>
        private int curRow = 0;
        /// <summary>
        /// Maps each item ID to its rectangle so SetCellStatus can find it; Dictionary.Add in
        /// AddCell throws ArgumentException for an ID already added since ItemCount was last set.
        /// </summary>
        private Dictionary<string, Rectangle> dic = new Dictionary<string,Rectangle>();

        public bool IsRunning = true;

        public int Columns
        {
            get { return NO_cols; }
            set { NO_cols = value; }
        }

        public double CellSize
        {
            get { return widthheight; }
            set { widthheight = value; }
        }

        // var that holds number of file
        public int ItemCount
        {
            get { return no_of_rect; }
            set
            {
                // Setting the count rebuilds the grid from scratch, resets the cell cursor and
                // forgets the cells already in dic, so old IDs can be added again.
                StatusText.Text = Properties.Resources.Calc_file_dialog1;
                
                GridPanel.ColumnDefinitions.Clear();
                GridPanel.RowDefinitions.Clear();
                GridPanel.Children.Clear();
                dic.Clear();
                
                curRow = 0;

                // A count of zero or less leaves the grid with no rows or columns, but the count
                // is still stored below.
                if (value > 0)
                {
                    // Rounds up so a partial last row still gets a row: 250 items with 100 columns
                    // give 2 rows plus 1 for the remainder of 50, so 3 rows; Columns must be
                    // nonzero here.
                    int rows = value / NO_cols;
                    if ((value % NO_cols) > 0) rows++;

                    for (int i = 0; i < NO_cols; i++)
                    {
                        ColumnDefinition c = new ColumnDefinition();
                        c.Width = new GridLength(widthheight);
                        GridPanel.ColumnDefinitions.Add(c);
                    }
                    for (int i = 0; i < rows; i++)
                    {
                        RowDefinition c = new RowDefinition();
                        c.Height = new GridLength(widthheight);
                        GridPanel.RowDefinitions.Add(c);
                    }
                }

                no_of_rect = value;
            }
        }

        public bool IsDone
        {
            set
            {
                // Setting false leaves the status text as it is.
                if (value) StatusText.Text = Properties.Resources.Done;
            }
        }

        public void AddCell(string ID)
        {
            Rectangle rect = new Rectangle();

            Grid.SetRow(rect, curRow / NO_cols);
            Grid.SetColumn(rect, curRow % NO_cols);

            // The 1.5 margin on each side plus a size of widthheight - 3 exactly fills one cell:
            // with the default 12 the square is 9 wide, plus 3 of margin.
            rect.Margin = new Thickness(1.5, 1.5, 1.5, 1.5);
           
            rect.HorizontalAlignment = HorizontalAlignment.Stretch;
            rect.VerticalAlignment = VerticalAlignment.Stretch;

            rect.Width = widthheight-3;
            rect.Height = widthheight-3;
 
            // New cells are a light, semi-transparent gray until a status is set.
            rect.Fill = new SolidColorBrush(Color.FromArgb(170, 238, 238, 238));

            GridPanel.Children.Add(rect);
           
            dic.Add(ID, rect);
            curRow ++ ;
        }

        public void AddCells(string[] IDs)
        {
            foreach (string ID in IDs) AddCell(ID);
        }

        public void SetCellStatus(string ID, PipelineStatus Status)
        {
            Rectangle rect;
            // IDs that were never added are ignored without error.
            if (dic.TryGetValue(ID, out rect))
            {
                Brush rectcol;
                switch (Status)
                {
                    case PipelineStatus.Completed:
                        if (Green == null) Green = new SolidColorBrush(Color.FromArgb(153, 0, 255, 0));
                        rectcol = Green;
                        break;
                    case PipelineStatus.Inprogress:
                        if (Yellow == null) Yellow = new SolidColorBrush(Colors.Yellow);
                        rectcol = Yellow;
                        break;
                    case PipelineStatus.Exception:
                        if (Red == null) Red = new SolidColorBrush(Color.FromArgb(153, 255, 0, 0));
                        rectcol = Red;
                        break;
                    case PipelineStatus.New:
                        if (Blue == null) Blue = new SolidColorBrush(Color.FromArgb(153, 0, 0, 255));
                        rectcol = Blue;
                        break;
                    // Any status not listed above is drawn in dark gray.
                    default:
                        if (Gray == null) Gray = new SolidColorBrush(Colors.DarkGray);
                        rectcol = Gray;
                        break;
                }
                rect.Fill = rectcol;
            }
        }

        public ProgressGridDialog()
        {
            InitializeComponent();
            
        }


        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Resetting the index makes the next AddCell start again at the top-left cell.
            IsRunning = false;
            curRow = 0;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            IsRunning = true;
        }

        private void okbutton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void cancelbutton_Click(object sender, RoutedEventArgs e)
        {
            // Cancel does the same as OK: it only closes the window and sets no DialogResult.
            Close();
        }
    }
}
