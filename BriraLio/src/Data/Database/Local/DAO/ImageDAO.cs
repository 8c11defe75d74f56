/*
 * Data access for Image rows, using the BaseDAO operations unchanged.
 */
using BriraLio.Data.Database.Local.Entities;

namespace BriraLio.Data.Database.Local.DAO
{
    public sealed class ImageDAO : BaseDAO<Image>, IImageDAO
    {
        public ImageDAO(string databasePath) : base(databasePath)
        {
        }
    }
}
