// Stands in for the city card server: its data and the work behind each action. The seed is read
// once; logins, messages, pictures, read marks, memberships and rides live in memory for the run.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Numerics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BriraLio.Server
{
    /// <summary>
    /// A refused call, sent as ErrorStatusResponse with the HTTP status.
    /// </summary>
    public sealed class CardError : Exception
    {
        public const int WRONG_DATA = 1, NOT_FOUND = 4, TOKEN_EXPIRED = 5, WRONG_LOGIN = 8, CARD_INVALID = 99;

        public int Http { get; }
        public int Api { get; }

        public CardError(int http, int api, string description) : base(description)
        {
            Http = http;
            Api = api;
        }
    }

    /// <summary>
    /// The server's state; the HTTP layer calls it under a lock on the instance.
    /// </summary>
    public sealed class CardStore
    {
        private const string DATETIME = "yyyy-MM-dd HH:mm:ss";
        private static readonly string[] LoginFields = { "FirstName", "LastName", "Pesel", "DateOfBirth", "BarCode", "CardNumber", "MifareNumber" };
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static readonly JsonSerializerSettings Json = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };

        private readonly Dictionary<string, int> tokens = new Dictionary<string, int>();
        private readonly Dictionary<int, byte[]> pictures = new Dictionary<int, byte[]>();

        public Seed Seed { get; }

        public CardStore(Seed seed)
        {
            Seed = seed;
            var start = DateTime.UtcNow;
            seed.Messages.ForEach(m => (m.DateSent, m.DateRead) = (start - m.Ago, start - m.ReadAgo));
            seed.Usages.ForEach(u => u.Time = start - u.Ago);
            seed.Pictures.ForEach(p => pictures[p.ID] = Pictures.Png(p.Color, 160, 120, false));
        }

        public static CardStore Load(string path) => File.Exists(path)
            ? new CardStore(JsonConvert.DeserializeObject<Seed>(File.ReadAllText(path), Json))
            : throw new FileNotFoundException("Seed data of the card server not found", path);

        /// <summary>
        /// ConfigResponse: limits, logon fields, message types, function buttons, reductions.
        /// </summary>
        public object Config() => new
        {
            Seed.ReductionsValidityVisible,
            Seed.MaxMessageAge,
            Seed.RideRegisterDelay,
            LogonFields = Seed.LogonFields.Select(name => new { Name = name }),
            LogonFieldsNFC = Seed.LogonFieldsNFC.Select(name => new { Name = name }),
            Seed.MessageTypes,
            Seed.FunctionButtons,
            Seed.Reductions
        };

        /// <summary>
        /// The user of a token; a missing or unknown token is refused with 400.
        /// </summary>
        public User Auth(string token) => !string.IsNullOrEmpty(token) && tokens.TryGetValue(token, out var id)
            ? Seed.Users.First(user => user.ID == id)
            : throw new CardError(400, CardError.TOKEN_EXPIRED, "Token is missing, invalid or logged out");

        /// <summary>
        /// MifareUsed 1 needs the NFC logon fields, else the form's, and all fields given must match
        /// one user: TokenResponse with a new token; 8 for no match, 99 for a blocked or old card.
        /// </summary>
        public object Login(JObject body)
        {
            bool nfc = Text(body["MifareUsed"])?.Trim().ToLowerInvariant() is "1" or "true";
            var given = LoginFields.Select(field => (field, value: Norm(field, Text(body[field]))))
                .Where(pair => pair.value != null && !(pair.field == "MifareNumber" && !nfc && pair.value == "0"))
                .ToDictionary(pair => pair.field, pair => pair.value);
            var required = nfc ? Seed.LogonFieldsNFC.Append("MifareNumber") : Seed.LogonFields;
            var user = given.Count > 0 && required.All(given.ContainsKey)
                ? Seed.Users.FirstOrDefault(u => given.All(pair => Norm(pair.Key, FieldOf(u, pair.Key)) == pair.Value)) : null;
            CheckCard(user ?? throw new CardError(400, CardError.WRONG_LOGIN, "Wrong login data"));
            var token = Guid.NewGuid().ToString("N");
            tokens[token] = user.ID;
            return new { Token = token, Driver_ID = user.ID, Groups = string.Join("|", user.Groups.OrderBy(id => id)) };
        }

        public object Logout(string token) => new { Removed = tokens.Remove(token) ? 1 : 0 };

        /// <summary>
        /// UserDataResponse: the user, the card with the kind of its first reduction, and the
        /// reductions valid today.
        /// </summary>
        public object UserInfo(User user)
        {
            CheckCard(user);
            var valid = ValidReductions(user).ToList();
            user.Card.KindFromReduction = valid.FirstOrDefault()?.Name;
            var data = JObject.FromObject(user, JsonSerializer.Create(Json));
            data["Reductions"] = JArray.FromObject(user.Reductions.Where(own => valid.Any(r => r.ID == own.ID)), JsonSerializer.Create(Json));
            return data;
        }

        public byte[] UserPicture(User user) => user.PictureColor == null ? Array.Empty<byte>() : Pictures.Png(user.PictureColor, 90, 120, true);

        /// <summary>
        /// Recordings: the uses of the user's card, rides included, newest first.
        /// </summary>
        public object CardUsageHistory(User user) => new
        {
            Recordings = Seed.Usages.Where(use => use.User == user.ID).OrderByDescending(use => use.Time).Select(use => new
            {
                Datetime = use.Time.ToString(DATETIME, Inv),
                user.Card?.MifareNumber,
                user.Card?.CardNumber,
                user.Card?.BarCode,
                DeviceID = use.DeviceID ?? (use.Line == null ? null : "Autobus linii " + Line(use.Line.Value)?.Number),
                use.DeviceEmail,
                ReductionName = Seed.Reductions.FirstOrDefault(r => r.ID == use.Reduction)?.Name,
                GroupName = Seed.PersonGroups.FirstOrDefault(g => g.PersonGroup_ID == use.Group)?.PersonGroup_Name
            })
        };

        /// <summary>
        /// The user's messages with id above MessageID, of MessageType if given, the last
        /// MessageCount if given, oldest first.
        /// </summary>
        public object Messages(User user, JObject body)
        {
            int after = (int?)body["MessageID"] ?? 0, type = (int?)body["MessageType"] ?? 0, count = (int?)body["MessageCount"] ?? 0;
            var list = Seed.Messages.Where(m => m.User == user.ID && m.ID > after && (type <= 0 || m.MessageType == type)).OrderBy(m => m.ID).ToList();
            return new
            {
                Messages = list.Skip(count > 0 ? Math.Max(0, list.Count - count) : 0).Select(m => new
                {
                    m.ID,
                    DateSent = m.DateSent.ToString(DATETIME, Inv),
                    DateRead = m.DateRead?.ToString(DATETIME, Inv),
                    m.MessageType,
                    m.Content,
                    m.SentByGov,
                    m.IsPicture
                })
            };
        }

        /// <summary>
        /// Stores the user's text message: SendMessageResponse with its id.
        /// </summary>
        public object SendMessage(User user, JObject body) => string.IsNullOrWhiteSpace(Text(body["Content"]))
            ? throw new CardError(400, CardError.WRONG_DATA, "Message content is empty")
            : new { MessageID = AddMessage(user, (int?)body["MessageType"] ?? 0, Text(body["Content"]), 0) };

        /// <summary>
        /// Stores the picture as a new picture message of the type, sent by the user.
        /// </summary>
        public object SendPicture(User user, byte[] picture, string messageType)
        {
            if (picture.Length == 0 || !int.TryParse(messageType, out var type))
            {
                throw new CardError(400, CardError.WRONG_DATA, "Picture or message_type_id missing");
            }
            var id = pictures.Keys.DefaultIfEmpty(0).Max() + 1;
            var message = AddMessage(user, type, id.ToString(Inv), 1);
            pictures[id] = picture;
            return new { MessageID = message };
        }

        /// <summary>
        /// Bytes of a picture one of the user's messages shows.
        /// </summary>
        public byte[] Picture(User user, JObject body)
        {
            var id = (int?)body["PictureID"] ?? 0;
            return Seed.Messages.Any(m => m.User == user.ID && m.IsPicture == 1 && m.Content == id.ToString(Inv)) && pictures.TryGetValue(id, out var picture)
                ? picture : throw new CardError(400, CardError.NOT_FOUND, $"No picture {id} for this user");
        }

        /// <summary>
        /// Marks the office's unread messages of the type read now; answers the last id marked.
        /// </summary>
        public object MessagesRead(User user, JObject body)
        {
            int type = (int?)body["MessageType"] ?? 0, last = 0;
            foreach (var m in Seed.Messages.Where(m => m.User == user.ID && m.MessageType == type && m.SentByGov == 1 && m.DateRead == null))
            {
                (m.DateRead, last) = (DateTime.UtcNow, m.ID);
            }
            return new { MessageID = last };
        }

        /// <summary>
        /// personGroups: the groups of the type (all for 0) with the user's membership.
        /// </summary>
        public object PersonGroups(User user, JObject body)
        {
            int type = (int?)body["PersonGroupType_ID"] ?? 0;
            return new
            {
                personGroups = Seed.PersonGroups.Where(g => type == 0 || g.PersonGroupType_ID == type)
                    .Select(g => new { g.PersonGroup_ID, g.PersonGroup_Name, g.PersonGroup_Description, IsMember = user.Groups.Contains(g.PersonGroup_ID) })
            };
        }

        /// <summary>
        /// Makes the user a member of exactly the listed groups ("3,7") of the type.
        /// </summary>
        public object SendPersonGroups(User user, JObject body)
        {
            int type = (int?)body["PersonGroupType_ID"] ?? 0;
            var ids = (Text(body["PersonGroups"]) ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                .Select(part => Seed.PersonGroups.FirstOrDefault(g => g.PersonGroup_ID.ToString(Inv) == part && g.PersonGroupType_ID == type)?.PersonGroup_ID
                    ?? throw new CardError(400, CardError.WRONG_DATA, $"No person group '{part}' of type {type}")).ToList();
            user.Groups = user.Groups.Where(id => Seed.PersonGroups.FirstOrDefault(g => g.PersonGroup_ID == id)?.PersonGroupType_ID != type).Concat(ids).Distinct().ToList();
            return PersonGroups(user, body);
        }

        /// <summary>
        /// Lines: bus lines matching Search, with the card's last ride on each in local time.
        /// </summary>
        public object BusRides(User user, JObject body)
        {
            var owner = Owner(Text(body["MifareNumber"])) ?? user;
            var search = (Text(body["Search"]) ?? "").Trim();
            return new
            {
                Lines = Seed.BusLines.Where(l => l.Number.Contains(search, StringComparison.OrdinalIgnoreCase) || l.Name.Contains(search, StringComparison.OrdinalIgnoreCase))
                    .Select(l => new { l.ID, l.Name, l.Number, LastRideTime = LastRide(owner, l.ID)?.ToLocalTime().ToString("s", Inv) })
            };
        }

        /// <summary>
        /// Registers a ride of the card on the line unless the line or card is unknown, the card
        /// blocked or old, or its last ride on the line is under RideRegisterDelay minutes ago.
        /// </summary>
        public object SendBusRide(User user, JObject body)
        {
            var owner = Owner(Text(body["MifareNumber"]));
            var line = Line((int?)body["Line_ID"] ?? 0);
            bool blocked = owner?.Blocked == true, expired = owner != null && !Valid(owner.Card);
            var last = owner == null || line == null ? null : LastRide(owner, line.ID);
            bool ok = owner != null && line != null && !blocked && !expired && !(DateTime.UtcNow - last < TimeSpan.FromMinutes(Seed.RideRegisterDelay));
            if (ok)
            {
                Seed.Usages.Add(new Usage { User = owner.ID, Time = DateTime.UtcNow, Line = line.ID, Reduction = ValidReductions(owner).FirstOrDefault()?.ID });
            }
            return new { RideRegisterOk = ok ? 1 : 0, LineNotFound = line == null ? 1 : 0, CardNoExists = owner == null ? 1 : 0, CardBlocked = blocked ? 1 : 0, CardNotValid = expired ? 1 : 0 };
        }

        private int AddMessage(User user, int type, string content, int isPicture)
        {
            if (Seed.MessageTypes.FirstOrDefault(t => t.ID == type)?.OnlyForGov != false)
            {
                throw new CardError(400, CardError.WRONG_DATA, $"Message type {type} takes no messages from residents");
            }
            var id = Seed.Messages.Select(m => m.ID).DefaultIfEmpty(0).Max() + 1;
            Seed.Messages.Add(new Message { ID = id, User = user.ID, MessageType = type, Content = content, IsPicture = isPicture, DateSent = DateTime.UtcNow });
            return id;
        }

        private static void CheckCard(User user)
        {
            if (user.Blocked || !Valid(user.Card))
            {
                throw new CardError(400, CardError.CARD_INVALID, "Card is invalid or blocked");
            }
        }

        private static bool Valid(Card card) => card != null && Within(null, card.ValidToDate);

        /// <summary>
        /// Reductions valid today for the user and in general, first by OrderNo.
        /// </summary>
        private IEnumerable<Reduction> ValidReductions(User user) => user.Reductions.Where(own => Within(own.ValidFrom, own.ValidTo))
            .Select(own => Seed.Reductions.FirstOrDefault(r => r.ID == own.ID)).Where(r => r != null && Within(r.ValidFrom, r.ValidTo))
            .OrderBy(r => r.OrderNo ?? int.MaxValue);

        private static bool Within(string from, string to) =>
            (from == null || DateTime.Parse(from, Inv) <= DateTime.Today) && (to == null || DateTime.Parse(to, Inv) >= DateTime.Today);

        private BusLine Line(int id) => Seed.BusLines.FirstOrDefault(line => line.ID == id);

        private DateTime? LastRide(User user, int line) => Seed.Usages.Where(use => use.User == user.ID && use.Line == line).Max(use => (DateTime?)use.Time);

        private User Owner(string mifareNumber) => Norm("MifareNumber", mifareNumber) is string number
            ? Seed.Users.FirstOrDefault(user => Norm("MifareNumber", user.Card?.MifareNumber) == number) : null;

        private static string FieldOf(User user, string field) => field switch
        {
            "FirstName" => user.FirstName,
            "LastName" => user.LastName,
            "Pesel" => user.Pesel,
            "DateOfBirth" => user.DateOfBirth,
            "BarCode" => user.Card?.BarCode,
            "CardNumber" => user.Card?.CardNumber,
            _ => user.Card?.MifareNumber
        };

        /// <summary>
        /// A login value as compared: trimmed upper case, a date as yyyy-MM-dd, a Mifare number
        /// without leading zeros; null when empty.
        /// </summary>
        private static string Norm(string field, string value)
        {
            value = value?.Trim();
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            if (field == "DateOfBirth" && DateTime.TryParse(value.Length > 10 && value[10] == 'T' ? value.Substring(0, 10) : value, Inv, DateTimeStyles.None, out var date))
            {
                return date.ToString("yyyy-MM-dd", Inv);
            }
            return field == "MifareNumber" && BigInteger.TryParse(value, NumberStyles.None, Inv, out var number) ? number.ToString(Inv) : value.ToUpperInvariant();
        }

        private static string Text(JToken token) => token == null || token.Type == JTokenType.Null ? null : token.ToString();
    }
}
