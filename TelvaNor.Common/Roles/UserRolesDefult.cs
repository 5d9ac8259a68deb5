/*
 * Holds role-name string constants. The class is abstract, so it cannot be instantiated.
 */
namespace TelvaNor.Common.Roles
{
    public abstract class UserRolesDefult
    {
        public const string Admin = "Admin";
        public const string Expert = "Expert";
        public const string Customer = "Customer";
    }
}
