// Stand-in for the game's servers: starts the balance, master and game server stand-ins and polls them from one thread.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;

public class StandInServers {
	public BalanceServer balanceServer;
	public MasterServer masterServer;
	public GameServer gameServer;

	public StandInServers(string address, int balancePort, string seedFile) {
		balanceServer = new BalanceServer(address, balancePort);
		masterServer = new MasterServer(seedFile);
		gameServer = new GameServer(address, seedFile);
		masterServer.gameServer = gameServer;
		gameServer.masterServer = masterServer;
		balanceServer.Start();
		masterServer.Start();
		gameServer.Start();
	}

	public void Poll() {
		balanceServer.Poll();
		masterServer.Poll();
		gameServer.Poll();
	}

	public void Command(string line) { gameServer.Command(line); }

	public void Shutdown() {
		balanceServer.Shutdown();
		masterServer.Shutdown();
		gameServer.Shutdown();
	}

	static void Main(string[] args) {
		string address = "127.0.0.1", seed = Path.Combine(AppContext.BaseDirectory, "seed.json");
		int port = 14243;
		for (int i = 0; i < args.Length; i += 2) {
			string v = i + 1 < args.Length ? args[i + 1] : null;
			if (args[i] == "--address" && v != null) address = v;
			else if (args[i] == "--bs-port" && int.TryParse(v, out port)) { }
			else if (args[i] == "--seed" && v != null) seed = v;
			else { Console.WriteLine("usage: Servers [--address <a>] [--bs-port <n>] [--seed <file>]"); return; }
		}
		StandInServers s = new StandInServers(address, port, seed);
		Console.WriteLine("balance server on port " + port + " (hands on master server " + address + ")");
		Console.WriteLine("master server on port " + MasterServer.Port);
		Console.WriteLine("game server on port " + GameServer.Port + " (type 'help' for commands, 'quit' to stop)");
		// Console lines come in on a background thread; when stdin ends the servers keep running.
		ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
		Thread reader = new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Enqueue(l); });
		reader.IsBackground = true;
		reader.Start();
		while (true) {
			s.Poll();
			string line;
			while (lines.TryDequeue(out line)) {
				if (line.Trim() == "quit") { s.Shutdown(); return; }
				s.Command(line);
			}
			Thread.Sleep(5);
		}
	}
}
