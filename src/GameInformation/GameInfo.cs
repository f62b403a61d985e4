using System.Diagnostics;

namespace test.GameInformation
{
    /// <summary>
    /// The player's stats and play time for the current playthrough, shared by the screens.
    /// </summary>
    public class GameInfo
    {
        public int Strength;
        public int Intelligence;
        public int Charisma;
        public int AffectionEllie;
        public int AffectionLia;
        public int AffectionVera;

        // GameTime is PreviousTime (the play time of the loaded save) plus the stopwatch, in
        // seconds.
        public double GameTime;
        public double PreviousTime;
        public Stopwatch watch = new Stopwatch();
    }
}
