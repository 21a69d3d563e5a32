/*
 * Holds one arbitrary object in the Data dependency property; being a Freezable, an instance can
 * sit in XAML resources and be bound through.
 */
using System.Windows;

namespace CYLAVIO
{
	public class BindingProxy : Freezable
	{
		public static readonly DependencyProperty DataProperty =
			DependencyProperty.Register("Data", typeof(object), typeof(BindingProxy), new UIPropertyMetadata(null));

		protected override Freezable CreateInstanceCore()
		{
			// Freezable cloning calls this to create a blank copy, so it must return this exact
			// type.
			return new BindingProxy();
		}

		public object Data
		{
			get { return GetValue(DataProperty); }
			set { SetValue(DataProperty, value); }
		}
	} 
}
