/*
 * Creates the local SQLite schema. Up creates the Users table first and then the tables that
 * reference it. Tokens and Cards hold at most one row per user. Down drops the tables again, with
 * every table that references another dropped before its target.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace BriraLio.Data.Database.Local.Migrations
{
    /// <summary>
    /// The first schema: one table per DbSet of LocalDatabaseContext. Form fields outlive their
    /// message type (the key is set to null), and a user's usage history goes with the user.
    /// </summary>
    [DbContext(typeof(LocalDatabaseContext))]
    [Migration("20200618122626_Migration0")]
    public partial class Migration0 : Migration
    {
        /// <summary>
        /// Creates each table with its key and foreign keys, then adds the indexes on the foreign
        /// key columns.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Users is created first because Tokens, Cards and CardUsageHistories reference it.
            // Only Id is required, and SQLite assigns it.
            migrationBuilder.CreateTable(
                name: "Users",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false).Annotation("Sqlite:Autoincrement", true),
                    FirstName = table.Column<string>(nullable: true),
                    LastName = table.Column<string>(nullable: true),
                    Pesel = table.Column<string>(nullable: true),
                    DateOfBirth = table.Column<System.DateTime>(nullable: true),
                    PhoneNo = table.Column<string>(nullable: true),
                    Street = table.Column<string>(nullable: true),
                    ZipCode = table.Column<string>(nullable: true),
                    City = table.Column<string>(nullable: true),
                    LoginCredential = table.Column<string>(nullable: true),
                    IsLogged = table.Column<bool>(nullable: true),
                    UserReductionIds = table.Column<string>(nullable: true),
                    LastUpdated = table.Column<System.DateTime>(nullable: true)
                },
                constraints: table => table.PrimaryKey("PK_Users", x => x.Id));

            // A deleted user leaves the token in place with a null UserId.
            migrationBuilder.CreateTable(
                name: "Tokens",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false).Annotation("Sqlite:Autoincrement", true),
                    Value = table.Column<string>(nullable: true),
                    CreatedAt = table.Column<System.DateTime>(nullable: true),
                    UpdatedAt = table.Column<System.DateTime>(nullable: true),
                    UserId = table.Column<int>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Tokens", x => x.Id);
                    table.ForeignKey("FK_Tokens_Users_UserId", x => x.UserId, "Users", "Id", onDelete: ReferentialAction.SetNull);
                });

            // A deleted user leaves the card in place with a null UserId.
            migrationBuilder.CreateTable(
                name: "Cards",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false).Annotation("Sqlite:Autoincrement", true),
                    MifareNumber = table.Column<string>(nullable: true),
                    BarCode = table.Column<string>(nullable: true),
                    QRCode = table.Column<string>(nullable: true),
                    CardNumber = table.Column<string>(nullable: true),
                    KindFromReduction = table.Column<string>(nullable: true),
                    DeliveryDate = table.Column<System.DateTime>(nullable: true),
                    ValidToDate = table.Column<System.DateTime>(nullable: true),
                    UserId = table.Column<int>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Cards", x => x.Id);
                    table.ForeignKey("FK_Cards_Users_UserId", x => x.UserId, "Users", "Id", onDelete: ReferentialAction.SetNull);
                });

            // UserId is required here, and a deleted user takes all of its history rows with it.
            migrationBuilder.CreateTable(
                name: "CardUsageHistories",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false).Annotation("Sqlite:Autoincrement", true),
                    Datetime = table.Column<System.DateTime>(nullable: true),
                    MifareNumber = table.Column<string>(nullable: true),
                    CardNumber = table.Column<string>(nullable: true),
                    BarCode = table.Column<string>(nullable: true),
                    DeviceID = table.Column<string>(nullable: true),
                    DeviceEmail = table.Column<string>(nullable: true),
                    ReductionName = table.Column<string>(nullable: true),
                    GroupName = table.Column<string>(nullable: true),
                    UserId = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_CardUsageHistories", x => x.Id);
                    table.ForeignKey("FK_CardUsageHistories_Users_UserId", x => x.UserId, "Users", "Id", onDelete: ReferentialAction.Cascade);
                });

            // Id has no autoincrement, so the inserter must give the id. UserId and MessageType
            // are plain required ints with no foreign key, so no row in Users or MessageTypes is
            // checked or deleted with a message.
            migrationBuilder.CreateTable(
                name: "Messages",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false),
                    DateSent = table.Column<System.DateTime>(nullable: true),
                    Content = table.Column<string>(nullable: true),
                    IsPicture = table.Column<bool>(nullable: false),
                    DateRead = table.Column<System.DateTime>(nullable: true),
                    MessageType = table.Column<int>(nullable: false),
                    SentByGov = table.Column<bool>(nullable: false),
                    UserId = table.Column<int>(nullable: false)
                },
                constraints: table => table.PrimaryKey("PK_Messages", x => x.Id));

            // Every column except Id may be null. PersonGroupType_ID is a plain int with no
            // foreign key.
            migrationBuilder.CreateTable(
                name: "MessageTypes",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false).Annotation("Sqlite:Autoincrement", true),
                    Description = table.Column<string>(nullable: true),
                    Name = table.Column<string>(nullable: true),
                    OnlyForGov = table.Column<bool>(nullable: true),
                    PersonGroupType_ID = table.Column<int>(nullable: true)
                },
                constraints: table => table.PrimaryKey("PK_MessageTypes", x => x.Id));

            // Many fields may share one message type. Deleting the type sets MessageTypeId to
            // null.
            migrationBuilder.CreateTable(
                name: "FormFields",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false).Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(nullable: true),
                    Type = table.Column<int>(nullable: true),
                    MessageTypeId = table.Column<int>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_FormFields", x => x.Id);
                    table.ForeignKey("FK_FormFields_MessageTypes_MessageTypeId", x => x.MessageTypeId, "MessageTypes", "Id", onDelete: ReferentialAction.SetNull);
                });

            // Id has no autoincrement, so every inserted reduction must carry its own id. Value is
            // a 64-bit column.
            migrationBuilder.CreateTable(
                name: "Reductions",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false),
                    Name = table.Column<string>(nullable: true),
                    Description = table.Column<string>(nullable: true),
                    OrderNo = table.Column<int>(nullable: true),
                    Value = table.Column<long>(nullable: true),
                    ValidFrom = table.Column<System.DateTime>(nullable: true),
                    ValidTo = table.Column<System.DateTime>(nullable: true),
                    ReductionsValidityVisible = table.Column<bool>(nullable: true)
                },
                constraints: table => table.PrimaryKey("PK_Reductions", x => x.Id));

            // Type and ParentID are 64-bit and nullable. Kind and Order are required ints.
            migrationBuilder.CreateTable(
                name: "FunctionButtons",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false).Annotation("Sqlite:Autoincrement", true),
                    Type = table.Column<long>(nullable: true),
                    Name = table.Column<string>(nullable: true),
                    Link = table.Column<string>(nullable: true),
                    ParentID = table.Column<long>(nullable: true),
                    Kind = table.Column<int>(nullable: false),
                    Order = table.Column<int>(nullable: false)
                },
                constraints: table => table.PrimaryKey("PK_FunctionButtons", x => x.Id));

            // Name is stored as an int, not as text.
            migrationBuilder.CreateTable(
                name: "LogonFields",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false).Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<int>(nullable: true)
                },
                constraints: table => table.PrimaryKey("PK_LogonFields", x => x.Id));

            // Same shape as LogonFields: an autoincrement key and an int Name.
            migrationBuilder.CreateTable(
                name: "LogonFieldNFCs",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false).Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<int>(nullable: true)
                },
                constraints: table => table.PrimaryKey("PK_LogonFieldNFCs", x => x.Id));

            // Data holds the image bytes as a blob.
            migrationBuilder.CreateTable(
                name: "Images",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false).Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(nullable: true),
                    Data = table.Column<byte[]>(nullable: true)
                },
                constraints: table => table.PrimaryKey("PK_Images", x => x.Id));

            // These unique indexes allow at most one token row and one card row for any non-null
            // UserId.
            migrationBuilder.CreateIndex("IX_Tokens_UserId", "Tokens", "UserId", unique: true);
            migrationBuilder.CreateIndex("IX_Cards_UserId", "Cards", "UserId", unique: true);
            // Non-unique indexes: a user may have many history rows, and a message type may have
            // many form fields.
            migrationBuilder.CreateIndex("IX_CardUsageHistories_UserId", "CardUsageHistories", "UserId");
            migrationBuilder.CreateIndex("IX_FormFields_MessageTypeId", "FormFields", "MessageTypeId");
        }

        /// <summary>
        /// Drops every table that Up created.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Tables with foreign keys come before the tables they reference: FormFields before
            // MessageTypes, and Users last.
            foreach (var table in new[] { "Tokens", "Cards", "CardUsageHistories", "FormFields", "Messages", "MessageTypes", "Reductions", "FunctionButtons", "LogonFields", "LogonFieldNFCs", "Images", "Users" })
            {
                migrationBuilder.DropTable(table);
            }
        }
    }
}
