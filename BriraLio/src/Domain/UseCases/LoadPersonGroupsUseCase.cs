/*
 * Fetches the person groups of one group type from the API and maps them to PersonGroupsItem
 * models. A token refresh runs first, and a missing token throws ApplicationException. A null or
 * zero type id then returns an empty list without a request. An error whose inner exception is a
 * SocketException also gives an empty list; other errors are rethrown.
 */
using BriraLio.Data.API.BriraLioAPI;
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
    public class LoadPersonGroupsUseCase : UseCase<Task<IEnumerable<PersonGroupsItem>>>
    {
        private readonly Repository<BriraLioAPI> apiRepository;
        /// <summary>
        /// The initializer is always overwritten by the constructor, so the stored value is exactly
        /// the argument, null included.
        /// </summary>
        private int? personGroupTypeId = 0;

        public LoadPersonGroupsUseCase(Repository<BriraLioAPI> apiRepository, int? personGroupTypeId)
        {
            this.apiRepository = apiRepository;
            this.personGroupTypeId = personGroupTypeId;
        }

        public override async Task<IEnumerable<PersonGroupsItem>> Use()
        {
            var activeToken = await new UseCaseFactory()
                .TokenRefreshUseCase()
                .Use();

            if (activeToken == null || activeToken.Value == null)
                throw new ApplicationException();

            // This check comes after the token check, so a missing token throws even when the type
            // id is zero.
            if (personGroupTypeId == null || personGroupTypeId == 0)
                return new List<PersonGroupsItem>();

            try
            {
                var personGroupsResponse = await apiRepository.GetResource().GetPersonGroups(new PersonGroupsArgs(activeToken.Value, personGroupTypeId.Value));
                // A null group list from the server becomes an empty list, so the mapper never
                // receives null.
                personGroupsResponse.PersonGroups ??= new List<PersonGroupsResponse.PersonGroup>();

                return PersonGroupsMapper.Map(personGroupsResponse.PersonGroups.ToList());
            }
            catch (Exception exception)
            {
                if (!(exception.InnerException is SocketException))
                {
                    throw;
                }
                return new List<PersonGroupsItem>();
            }
        }
    }
}
