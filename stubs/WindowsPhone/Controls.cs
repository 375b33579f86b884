// Stand-in for Silverlight's controls, brushes and shapes on Windows Phone 7.1: they hold the values
// src/ and its XAML set, and nothing is drawn.
using System.Collections.Generic;

namespace System.Windows.Controls
{
    public class Panel : FrameworkElement
    {
        public Panel()
        {
            Children = new List<UIElement>();
        }

        /// <summary>
        /// Children is a plain List here. Silverlight's UIElementCollection throws when an element
        /// that already has a parent is added, but this list accepts it.
        /// </summary>
        public List<UIElement> Children { get; private set; }
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    public class Canvas : Panel
    {
    }

    public class ContentControl : FrameworkElement
    {
        public object Content { get; set; }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }

    public class ProgressBar : FrameworkElement
    {
    }
}

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }

        public override string ToString()
        {
            return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", A, R, G, B);
        }
    }

    public static class Colors
    {
        public static Color Black
        {
            get { return Color.FromArgb(255, 0, 0, 0); }
        }

        public static Color Gray
        {
            get { return Color.FromArgb(255, 128, 128, 128); }
        }
    }

    public class Brush
    {
    }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }

    public class DoubleCollection : List<double>
    {
    }
}

namespace System.Windows.Shapes
{
    using System.Windows.Media;

    public class Shape : FrameworkElement
    {
        public Brush Fill { get; set; }
        public Brush Stroke { get; set; }
        public double StrokeThickness { get; set; }
        public DoubleCollection StrokeDashArray { get; set; }
    }

    public class Rectangle : Shape
    {
    }

    public class Line : Shape
    {
        public double X1 { get; set; }
        public double Y1 { get; set; }
        public double X2 { get; set; }
        public double Y2 { get; set; }
    }
}
