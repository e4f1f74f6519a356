// The shared fixture of the tests that play the game: a started game on a fresh data folder, driven with the player's own commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using InsaneEaglesPlayer;
using UnityEngine;

namespace InsaneEagles.Tests
{
    /// <summary>
    /// A game as `dotnet run --project player` starts it: a fresh temp INSANE_EAGLES_DATA (the plug-in's database),
    /// the player's scenes and prefabs (GameScenes), scene 0 loaded and frames run until the main menu is up.
    /// The helpers are the player's commands (Commands, Screens). Dispose forgets the objects and deletes the folder.
    /// </summary>
    public sealed class GameSession : IDisposable
    {
        private const string kDataVariable = "INSANE_EAGLES_DATA";

        private const string kPortVariable = "INSANE_EAGLES_PORT";

        /// <summary>
        /// Field initializers run before the constructor body, so this holds the value from before
        /// the session set its own.
        /// </summary>
        private readonly string _previousData = Environment.GetEnvironmentVariable(kDataVariable);

        private readonly string _previousPort = Environment.GetEnvironmentVariable(kPortVariable);

        /// <summary>The Play Games relay's port of this session: a free one, so no other player on this machine meets the game.</summary>
        public readonly int Port = FreePort();

        /// <summary>The data folder of this session (kept when the game starts again).</summary>
        public readonly string DataFolder = Path.Combine(Path.GetTempPath(), "ie-session-" + Guid.NewGuid().ToString("N"));

        /// <summary>start = false: the data folder is set but the game not started (seed data first, then Start()).</summary>
        public GameSession(bool start = true)
        {
            // Both variables are set before any start or seeding, so the game and
            // PersistenceManager read this session's folder and port.
            Environment.SetEnvironmentVariable(kDataVariable, DataFolder);
            Environment.SetEnvironmentVariable(kPortVariable, Port.ToString());
            if (start)
            {
                Start();
            }
            else
            {
                // Even an unstarted session resets the engine, so nothing an earlier session left
                // loaded remains while seeding.
                EngineHost.Reset();
            }
        }

        /// <summary>
        /// Starts the game as the player does and runs until the main menu is up; called again, it quits and starts the game
        /// again on the same data folder (the next start of the app).
        /// </summary>
        public void Start()
        {
            // On a second call this quits the running game first; the data folder and variables
            // stay as they are.
            EngineHost.Reset();
            if (!GameScenes.Start())
            {
                // The loaded scene's name shows where the start stopped short of the main menu.
                throw new InvalidOperationException("the main menu did not come up; scene " + EngineHost.LoadedLevelName);
            }
        }

        /// <summary>Changes the saved Bald Eagle (the current eagle of a new install) before the start, if change is given; returns it.</summary>
        public static EagleProfile SeedBaldEagle(Action<EagleProfile> change)
        {
            // Static: it goes through the data folder the variable currently names, so call it on
            // an unstarted session, before Start().
            EagleProfile eagle = PersistenceManager.GetEagleProfile(EagleType.BaldEagle);
            // With a null change the profile is only read and returned, never saved.
            if (change != null)
            {
                change(eagle);
                PersistenceManager.SaveEagleProfile(eagle);
            }
            return eagle;
        }

        public void Dispose()
        {
            // The engine is reset before the variables are restored and the folder deleted.
            // Restoring a null value removes the variable, as it was before the session.
            EngineHost.Reset();
            Environment.SetEnvironmentVariable(kDataVariable, _previousData);
            Environment.SetEnvironmentVariable(kPortVariable, _previousPort);
            // An unstarted session that seeded nothing may never have created the folder.
            if (Directory.Exists(DataFolder))
            {
                Directory.Delete(DataFolder, true);
            }
        }

        private static int FreePort()
        {
            // Port 0 lets the system choose a free loopback port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // The listener is stopped so that the game can bind the port itself.
            listener.Stop();
            return port;
        }

        #region The player's commands

        /// <summary>
        /// `tap Component.Method [on object]`: the button wired to that handler (or the button of that name, a shop category
        /// or item), then a second of frames.
        /// </summary>
        public void Tap(string handler, string onObject = null)
        {
            Commands.Tap(handler, onObject);
        }

        /// <summary>`set Component.field value`: a slider's or progress bar's value, a toggle (on/off) or a label's text.</summary>
        public void Set(string widget, object value)
        {
            // Invariant culture: 0.5 is passed as "0.5", never "0,5", whatever the machine's
            // culture.
            Commands.Set(widget, Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>`wait seconds`: that much simulated time.</summary>
        public void Run(float seconds)
        {
            Commands.Wait(seconds);
        }

        public bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            return EngineHost.RunUntil(condition, maxSeconds);
        }

        /// <summary>`hit object`: a trigger contact of the eagle with the object of that name or tag.</summary>
        public GameObject Hit(string nameOrTag)
        {
            return Commands.Hit(nameOrTag);
        }

        #endregion

        #region What the game shows

        /// <summary>The live script of that type (the first one), else null.</summary>
        public T Find<T>() where T : MonoBehaviour
        {
            // Screens looks the script up by class name, so T's name must match the live script's
            // class.
            return (T)Screens.Find(typeof(T).Name);
        }

        /// <summary>One of the panels of the live script of that class is visible (the screen is up).</summary>
        public bool IsShowing(string className)
        {
            return Screens.IsShowing(className);
        }

        /// <summary>`show`: what the visible panels show (labels, slider values, toggles), by screen.</summary>
        public List<Screens.Item> Visible()
        {
            return Screens.Visible();
        }

        /// <summary>The texts of the labels on the visible panels.</summary>
        public List<string> Labels()
        {
            return Screens.VisibleLabels();
        }

        /// <summary>The shown text or value of that widget (object named after its field) on a visible panel of that screen, else null.</summary>
        public string Shown(string screen, string widget)
        {
            // The first item whose screen and field name both match; null when that screen is not
            // visible.
            Screens.Item item = Screens.Visible().Find(i => i.Screen == screen && i.Name == widget);
            return item == null ? null : item.Text;
        }

        public string Scene
        {
            get { return EngineHost.LoadedLevelName; }
        }

        #endregion
    }
}
