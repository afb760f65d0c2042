using System;
using System.Globalization;
using System.Windows.Data;

namespace Beehive.Views.BackstageViews.GeneralOptionsView.Converters
{
	/// <summary>
	/// This is a XAML binding helper that inverts the result of a bool binding
	/// </summary>
	public class InvertedBoolConverter : IValueConverter
	{
		#region Implementation of IValueConverter

		/// <summary>
		/// Converts a value.
		/// </summary>
		/// <returns>
		/// A converted value. If the method returns null, the valid null value is used.
		/// </returns>
		/// <param name="i_Value">The value produced by the binding source.</param>
		/// <param name="i_TargetType">The type of the binding target property.</param>
		/// <param name="i_Parameter">The converter parameter to use.</param>
		/// <param name="i_Culture">The culture to use in the converter.</param>
		public object Convert(object i_Value, Type i_TargetType, object i_Parameter, CultureInfo i_Culture)
		{
			// Only a bool target is accepted. A bool? target also throws, because typeof(bool?)
			// differs from typeof(bool).
			if (i_TargetType != typeof(bool))
			{
				throw new InvalidOperationException("The target must be a boolean");
			}
			// A null value throws NullReferenceException on the cast, and any other non-bool value
			// throws InvalidCastException.
			return !(bool)i_Value;
		}

		/// <summary>
		/// Converts a value.
		/// </summary>
		/// <returns>
		/// A converted value. If the method returns null, the valid null value is used.
		/// </returns>
		/// <param name="i_Value">The value that is produced by the binding target.</param><param name="i_TargetType">The type to convert to.</param><param name="i_Parameter">The converter parameter to use.</param><param name="i_Culture">The culture to use in the converter.</param>
		public object ConvertBack(object i_Value, Type i_TargetType, object i_Parameter, CultureInfo i_Culture)
		{
			// The converter is one-way, so a TwoWay binding throws when the target writes back.
			throw new NotImplementedException();
		}

		#endregion
	}
}
