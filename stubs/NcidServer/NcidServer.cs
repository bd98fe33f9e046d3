// Stand-in for the caller-ID server that ncid.Net connects to (Settings Server and Port). It
// listens on 127.0.0.1, greets each client with a "200" line, sends the lines of a call-log file,
// then "300 End of call log", and then relays each line typed on its standard input, such as
// CID: *DATE*12142026*TIME*0930*LINE*1*NMBR*2035550100*MESG*NONE*NAME*NO NAME*
// to every client that is connected.
// Usage: NcidServer [port, 3333 by default] [call-log file]
namespace ncid.Net
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;

    class NcidServer
    {
        static readonly List<StreamWriter> clients = new List<StreamWriter>();

        static void Main(string[] args)
        {
            Int32 port = args.Length > 0 ? Int32.Parse(args[0]) : 3333;
            String callLog = args.Length > 1 ? args[1] : null;

            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("Caller-ID server stand-in on 127.0.0.1:" + port);

            Thread relay = new Thread(Relay);
            relay.IsBackground = true;
            relay.Start();

            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                StreamWriter writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false));
                writer.NewLine = "\r\n";
                writer.AutoFlush = true;
                lock (clients)
                {
                    Send(writer, "200 Caller-ID server stand-in 1.0");
                    if (callLog != null)
                    {
                        foreach (String line in File.ReadAllLines(callLog))
                        {
                            if (line.Trim().Length > 0)
                                Send(writer, line);
                        }
                    }
                    if (Send(writer, "300 End of call log"))
                        clients.Add(writer);
                }
            }
        }

        /// <summary>
        /// Each line typed goes to every client; a client that has gone is dropped. The server
        /// keeps serving when its input ends.
        /// </summary>
        static void Relay()
        {
            String line;
            while ((line = Console.ReadLine()) != null)
            {
                lock (clients)
                {
                    foreach (StreamWriter client in clients.ToArray())
                    {
                        if (!Send(client, line))
                            clients.Remove(client);
                    }
                }
            }
        }

        static Boolean Send(StreamWriter client, String line)
        {
            try
            {
                client.WriteLine(line);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
