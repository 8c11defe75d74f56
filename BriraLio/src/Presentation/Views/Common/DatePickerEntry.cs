/*
 * Date picker that reports its selected Date as the field value.
 */
namespace BriraLio.Presentation.Views.Common
{
    public class DatePickerEntry : Xamarin.Forms.DatePicker, IFieldEntry
    {
        public string FieldName { get; set; }
        public object FieldValue { get => Date; }
    }
}
