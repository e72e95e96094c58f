using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using DozerServer;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test's run: a fresh data folder, the host's scenes, and the server stand-in in this
/// process when the test goes online. The server address is always on this machine.</summary>
public sealed class Game : IDisposable {
	public readonly string data = Path.Combine(Path.GetTempPath(), "dozer-tests", Guid.NewGuid().ToString("N"));
	public GameServer server;

	public Game(bool online = false) {
		Engine.output = TextWriter.Null;
		Engine.Reset(data);
		Scenes.Register();
		GameManager.isTaphere = GameManager.isGamePlay = false;
		UnityEngine.Random.seed = 7;
		Environment.SetEnvironmentVariable("FACEBOOK_ID", null);
		// Nothing listens there: a test that goes online starts the server stand-in.
		PlayerPrefs.SetString("ServerURL", "http://127.0.0.1:" + FreePort() + "/cw_dozer/index.php");
		if (online) {
			server = new GameServer();
			server.Start(FreePort());
			PlayerPrefs.SetString("ServerURL", server.Url);
		}
	}

	static int FreePort() {
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	/// <summary>The saved sign-on: a guest, or with uid a member known to the server.</summary>
	public SignOnData SignOn(string uid = null, Action<SignOnData> change = null) {
		SignOnData signOn = new SignOnData();
		if (uid != null) {
			signOn.mb_kind = 1;
			signOn.mb_uid = uid;
			signOn.mb_nick = "Nick " + uid;
			if (server != null) server.members[uid] = new Member { uid = uid, nick = signOn.mb_nick };
		}
		if (change != null) change(signOn);
		signOn.saveInfo();
		return signOn;
	}

	public static GameData SaveGame(int kind, Action<GameData> change) {
		GameData game = new GameData(kind);
		change(game);
		game.saveGameInfo();
		return game;
	}

	/// <summary>The game scene played as a player would: world screen, tutorial, start.</summary>
	public static GameManager Play() {
		Engine.LoadScene("DozerGame");
		Engine.RunSeconds(2.1f);
		Click("GameUIManager", "goGame");
		Engine.RunSeconds(1);
		Click("MainManager", "SpecialsCoinView");
		Click("MainManager", "readyGame");
		Click("MainManager", "tapstartGame");
		Engine.RunSeconds(3.2f);
		return Get<GameManager>();
	}

	public static T Get<T>() where T : UnityEngine.Object {
		return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
	}

	public static void Click(string target, string method, object arg = null) {
		Engine.Send(Engine.FindExisting(target), method, arg);
		Engine.Frame();
	}

	public static GameObject At(string path) {
		return Engine.FindExisting(path);
	}

	public static string Label(string path) {
		return At(path).GetComponent<UILabel>().text;
	}

	public static bool Traced(string line) {
		return Engine.lines.Contains(line);
	}

	public static GameObject[] Active(string tag) {
		return Engine.Objects().Where(go => go.tag == tag && go.active).ToArray();
	}

	public void Dispose() {
		if (server != null) server.Stop();
		try {
			Directory.Delete(data, true);
		} catch (IOException) {
		}
	}
}
