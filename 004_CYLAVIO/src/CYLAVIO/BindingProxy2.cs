/*
 * Another copy of the proxy pattern, so a third independent Data holder can be used in one view.
 */
using System.Windows;

namespace CYLAVIO
{
    public class BindingProxy2 : Freezable
    {
        /// <summary>
        /// The field name repeats BindingProxy1's, but each class has its own static field and its
        /// own "Data" registration with this owner type.
        /// </summary>
        public static readonly DependencyProperty DataProperty1 =
            DependencyProperty.Register("Data", typeof(object), typeof(BindingProxy2), new UIPropertyMetadata(null));

        protected override Freezable CreateInstanceCore()
        {
            return new BindingProxy2();
        }

        public object Data
        {
            get { return GetValue(DataProperty1); }
            set { SetValue(DataProperty1, value); }
        }
    } 
}
