/*
 * Turns configuration form fields from the API into database entities tied to their message type,
 * and turns those entities into domain models. MessageTypeMapper calls the entity overload with
 * the message type it is building, so each field points back to its parent.
 */
using BriraLio.Data.Database.Local.Enums;
using System.Collections.Generic;
using System.Linq;
using Responses = BriraLio.Data.API.BriraLioAPI.Responses;
using Entities = BriraLio.Data.Database.Local.Entities;
using Models = BriraLio.Domain.Models;

namespace BriraLio.Domain.Mappers
{
    public static class FormFieldMapper
    {
        /// <summary>
        /// A null formField still yields an entity linked to messageType, but with a null Name and
        /// Type. The numeric Type is cast to the nullable Types enum.
        /// </summary>
        public static Entities.FormField Map(Responses.ConfigResponse.MessageType.FormField formField, Entities.MessageType messageType)
        {
            var entity = new Entities.FormField
            {
                MessageType = messageType,
                MessageTypeId = messageType?.Id,
                Name = formField?.Name,
                Type = (Types?)formField?.Type,
            };

            return entity;
        }
        public static IEnumerable<Entities.FormField> Map(List<Responses.ConfigResponse.MessageType.FormField> formFields, Entities.MessageType messageType)
        {
            // Select is deferred, so fields are mapped only when the result is enumerated, and
            // every field shares the same messageType instance.
            return formFields.Select(formField => Map(formField, messageType));
        }

        public static Models.FormField Map(Entities.FormField formField) => new Models.FormField
        {
            Name = formField.Name,
            Type = formField.Type,
        };

        public static IEnumerable<Models.FormField> Map(IEnumerable<Entities.FormField> formFields)
        {
            // Null or empty input gives a new empty list instead of null.
            if (formFields == null || formFields.Count() < 1) return new List<Models.FormField>(0);

            return formFields.Select(formField => Map(formField));
        }
    }
}
