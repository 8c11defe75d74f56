/*
 * Converts chat messages from the API into database entities owned by the logged-in user, and
 * converts entities into domain models. Integer flags in the response become booleans on the way
 * in. The model keeps the content, dates, type and flags, but not the message Id or its owner.
 */
using BriraLio.Domain.Utils;
using System.Collections.Generic;
using System.Linq;
using Responses = BriraLio.Data.API.BriraLioAPI.Responses;
using Entities = BriraLio.Data.Database.Local.Entities;
using Models = BriraLio.Domain.Models;


namespace BriraLio.Domain.Mappers
{
    public static class MessageMapper
    {

        public static Entities.Message
            Map(Responses.MessageResponse.Message message, int loggedUserId)
        {
            // Content is passed through StringUtils.RemoveIncorrectChars before it is stored.
            // IsPicture and SentByGov are true only when the response value is exactly 1; 0 or any
            // other number gives false.
            Entities.Message entityMessage = new Entities.Message
            {
                Content = StringUtils.RemoveIncorrectChars(message.Content),
                DateSent = message.DateSent,
                DateRead = message.DateRead,
                Id = message.Id,
                IsPicture = message.IsPicture == 1,
                MessageType = message.MessageType,
                SentByGov = message.SentByGov == 1,
                UserId = loggedUserId,
            };
            return entityMessage;
        }

        public static IEnumerable<Entities.Message>
            Map(IEnumerable<Responses.MessageResponse.Message> messages, int loggedUserId)
        {
            // Null or empty input gives an empty list. Otherwise the Select is deferred, and every
            // message gets the same loggedUserId.
            if (messages == null || messages.Count() < 1) return new List<Entities.Message>(0);
            return messages.Select<Responses.MessageResponse.Message, Entities.Message>(message => Map(message, loggedUserId));
        }


        public static Models.Message
            Map(Entities.Message entityMessage)
        {
            // Id and UserId are not carried into the model, so the model alone cannot be matched
            // back to its stored row.
            Models.Message modelMessage = new Models.Message
            {
                Content = entityMessage.Content,
                SentByGov = entityMessage.SentByGov,
                DateSent = entityMessage.DateSent,
                DateRead = entityMessage.DateRead,
                IsPicture = entityMessage.IsPicture,
                MessageType = entityMessage.MessageType,
            };
            return modelMessage;
        }

        public static IEnumerable<Models.Message>
            Map(IEnumerable<Entities.Message> messages)
        {
            // Applies the same empty-list rule to the entity-to-model direction; the mapping runs
            // when the result is enumerated.
            if (messages == null || messages.Count() < 1) return new List<Models.Message>(0);
            return messages.Select<Entities.Message, Models.Message>(message => Map(message));
        }
    }
}
