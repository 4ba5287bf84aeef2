// Stands in for the game's server: the console start. Port from the first argument, else env
// GAME_SERVER_PORT, else 8765; state kept in the JSON file env GAME_SERVER_STATE names, if set.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string p = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
            int port = string.IsNullOrEmpty(p) ? 8765 : int.Parse(p);
            Server server = Server.Start(port, Environment.GetEnvironmentVariable("GAME_SERVER_STATE"), Console.WriteLine);
            Console.WriteLine("game server on " + server.Url + (server.StatePath != null ? " state " + server.StatePath : ""));
            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
            stop.WaitOne();
            server.Stop();
        }
    }
}
