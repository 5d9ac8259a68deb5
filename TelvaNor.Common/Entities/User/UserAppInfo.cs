namespace TelvaNor.Common.Entities.User
{
    public class UserAppInfo
    {
        public int Id { get; set; }
    }
}
