namespace LANBERO.Subscriber.Individual.Providers.Converters.Interfaces
{
    /// <summary>
    /// The subscriber views' converter of the chosen mode.
    /// </summary>
    public interface ISubscriberViewConverter
    {
    }
}
