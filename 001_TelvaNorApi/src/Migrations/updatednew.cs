using Microsoft.EntityFrameworkCore.Migrations;

namespace TelvaNor.Api.Migrations
{
    public partial class updatednew : Migration
    {
        /// <summary>
        /// Reverting this migration drops every table, so all stored data is lost; only Down is
        /// defined here, so nothing is recreated by this class.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Order matters: a database refuses to drop a table while a foreign key in another
            // table still points to it, so dependent tables go first and referenced ones last.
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

            migrationBuilder.DropTable(
                name: "UserInVideos");

            migrationBuilder.DropTable(
                name: "UserOrders");

            migrationBuilder.DropTable(
                name: "VideoOrders");

            migrationBuilder.DropTable(
                name: "Videos");

            migrationBuilder.DropTable(
                name: "VideoTvs");

            // From here on come the tables that earlier drops may reference; keep any new table
            // that references one of these above this line.
            migrationBuilder.DropTable(
                name: "AspNetRoles");

            migrationBuilder.DropTable(
                name: "NerwCategories");

            migrationBuilder.DropTable(
                name: "PodcastCategories");

            // SignalTargets is dropped earlier, so it no longer blocks dropping Signal.
            migrationBuilder.DropTable(
                name: "Signal");

            migrationBuilder.DropTable(
                name: "Packages");

            // The AspNetUser* tables are dropped above, before AspNetUsers.
            migrationBuilder.DropTable(
                name: "AspNetUsers");

            migrationBuilder.DropTable(
                name: "LearnCategories");

            migrationBuilder.DropTable(
                name: "VideoCategories");
        }
    }
}
