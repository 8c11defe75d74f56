/*
 * Binding converter that picks a button background colour resource by the enabled flag.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BriraLio.Presentation.Views.Common.Converters
{
    /// <summary>
    /// An enabled button gets ButtonBackgroundColor, a disabled one NotEnabledButtonBackgroundColor.
    /// </summary>
    public class BackgroundColorByIsEnabledConverter : IValueConverter
    {
        /// <summary>
        /// Only a bool true gives the enabled colour. Null or any other value gives the disabled
        /// colour.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            Application.Current.Resources[value is bool isEnabled && isEnabled ? "ButtonBackgroundColor" : "NotEnabledButtonBackgroundColor"];

        /// <summary>
        /// One-way only.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
