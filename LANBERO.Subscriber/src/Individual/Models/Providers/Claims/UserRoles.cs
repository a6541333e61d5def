/*
 * Role name strings; OWNER is the role that IsSiteOwner checks on the current user.
 */
namespace LANBERO.Subscriber.Individual.Models.Providers.Claims
{
    public class UserRoles
    {
		public const string OWNER = "OWNER";
		public const string SUBSCRIPTION = "SUBSCRIPTION";
		public const string CLIENT = "CLIENT";
		public const string USER = "USER";
	}
}
