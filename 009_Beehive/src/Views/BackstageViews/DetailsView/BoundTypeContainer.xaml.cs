/*
 * Lets XAML test whether a bound object is an instance of a given type. BoundTypeContainer holds
 * that type in its BoundType dependency property, and BoundTypeConverter compares an object's
 * runtime type against a supplied type, either as a single binding or as a multi binding.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Markup;

namespace Beehive.Views.BackstageViews.DetailsView
{
	public partial class BoundTypeContainer : UserControl
	{		
		/// <summary>
		/// Defaults to null, and because of AffectsRender any change to BoundType causes a new
		/// render pass.
		/// </summary>
		public static readonly DependencyProperty BoundTypeProperty =
            DependencyProperty.Register("BoundType", typeof(Type), typeof(BoundTypeContainer), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        static BoundTypeContainer()
		{
			// WPF then looks for a default style keyed by this type instead of using the
			// UserControl one.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(BoundTypeContainer), new FrameworkPropertyMetadata(typeof(BoundTypeContainer)));
		}

		[Localizability( LocalizationCategory.None, Readability = Readability.Unreadable )] //turn off localizability, don't allow the user to localize
		public System.Type BoundType
		{
			get { return (System.Type)GetValue(BoundTypeProperty); }
			set { SetValue(BoundTypeProperty,value); }
		}
		
		public BoundTypeContainer()
		{
			InitializeComponent();
		}
	}
	
	public class BoundTypeConverter : MarkupExtension, IMultiValueConverter, IValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
	        // The object to test is expected at index 0 and the type at index 1; with fewer than
	        // two values the result is false.
	        if (values.Length <= 1)
	            return false;
	        else
	            return Convert(values[0], targetType, values[1], culture); 
		}
		
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
	        Type currentObjectType = value?.GetType();
	        Type boundType = parameter as Type;
		
	        // The result is true only for a non-null value whose type derives from or implements
	        // the parameter type. For example, a Button tested against Control gives true, while a
	        // null value or a parameter that is not a Type gives false.
	        return currentObjectType != null && boundType != null && boundType.IsAssignableFrom(currentObjectType);
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
		
	 	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
		
		/// <summary>
		/// Returning itself lets the converter be written inline as a markup extension.
		/// </summary>
		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			return this;
		}
	}
}
