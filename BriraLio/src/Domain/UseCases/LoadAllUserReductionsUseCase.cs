/*
 * Returns the reductions assigned to the logged-in user. It reads the user's reduction id list and
 * asks the reduction DAO for the rows with those ids. It throws ApplicationException when
 * FindLoginUser yields no user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BriraLio.Data.Base;
using BriraLio.Data.Database.Local;
using BriraLio.Data.Database.Local.Entities;
using BriraLio.Domain.UseCases.Base;

namespace BriraLio.Domain.UseCases
{
    public class LoadAllUserReductionsUseCase : UseCase<Task<List<Reduction>>>
    {
        private readonly Repository<LocalDatabase> localDatabaseRepository;

        public LoadAllUserReductionsUseCase(Repository<LocalDatabase> localDatabaseRepository)
        {
            this.localDatabaseRepository = localDatabaseRepository;
        }

        public override async Task<List<Reduction>> Use()
        {
            var user = await localDatabaseRepository
                .GetResource()
                .GetUserDAO()
                .FindLoginUser();
            
            // If the user exists but has no id list, a null array is passed to FindAllWithId
            // below.
            var userReductionIds = user?.UserReductionIds;
            if (user == null) throw new ApplicationException();
            return await localDatabaseRepository
                .GetResource()
                .GetReductionDAO()
                .FindAllWithId(userReductionIds?.ToArray());
        }
    }
}
