// Stand-in for the game's remote config server: a small program on loopback that answers
// GET /capi/config?gameid=…&type=… with the config stored for that game and type in config.json beside it,
// as {"errno":100,"info":{…}}, and a game or type it does not hold with errno 101 and no info.
// Usage: ConfigServer [PORT]   (8765 by default)
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Web;

public static class ConfigServer
{
    public static void Main(string[] args) =>
        Serve(new TcpListener(IPAddress.Loopback, args.Length > 0 ? int.Parse(args[0]) : 8765), Path.Combine(AppContext.BaseDirectory, "config.json")).Wait();

    public static async Task Serve(TcpListener listener, string dataFile)
    {
        listener.Start();
        while (true)
        {
            using var client = await listener.AcceptTcpClientAsync();
            try
            {
                var stream = client.GetStream();
                var reader = new StreamReader(stream);
                // The request line's target is absolute when the request comes through http_proxy.
                var request = await reader.ReadLineAsync();
                if (request == null) continue;
                var target = request.Split(' ')[1];
                while (!string.IsNullOrEmpty(await reader.ReadLineAsync())) { }
                var query = HttpUtility.ParseQueryString(new Uri(new Uri("http://localhost"), target).Query);
                var info = JsonNode.Parse(File.ReadAllText(dataFile))[query["gameid"] ?? ""]?[query["type"] ?? ""];
                var body = Encoding.UTF8.GetBytes(info == null ? "{\"errno\":101}" : "{\"errno\":100,\"info\":" + info.ToJsonString() + "}");
                await stream.WriteAsync(Encoding.ASCII.GetBytes($"HTTP/1.1 200 OK\r\nContent-Type: application/json\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n"));
                await stream.WriteAsync(body);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("config server: " + e.Message);
            }
        }
    }
}
