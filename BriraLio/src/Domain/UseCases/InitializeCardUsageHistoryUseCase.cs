/*
 * Returns the logged-in user's card usage history, refreshing the local copy from the API when the
 * network allows. After a token refresh and a logged-in user lookup, it downloads the history. It
 * then empties the local table and stores the mapped entries tagged with the user's id. An error
 * whose inner exception is a SocketException is swallowed, so cached rows are served; other errors
 * propagate. The result is always read back from the local table.
 */
using BriraLio.Data.API.BriraLioAPI;
using BriraLio.Data.API.BriraLioAPI.Args;
using BriraLio.Data.Base;
using BriraLio.Data.Database.Local;
using BriraLio.Domain.Mappers;
using BriraLio.Domain.Models;
using BriraLio.Domain.UseCases.Base;
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace BriraLio.Domain.UseCases
{
    public class InitializeCardUsageHistoryUseCase : UseCase<Task<IEnumerable<CardUsageHistory>>>
    {
        private readonly Repository<BriraLioAPI> apiRepository;
        private readonly Repository<LocalDatabase> localDatabaseRepository;

        public InitializeCardUsageHistoryUseCase(
            Repository<BriraLioAPI> apiRepository,
            Repository<LocalDatabase> localDatabaseRepository)
        {
            this.apiRepository = apiRepository;
            this.localDatabaseRepository = localDatabaseRepository;
        }

        public override async Task<IEnumerable<CardUsageHistory>> Use()
        {
            var activeToken = await new UseCaseFactory()
                .TokenRefreshUseCase()
                .Use();
            var loggedUser = await new UseCaseFactory()
                .GetCurrentLoginUserUseCase()
                .Use();

            // A missing token or token value aborts with ApplicationException before the history
            // table is touched.
            if (activeToken == null || activeToken.Value == null)
                throw new ApplicationException();

            IEnumerable<Data.Database.Local.Entities.CardUsageHistory> dbCardUsageHistory;

            try
            {
                var cardUsageHistory = await apiRepository?.GetResource()?.GetCardUsageHistory(new CardUsageHistoryArgs(activeToken.Value));
                // The table is emptied as soon as a response arrives, even an empty one. An empty
                // server answer therefore yields an empty history, while a failed fetch leaves the
                // old rows in place.
                await localDatabaseRepository
                    .GetResource()
                    .GetCardUsageHistoryDAO()
                    .RemoveAllAsync();
                if (cardUsageHistory != null && cardUsageHistory.CardUsageHistories != null && cardUsageHistory.CardUsageHistories.Count > 0)
                {
                    await localDatabaseRepository
                                .GetResource()
                                .GetCardUsageHistoryDAO()
                                .AddRangeAsync(CardUsageHistoryMapper.Map(cardUsageHistory.CardUsageHistories, loggedUser.Id));
                    dbCardUsageHistory = await localDatabaseRepository
                        .GetResource()
                        .GetCardUsageHistoryDAO()
                        .GetAllAsync();
                }
            }
            catch (Exception exception)
            {
                // Only a SocketException wrapped as the inner exception counts as offline. A bare
                // SocketException or any other error is rethrown.
                if (!(exception.InnerException is SocketException))
                {
                    throw;
                }
            }

            // This read runs on both the success and the offline path, so the returned list
            // reflects whatever the table holds now.
            dbCardUsageHistory = await localDatabaseRepository
                .GetResource()
                .GetCardUsageHistoryDAO()
                .GetAllAsync();

            return CardUsageHistoryMapper.Map(dbCardUsageHistory);
        }
    }
}
