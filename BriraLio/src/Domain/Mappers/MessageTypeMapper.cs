/*
 * Converts configured message types from the API into database entities with their form fields,
 * and converts entities into domain models. Form fields are mapped through FormFieldMapper, which
 * links each new field entity back to the message type built here. On the way to models, the
 * OnlyForGov setting becomes a writing permission, and FormFields is always a list.
 */
using System.Collections.Generic;
using System.Linq;
using Responses = BriraLio.Data.API.BriraLioAPI.Responses;
using Entities = BriraLio.Data.Database.Local.Entities;
using Models = BriraLio.Domain.Models;

namespace BriraLio.Domain.Mappers
{
    public static class MessageTypeMapper
    {

        public static Entities.MessageType
            Map(Responses.ConfigResponse.MessageType messageType)
        {
            Entities.MessageType entityMessageType = new Entities.MessageType
            {
                Id = messageType.Id,
                Description = messageType == null ? "" : messageType.Description,
                Name = messageType == null ? "" : messageType.Name,
                OnlyForGov = messageType?.OnlyForGov,
                PersonGroupType_ID = messageType?.PersonGroupType_ID,
            };
            // Form fields are attached only when the response carries at least one; otherwise
            // FormFields keeps whatever value the entity starts with. Wrapping the result in a
            // List enumerates FormFieldMapper's deferred Select at once.
            if(messageType?.FormFields?.Count > 0)
            {
                entityMessageType.FormFields = new List<Entities.FormField>(FormFieldMapper.Map(messageType.FormFields, entityMessageType));
            }
            return entityMessageType;
        }

        public static IEnumerable<Entities.MessageType>
            Map(IEnumerable<Responses.ConfigResponse.MessageType> messageTypes)
        {
            // Null or empty input gives an empty list; the Select itself is deferred.
            if (messageTypes == null || messageTypes.Count() < 1) return new List<Entities.MessageType>(0);
            return messageTypes.Select<Responses.ConfigResponse.MessageType, Entities.MessageType>(messageType => Map(messageType));
        }


        public static Models.MessageType
            Map(Entities.MessageType messageType)
        {
            // IsWritingAvailableForUser is the negation of OnlyForGov, with null treated as
            // unrestricted: null gives true, true gives false, and false gives true.
            Models.MessageType modelMessageType = new Models.MessageType
            {
                Id = messageType.Id,
                Name = messageType.Name,
                Description = messageType.Description,
                IsEnabled = true,
                IsWritingAvailableForUser = messageType.OnlyForGov == null ? true : !(bool)messageType.OnlyForGov,
                PersonGroupType_ID = messageType.PersonGroupType_ID
            };
            // Models always get a non-null FormFields list, which is empty when the entity has no
            // fields, so callers can enumerate it without a null check.
            if (messageType.FormFields?.Count > 0)
            {
                modelMessageType.FormFields = new List<Models.FormField>(FormFieldMapper.Map(messageType.FormFields));
            }
            else
            {
                modelMessageType.FormFields = new List<Models.FormField>(0);
            }
            return modelMessageType;
        }

        public static IEnumerable<Models.MessageType>
            Map(IEnumerable<Entities.MessageType> messageTypes)
        {
            if (messageTypes == null || messageTypes.Count() < 1) return new List<Models.MessageType>(0);
            return messageTypes.Select<Entities.MessageType, Models.MessageType>(messageType => Map(messageType));
        }
    }
}
