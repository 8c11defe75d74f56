/*
 * Turns login field names from the configuration response into LogonField entities by parsing each
 * name into the Names enum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Responses = BriraLio.Data.API.BriraLioAPI.Responses;
using Entities = BriraLio.Data.Database.Local.Entities;

namespace BriraLio.Domain.Mappers
{
    public sealed class LoginFieldMapper
    {

        public static Entities.LogonField
            Map(Responses.ConfigResponse.LogonField logonFieldResponse)
        {
            Entities.LogonField logonField = new Entities.LogonField();
            // Enum.Parse is case-sensitive and throws when the text is neither a Names member nor
            // a number, so an unrecognised field name stops the mapping.
            logonField.Name = (Data.Database.Local.Enums.Names)Enum.Parse(typeof(Data.Database.Local.Enums.Names), logonFieldResponse.Name);
            return logonField;

        }

        public static IEnumerable<Entities.LogonField>
            Map(IEnumerable<Responses.ConfigResponse.LogonField> logonFieldResponses)
        {
            // Null or empty input gives an empty list. Otherwise mapping is deferred, so a parse
            // failure surfaces only when the result is enumerated.
            if (logonFieldResponses == null || logonFieldResponses.Count() < 1) return new List<Entities.LogonField>(0);
            return logonFieldResponses.Select<Responses.ConfigResponse.LogonField, Entities.LogonField>(logonFieldResponse => Map(logonFieldResponse));
        }
    }
}
