// Stands in for the Amazon S3 service: a small HTTP server on 127.0.0.1 that stores each PUT body
// as folder/bucket/key and answers 200 with an ETag (the quoted MD5 of the body), as S3 does.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;

public class S3Server {
	private HttpListener m_Listener;
	private string m_Folder;

	public string Url { get; private set; }

	// Listens on a free port of 127.0.0.1; Url is then "http://127.0.0.1:PORT/".
	public void Start(string folder) {
		m_Folder = folder;
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();

		Url = "http://127.0.0.1:" + port + "/";
		m_Listener = new HttpListener();
		m_Listener.Prefixes.Add(Url);
		m_Listener.Start();
		Thread thread = new Thread(Serve);
		thread.IsBackground = true;
		thread.Start();
	}

	public void Stop() {
		m_Listener.Close();
	}

	private void Serve() {
		while (true) {
			HttpListenerContext context;
			try {
				context = m_Listener.GetContext();
			} catch (Exception) {
				return;	// stopped
			}
			Handle(context);
		}
	}

	private void Handle(HttpListenerContext context) {
		HttpListenerResponse response = context.Response;
		if (context.Request.HttpMethod != "PUT") {
			response.StatusCode = 405;
			response.Close();
			return;
		}

		MemoryStream body = new MemoryStream();
		context.Request.InputStream.CopyTo(body);
		byte[] data = body.ToArray();

		// The path is /bucket/key; the key may hold slashes.
		string path = Path.Combine(m_Folder, Uri.UnescapeDataString(context.Request.Url.AbsolutePath.TrimStart('/')));
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllBytes(path, data);

		response.StatusCode = 200;
		response.AddHeader("ETag", "\"" + Convert.ToHexString(MD5.HashData(data)).ToLowerInvariant() + "\"");
		response.Close();
	}
}
