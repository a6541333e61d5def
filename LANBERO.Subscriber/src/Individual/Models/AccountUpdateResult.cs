/*
 * Typed outcome of an account change, with the affected user's name and email.
 */
namespace LANBERO.Subscriber.Individual.Models
{
	public class AccountUpdateResult<T>
	{
		public T? Result { get; set; }
		public string? FullName { get; set; }
		public string? Email { get; set; }
	}
}
