// A stand-in for SQL Server, used because SQL Server can't be had here: it accepts the shop's
// SqlClient connections (TDS 7.4, unencrypted) on 127.0.0.1:14330 and hands every statement to
// PostgreSQL on 127.0.0.1:5432 via Npgsql.
using System.Net;
using System.Net.Sockets;

namespace TdsServer;

static class Program
{
    public const string PgHost = "127.0.0.1";
    public const int PgPort = 5432;

    static void Main()
    {
        var listener = new TcpListener(IPAddress.Loopback, 14330);
        listener.Start(512);
        Console.Error.WriteLine($"tds: listening on {listener.LocalEndpoint}, PostgreSQL at {PgHost}:{PgPort}");
        int next = 0;
        while (true)
        {
            var client = listener.AcceptTcpClient();
            client.NoDelay = true;
            ushort spid = (ushort)(51 + Interlocked.Increment(ref next) % 30000);
            new Thread(() => new Session(client, spid).Run()) { IsBackground = true }.Start();
        }
    }
}
