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
            Data = data ?? Directory.CreateTempSubdirectory().FullName;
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
                if (Output.Contains("Error: ")) throw new InvalidOperationException(Output);
            }
            return this;
        }

        public static GameObject Find(string path)
        {
            string[] parts = path.Split('/', 2);
            GameObject root = Engine.Roots.First(r => r.name == parts[0]);
            return parts.Length == 1 ? root : root.transform.Find(parts[1])?.gameObject;
        }

        public static bool IsShown(string path) => Find(path)?.activeInHierarchy ?? false;

        public string Show(string path)
        {
            _output.GetStringBuilder().Clear();
            _commands.Run("show " + path);
            return Output;
        }

        public static string NewEmail() => Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
    }
}
