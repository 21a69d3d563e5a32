/*
 * Same proxy shape as BindingProxy, a separate type so both can be used together.
 */
using System.Windows;

namespace CYLAVIO
{
    public class BindingProxy1 : Freezable
    {
        /// <summary>
        /// Registered under the name "Data", matching the CLR wrapper; registration is per owner
        /// type, so reusing "Data" here does not clash with BindingProxy.
        /// </summary>
        public static readonly DependencyProperty DataProperty1 =
            DependencyProperty.Register("Data", typeof(object), typeof(BindingProxy1), new UIPropertyMetadata(null));

        protected override Freezable CreateInstanceCore()
        {
            return new BindingProxy1();
        }

        public object Data
        {
            get { return GetValue(DataProperty1); }
            set { SetValue(DataProperty1, value); }
        }
    } 
}
