/*
 * Data access for FormField rows, relying entirely on the BaseDAO operations.
 */
using BriraLio.Data.Database.Local.Entities;

namespace BriraLio.Data.Database.Local.DAO
{
    public sealed class FormFieldDAO : BaseDAO<FormField>, IFormFieldDAO
    {
        public FormFieldDAO(string databasePath) : base(databasePath)
        {
        }
    }
}
