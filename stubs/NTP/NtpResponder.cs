// Stand-in for the NTP time servers that InternetTimeUtility asks: a small UDP NTP server on this machine (127.0.0.1) that answers client requests with this machine's clock. Not a real time server; see README.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace NtpStandIn
{
	public static class NtpResponder
	{
		static readonly DateTime Epoch = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		static readonly object gate = new object();
		static UdpClient server;
		static Thread thread;

		public static bool Running { get { lock (gate) return server != null; } }

		/// <summary>Starts answering on 127.0.0.1:port; a second Start while running does nothing.</summary>
		public static void Start(int port = 123)
		{
			lock (gate)
			{
				if (server != null) return;
				server = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
				UdpClient s = server;
				thread = new Thread(() => Serve(s)) { IsBackground = true, Name = "NTP stand-in" };
				thread.Start();
			}
		}

		public static void Stop()
		{
			Thread t;
			lock (gate)
			{
				if (server == null) return;
				server.Close();
				server = null;
				t = thread;
				thread = null;
			}
			t.Join(1000);
		}

		static void Serve(UdpClient s)
		{
			while (true)
			{
				IPEndPoint client = new IPEndPoint(IPAddress.Any, 0);
				byte[] request;
				try { request = s.Receive(ref client); }
				catch (SocketException) { return; }
				catch (ObjectDisposedException) { return; }
				if (request.Length < 48 || (request[0] & 0x7) != 3) continue;
				byte[] reply = Answer(request, DateTime.UtcNow);
				try { s.Send(reply, reply.Length, client); }
				catch (SocketException) { }
				catch (ObjectDisposedException) { return; }
			}
		}

		/// <summary>A server reply (mode 4, stratum 1) whose receive and transmit times are now and whose originate time is the client's transmit time.</summary>
		static byte[] Answer(byte[] request, DateTime now)
		{
			byte[] reply = new byte[48];
			int version = (request[0] >> 3) & 0x7;
			reply[0] = (byte)((version == 0 ? 3 : version) << 3 | 4);
			reply[1] = 1;
			reply[2] = request[2];
			reply[3] = 0xEC;
			reply[12] = (byte)'L'; reply[13] = (byte)'O'; reply[14] = (byte)'C'; reply[15] = (byte)'L';
			WriteTime(reply, 16, now);
			Array.Copy(request, 40, reply, 24, 8);
			WriteTime(reply, 32, now);
			WriteTime(reply, 40, now);
			return reply;
		}

		static void WriteTime(byte[] b, int offset, DateTime t)
		{
			double seconds = (t - Epoch).TotalSeconds;
			ulong whole = (ulong)Math.Floor(seconds);
			ulong fraction = (ulong)((seconds - Math.Floor(seconds)) * 4294967296.0);
			for (int i = 0; i < 4; i++)
			{
				b[offset + i] = (byte)(whole >> (24 - 8 * i));
				b[offset + 4 + i] = (byte)(fraction >> (24 - 8 * i));
			}
		}
	}
}
