// Stand-in for the game's web services (a game server, not rebuilt): secret codes that grant
// coins and diamonds once, the old server accounts whose profile migrates to this device, and
// the players' photos. It listens on 127.0.0.1; set GAME_WEB_HOST to Url so WWW reaches it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public static class WebServices
{
	class Code { public int coins, diamonds; public bool used; }
	class Account { public string password, profile; }

	static readonly Dictionary<string, Code> codes = new Dictionary<string, Code>();
	static readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
	static HttpListener listener;

	public static string Url { get; private set; }

	public static void AddCode(string code, int coins, int diamonds) { lock (codes) codes[code] = new Code { coins = coins, diamonds = diamonds }; }
	public static void AddAccount(string email, string password, string profileXml) { lock (accounts) accounts[email] = new Account { password = password, profile = profileXml }; }

	/// Starts listening on a free port of 127.0.0.1 (once) and returns the base address.
	public static string Start()
	{
		if (listener != null) return Url;
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Url = "http://127.0.0.1:" + port;
		listener = new HttpListener();
		listener.Prefixes.Add(Url + "/");
		listener.Start();
		Task.Run(Serve);
		return Url;
	}

	static async Task Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try { context = await listener.GetContextAsync(); }
			catch (Exception) { return; }
			try { Answer(context); }
			catch (Exception e) { context.Response.StatusCode = 500; Reply(context, e.Message); }
		}
	}

	static void Answer(HttpListenerContext context)
	{
		string path = context.Request.Url.AbsolutePath;
		Dictionary<string, string> form = Form(context.Request);
		if (path.EndsWith(".png"))
		{
			context.Response.ContentType = "image/png";
			Reply(context, "\u0089PNG\r\n\u001a\n");
		}
		else if (path == "/users/dq_secret_code")
		{
			Code code;
			lock (codes) codes.TryGetValue(Field(form, "secret_code"), out code);
			if (code == null || code.used) Reply(context, "error|*Invalid Code!|0|0");
			else Reply(context, "success|You got " + code.coins + " coins and " + code.diamonds + " diamonds!|" + code.coins + "|" + code.diamonds);
		}
		else if (path == "/users/dq_secret_code_confirm")
		{
			Code code;
			lock (codes) if (codes.TryGetValue(Field(form, "secret_code"), out code)) code.used = true;
			Reply(context, "ok");
		}
		else if (path.StartsWith("/users/migrate_data/"))
		{
			Account account;
			lock (accounts) accounts.TryGetValue(Field(form, "email"), out account);
			if (account == null || account.password != Field(form, "password")) Reply(context, "invalid_password");
			else if (string.IsNullOrEmpty(account.profile)) Reply(context, "unable_to_get_file");
			else Reply(context, account.profile);
		}
		else
		{
			context.Response.StatusCode = 404;
			Reply(context, "not found");
		}
	}

	static string Field(Dictionary<string, string> form, string name)
	{
		string value;
		return form.TryGetValue(name, out value) ? value : string.Empty;
	}

	static Dictionary<string, string> Form(HttpListenerRequest request)
	{
		Dictionary<string, string> form = new Dictionary<string, string>();
		if (!request.HasEntityBody) return form;
		string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
		foreach (string pair in body.Split('&'))
		{
			string[] kv = pair.Split(new[] { '=' }, 2);
			if (kv.Length == 2) form[WebUtility.UrlDecode(kv[0])] = WebUtility.UrlDecode(kv[1]);
		}
		return form;
	}

	static void Reply(HttpListenerContext context, string text)
	{
		byte[] bytes = context.Response.ContentType == "image/png" ? Encoding.Latin1.GetBytes(text) : Encoding.UTF8.GetBytes(text);
		context.Response.ContentLength64 = bytes.Length;
		context.Response.OutputStream.Write(bytes, 0, bytes.Length);
		context.Response.Close();
	}
}
