// Stand-in for the game's content server: serves the files under its data folder over HTTP on a
// free 127.0.0.1 port, by path (query ignored, 404 when missing), writing its own base address
// where a file says {server}.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

public sealed class ContentServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly string root;

    /// <summary>The base address, such as http://127.0.0.1:5000/.</summary>
    public readonly string Address;

    public ContentServer(string dataFolder = null)
    {
        root = dataFolder ?? Path.Combine(AppContext.BaseDirectory, "Server", "data");
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Address = "http://127.0.0.1:" + port + "/";
        listener.Prefixes.Add(Address);
        listener.Start();
        listener.BeginGetContext(Serve, null);
    }

    void Serve(IAsyncResult ar)
    {
        HttpListenerContext context;
        try
        {
            context = listener.EndGetContext(ar);
            listener.BeginGetContext(Serve, null);
        }
        catch (Exception)
        {
            return;
        }
        var path = context.Request.Url.AbsolutePath.TrimStart('/');
        var file = Path.Combine(root, path);
        var body = new byte[0];
        var found = File.Exists(file);
        context.Response.StatusCode = found ? 200 : 404;
        if (found)
        {
            body = File.ReadAllBytes(file);
            if (Path.GetExtension(file) == string.Empty)
                body = Encoding.UTF8.GetBytes(Encoding.UTF8.GetString(body).Replace("{server}", Address));
        }
        Console.WriteLine("server: " + context.Response.StatusCode + " GET /" + path);
        context.Response.OutputStream.Write(body, 0, body.Length);
        context.Response.Close();
    }

    public void Dispose()
    {
        listener.Close();
    }
}
