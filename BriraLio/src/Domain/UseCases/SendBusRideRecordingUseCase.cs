/*
 * Reports a bus ride for a user to the API and returns whether the server accepted it. A fresh
 * token is obtained first through TokenRefreshUseCase. The request then carries that token, the
 * user's card MifareNumber and the ride item's ID as a string. The result is true only when
 * RideRegisterOk equals 1.
 */
using System;
using System.Net.Sockets;
using System.Threading.Tasks;
using BriraLio.Data.API.BriraLioAPI;
using BriraLio.Data.API.BriraLioAPI.Args;
using BriraLio.Data.Database.Local.Entities;
using BriraLio.Domain.Mappers;
using BriraLio.Domain.Models;
using BriraLio.Domain.UseCases.Base;

namespace BriraLio.Domain.UseCases
{
    using ApiRepository = Data.Base.Repository<BriraLioAPI>;

    /// <summary>
    ///     Use Case for sending a registry of a bus ride realized by the active user.
    /// </summary>
    public class SendBusRideRecordingUseCase : UseCase<Task<bool>>
    {
        private readonly ApiRepository apiRepository;
        private User user;
        private BusRideRecordingItem busRideRecordingItem;

        public SendBusRideRecordingUseCase(ApiRepository apiRepository, User user, BusRideRecordingItem busRideRecordingItem)
        {
            this.apiRepository = apiRepository;
            this.user = user;
            this.busRideRecordingItem = busRideRecordingItem;
        }

        public override async Task<bool> Use()
        {
            // refresh the token, using "TokenRefreshUseCase"
            var tokenUseCase = new UseCaseFactory().TokenRefreshUseCase();
            var activeToken = await tokenUseCase.Use();

            // Without a usable token the method throws ApplicationException instead of returning
            // false, so callers must handle it separately from a rejected ride.
            if (activeToken == null || activeToken.Value == null) throw new ApplicationException();

            try
            {
                var result =
                    await
                        apiRepository.GetResource()
                            .SendBusRideRecording(
                                new SendBusRideRecordingMemberArgs(
                                    activeToken.Value, user.Card.MifareNumber,
                                    busRideRecordingItem.ID.ToString()));

                return result.RideRegisterOk == 1;
            }
            catch (Exception exception)
            {
                // when the button is clicked offline
                if (exception.InnerException is SocketException)
                {
                    // A SocketException as the inner exception is reported as false; any other
                    // failure is rethrown with its stack trace intact.
                    return false;
                }

                throw;
            }
        }
    }
}
