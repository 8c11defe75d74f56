using System;
using System.Globalization;
using Xamarin.Forms;

namespace BriraLio.Presentation.Views.Common.Converters
{
    /// <summary>
    /// A tile size: the screen width in DPI divided by the parameter, e.g. 3 for three tiles a row.
    /// </summary>
    public class ScreenSizeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            App.ScreenWidthDPI / System.Convert.ToDouble(parameter ?? 1, CultureInfo.InvariantCulture);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
