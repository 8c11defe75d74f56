/*
 * Fetches a user's bus ride recordings for a search value from the API and maps the returned lines
 * to BusRideRecordingItem models. The request carries a freshly refreshed token and the card's
 * Mifare number, and a missing token raises ApplicationException. An error whose inner exception
 * is a SocketException yields an empty list; any other failure is rethrown.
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
    public class LoadBusRideRecordingUseCase : UseCase<Task<IEnumerable<BusRideRecordingItem>>>
    {
        private readonly Repository<BriraLioAPI> apiRepository;
        private User user;
        private string search;

        public LoadBusRideRecordingUseCase(Repository<BriraLioAPI> apiRepository, User user, string search)
        {
            this.apiRepository = apiRepository;
            this.user = user;
            this.search = search;
        }

        public override async Task<IEnumerable<BusRideRecordingItem>> Use()
        {
            var activeToken = await new UseCaseFactory()
                .TokenRefreshUseCase()
                .Use();

            if (activeToken == null || activeToken.Value == null)
                throw new ApplicationException();
            try
            {
                // The user and its Card must be non-null here. A NullReferenceException has no
                // inner SocketException, so it is rethrown, not turned into an empty list.
                var busGetRideRecordingResponse = await apiRepository.GetResource().GetBusRideRecording(new BusRideRecordingArgs(activeToken.Value, user.Card.MifareNumber, search));
                // A null line list from the server becomes an empty list, so the mapper never
                // receives null.
                busGetRideRecordingResponse.Lines ??= new List<GetBusRideRecordingResponse.Line>();
                return BusRideRecordingMapper.Map(busGetRideRecordingResponse.Lines.ToList());
            }
            catch (Exception exception)
            {
                if (!(exception.InnerException is SocketException))
                {
                    throw;
                }
                return new List<BusRideRecordingItem>();
            }
        }
    }
}
