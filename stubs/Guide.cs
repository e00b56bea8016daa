// Stand-in for XNA's GamerServices (Xbox Live), which MonoGame does not have. It answers unpaid:
// IsTrialMode is true and ShowMarketplace buys nothing. Nothing in the game sets IsTrialMode; only a
// test's own call may.
using System;

namespace Microsoft.Xna.Framework.GamerServices
{
    static class Guide
    {
        public static bool IsTrialMode { get; set; } = true;

        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("The marketplace is not available here: nothing was bought.");
        }
    }
}
