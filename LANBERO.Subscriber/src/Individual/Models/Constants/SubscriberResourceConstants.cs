/*
 * Its public fields are read by reflection as feature resource names, and it declares none.
 */
namespace LANBERO.Subscriber.Individual.Models.Constants
{
	public class SubscriberResourceConstants
	{
    }
}
