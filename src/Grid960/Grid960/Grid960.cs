/*
 * Lays out a WPF grid whose children must all be Grid960Row panels, stacking them as rows and
 * giving each row a band of fixed-width columns centred between two flexible side columns.
 * BuildGrid960 does all of the layout. It runs on Loaded, whenever Columns, ColumnWidth,
 * ColumnMargin or Preset changes, and when TryUpdateParentGrid960 is called by a descendant whose
 * placement settings change. Inside each row, Grid960Element children are placed left to right by
 * their offset and span.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Grid960
{
    public class Grid960 : Grid
    {
        public Grid960()
        {
            // Layout first runs on Loaded, after the children declared for the grid have been
            // added.
            Loaded += new RoutedEventHandler(Grid960_Loaded);
        }

        private void Grid960_Loaded(object sender, RoutedEventArgs e)
        {
            BuildGrid960();
        }

        /// <summary>
        /// Rebuilds everything from scratch and can run many times, because row and column
        /// definitions are cleared before they are re-added, so nothing accumulates.
        /// </summary>
        private void BuildGrid960(){

            RowDefinitions.Clear();
            int r = 0;
            foreach (var child in Children)
            {
                Grid960Row row = child as Grid960Row;
                // Any child that is not a Grid960Row stops the whole build with an exception.
                if (row == null)
                    throw new InvalidProgramException("A Grid960 must only contain Grid960Row objects.");

                // A row with FillAvailableSpace takes a star share of the leftover height; any
                // other row sizes to its content.
                RowDefinitions.Add(new RowDefinition{Height = new GridLength(1, row.FillAvailableSpace ? GridUnitType.Star : GridUnitType.Auto)});
                Grid.SetRow(row, r++);

                row.ColumnDefinitions.Clear();
                // Column 0 and column Columns+1 are star columns that split the leftover width
                // evenly, which centres the band. Example: the defaults give 12 columns of 60+2*10
                // = 80 pixels, a 960-pixel band, so a 1200-pixel row leaves 120 for each side.
                row.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                for (int c = 0; c < Columns; c++)
                {
                    row.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(ColumnWidth + (ColumnMargin*2), GridUnitType.Pixel) });
                }
                row.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

                // Full-width content spans all Columns+2 columns, side columns included.
                if(row.FullWidthContent != null)
                    Grid.SetColumnSpan(row.FullWidthContent, Columns + 2);

                if(row.RowWidthContent != null)
                {
                    // Row-width content covers only the fixed band, from column 1 through column
                    // Columns.
                    Grid.SetColumn(row.RowWidthContent, 1);
                    Grid.SetColumnSpan(row.RowWidthContent, Columns);
                }
                
                // The cursor starts at the first fixed column. Example: elements (offset 0, span
                // 4) then (offset 2, span 3) land at column 1 spanning 4, then at column 7
                // spanning 3, leaving col at 10.
                int col = 1;
                foreach (var element in row.Children)
                {
                    var grid960Element = element as Grid960Element;
                    // Other children, such as the full-width and row-width content, are skipped
                    // and do not move the cursor.
                    if (grid960Element == null)
                        continue;

                    col += grid960Element.ColumnOffset;
                    Grid.SetColumn(grid960Element, col);
                    Grid.SetColumnSpan(grid960Element, grid960Element.ColumnSpan);
                    col += grid960Element.ColumnSpan;

                    // The left and right margins are replaced with ColumnMargin while top and
                    // bottom are kept, so the element fits inside its columns' padding. Example:
                    // with the defaults, a span of 3 covers 240 pixels, and margins of 10 leave
                    // 220 for the element.
                    grid960Element.Margin = new Thickness(ColumnMargin, grid960Element.Margin.Top, ColumnMargin, grid960Element.Margin.Bottom);
                }


            }
        }

        public int Columns
        {
            get { return (int)GetValue(ColumnsProperty); }
            set { SetValue(ColumnsProperty, value); }
        }

        private static readonly DependencyProperty ColumnsProperty =
            DependencyProperty.Register("Columns",
                typeof(int),
                typeof(Grid960),
                new PropertyMetadata(12, OnColumnsChanged));

        /// <summary>
        /// Rebuilds immediately on any change, even before Loaded.
        /// </summary>
        private static void OnColumnsChanged(DependencyObject o, DependencyPropertyChangedEventArgs args)
        {
            Grid960 grid960 = o as Grid960;
            grid960.BuildGrid960();
        }

        public double ColumnMargin
        {
            get { return (double)GetValue(ColumnMarginProperty); }
            set { SetValue(ColumnMarginProperty, value); }
        }

        private static readonly DependencyProperty ColumnMarginProperty =
            DependencyProperty.Register("ColumnMargin",
                typeof(double),
                typeof(Grid960),
                new PropertyMetadata(10d, OnColumnMarginChanged));

        private static void OnColumnMarginChanged(DependencyObject o, DependencyPropertyChangedEventArgs args)
        {
            Grid960 grid960 = o as Grid960;
            grid960.BuildGrid960();
        }

        public double ColumnWidth
        {
            get { return (double)GetValue(ColumnWidthProperty); }
            set { SetValue(ColumnWidthProperty, value); }
        }

        private static readonly DependencyProperty ColumnWidthProperty =
            DependencyProperty.Register("ColumnWidth",
                typeof(double),
                typeof(Grid960),
                new PropertyMetadata(60d, OnColumnWidthChanged));

        private static void OnColumnWidthChanged(DependencyObject o, DependencyPropertyChangedEventArgs args)
        {
            Grid960 grid960 = o as Grid960;
            grid960.BuildGrid960();
        }

        public Preset Preset
        {
            get { return (Preset)GetValue(PresetProperty); }
            set { SetValue(PresetProperty, value); }
        }

        private static readonly DependencyProperty PresetProperty =
            DependencyProperty.Register("Preset",
                typeof(Preset),
                typeof(Grid960),
                new PropertyMetadata(Preset.Grid960_12_Columns, OnPresetChanged));

        /// <summary>
        /// Each assignment below fires its own rebuild, then one more runs at the end. Every preset
        /// yields a 960-pixel band: 12×80, 16×60, 24×40. Setting Columns, ColumnWidth or
        /// ColumnMargin later overrides these values and leaves Preset unchanged.
        /// </summary>
        private static void OnPresetChanged(DependencyObject o, DependencyPropertyChangedEventArgs args)
        {
            Grid960 grid960 = o as Grid960;
            switch ((Preset)args.NewValue)
            { 
                case Preset.Grid960_12_Columns:
                    grid960.Columns = 12;
                    grid960.ColumnWidth = 60;
                    grid960.ColumnMargin = 10;
                    break;
                case Preset.Grid960_16_Columns:
                    grid960.Columns = 16;
                    grid960.ColumnWidth = 40;
                    grid960.ColumnMargin = 10;
                    break;
                case Preset.Grid960_24_Columns:
                    grid960.Columns = 24;
                    grid960.ColumnWidth = 30;
                    grid960.ColumnMargin = 5;
                    break;
            }
            grid960.BuildGrid960();
        }

        /// <summary>
        /// Walks up the visual tree from the given object, the object itself included, to the
        /// nearest Grid960 and rebuilds it. If the root is reached without finding one, nothing
        /// happens.
        /// </summary>
        public static void TryUpdateParentGrid960(DependencyObject dependencyObject)
        {
            DependencyObject parent = dependencyObject;
            while (parent != null && !(parent is Grid960))
                parent = VisualTreeHelper.GetParent(parent);

            if (parent is Grid960)
                ((Grid960) parent).BuildGrid960();
        }

    }

    public enum Preset
    {
        Grid960_12_Columns,
        Grid960_16_Columns,
        Grid960_24_Columns
    }

}
