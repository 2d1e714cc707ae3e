// A stand-in for SQL Server, used because SQL Server can't be had here: it accepts the shop's
// SqlClient connections (TDS 7.4, unencrypted) and hands every statement to PostgreSQL via Npgsql.
// Usage: TdsServer [--listen 127.0.0.1:14330] [--pg-host 127.0.0.1] [--pg-port 5432]
using System.Net;
using System.Net.Sockets;

namespace TdsServer;

sealed class Options
{
    public IPEndPoint Listen = new(IPAddress.Loopback, 14330);
    public string PgHost = "127.0.0.1";
    public int PgPort = 5432;
}

static class Program
{
    static int Main(string[] args)
    {
        System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
        var opt = new Options();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--listen": opt.Listen = IPEndPoint.Parse(args[i + 1]); break;
                case "--pg-host": opt.PgHost = args[i + 1]; break;
                case "--pg-port": opt.PgPort = int.Parse(args[i + 1]); break;
                default: Console.Error.WriteLine($"unknown option {args[i]}"); return 2;
            }
        }
        if (args.Length % 2 != 0) { Console.Error.WriteLine("usage: TdsServer [--listen host:port] [--pg-host host] [--pg-port port]"); return 2; }

        var listener = new TcpListener(opt.Listen);
        listener.Start(512);
        Console.Error.WriteLine($"tds: listening on {opt.Listen}, PostgreSQL at {opt.PgHost}:{opt.PgPort}");
        int next = 0;
        while (true)
        {
            var client = listener.AcceptTcpClient();
            client.NoDelay = true;
            ushort spid = (ushort)(51 + Interlocked.Increment(ref next) % 30000);
            new Thread(() => new Session(client, spid, opt).Run()) { IsBackground = true }.Start();
        }
    }
}
