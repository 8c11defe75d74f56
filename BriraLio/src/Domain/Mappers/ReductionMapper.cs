/*
 * Turns reductions from the configuration API response into local database entities. Missing text
 * fields become empty strings, and nullable values are copied as they are.
 * ReductionsValidityVisible comes from the whole response, defaults to true when unset, and is
 * copied onto every reduction.
 */
using BriraLio.Data.Database.Local.Entities;
using System.Collections.Generic;
using System.Linq;

namespace BriraLio.Domain.Mappers
{
    public static class ReductionMapper
    {
        public static Reduction Map(Data.API.BriraLioAPI.Responses.ConfigResponse.Reduction reduction, Data.API.BriraLioAPI.Responses.ConfigResponse configResponse) =>
            new Reduction
            {
                Id = reduction.Id,

                Description = reduction == null ? "" : reduction.Description,
                Name = reduction == null ? "" : reduction.Name,
                OrderNo = reduction?.OrderNumber,
                ValidFrom = reduction?.ValidFrom,
                ValidTo = reduction?.ValidTo,
                Value = reduction?.Value,

                ReductionsValidityVisible = configResponse.ReductionsValidityVisible ?? true,
            };

        /// <summary>
        /// A null or empty list gives an empty list. Otherwise the result is a deferred query, so
        /// each reduction is mapped, and configResponse read, only when the caller enumerates it.
        /// </summary>
        public static IEnumerable<Reduction> Map(List<Data.API.BriraLioAPI.Responses.ConfigResponse.Reduction> reductions, Data.API.BriraLioAPI.Responses.ConfigResponse configResponse)
        {
            if (reductions == null || reductions.Count() < 1)
                return new List<Reduction>(0);

            return (from reduction in reductions
                      select Map(reduction, configResponse));
        }
    }
}
