/*
 * Binding converter that turns a nullable date into a visibility flag.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BriraLio.Presentation.Views.Common.Converters
{
    /// <summary>
    /// Whether a DateTime? has a value.
    /// </summary>
    public class DateTimeToBoolConverter : IValueConverter
    {
        /// <summary>
        /// A null DateTime? boxes to null, so it gives false.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is DateTime;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
