/*
 * Message data access built on IDAO. It lists messages of one type in ascending order, finds a
 * user's oldest and newest message, and counts messages. It also updates messages in bulk and
 * deletes old ones. Most queries take a userId, while the type count takes a predicate and
 * DeleteOld takes an age limit.
 */
using BriraLio.Data.Database.Local.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BriraLio.Data.Database.Local.DAO
{
    public interface IMessageDAO : IDAO<Message>
    {
        Task<IEnumerable<Message>> GetAllByMessageTypeAsc(int messageTypeId, int userId);
        Task<Message> GetOldest(int userId);
        Task<Message> GetNewest(int userId);
        Task<int> GetMessageCountByMessageType(System.Func<Message, bool> predicate);
        Task<int> GetMessageCount(int userId);
        Task UpdateRangeAsync(IEnumerable<Message> messagesList);
        Task DeleteOld(int maxMessageAge);
    }
}
