// Stand-in for XNA's Microsoft.Xna.Framework.GamerServices, which MonoGame does not ship.
// Guide.IsTrialMode stands in for the store's licence: it answers true (trial, unpaid). Nothing in
// the program sets it; only a test's own call may.
namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        public static bool IsTrialMode { get; set; } = true;
    }

    public enum LogicalGamerIndex
    {
        One,
        Two,
        Three,
        Four
    }

    public static class LogicalGamer
    {
        public static PlayerIndex GetPlayerIndex(LogicalGamerIndex index)
        {
            return (PlayerIndex)index;
        }
    }
}
