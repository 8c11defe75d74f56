/*
 * Data access for stored images, through the shared generic DAO contract.
 */
using BriraLio.Data.Database.Local.Entities;

namespace BriraLio.Data.Database.Local.DAO
{
    public interface IImageDAO : IDAO<Image>
    {
    }
}
