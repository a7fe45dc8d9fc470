// Stand-in for the file-storage server (and for any host the game asks through the HTTP proxy
// setting): a small HTTP server on this machine, serving the files of one folder by their path.
// Point .NET's proxy setting at it and every plain-HTTP request of the game comes here; "/" answers
// 200 with an empty body, a missing file 404.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace FileStorageServer
{
	public sealed class StorageServer : IDisposable
	{
		readonly string _folder;
		readonly TcpListener _listener;
		readonly CancellationTokenSource _stop = new CancellationTokenSource();
		public int requestCount;

		public StorageServer(string folder)
		{
			_folder = Path.GetFullPath(folder);
			_listener = new TcpListener(IPAddress.Loopback, 0);
			_listener.Start();
			Task.Run(Accept);
		}

		public int Port { get { return ((IPEndPoint)_listener.LocalEndpoint).Port; } }
		/// <summary>This server as an HTTP proxy.</summary>
		public WebProxy Proxy { get { return new WebProxy("http://localhost:" + Port + "/"); } }

		/// <summary>Sends the process's plain-HTTP requests (HttpClient and WebRequest) through this server.</summary>
		public void UseAsProxy()
		{
			System.Net.Http.HttpClient.DefaultProxy = Proxy;
			WebRequest.DefaultWebProxy = Proxy;
		}

		async Task Accept()
		{
			while (!_stop.IsCancellationRequested)
			{
				TcpClient client;
				try { client = await _listener.AcceptTcpClientAsync(_stop.Token); }
				catch (Exception) { return; }
				_ = Task.Run(() => Serve(client));
			}
		}

		void Serve(TcpClient client)
		{
			using (client)
			using (NetworkStream stream = client.GetStream())
			{
				try
				{
					StreamReader reader = new StreamReader(stream, Encoding.ASCII);
					string requestLine = reader.ReadLine();
					while (!string.IsNullOrEmpty(reader.ReadLine())) { }
					if (requestLine == null) return;
					Interlocked.Increment(ref requestCount);
					string target = requestLine.Split(' ')[1];
					string path = Uri.TryCreate(target, UriKind.Absolute, out Uri uri) ? uri.AbsolutePath : target.Split('?')[0];
					path = Uri.UnescapeDataString(path).TrimStart('/');
					string file = Path.GetFullPath(Path.Combine(_folder, path));
					byte[] body;
					string status;
					if (path.Length == 0) { body = new byte[0]; status = "200 OK"; }
					else if (file.StartsWith(_folder) && File.Exists(file)) { body = File.ReadAllBytes(file); status = "200 OK"; }
					else { body = Encoding.ASCII.GetBytes("not found"); status = "404 Not Found"; }
					byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
					stream.Write(head, 0, head.Length);
					stream.Write(body, 0, body.Length);
				}
				catch (IOException) { }
			}
		}

		public void Dispose()
		{
			_stop.Cancel();
			_listener.Stop();
		}
	}
}
