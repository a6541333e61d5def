/*
 * These are bit flags, so statuses combine; for example, Activated | RequirePassword equals 3.
 */
namespace LANBERO.Subscriber.Individual.Models.Enums
{
    [Flags]
    public enum AccoutActivationStatus
    {
        None = 0,
        Activated = 1,
        RequirePassword = 2,
        CodeExpired = 4,
    }
}
