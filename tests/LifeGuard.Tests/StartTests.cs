using Xunit;

namespace LifeGuard.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstFrameLoadsEveryAsset()
        {
            using (Game1 game = new Game1())
            {
                game.RunOneFrame();
            }
        }
    }
}
