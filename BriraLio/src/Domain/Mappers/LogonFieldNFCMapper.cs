/*
 * Turns the same login field responses used for LogonField into LogonFieldNFC entities by parsing
 * each name into the Names enum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Responses = BriraLio.Data.API.BriraLioAPI.Responses;
using Entities = BriraLio.Data.Database.Local.Entities;

namespace BriraLio.Domain.Mappers
{
    public static class LogonFieldNFCMapper
    {

        public static Entities.LogonFieldNFC
            Map(Responses.ConfigResponse.LogonField logonFieldResponse)
        {
            Entities.LogonFieldNFC logonFieldNFC = new Entities.LogonFieldNFC();
            // Enum.Parse is case-sensitive and throws when the text is neither a Names member nor
            // a number.
            logonFieldNFC.Name = (Data.Database.Local.Enums.Names)Enum.Parse(typeof(Data.Database.Local.Enums.Names), logonFieldResponse.Name);
            return logonFieldNFC;

        }

        public static IEnumerable<Entities.LogonFieldNFC>
            Map(IEnumerable<Responses.ConfigResponse.LogonField> logonFieldResponses)
        {
            // Null or empty input gives an empty list. Otherwise the Select is deferred, so a
            // parse error appears only when the result is enumerated.
            if (logonFieldResponses == null || logonFieldResponses.Count() < 1) return new List<Entities.LogonFieldNFC>(0);
            return logonFieldResponses.Select<Responses.ConfigResponse.LogonField, Entities.LogonFieldNFC>(logonFieldResponse => Map(logonFieldResponse));
        }
    }
}
