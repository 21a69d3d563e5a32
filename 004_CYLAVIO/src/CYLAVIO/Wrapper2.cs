/*
 * Holds the distance limits read by DistanceValidationRule as dependency properties. This lets
 * XAML set or bind them, which a ValidationRule, not being a DependencyObject, cannot do directly.
 */
using System.Windows;
namespace CYLAVIO
{
    public class Wrapper2 : DependencyObject
    {
        /// <summary>
        /// Both limits default to 0.0, so if neither is set, only a distance of 0 passes.
        /// </summary>
        public static readonly DependencyProperty MaxDistanceProperty = DependencyProperty.Register("MaxDistance", typeof(double), typeof(Wrapper2), new PropertyMetadata(0.0));
        public double MaxDistance
        {
            get { return (double)GetValue(MaxDistanceProperty); }
            set { SetValue(MaxDistanceProperty, value); }
        }

        public static readonly DependencyProperty MinDistanceProperty = DependencyProperty.Register("MinDistance", typeof(double), typeof(Wrapper2), new PropertyMetadata(0.0));
        public double MinDistance
        {
            get { return (double)GetValue(MinDistanceProperty); }
            set { SetValue(MinDistanceProperty, value); }
        }
    }
}
