/*
 * A row panel for Grid960 that holds Grid960Element children plus two optional elements:
 * FullWidthContent, which the grid stretches across the whole row, and RowWidthContent, which it
 * stretches across only the fixed band. Setting either property moves the new element into
 * Children and removes the one it replaces. FillAvailableSpace chooses between star and auto row
 * height and asks the parent grid to rebuild.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Grid960
{
    public class Grid960Row : Grid
    {
        public FrameworkElement FullWidthContent
        {
            get { return (FrameworkElement) GetValue(FullWidthContentProperty); }
            set { SetValue(FullWidthContentProperty, value); }
        }

        private static readonly DependencyProperty FullWidthContentProperty =
            DependencyProperty.Register("FullWidthContent",
                typeof(FrameworkElement),
                typeof(Grid960Row),
                new PropertyMetadata(null, OnFullWidthContentChanged));

        private static void OnFullWidthContentChanged(DependencyObject o, DependencyPropertyChangedEventArgs args)
        {
            Grid960Row row = o as Grid960Row;

            // Removing the old element means that replacing or clearing the property leaves only
            // the current one in Children.
            if (args.OldValue != null && args.OldValue is FrameworkElement)
            {
                row.Children.Remove(args.OldValue as FrameworkElement);
            }

            if (args.NewValue != null)
            {
                if (!(args.NewValue is FrameworkElement))
                    throw new InvalidOperationException("FullWidthContent must be a FrameworkElement.");

                var newContent = args.NewValue as FrameworkElement;
                // Each assignment gives the element a new name, an underscore followed by a fresh
                // GUID's 32 hex digits, which replaces any name it already had.
                newContent.Name = "_" + Guid.NewGuid().ToString("N");
                // Index 0 makes it the first child, so it is drawn beneath later children that
                // have the same ZIndex.
                row.Children.Insert(0, newContent);
            }
        }

        public FrameworkElement RowWidthContent
        {
            get { return (FrameworkElement) GetValue(RowWidthContentProperty); }
            set { SetValue(RowWidthContentProperty, value); }
        }

        private static readonly DependencyProperty RowWidthContentProperty =
            DependencyProperty.Register("RowWidthContent",
                typeof (FrameworkElement),
                typeof (Grid960Row),
                new PropertyMetadata(null, OnRowWidthContentChanged));

        private static void OnRowWidthContentChanged(DependencyObject o, DependencyPropertyChangedEventArgs args)
        {
            Grid960Row row = o as Grid960Row;

            if(args.OldValue != null && args.OldValue is FrameworkElement)
            {
                row.Children.Remove(args.OldValue as FrameworkElement);
            }

            if (args.NewValue != null)
            {
                if (!(args.NewValue is FrameworkElement))
                    throw new InvalidOperationException("RowWidthContent must be a FrameworkElement.");

                var newContent = args.NewValue as FrameworkElement;
                newContent.Name = "_" + Guid.NewGuid().ToString("N");
                // Goes after FullWidthContent when that is present, giving the child order
                // full-width, row-width, then elements. Both stay beneath the Grid960Element
                // children.
                row.Children.Insert(row.FullWidthContent == null ? 0 : 1, newContent);
            }
        }

        public bool FillAvailableSpace
        {
            get { return (bool)GetValue(FillAvailableSpaceProperty); }
            set { SetValue(FillAvailableSpaceProperty, value); }
        }
        
        private static readonly DependencyProperty FillAvailableSpaceProperty =
            DependencyProperty.Register("FillAvailableSpace", 
                typeof(bool), 
                typeof(Grid960Row), 
                new PropertyMetadata(false, OnFillAvailableSpaceChanged));

        /// <summary>
        /// The row's height definition is built by the parent Grid960, so the parent must rebuild
        /// for the change to take effect.
        /// </summary>
        private static void OnFillAvailableSpaceChanged(DependencyObject o, DependencyPropertyChangedEventArgs args)
        {
            Grid960Row row = o as Grid960Row;
            Grid960.TryUpdateParentGrid960(row);
        }

    }
}
