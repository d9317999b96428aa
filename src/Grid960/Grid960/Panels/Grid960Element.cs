/*
 * A content control placed inside a Grid960Row, whose ColumnSpan and ColumnOffset tell the
 * enclosing Grid960 where to put it. Changing either one asks the nearest Grid960 ancestor to
 * rebuild its layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Grid960
{
    public class Grid960Element : ContentControl
    {
        public Grid960Element()
        {
            // Stretches the content across the width the grid assigns through column span and
            // margins.
            HorizontalContentAlignment = HorizontalAlignment.Stretch;
        }

        public int ColumnSpan
        {
            get { return (int)GetValue(ColumnSpanProperty); }
            set { SetValue(ColumnSpanProperty, value); }
        }

        /// <summary>
        /// Number of fixed columns covered, default 1; the grid also moves its cursor past this
        /// many columns.
        /// </summary>
        private static readonly DependencyProperty ColumnSpanProperty =
            DependencyProperty.Register("ColumnSpan",
                typeof(int),
                typeof(Grid960Element),
                new PropertyMetadata(1, OnColumnSpanChanged));

        private static void OnColumnSpanChanged(DependencyObject o, DependencyPropertyChangedEventArgs args)
        {
            Grid960Element element = o as Grid960Element;
            Grid960.TryUpdateParentGrid960(element);
        }

        public int ColumnOffset
        {
            get { return (int)GetValue(ColumnOffsetProperty); }
            set { SetValue(ColumnOffsetProperty, value); }
        }

        /// <summary>
        /// Count of empty columns skipped before this element, measured from where the previous
        /// element in the row ended; default 0.
        /// </summary>
        private static readonly DependencyProperty ColumnOffsetProperty =
            DependencyProperty.Register("ColumnOffset",
                typeof(int),
                typeof(Grid960Element),
                new PropertyMetadata(0, OnColumnOffsetChanged));

        private static void OnColumnOffsetChanged(DependencyObject o, DependencyPropertyChangedEventArgs args)
        {
            Grid960Element element = o as Grid960Element;
            Grid960.TryUpdateParentGrid960(element);
        }

    }
}
