using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using TelvaNor.Api.Data;

namespace TelvaNor.Api.Migrations
{
    [DbContext(typeof(DataBaseContext))]
    [Migration("20220220132248_updatednew")]
    public partial class updatednew : Migration
    {
    }
}
