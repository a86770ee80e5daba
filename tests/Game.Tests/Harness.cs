using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Reflection;
using System.Threading;
using Lidgren.Network;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the game as the host runs it: the "Menu" scene built by the host's Scenes, frames
/// driven here, and (unless left out) the stand-in servers started in-process and polled on a
/// thread of their own. The ports are fixed, so tests run one at a time.
/// </summary>
public sealed class Run : IDisposable
{
	public StandInServers servers;
	public Shell shell = new Shell();
	static Dictionary<FieldInfo, object> initial = new Dictionary<FieldInfo, object>();
	Thread pump;
	volatile bool stop;

	public Run(bool withServers = true, int balanceServerPort = 14243)
	{
		Engine.Reset();
		foreach (KeyValuePair<FieldInfo, object> field in initial) field.Key.SetValue(null, Copy(field.Value));
		Engine.PlayerPrefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
		if (withServers)
		{
			servers = new StandInServers("127.0.0.1", 14243, Path.Combine(AppContext.BaseDirectory, "seed.json"));
			pump = new Thread(() => { while (!stop) { lock (servers) servers.Poll(); Thread.Sleep(2); } });
			pump.Start();
		}
		Scenes.balanceServerPort = balanceServerPort;
		Engine.BuildScene = Scenes.Build;
		Engine.LoadScene("Menu");
	}

	// The session and list data as the program starts, taken before any test runs and put back
	// for every run.
	[ModuleInitializer]
	internal static void TakeInitialData()
	{
		foreach (Type type in new[] { typeof(StaticData), typeof(StaticListData) })
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Static)) initial[field] = Copy(field.GetValue(null));
		}
	}

	static object Copy(object value)
	{
		if (value is Array) return ((Array)value).Clone();
		if (value is IList) return Activator.CreateInstance(value.GetType(), value);
		return value;
	}

	public void Do(params string[] commands)
	{
		foreach (string command in commands) shell.Execute(command);
	}

	/// <summary>
	/// Waits for the login screen, connected to the master server.
	/// </summary>
	public void LoginScreen()
	{
		Until(() => Script<ClientToMS>().client?.ConnectionStatus == NetConnectionStatus.Connected && Shown("LoginScreen") && !Shown("ConnectingScreen"), "the login screen");
	}

	/// <summary>
	/// Logs in from the login screen as a user types it, and waits for the top panel.
	/// </summary>
	public void LogIn(string user, string password)
	{
		LoginScreen();
		Do("type UsernameInputField " + user, "type PasswordInputField " + password, "call MenuHandler.LoginClick false");
		Until(() => Shown("TopPanel"), user + " to log in");
	}

	/// <summary>
	/// A run logged in as the user; disposed again when the login fails.
	/// </summary>
	public static Run As(string user, string password)
	{
		Run run = new Run();
		try { run.LogIn(user, password); }
		catch { run.Dispose(); throw; }
		return run;
	}

	public void Console(string line)
	{
		lock (servers) servers.Command(line);
	}

	public void Frames(float seconds)
	{
		for (float t = 0f; t < seconds; t += 1f / 60f) Frame();
	}

	/// <summary>
	/// Runs frames until the condition holds; fails after ten seconds.
	/// </summary>
	public void Until(Func<bool> condition, string what)
	{
		DateTime end = DateTime.Now.AddSeconds(10);
		while (!condition())
		{
			Assert.True(DateTime.Now < end, "timed out waiting for " + what);
			Frame();
		}
	}

	void Frame()
	{
		Engine.Frame(1f / 60f);
		Thread.Sleep(2);
	}

	public static string Text(string reference)
	{
		return Shell.Find(reference).GetComponent<Text>().text;
	}

	public static bool Shown(string reference)
	{
		return Shell.Find(reference).activeInHierarchy;
	}

	public static T Script<T>() where T : Component
	{
		return Shell.Find(typeof(T) == typeof(MenuHandler) ? "MenuHandler" : typeof(T) == typeof(MatchManager) ? "MatchManager" : "Clients").GetComponent<T>();
	}

	public void Dispose()
	{
		GameObject clients = GameObject.Find("Clients");
		clients.GetComponent<ClientToMS>().client?.Shutdown("");
		clients.GetComponent<ClientToGS>().client?.Shutdown("");
		((NetClient)typeof(ClientToBS).GetField("client", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(clients.GetComponent<ClientToBS>()))?.Shutdown("");
		stop = true;
		if (servers != null) { pump.Join(); servers.Shutdown(); }
		Engine.Reset();
		File.Delete(Engine.PlayerPrefsFile);
	}
}

/// <summary>
/// Another user: a plain client logged in to the master server, keeping the packet types it got
/// (chat as "45 type receiver: message from sender").
/// </summary>
public sealed class Peer : IDisposable
{
	NetClient client = new NetClient(new NetPeerConfiguration("NSMobile"));
	public List<string> got = new List<string>();

	public Peer(Run run, string name, string password)
	{
		client.Start();
		client.Connect("127.0.0.1", 14244);
		run.Until(() => { Poll(); return client.ConnectionStatus == NetConnectionStatus.Connected; }, name + " to connect");
		Send((byte)NetMSOutPacketTypes.LoginRequest, name, password, (byte)0);
		run.Until(() => { Poll(); return got.Contains("6"); }, name + " to log in");
	}

	public void Send(params object[] fields)
	{
		NetOutgoingMessage m = client.CreateMessage();
		foreach (object f in fields)
		{
			if (f is byte) m.Write((byte)f);
			else if (f is int) m.Write((int)f);
			else m.Write((string)f);
		}
		client.SendMessage(m, NetDeliveryMethod.ReliableOrdered, 0);
	}

	public void Poll()
	{
		NetIncomingMessage m;
		while ((m = client.ReadMessage()) != null)
		{
			if (m.MessageType != NetIncomingMessageType.Data) continue;
			byte type = m.ReadByte();
			got.Add(type != 45 ? "" + type : "45 " + m.ReadByte() + " " + m.ReadString() + ": " + m.ReadString() + " from " + m.ReadString());
		}
	}

	public void Dispose() { client.Shutdown(""); }
}
