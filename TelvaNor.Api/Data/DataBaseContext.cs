/*
 * Defines the Entity Framework Core context for the API. It extends the ASP.NET Core Identity
 * context keyed by UserApp, so the identity tables and the application's own entity sets live in
 * one database. Each DbSet property exposes one table for queries and saves. OnModelCreating runs
 * the Identity mapping first and then seeds fixed rows through HasData: two roles, one admin user,
 * that user's role link, six news categories and one settings row. Seed rows are part of the
 * model, so they are written when migrations run or the schema is created, not on each start.
 */
using System.Collections.Generic;
using TelvaNor.Common.Entities.Applications;
using TelvaNor.Common.Entities.Bugs;
using TelvaNor.Common.Entities.HomeWeb;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using TelvaNor.Common.Entities.LearnCategories;
using TelvaNor.Common.Entities.Notification;
using TelvaNor.Common.Entities.Orders;
using TelvaNor.Common.Entities.Packages;
using TelvaNor.Common.Entities.Setting;
using TelvaNor.Common.Entities.Signals;
using TelvaNor.Common.Entities.User;
using TelvaNor.Common.Entities.Notifications;
using TelvaNor.Common.Entities.Videos;

namespace TelvaNor.Api.Data
{
    public class DataBaseContext : IdentityDbContext<UserApp>
    {
        /// <summary>
        /// Provider and connection settings come only from the passed options; the constructor adds
        /// nothing of its own.
        /// </summary>
        public DataBaseContext(DbContextOptions<DataBaseContext> options) : base(options)
        {

        }

        public DbSet<Package> Packages { get; set; }
        public DbSet<Video> Videos { get; set; }
        public DbSet<UserOrder> UserOrders { get; set; }
        public DbSet<LearnCategory> LearnCategories { get; set; }
        public DbSet<UserInVideos> UserInVideos { get; set; }
        public DbSet<VideoOrder> VideoOrders { get; set; }
        public DbSet<Setting> Settings { get; set; }
        public DbSet<Discount> Discounts { get; set; }
        /// <summary>
        /// EF Core names a table after its DbSet property by default, so this table takes the
        /// singular name Signal.
        /// </summary>
        public DbSet<Signal> Signal { get; set; }
        public DbSet<NotificationToken> NotificationTokens { get; set; }
        public DbSet<BugReport> BugReports { get; set; }
        public DbSet<HomeSliderImage> HomeSliderImages { get; set; }
        public DbSet<UserAppInfo> UserAppInfos { get; set; }
        public DbSet<NewsCategory> NerwCategories { get; set; }
        public DbSet<News> News { get; set; }
        public DbSet<HomeAppImage> HomeAppImages { get; set; }
        public DbSet<HomeSliderImage> SliderImages { get; set; }
        public DbSet<PodcastCategory> PodcastCategories { get; set; }
        public DbSet<Podcast> Podcasts { get; set; }
        public DbSet<VideoCategory> VideoCategories { get; set; }
        public DbSet<VideoTv> VideoTvs { get; set; }
        public DbSet<TvSliderImage> TvSliderImages { get; set; }
        public DbSet<SliderImageWeb> WebSliderImage { get; set; }
        public DbSet<HomeData> HomeData { get; set; }
        public DbSet<CommonQuestion> CommonQuestions { get; set; }
        /// <summary>
        /// The type name is qualified because a namespace named Notification is also imported,
        /// which makes the short name ambiguous.
        /// </summary>
        public DbSet<Common.Entities.Notifications.Notification> Notifications { get; set; }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // This call must come first: it maps the Identity tables that the role, user and
            // user-role seeds below write into.
            base.OnModelCreating(modelBuilder);
            //Constant create user and role
            string AdminUserId = "0a0b379d-0e7a-442e-a90a-ba103f8595885";
            // HasData needs explicit key values, and fixed keys keep the seed stable between
            // migrations, so the same rows are updated rather than deleted and reinserted.
            string AdminRoleId = "c8a7e064-1c93-478d-9450-bd1858c2e40c";

            // Both roles get fixed Ids, but only the admin role's Id is reused below, for the
            // user-role link.
            modelBuilder.Entity<IdentityRole>().HasData(new IdentityRole[]
              {
                new IdentityRole { Id = AdminRoleId, Name = "Admin",NormalizedName="admin" },
                new IdentityRole {Id = "54ba6e06-e7d2-4438-855e-dd731e6493bf", Name="Employee", NormalizedName="employee" }
              });
            // A hash includes a random salt, so a new one is produced each time the model is
            // built.
            var hasher = new PasswordHasher<UserApp>();
            modelBuilder.Entity<UserApp>().HasData(new UserApp[]
            {
                 new UserApp(){
                     // The user-role row below must use the same value as UserId.
                     Id=AdminUserId,
                     Email="owner@admin.example",
                     NormalizedEmail="owner@admin.example",
                     Family="family",
                     Name="name",
                     EmailConfirmed=true,
                     UserName="_admin_ad",
                     NormalizedUserName="_admin_ad",
                     PasswordHash=hasher.HashPassword(null,"<ADMIN_PASSWORD>"),
                     SecurityStamp=string.Empty
                 }
            });


            // Each category needs an explicit integer Id for HasData. The Slug gives a Latin key
            // beside the display name.
            modelBuilder.Entity<NewsCategory>().HasData(new List<NewsCategory>
            {
                new NewsCategory(){Id=1,Name="ارز دیجیتال",Slug="crypto"},
                new NewsCategory(){Id=2,Name="بورس",Slug="stockmarket"},
                new NewsCategory(){Id=3,Name="فارکس",Slug="forex"},
                new NewsCategory(){Id=4,Name="طلا و ارز",Slug="gold"},
                new NewsCategory(){Id=5,Name="مسکن",Slug="realState"},
                new NewsCategory(){Id=6,Name="کامودیتی",Slug="Commodity"}
            });

            // DiscountController and the app read the first settings row, so one must exist.
            modelBuilder.Entity<Setting>().HasData(new Setting { Id = 1, ShowDiscount = false });

            // This row joins the seeded admin user to the Admin role. Both keys point to rows
            // seeded above, so renaming either Id means changing it here too.
            modelBuilder.Entity<IdentityUserRole<string>>().HasData(new IdentityUserRole<string>[]
            {
                    new IdentityUserRole<string>
                    {
                        RoleId=AdminRoleId,
                        UserId=AdminUserId
                    }
            });
        }


    }


}
