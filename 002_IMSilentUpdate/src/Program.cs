/*
 * Entry point that creates the initializer and runs its agent start and update check.
 */
namespace IMSilentUpdate
{
    internal class Program
    {
        private static void Main(string[] args)
        {
            var unifiedAgentInitializer = new UnifiedAgentInitializer();
            unifiedAgentInitializer.Initialize();
        }
    }
}
