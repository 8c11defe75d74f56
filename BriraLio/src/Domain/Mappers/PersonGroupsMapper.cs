/*
 * Converts person group entries from the API into domain models, with null or empty input giving
 * an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Responses = BriraLio.Data.API.BriraLioAPI.Responses;
using Models = BriraLio.Domain.Models;
using Entities = BriraLio.Data.Database.Local.Entities;

namespace BriraLio.Domain.Mappers
{
    public sealed class PersonGroupsMapper
    {

        public static Models.PersonGroupsItem
            Map(Responses.PersonGroupsResponse.PersonGroup personGroupsItem)
        {
            // IsMember is copied twice. IsMemberLoadedValue holds a separate copy of the
            // membership as received, so later writes to IsMember do not change it.
            Models.PersonGroupsItem modelPersonGroup = new Models.PersonGroupsItem
            {
                PersonGroupId = personGroupsItem.PersonGroupId,
                PersonGroupName = personGroupsItem.PersonGroupName,
                PersonGroupDescription = personGroupsItem.PersonGroupDescription,
                IsMember = personGroupsItem.IsMember,
                IsMemberLoadedValue = personGroupsItem.IsMember,
            };

            return modelPersonGroup;

        }

        public static IEnumerable<Models.PersonGroupsItem>
            Map(List<Responses.PersonGroupsResponse.PersonGroup> personGroups)
        {
            if (personGroups == null || personGroups.Count() < 1) return new List<Models.PersonGroupsItem>();
            // Select is deferred, so the items are mapped only when the result is enumerated.
            return personGroups.Select<Responses.PersonGroupsResponse.PersonGroup, Models.PersonGroupsItem>(personGroupsItem => Map(personGroupsItem));
        }
    }
}
