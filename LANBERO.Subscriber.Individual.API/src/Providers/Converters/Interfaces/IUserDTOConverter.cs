namespace LANBERO.Subscriber.Individual.API.Providers.Converters.Interfaces
{
    /// <summary>
    /// Converters used when a signup body is read into a UserSignupDTO.
    /// </summary>
    public interface IUserDTOConverter : IDTOConverter
    {
    }

    /// <summary>
    /// Converters used when a body is read into a SubscriberViewModel.
    /// </summary>
    public interface ISubscriberViewModelConverter : IDTOConverter
    {
    }
}
