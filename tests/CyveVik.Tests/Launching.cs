using System;
using System.IO;
using System.Linq;
using CyveVik.Player;
using Firebase.Firestore;
using UnityEngine;
using UnityEngine.StandIn;

namespace CyveVik.Tests
{
    // Plays the client from the Player's start with the Player's commands, as a user would.
    public class Launching
    {
        private readonly StringWriter _output = new StringWriter();
        private readonly Commands _commands;

        // A new user's first start, or the next start of the user whose data the folder keeps.
        public Launching(string data = null)
        {
            Engine.Reset();
            // A fresh temp folder gives a new user's first start. Passing an earlier Launching's
            // Data starts that user again.
            Data = data ?? Directory.CreateTempSubdirectory().FullName;
            // Reloaded on every launch, so each start sees the file's data rather than what
            // earlier tests wrote.
            FirestoreStandIn.Load(File.ReadAllText(Path.Combine(Program.FindContent(), "database.json")));
            Program.Start(Program.FindContent(), Data);
            _commands = new Commands(_output);
        }

        public string Data { get; }

        public string Output => _output.ToString();

        public Launching Play(string script)
        {
            foreach (string line in script.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0))
            {
                _commands.Run(line);
                // Stops at the first command that prints an error. Output holds everything printed
                // since the last Show.
                if (Output.Contains("Error: ")) throw new InvalidOperationException(Output);
            }
            return this;
        }

        // The language chosen, then the welcome screen's way in: a guest's, or the admin's (content/accounts.json).
        public Launching Welcome(bool asAdmin = false) => Play("wait 1\nclick LaunchingApp/SelectLanguageScreen/_buttonNext\n" + (asAdmin
            ? @"click LaunchingApp/WelcomeScreen/_buttonLogIn
                type LaunchingApp/LogInScreen/_inputFieldEmail admin@zmeet.example
                type LaunchingApp/LogInScreen/_inputFieldPass admin-pass
                click LaunchingApp/LogInScreen/_buttonNext
                wait 1
                click LaunchingApp/ProfilePhotoScreen/_buttonNext
                wait 1"
            : "click LaunchingApp/WelcomeScreen/_buttonAsGuest\nwait 0.5"));

        // From the events screen to the Game scene: the SCENE lines, the first event's Go, the badge (of NAME, if given),
        // the dressing room, then WAIT seconds.
        public Launching Go(string scene = "", string name = "Guest Smith", string wait = "16") => Play($@"{scene}
            click LaunchingApp/EventsScreen/_transformItemsContainer/_eventItemPrefab(Clone)/_buttonGo
            wait 10
            {(name == null ? "" : "type PreparingApp/BadgeScreen/_inputName " + name)}
            toggle PreparingApp/BadgeScreen/_togglePolicy on
            click PreparingApp/BadgeScreen/_buttonNext
            wait 2
            click PreparingApp/DressingRoomScreen/_buttonNext
            wait {wait}");

        public static GameObject Find(string path)
        {
            // Splits at the first '/' only, so the rest goes to transform.Find as a path.
            string[] parts = path.Split('/', 2);
            // A missing root throws, while a missing child gives null.
            GameObject root = Engine.Roots.First(r => r.name == parts[0]);
            return parts.Length == 1 ? root : root.transform.Find(parts[1])?.gameObject;
        }

        public static bool IsShown(string path) => Find(path)?.activeInHierarchy ?? false;

        public string Show(string path)
        {
            // Cleared first, so the result holds only this show's text.
            _output.GetStringBuilder().Clear();
            _commands.Run("show " + path);
            return Output;
        }

        /// <summary>
        /// Eight hex characters of a new Guid, so each sign-up gets an address not used before.
        /// </summary>
        public static string NewEmail() => Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
    }
}
