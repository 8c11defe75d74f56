/*
 * Converts card usage history records between the API response shape, the local database entity
 * and the domain model. Response and entity records both become models with a built display
 * description and three flags that say whether the device, reduction and group texts are present.
 * Responses can also become entities tagged with a user id. Entity lists come out ordered newest
 * first, while response lists keep their input order. Every list overload here returns null for a
 * null input rather than an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using static BriraLio.Data.API.BriraLioAPI.Responses.CardUsageHistoryResponse;
using Entities = BriraLio.Data.Database.Local.Entities;
using CardUsageHistoryModel = BriraLio.Domain.Models.CardUsageHistory;

namespace BriraLio.Domain.Mappers
{
    public static class CardUsageHistoryMapper
    {
        /// <summary>
        /// Each Is... flag is true only when its text has a non-whitespace character.
        /// CreateDescription uses the same test to decide whether to add the matching part, so the
        /// flags and the description always agree.
        /// </summary>
        public static CardUsageHistoryModel Map(CardUsageHistory cardUsageHistoryResponse) => new CardUsageHistoryModel
        {
            Description = CreateDescription(cardUsageHistoryResponse),
            BarCode = cardUsageHistoryResponse.BarCode,
            CardNumber = cardUsageHistoryResponse.CardNumber,
            DeviceEmail = cardUsageHistoryResponse.DeviceEmail,
            DeviceID = cardUsageHistoryResponse.DeviceID,
            MifareNumber = cardUsageHistoryResponse.MifareNumber,
            ReductionName = cardUsageHistoryResponse.ReductionName,
            Datetime = cardUsageHistoryResponse.Datetime,
            GroupName = cardUsageHistoryResponse.GroupName,

            IsDeviceID = !string.IsNullOrWhiteSpace(cardUsageHistoryResponse.DeviceID),
            IsReductionName = !string.IsNullOrWhiteSpace(cardUsageHistoryResponse.ReductionName),
            IsGroupName = !string.IsNullOrWhiteSpace(cardUsageHistoryResponse.GroupName)
        };

        /// <summary>
        /// Keeps the response order; unlike the entity list overload, nothing is sorted here.
        /// </summary>
        public static List<CardUsageHistoryModel> Map(IEnumerable<CardUsageHistory> cardUsageHistoriesResponse) => cardUsageHistoriesResponse?.Select(cardUsageHistoryResponse => Map(cardUsageHistoryResponse)).ToList();

        public static CardUsageHistoryModel Map(Entities.CardUsageHistory cardUsageHistory) => new CardUsageHistoryModel
        {
            Description = CreateDescription(cardUsageHistory),
            BarCode = cardUsageHistory.BarCode,
            CardNumber = cardUsageHistory.CardNumber,
            DeviceEmail = cardUsageHistory.DeviceEmail,
            DeviceID = cardUsageHistory.DeviceID,
            MifareNumber = cardUsageHistory.MifareNumber,
            ReductionName = cardUsageHistory.ReductionName,
            Datetime = cardUsageHistory.Datetime,
            GroupName = cardUsageHistory.GroupName,

            IsDeviceID = !string.IsNullOrWhiteSpace(cardUsageHistory.DeviceID),
            IsReductionName = !string.IsNullOrWhiteSpace(cardUsageHistory.ReductionName),
            IsGroupName = !string.IsNullOrWhiteSpace(cardUsageHistory.GroupName)
        };

        /// <summary>
        /// OrderByDescending on a nullable date puts records with no Datetime after every dated
        /// one, because null compares lower than any value. ToList then materialises the sorted
        /// result.
        /// </summary>
        public static List<CardUsageHistoryModel> Map(IEnumerable<Entities.CardUsageHistory> cardUsageHistories) => cardUsageHistories?.Select(cardUsageHistory => Map(cardUsageHistory))
                                                                                                                                       .OrderByDescending(x => x.Datetime)
                                                                                                                                       .ToList();

        /// <summary>
        /// Copies only the raw fields; the description and the Is... flags are not stored but
        /// rebuilt when the entity is mapped back to a model. When no userId is passed, the entity
        /// gets -1 as its owner.
        /// </summary>
        public static Entities.CardUsageHistory
            Map(CardUsageHistory cardUsageHistoryResponse,
                int? userId = null) => new Entities.CardUsageHistory
                {
                    BarCode = cardUsageHistoryResponse.BarCode,
                    CardNumber = cardUsageHistoryResponse.CardNumber,
                    DeviceEmail = cardUsageHistoryResponse.DeviceEmail,
                    DeviceID = cardUsageHistoryResponse.DeviceID,
                    MifareNumber = cardUsageHistoryResponse.MifareNumber,
                    ReductionName = cardUsageHistoryResponse.ReductionName,
                    Datetime = cardUsageHistoryResponse.Datetime,
                    GroupName = cardUsageHistoryResponse.GroupName,
                    UserId = userId ?? -1
                };

        /// <summary>
        /// The same userId, or -1 when it is omitted, is stamped on every entity in the list.
        /// </summary>
        public static List<Entities.CardUsageHistory> Map(IEnumerable<CardUsageHistory> cardUsageHistoryResponses,
                                                   int? userId = null) => cardUsageHistoryResponses?.Select(cardUsageHistoryResponse => Map(cardUsageHistoryResponse, userId)).ToList();

        /// <summary>
        /// Builds "Data: " followed by the timestamp, then a comma-separated labelled part for each
        /// of DeviceID, ReductionName and GroupName that is not blank. For example, with DeviceID
        /// set, ReductionName blank and GroupName set, the result holds the date, the device part
        /// and the group part, with no reduction part. A null Datetime makes the ?. yield null,
        /// which concatenation treats as empty, so only the prefix and any other parts remain.
        /// </summary>
        private static string CreateDescription(CardUsageHistory cardUsageHistoryResponse) =>
            "Data: " + cardUsageHistoryResponse.Datetime?.ToString("dd.MM.yyyy HH:mm:ss") +
            (string.IsNullOrWhiteSpace(cardUsageHistoryResponse.DeviceID) ? string.Empty : ", Urządzenie: " + cardUsageHistoryResponse.DeviceID) +
            (string.IsNullOrWhiteSpace(cardUsageHistoryResponse.ReductionName) ? string.Empty : ", Ulga: " + cardUsageHistoryResponse.ReductionName) +
            (string.IsNullOrWhiteSpace(cardUsageHistoryResponse.GroupName) ? string.Empty : ", Grupa: " + cardUsageHistoryResponse.GroupName);

        /// <summary>
        /// Mirrors the response overload part for part, so models built from either source show the
        /// same text; both must be changed together.
        /// </summary>
        private static string CreateDescription(Entities.CardUsageHistory cardUsageHistory) =>
            "Data: " + cardUsageHistory.Datetime?.ToString("dd.MM.yyyy HH:mm:ss") +
            (string.IsNullOrWhiteSpace(cardUsageHistory.DeviceID) ? string.Empty : ", Urządzenie: " + cardUsageHistory.DeviceID) +
            (string.IsNullOrWhiteSpace(cardUsageHistory.ReductionName) ? string.Empty : ", Ulga: " + cardUsageHistory.ReductionName) +
            (string.IsNullOrWhiteSpace(cardUsageHistory.GroupName) ? string.Empty : ", Grupa: " + cardUsageHistory.GroupName);
    }
}
