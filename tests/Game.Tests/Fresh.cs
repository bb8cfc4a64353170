using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;

namespace Game.Tests
{
    /// <summary>
    /// Runs a test body in a fresh copy of the game, engine and player, as each start of the player is:
    /// the game keeps its state in statics, so every test loads them anew.
    /// </summary>
    public static class Fresh
    {
        /// <summary>
        /// These assemblies are loaded anew in every context. All others fall back to the default
        /// context and are shared across runs.
        /// </summary>
        static readonly string[] Isolated = { "UnityEngine", "ManagedSteam", "Game", "Player", "Game.Tests" };

        public static void Run(Type type, string body)
        {
            GameContext context = new GameContext();
            try
            {
                // The test assembly is loaded into the context too, so the body and the game it
                // calls resolve through Load and get fresh statics.
                Assembly tests = context.LoadFromAssemblyName(typeof(Fresh).Assembly.GetName());
                MethodInfo method = tests.GetType(type.FullName, true).GetMethod(body, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                method.Invoke(null, null);
            }
            catch (TargetInvocationException e)
            {
                // This rethrows the body's own exception with its stack, so xUnit reports the
                // failed assertion instead of TargetInvocationException.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            finally
            {
                context.Unload();
            }
        }

        sealed class GameContext : AssemblyLoadContext
        {
            /// <summary>
            /// The context is collectible, which Unload requires.
            /// </summary>
            public GameContext() : base(true)
            {
            }

            protected override Assembly Load(AssemblyName name)
            {
                if (Array.IndexOf(Isolated, name.Name) < 0)
                {
                    return null;
                }
                // The fresh copies are read from the test output folder.
                return LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
            }
        }
    }
}
