/*
 * Possible outcomes of a toast notification: declined, allowed, timed out or undefined.
 */
namespace ManagedCustomActions.Helpers
{
    public enum ToastNotificationExitType
    {
        Declined,
        Allowed,
        Timeout,
        UnDefined
    }
}
