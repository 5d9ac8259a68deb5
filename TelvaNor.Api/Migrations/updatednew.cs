/*
 * Defines the SQLite schema of the API's database as an Entity Framework Core migration. Up
 * creates the ASP.NET Core Identity tables and the app's own tables for content, media, signals,
 * orders and discounts, seeds roles, one administrator with its role link, six news categories and
 * one settings row, and then builds indexes. Tables that hold a foreign key are created after the
 * table they point to, and every seed insert runs only after all tables exist, so the user-role
 * link row can meet both of its foreign keys. Down drops tables in the reverse dependency order,
 * removing each dependent table before the table it references. EF Core runs Up when the database
 * is updated to this migration and Down when it is rolled back past it; the two methods share
 * nothing but the table and column names.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace TelvaNor.Api.Migrations
{
    public partial class updatednew : Migration
    {
        /// <summary>
        /// Creates every table of the model with its seed data: the admin, the roles, the news
        /// categories and the settings row.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Role Ids are text keys that the caller supplies rather than values the database
            // generates, as the GUID strings in the seed rows show. ConcurrencyStamp is Identity's
            // optimistic-concurrency token. NormalizedName gets a unique index further down, so
            // two roles can never share a normalized name.
            migrationBuilder.CreateTable(
                name: "AspNetRoles",
                columns: table => new
                {
                    Id = table.Column<string>(type: "TEXT", nullable: false),
                    Name = table.Column<string>(type: "TEXT", maxLength: 256, nullable: true),
                    NormalizedName = table.Column<string>(type: "TEXT", maxLength: 256, nullable: true),
                    ConcurrencyStamp = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    // The string Id is the principal column for AspNetRoleClaims and
                    // AspNetUserRoles, which are both created later in Up and both reference it.
                    table.PrimaryKey("PK_AspNetRoles", x => x.Id);
                });

            // Besides the standard Identity columns this table carries Name, Family, LoginCode,
            // ExpireLoginCode, ExpireActivationTime and IsActive. The SQLite provider stores
            // DateTime and DateTimeOffset as TEXT and bool as INTEGER 0 or 1. Because
            // ExpireLoginCode is non-nullable, every row holds some date; the seeded user gets
            // January 1 of year 1.
            migrationBuilder.CreateTable(
                name: "AspNetUsers",
                columns: table => new
                {
                    Id = table.Column<string>(type: "TEXT", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Family = table.Column<string>(type: "TEXT", nullable: true),
                    LoginCode = table.Column<string>(type: "TEXT", nullable: true),
                    ExpireLoginCode = table.Column<DateTime>(type: "TEXT", nullable: false),
                    ExpireActivationTime = table.Column<DateTime>(type: "TEXT", nullable: true),
                    IsActive = table.Column<bool>(type: "INTEGER", nullable: false),
                    UserName = table.Column<string>(type: "TEXT", maxLength: 256, nullable: true),
                    NormalizedUserName = table.Column<string>(type: "TEXT", maxLength: 256, nullable: true),
                    Email = table.Column<string>(type: "TEXT", maxLength: 256, nullable: true),
                    NormalizedEmail = table.Column<string>(type: "TEXT", maxLength: 256, nullable: true),
                    EmailConfirmed = table.Column<bool>(type: "INTEGER", nullable: false),
                    PasswordHash = table.Column<string>(type: "TEXT", nullable: true),
                    SecurityStamp = table.Column<string>(type: "TEXT", nullable: true),
                    ConcurrencyStamp = table.Column<string>(type: "TEXT", nullable: true),
                    PhoneNumber = table.Column<string>(type: "TEXT", nullable: true),
                    PhoneNumberConfirmed = table.Column<bool>(type: "INTEGER", nullable: false),
                    TwoFactorEnabled = table.Column<bool>(type: "INTEGER", nullable: false),
                    LockoutEnd = table.Column<DateTimeOffset>(type: "TEXT", nullable: true),
                    LockoutEnabled = table.Column<bool>(type: "INTEGER", nullable: false),
                    AccessFailedCount = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    // The user Id is the principal for the four Identity child tables and also for
                    // BugReports, Discounts and NotificationTokens, all of which are created
                    // further down.
                    table.PrimaryKey("PK_AspNetUsers", x => x.Id);
                });

            // The Sqlite:Autoincrement annotation makes Id an INTEGER PRIMARY KEY AUTOINCREMENT.
            // SQLite then hands out Ids above the largest one it has ever used, so an Id is not
            // reused even after its row is deleted. The same annotation appears on every int key
            // in this migration.
            migrationBuilder.CreateTable(
                name: "CommonQuestions",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Title = table.Column<string>(type: "TEXT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_CommonQuestions", x => x.Id);
                });

            // Holds two nullable text columns, one for the top banner image and one for the bottom
            // banner image. Nothing in the schema limits the table to a single row.
            migrationBuilder.CreateTable(
                name: "HomeAppImages",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    BannerImageTop = table.Column<string>(type: "TEXT", nullable: true),
                    BannerImageBottom = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_HomeAppImages", x => x.Id);
                });

            // Stores one flat, sectioned page as nullable text columns. Section 1 has four title
            // and description pairs plus a video source, section 2 has six pairs, section 3 has
            // three pairs each with an image, and section 4 has only a title. Because the items
            // are columns rather than rows, adding an item needs a new migration.
            migrationBuilder.CreateTable(
                name: "HomeData",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Title = table.Column<string>(type: "TEXT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    ImageTop = table.Column<string>(type: "TEXT", nullable: true),
                    TitleSec1 = table.Column<string>(type: "TEXT", nullable: true),
                    Sec1TitleItem1 = table.Column<string>(type: "TEXT", nullable: true),
                    Sec1DescriptionItem1 = table.Column<string>(type: "TEXT", nullable: true),
                    Sec1TitleItem2 = table.Column<string>(type: "TEXT", nullable: true),
                    Sec1DescriptionItem2 = table.Column<string>(type: "TEXT", nullable: true),
                    Sec1TitleItem3 = table.Column<string>(type: "TEXT", nullable: true),
                    Sec1DescriptionItem3 = table.Column<string>(type: "TEXT", nullable: true),
                    Sec1TitleItem4 = table.Column<string>(type: "TEXT", nullable: true),
                    Sec1DescriptionItem4 = table.Column<string>(type: "TEXT", nullable: true),
                    VideoSrc = table.Column<string>(type: "TEXT", nullable: true),
                    TitleSec2 = table.Column<string>(type: "TEXT", nullable: true),
                    Sec2TitleItem1 = table.Column<string>(type: "TEXT", nullable: true),
                    Sec2DescriptionItem1 = table.Column<string>(type: "TEXT", nullable: true),
                    Sec2TitleItem2 = table.Column<string>(type: "TEXT", nullable: true),
                    Sec2DescriptionItem2 = table.Column<string>(type: "TEXT", nullable: true),
                    Sec2TitleItem3 = table.Column<string>(type: "TEXT", nullable: true),
                    Sec2DescriptionItem3 = table.Column<string>(type: "TEXT", nullable: true),
                    Sec2TitleItem4 = table.Column<string>(type: "TEXT", nullable: true),
                    Sec2DescriptionItem4 = table.Column<string>(type: "TEXT", nullable: true),
                    Sec2TitleItem5 = table.Column<string>(type: "TEXT", nullable: true),
                    Sec2DescriptionItem5 = table.Column<string>(type: "TEXT", nullable: true),
                    Sec2TitleItem6 = table.Column<string>(type: "TEXT", nullable: true),
                    Sec2DescriptionItem6 = table.Column<string>(type: "TEXT", nullable: true),
                    TitleSec3 = table.Column<string>(type: "TEXT", nullable: true),
                    Sec3TitleItem1 = table.Column<string>(type: "TEXT", nullable: true),
                    Sec3DescriptionItem1 = table.Column<string>(type: "TEXT", nullable: true),
                    Sec3Image1 = table.Column<string>(type: "TEXT", nullable: true),
                    Sec3TitleItem2 = table.Column<string>(type: "TEXT", nullable: true),
                    Sec3DescriptionItem2 = table.Column<string>(type: "TEXT", nullable: true),
                    Sec3Image2 = table.Column<string>(type: "TEXT", nullable: true),
                    Sec3TitleItem3 = table.Column<string>(type: "TEXT", nullable: true),
                    Sec3DescriptionItem3 = table.Column<string>(type: "TEXT", nullable: true),
                    Sec3Image3 = table.Column<string>(type: "TEXT", nullable: true),
                    TitleSec4 = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_HomeData", x => x.Id);
                });

            // All three columns are free, nullable text, so the database does not check what
            // NavigateTo or Params contain. TvSliderImages below has the same shape but is a
            // separate table.
            migrationBuilder.CreateTable(
                name: "HomeSliderImage",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Image = table.Column<string>(type: "TEXT", nullable: true),
                    NavigateTo = table.Column<string>(type: "TEXT", nullable: true),
                    Params = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_HomeSliderImage", x => x.Id);
                });

            // Price is a 64-bit value stored as INTEGER, and Status is unconstrained text. Videos
            // and UserInVideos reference this table with cascade delete. Deleting a category
            // therefore also deletes its videos and the matching UserInVideos rows.
            migrationBuilder.CreateTable(
                name: "LearnCategories",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Title = table.Column<string>(type: "TEXT", nullable: true),
                    Price = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedTime = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Status = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_LearnCategories", x => x.Id);
                });

            // Raw SQL and later migrations must use the table name NerwCategories as spelled here,
            // because the News foreign key and the seed rows refer to it by this exact name. Slug
            // is nullable and has no unique index.
            migrationBuilder.CreateTable(
                name: "NerwCategories",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Slug = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_NerwCategories", x => x.Id);
                });

            // Each row has a required CreatedDate, while Title and Description are nullable. There
            // is no user column, so a row is not tied to any recipient in the schema.
            migrationBuilder.CreateTable(
                name: "Notifications",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Title = table.Column<string>(type: "TEXT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    CreatedDate = table.Column<DateTime>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Notifications", x => x.Id);
                });

            // Price (a long) and DayCount (an int) are both required. UserOrders references this
            // table with cascade delete, so deleting a package also deletes every order placed for
            // it.
            migrationBuilder.CreateTable(
                name: "Packages",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Price = table.Column<long>(type: "INTEGER", nullable: false),
                    DayCount = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Packages", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "PodcastCategories",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PodcastCategories", x => x.Id);
                });

            // PodCastCategoryId is a required int, but no foreign key or index is declared for it.
            // The database therefore does not tie its value to PodcastCategories, and deleting a
            // category leaves its podcasts untouched.
            migrationBuilder.CreateTable(
                name: "Podcasts",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Title = table.Column<string>(type: "TEXT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    Image = table.Column<string>(type: "TEXT", nullable: true),
                    FileSrc = table.Column<string>(type: "TEXT", nullable: true),
                    PodCastCategoryId = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Podcasts", x => x.Id);
                });

            // Has one required ShowDiscount flag, stored as 0 or 1. The seed further down inserts
            // the row with Id 1 and the flag off.
            migrationBuilder.CreateTable(
                name: "Settings",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    ShowDiscount = table.Column<bool>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Settings", x => x.Id);
                });

            // Only Id and CreatedDate are required here. Every price level is a nullable REAL:
            // three entries, each with a percent, a stop loss, six targets and a current point. A
            // signal can therefore be saved with any subset of its levels filled in, and readers
            // must expect nulls.
            migrationBuilder.CreateTable(
                name: "Signal",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Title = table.Column<string>(type: "TEXT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    ImageSrc = table.Column<string>(type: "TEXT", nullable: true),
                    AllowedAmount = table.Column<string>(type: "TEXT", nullable: true),
                    Lever = table.Column<string>(type: "TEXT", nullable: true),
                    SignalType = table.Column<string>(type: "TEXT", nullable: true),
                    Status = table.Column<string>(type: "TEXT", nullable: true),
                    Entry1 = table.Column<double>(type: "REAL", nullable: true),
                    Entry2 = table.Column<double>(type: "REAL", nullable: true),
                    Entry3 = table.Column<double>(type: "REAL", nullable: true),
                    Entry1Percent = table.Column<double>(type: "REAL", nullable: true),
                    Entry2Percent = table.Column<double>(type: "REAL", nullable: true),
                    Entry3Percent = table.Column<double>(type: "REAL", nullable: true),
                    StopLoss = table.Column<double>(type: "REAL", nullable: true),
                    Target1 = table.Column<double>(type: "REAL", nullable: true),
                    Target2 = table.Column<double>(type: "REAL", nullable: true),
                    Target3 = table.Column<double>(type: "REAL", nullable: true),
                    Target4 = table.Column<double>(type: "REAL", nullable: true),
                    Target5 = table.Column<double>(type: "REAL", nullable: true),
                    Target6 = table.Column<double>(type: "REAL", nullable: true),
                    CurrentPoint = table.Column<double>(type: "REAL", nullable: true),
                    CreatedDate = table.Column<DateTime>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Signal", x => x.Id);
                });

            // Uses the same columns as HomeSliderImage but is stored as a separate table, so a row
            // in one table never appears in the other.
            migrationBuilder.CreateTable(
                name: "TvSliderImages",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Image = table.Column<string>(type: "TEXT", nullable: true),
                    NavigateTo = table.Column<string>(type: "TEXT", nullable: true),
                    Params = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TvSliderImages", x => x.Id);
                });

            // Has nothing but its autoincrement key, and no table in this migration references it.
            migrationBuilder.CreateTable(
                name: "UserAppInfos",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_UserAppInfos", x => x.Id);
                });

            // Principal of VideoTvs with cascade delete: removing a video category removes its
            // videos too.
            migrationBuilder.CreateTable(
                name: "VideoCategories",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_VideoCategories", x => x.Id);
                });

            // LearnCategoryId and UserAppId are plain columns with no foreign key and no index, so
            // the database accepts any value in them. IsFinally is a required 0 or 1 flag.
            // TransActionId, CallBackUrl and DiscountCode are nullable free text.
            migrationBuilder.CreateTable(
                name: "VideoOrders",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    CreatedDate = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsFinally = table.Column<bool>(type: "INTEGER", nullable: false),
                    LearnCategoryId = table.Column<int>(type: "INTEGER", nullable: false),
                    TransActionId = table.Column<string>(type: "TEXT", nullable: true),
                    CallBackUrl = table.Column<string>(type: "TEXT", nullable: true),
                    DiscountCode = table.Column<string>(type: "TEXT", nullable: true),
                    UserAppId = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_VideoOrders", x => x.Id);
                });

            // Unlike the other two slider tables, this one has only an Image text column, with no
            // NavigateTo or Params.
            migrationBuilder.CreateTable(
                name: "WebSliderImage",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Image = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_WebSliderImage", x => x.Id);
                });

            // From here on each table declares at least one foreign key, and each is created after
            // the table it references.
            migrationBuilder.CreateTable(
                name: "AspNetRoleClaims",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    RoleId = table.Column<string>(type: "TEXT", nullable: false),
                    ClaimType = table.Column<string>(type: "TEXT", nullable: true),
                    ClaimValue = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AspNetRoleClaims", x => x.Id);
                    // Cascade: deleting a role deletes all of its claims. RoleId is non-nullable,
                    // so a claim cannot exist without a role.
                    table.ForeignKey(
                        name: "FK_AspNetRoleClaims_AspNetRoles_RoleId",
                        column: x => x.RoleId,
                        principalTable: "AspNetRoles",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "AspNetUserClaims",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    UserId = table.Column<string>(type: "TEXT", nullable: false),
                    ClaimType = table.Column<string>(type: "TEXT", nullable: true),
                    ClaimValue = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AspNetUserClaims", x => x.Id);
                    // Cascade: deleting a user deletes all of that user's claims.
                    table.ForeignKey(
                        name: "FK_AspNetUserClaims_AspNetUsers_UserId",
                        column: x => x.UserId,
                        principalTable: "AspNetUsers",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "AspNetUserLogins",
                columns: table => new
                {
                    LoginProvider = table.Column<string>(type: "TEXT", nullable: false),
                    ProviderKey = table.Column<string>(type: "TEXT", nullable: false),
                    ProviderDisplayName = table.Column<string>(type: "TEXT", nullable: true),
                    UserId = table.Column<string>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    // The composite key (LoginProvider, ProviderKey) maps one external login to at
                    // most one user, while a user may have several logins. UserId is not the
                    // leading key column, which is why IX_AspNetUserLogins_UserId is created
                    // separately below.
                    table.PrimaryKey("PK_AspNetUserLogins", x => new { x.LoginProvider, x.ProviderKey });
                    table.ForeignKey(
                        name: "FK_AspNetUserLogins_AspNetUsers_UserId",
                        column: x => x.UserId,
                        principalTable: "AspNetUsers",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "AspNetUserRoles",
                columns: table => new
                {
                    UserId = table.Column<string>(type: "TEXT", nullable: false),
                    RoleId = table.Column<string>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    // The composite key (UserId, RoleId) stops the same role from being assigned
                    // to a user twice. The key leads with UserId, so lookups by role rely on the
                    // separate IX_AspNetUserRoles_RoleId index.
                    table.PrimaryKey("PK_AspNetUserRoles", x => new { x.UserId, x.RoleId });
                    table.ForeignKey(
                        name: "FK_AspNetUserRoles_AspNetRoles_RoleId",
                        column: x => x.RoleId,
                        principalTable: "AspNetRoles",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Both foreign keys cascade. Deleting either a role or a user removes the link
                    // row but leaves the other side intact.
                    table.ForeignKey(
                        name: "FK_AspNetUserRoles_AspNetUsers_UserId",
                        column: x => x.UserId,
                        principalTable: "AspNetUsers",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "AspNetUserTokens",
                columns: table => new
                {
                    UserId = table.Column<string>(type: "TEXT", nullable: false),
                    LoginProvider = table.Column<string>(type: "TEXT", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    Value = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    // Each user can hold at most one token Value per LoginProvider and Name pair.
                    // The key already leads with UserId, so no extra UserId index is created for
                    // this table.
                    table.PrimaryKey("PK_AspNetUserTokens", x => new { x.UserId, x.LoginProvider, x.Name });
                    table.ForeignKey(
                        name: "FK_AspNetUserTokens_AspNetUsers_UserId",
                        column: x => x.UserId,
                        principalTable: "AspNetUsers",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Description is required, while UserAppId is nullable, so a report can be stored
            // without any user attached.
            migrationBuilder.CreateTable(
                name: "BugReports",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    UserAppId = table.Column<string>(type: "TEXT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_BugReports", x => x.Id);
                    // No onDelete is passed, so the foreign key gets MigrationBuilder's default of
                    // ReferentialAction.NoAction. When SQLite enforces foreign keys, deleting a
                    // user who still has reports fails instead of removing the reports.
                    table.ForeignKey(
                        name: "FK_BugReports_AspNetUsers_UserAppId",
                        column: x => x.UserAppId,
                        principalTable: "AspNetUsers",
                        principalColumn: "Id");
                });

            // Code has no index and no unique constraint, so the database does not stop two
            // discounts from sharing a code. DiscountPrice is a required 64-bit value. UserId is
            // nullable, so a discount can exist without a user.
            migrationBuilder.CreateTable(
                name: "Discounts",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Code = table.Column<string>(type: "TEXT", nullable: true),
                    DiscountPrice = table.Column<long>(type: "INTEGER", nullable: false),
                    IsActive = table.Column<bool>(type: "INTEGER", nullable: false),
                    UserId = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Discounts", x => x.Id);
                    // Like BugReports, this foreign key uses NoAction. Any discount rows pointing
                    // at a user must be deleted or cleared before that user can be deleted.
                    table.ForeignKey(
                        name: "FK_Discounts_AspNetUsers_UserId",
                        column: x => x.UserId,
                        principalTable: "AspNetUsers",
                        principalColumn: "Id");
                });

            // Holds a push token string per row. The unique index created further down allows at
            // most one row for each non-null UserAppId.
            migrationBuilder.CreateTable(
                name: "NotificationTokens",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    PushToken = table.Column<string>(type: "TEXT", nullable: true),
                    UserAppId = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_NotificationTokens", x => x.Id);
                    // Uses NoAction like the other nullable user references, so a user's token row
                    // blocks deleting that user while foreign keys are enforced.
                    table.ForeignKey(
                        name: "FK_NotificationTokens_AspNetUsers_UserAppId",
                        column: x => x.UserAppId,
                        principalTable: "AspNetUsers",
                        principalColumn: "Id");
                });

            // LearnCategoryId is a cascading foreign key, but UserId has no foreign key. Deleting
            // a user therefore leaves these rows in place, while deleting the category removes
            // them.
            migrationBuilder.CreateTable(
                name: "UserInVideos",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    UserId = table.Column<string>(type: "TEXT", nullable: true),
                    LearnCategoryId = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_UserInVideos", x => x.Id);
                    table.ForeignKey(
                        name: "FK_UserInVideos_LearnCategories_LearnCategoryId",
                        column: x => x.LearnCategoryId,
                        principalTable: "LearnCategories",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Each video must belong to an existing learn category, and deleting that category
            // deletes the video row. CoverSrc and VideoSrc are nullable text.
            migrationBuilder.CreateTable(
                name: "Videos",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    LearnCategoryId = table.Column<int>(type: "INTEGER", nullable: false),
                    CoverSrc = table.Column<string>(type: "TEXT", nullable: true),
                    VideoSrc = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Videos", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Videos_LearnCategories_LearnCategoryId",
                        column: x => x.LearnCategoryId,
                        principalTable: "LearnCategories",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // NewsCategoryId is required and cascades, so every news row must point at a
            // NerwCategories Id and is deleted along with its category. IsAnalysis is a required
            // flag stored as 0 or 1.
            migrationBuilder.CreateTable(
                name: "News",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Title = table.Column<string>(type: "TEXT", nullable: true),
                    Content = table.Column<string>(type: "TEXT", nullable: true),
                    CreatedTime = table.Column<DateTime>(type: "TEXT", nullable: false),
                    ImageSrc = table.Column<string>(type: "TEXT", nullable: true),
                    IsAnalysis = table.Column<bool>(type: "INTEGER", nullable: false),
                    Link = table.Column<string>(type: "TEXT", nullable: true),
                    NewsCategoryId = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_News", x => x.Id);
                    table.ForeignKey(
                        name: "FK_News_NerwCategories_NewsCategoryId",
                        column: x => x.NewsCategoryId,
                        principalTable: "NerwCategories",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // FinishDate and CreatedDate are both non-nullable, so an order always carries both
            // dates. PackageId cascades from Packages, while UserAppId has no foreign key.
            migrationBuilder.CreateTable(
                name: "UserOrders",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    CreatedDate = table.Column<DateTime>(type: "TEXT", nullable: false),
                    FinishDate = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsFinally = table.Column<bool>(type: "INTEGER", nullable: false),
                    PackageId = table.Column<int>(type: "INTEGER", nullable: false),
                    TransActionId = table.Column<string>(type: "TEXT", nullable: true),
                    CallBackUrl = table.Column<string>(type: "TEXT", nullable: true),
                    UserAppId = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_UserOrders", x => x.Id);
                    table.ForeignKey(
                        name: "FK_UserOrders_Packages_PackageId",
                        column: x => x.PackageId,
                        principalTable: "Packages",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // VideoCategoryId is required and cascades: a video cannot outlive its category.
            migrationBuilder.CreateTable(
                name: "VideoTvs",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Title = table.Column<string>(type: "TEXT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    Image = table.Column<string>(type: "TEXT", nullable: true),
                    VideoSrc = table.Column<string>(type: "TEXT", nullable: true),
                    VideoCategoryId = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_VideoTvs", x => x.Id);
                    table.ForeignKey(
                        name: "FK_VideoTvs_VideoCategories_VideoCategoryId",
                        column: x => x.VideoCategoryId,
                        principalTable: "VideoCategories",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.InsertData(
                table: "AspNetRoles",
                columns: new[] { "Id", "ConcurrencyStamp", "Name", "NormalizedName" },
                values: new object[,]
                {
                    { "54ba6e06-e7d2-4438-855e-dd731e6493bf", "6613b9a4-5804-4fd3-8429-4ae7dcfeff0f", "Employee", "employee" },
                    { "c8a7e064-1c93-478d-9450-bd1858c2e40c", "f49ac5c6-9a2e-4d6a-9e21-00e2ef29c4df", "Admin", "admin" }
                });

            // Inserts a single administrator row whose values follow the columns array by
            // position. EmailConfirmed is true, IsActive is false, LockoutEnabled is false (so
            // Identity's lockout does not apply to this account), and ExpireLoginCode is year 1
            // because that column cannot be null. PasswordHash is stored as a finished hash
            // string. EF Core does not re-run an applied migration, so changing any of these
            // values needs a new migration.
            migrationBuilder.InsertData(
                table: "AspNetUsers",
                columns: new[] { "Id", "AccessFailedCount", "ConcurrencyStamp", "Email", "EmailConfirmed", "ExpireActivationTime", "ExpireLoginCode", "Family", "IsActive", "LockoutEnabled", "LockoutEnd", "LoginCode", "Name", "NormalizedEmail", "NormalizedUserName", "PasswordHash", "PhoneNumber", "PhoneNumberConfirmed", "SecurityStamp", "TwoFactorEnabled", "UserName" },
                values: new object[] { "0a0b379d-0e7a-442e-a90a-ba103f8595885", 0, "4f81e623-3314-4269-97dd-316dfeed56f2", "owner@admin.example", true, null, new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), "family", false, false, null, null, "name", "owner@admin.example", "_admin_ad", "AQAAAAIAAYagAAAAEJ3mrxHAmPGgiK7CT3O8HrQLyTP2GGH0U34t4XTXBrEs1vW4VUBulKzDw/orN4xQqw==", null, false, "", false, "_admin_ad" });

            // Explicit Ids 1 to 6 go into an AUTOINCREMENT table. SQLite records 6 as the largest
            // Id used, so the first category added later gets Id 7.
            migrationBuilder.InsertData(
                table: "NerwCategories",
                columns: new[] { "Id", "Name", "Slug" },
                values: new object[,]
                {
                    { 1, "ارز دیجیتال", "crypto" },
                    { 2, "بورس", "stockmarket" },
                    { 3, "فارکس", "forex" },
                    { 4, "طلا و ارز", "gold" },
                    { 5, "مسکن", "realState" },
                    { 6, "کامودیتی", "Commodity" }
                });

            // This is the only Settings row the migration creates, with Id 1 and ShowDiscount
            // false. A row added later would get Id 2.
            migrationBuilder.InsertData(
                table: "Settings",
                columns: new[] { "Id", "ShowDiscount" },
                values: new object[] { 1, false });

            // Gives the seeded user the Admin role. The columns array lists RoleId before UserId,
            // and the values follow that order. This insert must run after both the role insert
            // and the user insert, because each of its two columns is a foreign key.
            migrationBuilder.InsertData(
                table: "AspNetUserRoles",
                columns: new[] { "RoleId", "UserId" },
                values: new object[] { "c8a7e064-1c93-478d-9450-bd1858c2e40c", "0a0b379d-0e7a-442e-a90a-ba103f8595885" });

            // Indexes the foreign key column so that looking up or cascade-deleting a role's
            // claims does not scan the whole table.
            migrationBuilder.CreateIndex(
                name: "IX_AspNetRoleClaims_RoleId",
                table: "AspNetRoleClaims",
                column: "RoleId");

            // Unique index: inserting or renaming a role to a NormalizedName that already exists
            // fails. The two seeded values, employee and admin, are distinct.
            migrationBuilder.CreateIndex(
                name: "RoleNameIndex",
                table: "AspNetRoles",
                column: "NormalizedName",
                unique: true);

            // Indexes UserId so that loading or cascade-deleting a user's claims can seek straight
            // to them.
            migrationBuilder.CreateIndex(
                name: "IX_AspNetUserClaims_UserId",
                table: "AspNetUserClaims",
                column: "UserId");

            // Needed because the primary key of AspNetUserLogins leads with LoginProvider, which
            // cannot serve lookups by UserId.
            migrationBuilder.CreateIndex(
                name: "IX_AspNetUserLogins_UserId",
                table: "AspNetUserLogins",
                column: "UserId");

            // Needed because the composite key leads with UserId. Without this index, finding
            // every user in a role would scan the whole link table.
            migrationBuilder.CreateIndex(
                name: "IX_AspNetUserRoles_RoleId",
                table: "AspNetUserRoles",
                column: "RoleId");

            // This index is not unique, so the database allows two users to share a normalized
            // email. Of the two user indexes, only UserNameIndex below enforces uniqueness.
            migrationBuilder.CreateIndex(
                name: "EmailIndex",
                table: "AspNetUsers",
                column: "NormalizedEmail");

            // Unique index: two users cannot share a non-null NormalizedUserName. SQLite treats
            // each NULL as distinct in a unique index, so several rows with no user name are still
            // accepted.
            migrationBuilder.CreateIndex(
                name: "UserNameIndex",
                table: "AspNetUsers",
                column: "NormalizedUserName",
                unique: true);

            // Indexes the nullable user reference so that the NoAction check on user delete, and
            // per-user report lookups, can use an index.
            migrationBuilder.CreateIndex(
                name: "IX_BugReports_UserAppId",
                table: "BugReports",
                column: "UserAppId");

            // Indexes Discounts by user for the same reason; note that the discount Code column
            // itself has no index.
            migrationBuilder.CreateIndex(
                name: "IX_Discounts_UserId",
                table: "Discounts",
                column: "UserId");

            // Lets a category's news be listed, and cascade-deleted, without a full scan of News.
            migrationBuilder.CreateIndex(
                name: "IX_News_NewsCategoryId",
                table: "News",
                column: "NewsCategoryId");

            // Unique index on UserAppId, allowing at most one token row per user. Inserting a
            // second token for the same user fails, so callers must update the existing row
            // instead. Rows with a null UserAppId are not limited, because SQLite treats each NULL
            // as distinct.
            migrationBuilder.CreateIndex(
                name: "IX_NotificationTokens_UserAppId",
                table: "NotificationTokens",
                column: "UserAppId",
                unique: true);

            // Supports the cascade from LearnCategories and lookups of UserInVideos rows by
            // category.
            migrationBuilder.CreateIndex(
                name: "IX_UserInVideos_LearnCategoryId",
                table: "UserInVideos",
                column: "LearnCategoryId");

            // Supports the cascade from Packages, where deleting a package deletes its orders.
            migrationBuilder.CreateIndex(
                name: "IX_UserOrders_PackageId",
                table: "UserOrders",
                column: "PackageId");

            // Supports listing a category's videos and the cascade from LearnCategories.
            migrationBuilder.CreateIndex(
                name: "IX_Videos_LearnCategoryId",
                table: "Videos",
                column: "LearnCategoryId");

            // Supports listing a video category's items and the cascade from VideoCategories.
            migrationBuilder.CreateIndex(
                name: "IX_VideoTvs_VideoCategoryId",
                table: "VideoTvs",
                column: "VideoCategoryId");
        }

        /// <summary>
        /// Reverting this migration drops every table, so all stored data is lost; nothing is
        /// recreated until Up runs again.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Tables that hold foreign keys are dropped first. The Identity child tables go before
            // AspNetRoles and AspNetUsers, which are removed further down.
            migrationBuilder.DropTable(
                name: "AspNetRoleClaims");

            migrationBuilder.DropTable(
                name: "AspNetUserClaims");

            migrationBuilder.DropTable(
                name: "AspNetUserLogins");

            migrationBuilder.DropTable(
                name: "AspNetUserRoles");

            migrationBuilder.DropTable(
                name: "AspNetUserTokens");

            migrationBuilder.DropTable(
                name: "BugReports");

            migrationBuilder.DropTable(
                name: "Discounts");

            migrationBuilder.DropTable(
                name: "HomeAppImages");

            migrationBuilder.DropTable(
                name: "HomeSliderImage");

            // News is dropped here, before NerwCategories, because its NewsCategoryId references
            // that table.
            migrationBuilder.DropTable(
                name: "News");

            migrationBuilder.DropTable(
                name: "NotificationTokens");

            migrationBuilder.DropTable(
                name: "Podcasts");

            migrationBuilder.DropTable(
                name: "Settings");

            migrationBuilder.DropTable(
                name: "SignalTargets");

            migrationBuilder.DropTable(
                name: "TvSliderImages");

            migrationBuilder.DropTable(
                name: "UserAppInfos");

            // UserInVideos, and Videos a little further on, both reference LearnCategories, so
            // both are dropped before it.
            migrationBuilder.DropTable(
                name: "UserInVideos");

            // UserOrders goes before Packages because of its PackageId foreign key.
            migrationBuilder.DropTable(
                name: "UserOrders");

            migrationBuilder.DropTable(
                name: "VideoOrders");

            migrationBuilder.DropTable(
                name: "Videos");

            // VideoTvs goes before VideoCategories, which it references through VideoCategoryId.
            migrationBuilder.DropTable(
                name: "VideoTvs");

            // AspNetRoles is dropped only after AspNetRoleClaims and AspNetUserRoles, the two
            // tables that reference it, are gone.
            migrationBuilder.DropTable(
                name: "AspNetRoles");

            // NerwCategories can go now that News has been dropped.
            migrationBuilder.DropTable(
                name: "NerwCategories");

            migrationBuilder.DropTable(
                name: "PodcastCategories");

            migrationBuilder.DropTable(
                name: "Signal");

            // Packages can go now that UserOrders has been dropped.
            migrationBuilder.DropTable(
                name: "Packages");

            // AspNetUsers is dropped after every table that points at it: the four Identity child
            // tables plus BugReports, Discounts and NotificationTokens.
            migrationBuilder.DropTable(
                name: "AspNetUsers");

            // LearnCategories follows the drops of Videos and UserInVideos.
            migrationBuilder.DropTable(
                name: "LearnCategories");

            // VideoCategories is dropped last, after VideoTvs.
            migrationBuilder.DropTable(
                name: "VideoCategories");
        }
    }
}
