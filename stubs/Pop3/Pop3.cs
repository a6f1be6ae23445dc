// Stand-in for the Pop3 mail-client library (Pop3MimeClient), not served on NuGet: connects, signs in (USER/PASS) and quits.
using System;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;

namespace Pop3
{
    public enum Pop3ConnectionStateEnum { None, Disconnected, Authorization, Connected, Closed }

    public class Pop3MimeClient
    {
        readonly string server, userName, password;
        readonly int port;
        readonly bool useSSL;
        TcpClient client;
        StreamReader reader;
        StreamWriter writer;

        public Pop3ConnectionStateEnum Pop3ConnectionState { get; private set; } = Pop3ConnectionStateEnum.Disconnected;

        public Pop3MimeClient(int accountId, string accountName, string server, int port, bool useSSL, string userName, string password)
        {
            this.server = server; this.port = port; this.useSSL = useSSL; this.userName = userName; this.password = password;
        }

        public void Connect()
        {
            client = new TcpClient(server, port) { ReceiveTimeout = 10000, SendTimeout = 10000 };
            Stream stream = client.GetStream();
            if (useSSL)
            {
                SslStream ssl = new SslStream(stream, false);
                ssl.AuthenticateAsClient(server);
                stream = ssl;
            }
            reader = new StreamReader(stream);
            writer = new StreamWriter(stream) { NewLine = "\r\n", AutoFlush = true };
            Expect(reader.ReadLine());
            Pop3ConnectionState = Pop3ConnectionStateEnum.Authorization;
            Command("USER " + userName);
            Command("PASS " + password);
            Pop3ConnectionState = Pop3ConnectionStateEnum.Connected;
        }

        public void Disconnect()
        {
            try { if (Pop3ConnectionState == Pop3ConnectionStateEnum.Connected) Command("QUIT"); }
            finally
            {
                client?.Close();
                Pop3ConnectionState = Pop3ConnectionStateEnum.Disconnected;
            }
        }

        void Command(string line)
        {
            writer.WriteLine(line);
            Expect(reader.ReadLine());
        }

        static void Expect(string response)
        {
            if (response == null || !response.StartsWith("+OK"))
                throw new IOException("POP3 server answered: " + response);
        }
    }
}
