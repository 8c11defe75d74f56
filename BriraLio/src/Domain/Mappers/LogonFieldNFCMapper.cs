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
            Map(Responses.ConfigResponse.LogonField LogonFieldNFC)
        {
            Entities.LogonFieldNFC logonFieldNFC = new Entities.LogonFieldNFC();
            // Same parsing as LoginFieldMapper: an unknown or null name throws, and matching is
            // case-sensitive.
            logonFieldNFC.Name = (Data.Database.Local.Enums.Names)Enum.Parse(typeof(Data.Database.Local.Enums.Names), LogonFieldNFC.Name);
            return logonFieldNFC;

        }

        public static IEnumerable<Entities.LogonFieldNFC>
            Map(IEnumerable<Responses.ConfigResponse.LogonField> LogonFieldNFCs)
        {
            // Parsing is deferred, so a bad name surfaces at enumeration, not here.
            if (LogonFieldNFCs == null || LogonFieldNFCs.Count() < 1) return new List<Entities.LogonFieldNFC>(0);
            return LogonFieldNFCs.Select<Responses.ConfigResponse.LogonField, Entities.LogonFieldNFC>(LogonFieldNFC => Map(LogonFieldNFC));
        }
    }
}
