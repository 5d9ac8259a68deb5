namespace TelvaNor.Common.ViewModels.Users
{
    /// <summary>
    /// The signed-in user as the app shows it; DayCount is the days left on running packages.
    /// </summary>
    public class UserApi
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Family { get; set; }
        public string PhoneNumber { get; set; }
        public string Email { get; set; }
        public int DayCount { get; set; }
    }

    public class OrderedEducationsViewModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Price { get; set; }
        public int VideoCount { get; set; }
    }
}
