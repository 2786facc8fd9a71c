using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using CyveVik.Player;
using ServerStandIn;
using UnityEngine.StandIn;
using Xunit;

// The Unity stand-in's frame loop is one for the process: tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CyveVik.Tests
{
    // The tests' own server stand-in, in the test process at a free port, apart from any Player's.
    internal static class TestServer
    {
        /// <summary>
        /// Runs once, before any test class is constructed, so Connection.Address is set before the
        /// first request.
        /// </summary>
        [ModuleInitializer]
        internal static void Start()
        {
            string content = Program.FindContent();
            // Port 0 lets the OS pick a free port, and server.Port reports the one actually bound.
            Server server = Server.Start("127.0.0.1:0", File.ReadAllText(Path.Combine(content, "database.json")),
                File.ReadAllText(Path.Combine(content, "accounts.json")));
            Connection.Address = "127.0.0.1:" + server.Port;
        }
    }

    internal static class Frames
    {
        // Frames of the game until the servers' messages have done their part; a loaded machine may take its time.
        public static void Until(Func<bool> done)
        {
            // Gives up after 20 s. The check after the loop turns a timeout into a failed
            // assertion rather than a hang.
            for (var clock = Stopwatch.StartNew(); !done() && clock.ElapsedMilliseconds < 20000;) Engine.Frame();
            Assert.True(done());
        }
    }
}
