// Plain stand-in for the game's daily-code server: answers every GET on 127.0.0.1:PORT with
// "CODE,yyyyMMdd" for today. Usage: dotnet run --project stubs/CodeServer -- PORT CODE
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

public static class CodeServer
{
    public static void Main(string[] args)
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
        listener.Start();
        Console.WriteLine("code server on 127.0.0.1:" + args[0]);
        Serve(listener, args[1]);
    }

    /// <summary>Answers each connection in turn until the listener stops.</summary>
    public static void Serve(TcpListener listener, string code)
    {
        while (true)
        {
            using (TcpClient client = listener.AcceptTcpClient())
            using (NetworkStream stream = client.GetStream())
            {
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                string line;
                while (!string.IsNullOrEmpty(line = reader.ReadLine()))
                {
                }
                byte[] body = Encoding.ASCII.GetBytes(code + "," + DateTime.Now.ToString("yyyyMMdd"));
                byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                stream.Write(head, 0, head.Length);
                stream.Write(body, 0, body.Length);
            }
        }
    }
}
