/*
 * Holds the elevation limits read by ElevationValidationRule as dependency properties. This lets
 * XAML set or bind them, which a ValidationRule, not being a DependencyObject, cannot do directly.
 */
using System.Windows;
namespace CYLAVIO
{
    public class Wrapper1 : DependencyObject
    {
        /// <summary>
        /// Both limits default to 0.0, so if neither is set, the accepted range shrinks to 0 alone.
        /// </summary>
        public static readonly DependencyProperty MaxElevationProperty = DependencyProperty.Register("MaxElevation", typeof(double), typeof(Wrapper1), new PropertyMetadata(0.0));
        public double MaxElevation
        {
            get { return (double)GetValue(MaxElevationProperty); }
            set { SetValue(MaxElevationProperty, value); }
        }

        public static readonly DependencyProperty MinElevationProperty = DependencyProperty.Register("MinElevation", typeof(double), typeof(Wrapper1), new PropertyMetadata(0.0));
        public double MinElevation
        {
            get { return (double)GetValue(MinElevationProperty); }
            set { SetValue(MinElevationProperty, value); }
        }
    }
}
