/*
 * Sends the person groups the user is a member of, for one group type, to the API and returns the
 * server's resulting group list as domain items. A fresh token comes first from
 * TokenRefreshUseCase. The member ids are joined into a comma-separated string. After a successful
 * send, the separated group lists are reloaded and then the response is mapped.
 */
using BriraLio.Data.API.BriraLioAPI.Args;
using BriraLio.Data.API.BriraLioAPI.Responses;
using BriraLio.Data.Base;
using BriraLio.Data.Database.Local.Entities;
using BriraLio.Domain.Mappers;
using BriraLio.Domain.Models;
using BriraLio.Domain.UseCases.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace BriraLio.Domain.UseCases
{
    public class SendPersonGroupsUseCase : UseCase<Task<IEnumerable<PersonGroupsItem>>>
    {
        private readonly Repository<Data.API.BriraLioAPI.BriraLioAPI> apiRepository;

        private IEnumerable<PersonGroupsItem> personGroupsList;

        private int? personGroupTypeId = 0;

        public SendPersonGroupsUseCase(
            Repository<Data.API.BriraLioAPI.BriraLioAPI> apiRepository,
            int? personGroupTypeId,
            IEnumerable<PersonGroupsItem> personGroupsList
        )
        {
            this.apiRepository = apiRepository;
            this.personGroupTypeId = personGroupTypeId;
            this.personGroupsList = personGroupsList;
        }

        public override async Task<IEnumerable<PersonGroupsItem>> Use()
        {
            Token activeToken = await new UseCaseFactory().TokenRefreshUseCase().Use();

            // A null token or token value from the refresh aborts with an ApplicationException
            // before anything is sent. The refresh returns null when no logged-in user is stored
            // or its login call fails.
            if (null == activeToken || null == activeToken.Value)
            {
                throw new ApplicationException();
            }

            // A missing or zero type id returns an empty list without calling the API. The token
            // refresh above has already run by this point.
            if (null == personGroupTypeId || 0 == personGroupTypeId)
            {
                return new List<PersonGroupsItem>();
            }

            string personGroups = "";

            // Only items with IsMember set contribute. For example, members with ids 3 and 7 build
            // "3,7," and the trim below turns this into "3,7". With no members the string stays
            // empty and is still sent.
            foreach (PersonGroupsItem item in personGroupsList)
            {
                if (item.IsMember)
                {
                    personGroups += item.PersonGroupId + ",";
                }
            }

            if (personGroups.Length > 0)
            {
                personGroups = personGroups.Remove(personGroups.Length - 1);
            }

            try
            {
                PersonGroupsResponse personGroupsResponse = await apiRepository
                    .GetResource()
                    .SendPersonGroups(
                        new PersonGroupsMemberArgs(activeToken.Value, (int)personGroupTypeId, personGroups)
                    );

                UseCaseFactory useCaseFactory = new UseCaseFactory();

                // The reload runs before mapping, so a failure here reaches the catch below just
                // like a send failure.
                await useCaseFactory.LoadAllPersonGroupsSeparatedUseCase().Use();

                // A null group list from the server becomes empty, so Map gets an empty list
                // rather than null.
                personGroupsResponse.PersonGroups ??= new List<PersonGroupsResponse.PersonGroup>();

                return PersonGroupsMapper.Map(personGroupsResponse.PersonGroups.ToList());
            }
            catch (Exception exception)
            {
                // A socket-level network error wrapped as the inner exception yields an empty
                // list. Any other exception is rethrown with its original stack trace.
                if (exception.InnerException is SocketException)
                {
                    return new List<PersonGroupsItem>();
                }

                throw;
            }
        }
    }
}
