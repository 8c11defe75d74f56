namespace BriraLio.Data.Database.Local.Entities
{
    /// <summary>
    /// Every stored entity has an int key, which the DAOs look rows up by.
    /// </summary>
    public interface IBaseEntity
    {
        int Id { get; set; }
    }
}
