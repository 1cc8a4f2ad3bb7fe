// Plain stand-in of the game's server: start with `dotnet run --project stubs/GameServer [port]` (default 9100).
using System;
using System.Threading;

static class Program
{
    static void Main(string[] args)
    {
        GameServerStandIn server = new GameServerStandIn();
        server.Start(args.Length > 0 ? int.Parse(args[0]) : 9100);
        Console.WriteLine("game server stand-in on ws://127.0.0.1:" + server.Port);
        Thread.Sleep(Timeout.Infinite);
    }
}
