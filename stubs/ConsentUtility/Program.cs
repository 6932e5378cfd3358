// Stand-in for the product's user-consent utility (a separate program, not in this code): it asks on
// the console whether the installation may go on and exits with the ToastNotificationExitType value
// of the answer; end of input counts as Timeout.
using System;
using ManagedCustomActions.Helpers;

namespace AWNotificationUtility
{
    internal class Program
    {
        private static int Main()
        {
            Console.Write("Allow Cyberel Command Center to install the packages it needs? [y/n]: ");
            string answer = Console.ReadLine()?.Trim().ToLowerInvariant();
            switch (answer)
            {
                case null:
                    return (int)ToastNotificationExitType.Timeout;
                case "y":
                    return (int)ToastNotificationExitType.Allowed;
                case "n":
                    return (int)ToastNotificationExitType.Declined;
                default:
                    return (int)ToastNotificationExitType.UnDefined;
            }
        }
    }
}
