// Stands in for the store platform's achievement service: it only records what was unlocked, in memory.
using System.Collections.Generic;

namespace Platform
{
    public static class AchievementService
    {
        private static readonly HashSet<string> unlocked = new HashSet<string>();

        public static IReadOnlyCollection<string> Unlocked
        {
            get { return unlocked; }
        }

        public static void Unlock(string id)
        {
            unlocked.Add(id);
        }
    }
}
