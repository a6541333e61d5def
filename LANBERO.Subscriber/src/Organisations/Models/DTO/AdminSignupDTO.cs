using LANBERO.Subscriber.Individual.Models.DTO;

namespace LANBERO.Subscriber.Organisations.Models.DTO
{
    /// <summary>
    /// Sign-up of an organisation's admin, naming the organisation.
    /// </summary>
    public class AdminSignupDTO : UserSignupDTO
    {
        public string? OrganisationName { get; set; }
    }
}
