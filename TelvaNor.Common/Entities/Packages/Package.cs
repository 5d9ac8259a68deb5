namespace TelvaNor.Common.Entities.Packages
{
    /// <summary>
    /// An activation package: a price of 0 makes it the free package.
    /// </summary>
    public class Package
    {
        public int Id { get; set; }
        public long Price { get; set; }
        public int DayCount { get; set; }
    }
}
