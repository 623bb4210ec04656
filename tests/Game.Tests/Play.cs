// Plays the game as the start does: scenes built by the host, input through its commands.
using System;
using System.IO;
using System.Linq;
using BRITEVEX.Battle;
using Host;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public abstract class Play : IDisposable
    {
        readonly TextWriter console = Console.Out;
        protected readonly StringWriter log = new StringWriter();

        protected Play()
        {
            Console.SetOut(log);
            PlayerLoop.rethrow = true;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        public void Dispose() => Console.SetOut(console);

        protected static Perloader P => Perloader.ins;
        protected static UnitHeroObject Hero => BattleManager.ins.heroPlayer;

        /// <summary>Starts at "Loading", lets the test set the player's state, taps into the menu and loads the scene.</summary>
        protected void Load(string scene, Action<Perloader> setup = null)
        {
            Scenes.Start("Loading");
            setup?.Invoke(P);
            Run("tap", "frames 1");
            if (scene != "Menu") Run("load " + scene);
        }

        /// <summary>The battle past the tutorial, with the hero on the ground and acting.</summary>
        protected void Battle(Action<Perloader> setup = null)
        {
            Load("Battle", p => { p.Tutorials[2] = 1; setup?.Invoke(p); });
            Run("frames 3", "send Hero OnAppear", "set Hero UnitHeroObject.defMissNumber 0", "set Hero UnitHeroObject.ispercentCrit1 0", "set Hero UnitHeroObject.ispercentCrit2 0");
        }

        protected string Run(params string[] lines) => string.Concat(lines.Select(Commands.Run));
        protected static GameObject Find(string path) => Commands.Find(path);
        protected static T Get<T>(string path) => Find(path).GetComponent<T>();
        protected static string Text(string path) => Get<TextMeshProUGUI>(path)?.text ?? Get<Text>(path).text;
        protected static bool Active(string path) => Find(path).activeInHierarchy;
        protected static bool Enabled(string path) => Get<Button>(path).interactable;
        protected static float Field(object target, string name) =>
            Convert.ToSingle(target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).GetValue(target));
        protected static void Place(string path, float x) => Find(path).transform.position = new Vector3(x, 0, 0);
        protected int Count(string text) => log.ToString().Split(text).Length - 1;

        /// <summary>A seed whose first rolls of Random.Range(0, 100) pass the checks, so a chance plays out as the test needs.</summary>
        protected static void SeedFor(params Func<int, bool>[] rolls)
        {
            for (int seed = 0; ; seed++)
            {
                var r = new System.Random(seed);
                if (rolls.All(ok => ok(r.Next(0, 100)))) { UnityEngine.Random.InitState(seed); return; }
            }
        }
    }
}
