// Stand-in for the game server and the web server: relays typed or scripted messages, no game rules, no state.
// Usage: Server [--tcp PORT] [--http PORT] [--www FOLDER] [--script FILE]
// TCP frame (both directions): int32 LE N, byte cmd, byte scmd, N-2 bytes body.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Server;

internal static class Program
{
    static readonly UTF8Encoding Utf8 = new UTF8Encoding(false);
    static readonly object OutLock = new object();
    static readonly object Gate = new object(); // guards client and pending
    static readonly List<(int Cmd, int Scmd)> pending = new List<(int, int)>();
    static TcpClient client;
    static TextWriter stdout;

    static int Main(string[] args)
    {
        stdout = new StreamWriter(Console.OpenStandardOutput(), Utf8) { AutoFlush = true };
        int tcpPort = 7000, httpPort = 8080;
        string www = "./www", script = null;
        for (int i = 0; i < args.Length; i += 2)
        {
            if (i + 1 >= args.Length) return Usage();
            string v = args[i + 1];
            switch (args[i])
            {
                case "--tcp": if (!int.TryParse(v, out tcpPort)) return Usage(); break;
                case "--http": if (!int.TryParse(v, out httpPort)) return Usage(); break;
                case "--www": www = v; break;
                case "--script": script = v; break;
                default: return Usage();
            }
        }
        if (script != null && !File.Exists(script)) { Console.Error.WriteLine("script not found: " + script); return 2; }
        string root = Path.TrimEndingDirectorySeparator(Path.GetFullPath(www));

        var tcp = new TcpListener(IPAddress.Loopback, tcpPort);
        tcp.Start();
        var http = new HttpListener();
        http.Prefixes.Add("http://127.0.0.1:" + httpPort + "/");
        http.Start();
        new Thread(() => AcceptLoop(tcp)) { IsBackground = true }.Start();
        new Thread(() => HttpLoop(http, root)) { IsBackground = true }.Start();
        Print("listening tcp 127.0.0.1:" + tcpPort + " http 127.0.0.1:" + httpPort + " www " + root);

        if (script != null)
            foreach (string line in File.ReadAllLines(script, Utf8))
                Execute(line);
        var stdin = new StreamReader(Console.OpenStandardInput(), Utf8);
        for (string l; (l = stdin.ReadLine()) != null;) Execute(l);
        Thread.Sleep(Timeout.Infinite); // stdin ended: keep relaying until killed
        return 0;
    }

    static int Usage()
    {
        Console.Error.WriteLine("usage: Server [--tcp PORT(7000)] [--http PORT(8080)] [--www FOLDER(./www)] [--script FILE]");
        return 2;
    }

    static void Print(string line) { lock (OutLock) { stdout.WriteLine(line); stdout.Flush(); } }

    static string Bytes(byte[] b, int offset, int count) =>
        "[" + string.Join(" ", new ArraySegment<byte>(b, offset, count)) + "]";

    // ---- TCP ----

    static void AcceptLoop(TcpListener listener)
    {
        while (true)
        {
            TcpClient c = listener.AcceptTcpClient();
            c.NoDelay = true;
            Print("connected " + c.Client.RemoteEndPoint);
            TcpClient old;
            lock (Gate) { old = client; client = c; Monitor.PulseAll(Gate); }
            old?.Close(); // a new client replaces the old one
            new Thread(() => ReadLoop(c)) { IsBackground = true }.Start();
        }
    }

    static void ReadLoop(TcpClient c)
    {
        string who = "?";
        try { who = c.Client.RemoteEndPoint.ToString(); } catch (ObjectDisposedException) { }
        var buf = new byte[64 * 1024];
        int len = 0;
        try
        {
            NetworkStream s = c.GetStream();
            while (true)
            {
                if (len == buf.Length) Array.Resize(ref buf, buf.Length * 2);
                int n = s.Read(buf, len, buf.Length - len);
                if (n <= 0) break;
                len += n;
                int pos = 0;
                while (len - pos >= 4)
                {
                    int size = BinaryPrimitives.ReadInt32LittleEndian(buf.AsSpan(pos));
                    if (size < 2 || size > 64 * 1024 * 1024)
                        throw new InvalidDataException("bad frame length " + size);
                    if (len - pos - 4 < size) break; // rest of the frame not here yet
                    int cmd = buf[pos + 4], scmd = buf[pos + 5];
                    Print("recv " + cmd + " " + scmd + " " + Bytes(buf, pos + 6, size - 2));
                    lock (Gate) { pending.Add((cmd, scmd)); Monitor.PulseAll(Gate); }
                    pos += 4 + size;
                }
                Buffer.BlockCopy(buf, pos, buf, 0, len - pos); // keep the unfinished frame at the start
                len -= pos;
            }
        }
        catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException
                                  || e is InvalidOperationException || e is InvalidDataException)
        {
            if (e is InvalidDataException) Print("drop client: " + e.Message);
        }
        lock (Gate) { if (client == c) client = null; }
        c.Close();
        Print("disconnected " + who);
    }

    static void Send(int cmd, int scmd, byte[] body)
    {
        var frame = new byte[6 + body.Length];
        BinaryPrimitives.WriteInt32LittleEndian(frame, 2 + body.Length);
        frame[4] = (byte)cmd;
        frame[5] = (byte)scmd;
        body.CopyTo(frame, 6);
        TcpClient c;
        lock (Gate) { while (client == null) Monitor.Wait(Gate); c = client; }
        try { c.GetStream().Write(frame, 0, frame.Length); Print("sent " + cmd + " " + scmd + " " + Bytes(body, 0, body.Length)); }
        catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
            { Print("send failed " + cmd + " " + scmd + ": " + e.Message); }
    }

    // Blocks until the client has sent (cmd, scmd) since the last wait; consumes it and what came before it.
    static void Wait(int cmd, int scmd)
    {
        lock (Gate)
        {
            while (true)
            {
                int idx = pending.FindIndex(p => p.Cmd == cmd && p.Scmd == scmd);
                if (idx >= 0) { pending.RemoveRange(0, idx + 1); return; }
                Monitor.Wait(Gate);
            }
        }
    }

    // ---- input lines ----

    static void Execute(string line)
    {
        string t = line.Trim();
        if (t.Length == 0 || t[0] == '#') return;
        try
        {
            List<string> tok = Tokenize(t);
            switch (tok[0])
            {
                case "quit":
                    if (tok.Count != 1) throw new FormatException();
                    stdout.Flush();
                    Environment.Exit(0);
                    break;
                case "wait":
                    if (tok.Count != 3) throw new FormatException();
                    Wait(Int(tok[1], 0, 255), Int(tok[2], 0, 255));
                    break;
                case "sleep":
                    if (tok.Count != 2 || !double.TryParse(tok[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double sec)
                        || sec < 0 || sec > int.MaxValue / 1000.0)
                        throw new FormatException();
                    Thread.Sleep(TimeSpan.FromSeconds(sec));
                    break;
                default:
                    if (tok.Count < 2) throw new FormatException();
                    int cmd = Int(tok[0], 0, 255), scmd = Int(tok[1], 0, 255);
                    var body = new List<byte>();
                    for (int i = 2; i < tok.Count; i++) Field(tok[i], body);
                    Send(cmd, scmd, body.ToArray());
                    break;
            }
        }
        catch (FormatException) { Print("bad line: " + line); }
    }

    // Splits on white space; double quotes group text with spaces and are removed.
    static List<string> Tokenize(string s)
    {
        var tok = new List<string>();
        var cur = new StringBuilder();
        bool quoted = false, any = false;
        foreach (char ch in s)
        {
            if (ch == '"') { quoted = !quoted; any = true; }
            else if (!quoted && char.IsWhiteSpace(ch))
            {
                if (any) tok.Add(cur.ToString());
                cur.Clear();
                any = false;
            }
            else { cur.Append(ch); any = true; }
        }
        if (quoted) throw new FormatException();
        if (any) tok.Add(cur.ToString());
        return tok;
    }

    // b:N[,N...] bytes (-128..-1 as two's complement), i:N int32, l:N int64, s:text int32 length + UTF-8; all little-endian
    static void Field(string f, List<byte> body)
    {
        string v = f.Length >= 2 && f[1] == ':' ? f.Substring(2) : throw new FormatException();
        var b = new byte[8];
        switch (f[0])
        {
            case 'b':
                foreach (string part in v.Split(',')) body.Add((byte)Int(part, -128, 255));
                return;
            case 'i':
                BinaryPrimitives.WriteInt32LittleEndian(b, Int(v, int.MinValue, int.MaxValue));
                body.AddRange(b[..4]);
                return;
            case 'l':
                if (!long.TryParse(v, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out long n))
                    throw new FormatException();
                BinaryPrimitives.WriteInt64LittleEndian(b, n);
                body.AddRange(b);
                return;
            case 's':
                byte[] text = Utf8.GetBytes(v);
                BinaryPrimitives.WriteInt32LittleEndian(b, text.Length);
                body.AddRange(b[..4]);
                body.AddRange(text);
                return;
            default:
                throw new FormatException();
        }
    }

    static int Int(string s, int min, int max)
    {
        if (!int.TryParse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out int v) || v < min || v > max)
            throw new FormatException();
        return v;
    }

    // ---- HTTP ----

    static void HttpLoop(HttpListener http, string root)
    {
        while (true)
        {
            HttpListenerContext ctx = http.GetContext();
            try { Serve(ctx, root); }
            catch (Exception e) { Print("http error: " + e.Message); }
            finally { try { ctx.Response.Close(); } catch (Exception) { } }
        }
    }

    static void Serve(HttpListenerContext ctx, string root)
    {
        HttpListenerRequest req = ctx.Request;
        HttpListenerResponse resp = ctx.Response;
        string path = Uri.UnescapeDataString(req.Url.AbsolutePath);
        var fields = new List<string>();
        if (req.HttpMethod == "GET")
        {
            int q = req.RawUrl.IndexOf('?');
            if (q >= 0) AddFields(fields, req.RawUrl.Substring(q + 1));
        }
        else if (req.HttpMethod == "POST" && req.HasEntityBody && req.ContentType != null
                 && req.ContentType.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase))
        {
            using (var r = new StreamReader(req.InputStream, Utf8))
                AddFields(fields, r.ReadToEnd());
        }
        var sb = new StringBuilder("http ").Append(req.HttpMethod).Append(' ').Append(path);
        foreach (string f in fields) sb.Append(' ').Append(f);
        Print(sb.ToString());

        string file = Path.GetFullPath(Path.Combine(root, path.TrimStart('/')));
        if (!file.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.Ordinal) || !File.Exists(file))
            { resp.StatusCode = 404; return; }
        byte[] data = File.ReadAllBytes(file); // read anew each time: the tester edits it between requests
        string ext = Path.GetExtension(file).ToLowerInvariant();
        resp.ContentType = ext == ".json" || ext == ".php" || ext == ".txt" ? "application/json"
            : ext == ".png" ? "image/png" : "application/octet-stream";
        resp.ContentLength64 = data.Length;
        resp.OutputStream.Write(data, 0, data.Length);
    }

    static void AddFields(List<string> fields, string encoded)
    {
        foreach (string pair in encoded.Split('&'))
        {
            if (pair.Length == 0) continue;
            int eq = pair.IndexOf('=');
            string k = eq < 0 ? pair : pair.Substring(0, eq);
            string v = eq < 0 ? "" : pair.Substring(eq + 1);
            // keep one line per request: line breaks in values are shown as \r \n
            fields.Add(OneLine(WebUtility.UrlDecode(k)) + "=" + OneLine(WebUtility.UrlDecode(v)));
        }
    }

    static string OneLine(string s) => s.Replace("\r", "\\r").Replace("\n", "\\n");
}
