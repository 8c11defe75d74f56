// Stands in for the city card server: the shape of its seed data (seed.json). Names are the
// protocol's JSON names and dates "yyyy-MM-dd" text, so parts are written out as they are read.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BriraLio.Server
{
    /// <summary>
    /// All the server knows at start. LogonFields and LogonFieldsNFC are names of the app's Names
    /// enum; FormFields' Type is its Types enum; FunctionButton Kind 1 regular, 2 URL, 3 app (Link:
    /// the app id), 4 group of the buttons with that ParentID.
    /// </summary>
    public sealed class Seed
    {
        public bool? ReductionsValidityVisible { get; set; }
        public int MaxMessageAge { get; set; }
        public int RideRegisterDelay { get; set; }
        public List<string> LogonFields { get; set; } = new List<string>();
        public List<string> LogonFieldsNFC { get; set; } = new List<string>();
        public List<MessageType> MessageTypes { get; set; } = new List<MessageType>();
        public JArray FunctionButtons { get; set; } = new JArray();
        public List<Reduction> Reductions { get; set; } = new List<Reduction>();
        public List<PersonGroup> PersonGroups { get; set; } = new List<PersonGroup>();
        public List<BusLine> BusLines { get; set; } = new List<BusLine>();
        public List<User> Users { get; set; } = new List<User>();
        public List<Picture> Pictures { get; set; } = new List<Picture>();
        public List<Message> Messages { get; set; } = new List<Message>();
        public List<Usage> Usages { get; set; } = new List<Usage>();
    }

    public sealed class MessageType
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool? OnlyForGov { get; set; }
        public int? PersonGroupType_ID { get; set; }
        public JArray FormFields { get; set; }
    }

    public sealed class Reduction
    {
        public int ID { get; set; }
        public int? OrderNo { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public long? Value { get; set; }
        public string ValidFrom { get; set; }
        public string ValidTo { get; set; }
    }

    public sealed class PersonGroup
    {
        public int PersonGroup_ID { get; set; }
        public int PersonGroupType_ID { get; set; }
        public string PersonGroup_Name { get; set; }
        public string PersonGroup_Description { get; set; }
    }

    public sealed class BusLine
    {
        public int ID { get; set; }
        public string Number { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// A resident, written out as UserDataResponse (other fields kept in Contact as read) without
    /// the server-only Blocked, PictureColor (of the drawn photo; null: none) and Groups (ids).
    /// </summary>
    public sealed class User
    {
        public int ID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Pesel { get; set; }
        public string DateOfBirth { get; set; }
        public Card Card { get; set; }
        public List<UserReduction> Reductions { get; set; } = new List<UserReduction>();
        public bool Blocked { get; set; }
        public string PictureColor { get; set; }
        public List<int> Groups { get; set; } = new List<int>();

        [JsonExtensionData]
        public IDictionary<string, JToken> Contact { get; set; }

        public bool ShouldSerializeBlocked() => false;
        public bool ShouldSerializePictureColor() => false;
        public bool ShouldSerializeGroups() => false;
    }

    /// <summary>
    /// MifareNumber: the number the app makes of the NFC tag id, its bytes read little-endian.
    /// </summary>
    public sealed class Card
    {
        public int ID { get; set; }
        public string MifareNumber { get; set; }
        public string BarCode { get; set; }
        public string QRCode { get; set; }
        public string CardNumber { get; set; }
        public string DeliveryDate { get; set; }
        public string ValidToDate { get; set; }
        public string KindFromReduction { get; set; }
    }

    public sealed class UserReduction
    {
        public int ID { get; set; }
        public string ValidFrom { get; set; }
        public string ValidTo { get; set; }
    }

    /// <summary>
    /// A picture drawn at start in one colour ("#RRGGBB").
    /// </summary>
    public sealed class Picture
    {
        public int ID { get; set; }
        public string Color { get; set; }
    }

    /// <summary>
    /// A user's chat message, placed Ago (read ReadAgo) before the start, dates in UTC; a picture
    /// message's Content is the picture id.
    /// </summary>
    public sealed class Message
    {
        public int ID { get; set; }
        public int User { get; set; }
        public int MessageType { get; set; }
        public int SentByGov { get; set; }
        public int IsPicture { get; set; }
        public string Content { get; set; }
        public TimeSpan Ago { get; set; }
        public TimeSpan? ReadAgo { get; set; }
        public DateTime DateSent { get; set; }
        public DateTime? DateRead { get; set; }
    }

    /// <summary>
    /// One use of a user's card, Ago before the start (Time, UTC); a ride has its Line.
    /// </summary>
    public sealed class Usage
    {
        public int User { get; set; }
        public TimeSpan Ago { get; set; }
        public DateTime Time { get; set; }
        public string DeviceID { get; set; }
        public string DeviceEmail { get; set; }
        public int? Reduction { get; set; }
        public int? Group { get; set; }
        public int? Line { get; set; }
    }
}
