/*
 * Exposes two bindable doubles whose defaults come from ResourceConstants.ReadDouble lookups by
 * numeric key.
 */
using System.Windows;
using Singletons;

namespace CYLAVIO
{
    public class Wrapper : DependencyObject
    {
        /// <summary>
        /// The default is computed once, when the static field initializes at first use of Wrapper,
        /// so later changes behind ReadDouble do not reach it.
        /// </summary>
        public static readonly DependencyProperty MaxAreaProperty =
            DependencyProperty.Register("MaxArea", typeof(double), typeof(Wrapper), new PropertyMetadata(ResourceConstants.ReadDouble(25836)));
        /// <summary>
        /// Every instance shares this same default until a local value is set or bound.
        /// </summary>
        public static readonly DependencyProperty MaxRAreaProperty =
            DependencyProperty.Register("MaxRArea", typeof(double), typeof(Wrapper), new PropertyMetadata(ResourceConstants.ReadDouble(25844)));

        /// <summary>
        /// Being a DependencyObject, reads and writes must happen on the thread that created the
        /// instance.
        /// </summary>
        public double MaxArea
        {
            get { return (double)GetValue(MaxAreaProperty); }
            set { SetValue(MaxAreaProperty, value); }
        }

        public double MaxRArea
        {
            get { return (double)GetValue(MaxRAreaProperty); }
            set { SetValue(MaxRAreaProperty, value); }
        }
    }
}
