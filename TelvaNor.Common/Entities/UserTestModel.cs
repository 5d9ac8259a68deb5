/*
 * Holds a person's phone number, first and last name, and email as strings.
 */
namespace TelvaNor.Common.Entities
{
    public class UserTestModel
    {
        public string PhoneNumber { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Eamail { get; set; }
    }
}
