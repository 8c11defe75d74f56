/*
 * Data access for MessageType rows, with only the inherited BaseDAO operations.
 */
using BriraLio.Data.Database.Local.Entities;

namespace BriraLio.Data.Database.Local.DAO
{
    public sealed class MessageTypeDAO : BaseDAO<MessageType>, IMessageTypeDAO
    {
        public MessageTypeDAO(string databasePath) : base(databasePath)
        {
        }
    }
}
