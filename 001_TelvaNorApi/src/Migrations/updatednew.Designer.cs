using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using TelvaNor.Api.Data;

namespace TelvaNor.Api.Migrations
{
    public partial class updatednew : Migration
    {
    }
}
