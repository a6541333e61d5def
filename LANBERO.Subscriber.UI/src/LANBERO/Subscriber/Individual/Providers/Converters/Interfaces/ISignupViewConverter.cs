namespace LANBERO.Subscriber.Individual.Providers.Converters.Interfaces
{
    /// <summary>
    /// The signup views' converter of the chosen mode.
    /// </summary>
    public interface ISignupViewConverter
    {
    }
}
