/*
 * A field entry with a settable field name and a read-only untyped value.
 */
namespace BriraLio.Presentation.Views.Common
{
    public interface IFieldEntry
    {
        string FieldName { get; set; }
        object FieldValue { get; }
    }
}
