/*
 * Empties tables of the local database through each DAO's RemoveAllAsync, one at a time in a fixed
 * order. Logon fields, NFC logon fields, message types, reductions and function buttons are always
 * cleared. Messages, cards, form fields, tokens, card usage history and users are cleared only
 * when the constructor flag is true.
 */
using System;
using System.Threading.Tasks;

using BriraLio.Data.Database.Local;
using BriraLio.Data.Base;
using BriraLio.Domain.UseCases.Base;


namespace BriraLio.Domain.UseCases
{
    public sealed class ClearDatabaseUseCase : UseCase<Task> {
        private readonly Repository<LocalDatabase> localDatabaseRepository;
        private readonly bool localClearUserPart;

        public ClearDatabaseUseCase(bool localClearUserPart, Repository <LocalDatabase> localDatabaseRepository) {
            this.localDatabaseRepository = localDatabaseRepository;
            this.localClearUserPart = localClearUserPart;
        }

        public override async Task Use() {
            // The outer await does not resume on the caller's captured context.
            await AllCommandsRun().ConfigureAwait(false);
        }

        private async Task AllCommandsRun()
        {
            await localDatabaseRepository.GetResource().GetLogonFieldDAO().RemoveAllAsync();
            await localDatabaseRepository.GetResource().GetLogonFieldNFCDAO().RemoveAllAsync();
            await localDatabaseRepository.GetResource().GetMessageTypeDAO().RemoveAllAsync();
            await localDatabaseRepository.GetResource().GetReductionDAO().RemoveAllAsync();
            await localDatabaseRepository.GetResource().GetFunctionButtonDAO().RemoveAllAsync();
            if (localClearUserPart) {
                await localDatabaseRepository.GetResource().GetMessageDAO().RemoveAllAsync();
                await localDatabaseRepository.GetResource().GetCardDAO().RemoveAllAsync();
                await localDatabaseRepository.GetResource().GetFormFieldDAO().RemoveAllAsync();
                await localDatabaseRepository.GetResource().GetTokenDAO().RemoveAllAsync();
                await localDatabaseRepository.GetResource().GetCardUsageHistoryDAO().RemoveAllAsync();
                await localDatabaseRepository.GetResource().GetUserDAO().RemoveAllAsync();
            }
        }
    }
}
