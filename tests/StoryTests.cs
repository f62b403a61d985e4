/*
 * Walks the opening scenes through the shared game. A new game clears the stats and shows two
 * lines, and Enter finishes a revealing line before it advances. A background change fades out,
 * then switches, then fades in. A choice leads to its scene, and a stat gain is shown before it is
 * applied once, while affection changes with nothing shown. A fork picks its route by an
 * Intelligence threshold.
 */
using Microsoft.Xna.Framework.Input;
using test.GameScreens;
using Xunit;

namespace tests
{
    [Collection("Game")]
    public class StoryTests : Driver
    {
        public StoryTests(GameFixture fixture)
            : base(fixture)
        {
        }

        [Fact]
        public void NewGameStartsFromSceneZeroWithTheStatsCleared()
        {
            // Nonzero stats are set first, so the all-zero assert proves that StartNewGame clears
            // them.
            game.gameInfo.Intelligence = 5;
            game.gameInfo.AffectionVera = 2;

            StartNewGame();

            Assert.Same(game.gamePlayScreen, game.screenManager.CurrentScreen);
            Assert.Equal(new[] { "The alarm rings. It is the morning of the campus fair.", "You get dressed and head out." }, game.gamePlayScreen.CurrentDialogue);
            Assert.Equal(new[] { 0, 0, 0, 0, 0, 0 }, new[] { game.gameInfo.Strength, game.gameInfo.Intelligence, game.gameInfo.Charisma, game.gameInfo.AffectionEllie, game.gameInfo.AffectionLia, game.gameInfo.AffectionVera });
        }

        [Fact]
        public void EnterShowsARevealingLineWholeThenAdvances()
        {
            StartNewGame();
            Step();

            // One frame in, the first line is still revealing: the first Enter completes it and
            // both lines remain, and only the second Enter removes it.
            Step(Keys.Enter, 0);
            Assert.Equal(2, game.gamePlayScreen.CurrentDialogue.Count);
            Step(Keys.Enter, 0);
            Assert.Equal(new[] { "You get dressed and head out." }, game.gamePlayScreen.CurrentDialogue);
        }

        [Fact]
        public void ANewBackgroundFadesOutBeforeTheSwitchAndInAfterIt()
        {
            StartNewGame();
            Line();
            Line();
            Step();

            Assert.True(GamePlayScreen.screenFader.IsFadeOut);
            // Until the fade-out ends, no dialogue may show; the 100-frame cap turns a stuck fader
            // into a failure.
            for (int i = 0; i < 100 && GamePlayScreen.screenFader.IsFadeOut; i++)
            {
                Assert.Empty(game.gamePlayScreen.CurrentDialogue);
                Step();
            }
            Assert.Equal(255, GamePlayScreen.screenFader.TransitionValue);
            // One frame after reaching 255, the new scene's line is shown and the fade-in begins,
            // ending at 0.
            Step();
            Assert.Equal(new[] { "Ellie: Morning! How will you spend the day before the quiz?" }, game.gamePlayScreen.CurrentDialogue);
            Assert.True(GamePlayScreen.screenFader.IsFadeIn);
            Settle();
            Assert.Equal(0, GamePlayScreen.screenFader.TransitionValue);
        }

        [Fact]
        public void TheChoiceLeadsToThePickedScene()
        {
            Choose(1);

            Assert.Equal(new[] { "Ellie: Thanks for the help!" }, game.gamePlayScreen.CurrentDialogue);
        }

        [Fact]
        public void AStatGainIsShownThenAppliedOnceButAffectionIsSilent()
        {
            Choose(0);
            Line();
            Step();
            // Intelligence stays 0 while the gain is displayed and becomes 3 after Enter; the
            // later Settle leaves it at 3, so it is applied only once.
            Assert.Equal(0, game.gameInfo.Intelligence);
            Step(Keys.Enter);
            Assert.Equal(3, game.gameInfo.Intelligence);
            Settle();
            Assert.Equal(3, game.gameInfo.Intelligence);
            Assert.Equal(new[] { "The quiz begins." }, game.gamePlayScreen.CurrentDialogue);

            Choose(1);
            Line();
            Step();
            // Affection for Ellie is already 2 after a plain frame, with no Enter to dismiss a
            // display.
            Assert.Equal(2, game.gameInfo.AffectionEllie);
        }

        /// <summary>
        /// With 3 the quiz is won and with 2 it is lost, so a value equal to the threshold already
        /// takes the first route.
        /// </summary>
        [Theory]
        [InlineData(3, "You win the quiz.")]
        [InlineData(2, "You lose the quiz.")]
        public void TheForkTakesTheFirstRouteFromItsThresholdOn(int intelligence, string line)
        {
            Choose(0);
            Line();
            Step();
            Step(Keys.Enter);
            Settle();
            // Set after the scene's gain of 3, so the fork sees only the inline value.
            game.gameInfo.Intelligence = intelligence;
            Line();
            Settle();

            Assert.Equal(new[] { line }, game.gamePlayScreen.CurrentDialogue);
        }
    }
}
