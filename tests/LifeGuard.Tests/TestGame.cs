using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Microsoft.Xna.Framework;

namespace LifeGuard.Tests
{
    /// <summary>
    /// Runs Game1 the way MonoGame does, but with a clock that the test moves.
    /// </summary>
    internal class TestGame : Game1
    {
        public TimeSpan Now = TimeSpan.Zero;

        // Points the isolated storage, and so the high score, at a fresh folder for the test run.
        [ModuleInitializer]
        internal static void UseTemporaryStore()
        {
            Environment.SetEnvironmentVariable(
                "XDG_DATA_HOME", Directory.CreateTempSubdirectory("lifeguard-tests").FullName);
        }

        public static TestGame Start()
        {
            TestGame game = new TestGame();
            game.RunOneFrame();
            return game;
        }

        public void Step(int milliseconds)
        {
            TimeSpan elapsed = TimeSpan.FromMilliseconds(milliseconds);
            this.Now += elapsed;
            this.Update(new GameTime(this.Now, elapsed));
        }

        public static object Field(object owner, string name)
        {
            for (Type type = owner.GetType(); ; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                if (field != null)
                {
                    return field.GetValue(owner);
                }
            }
        }
    }
}
