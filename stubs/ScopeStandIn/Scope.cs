// Stand-in for a DCS-2000E oscilloscope, a device these machines lack.
// It listens on 127.0.0.1:<port> (the scope's LAN side) and on a Unix socket (the side that
// the serial stand-in, stubs/serial_socket.c, turns into the USB virtual COM port), and answers
// the commands the program sends, the same on both sides. CH1 is a sine sampled from the
// scope's own running clock; :stop holds the record, :run lets it move on.
// Usage: mono ScopeStandIn.exe [tcp port, default 3000] [socket path, default /tmp/DCS-2000E]
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Mono.Unix;

namespace ScopeStandIn {
	public class Scope {
		public const string Identity = "GW,DCS-2204E,S0000001,V1.00";
		public const int Width = 800;
		public const int Height = 480;
		public const ushort Background = 0x0000;
		public const ushort Grid = 0x4208;
		public const ushort Trace = 0xffe0;
		public int RecordLength = 1000;
		private bool running = true;
		private double heldTime;
		private Stopwatch clock = Stopwatch.StartNew();

		public static void Main(string[] args) {
			int port = args.Length > 0 ? int.Parse(args[0]) : 3000;
			string path = args.Length > 1 ? args[1] : "/tmp/DCS-2000E";
			new Scope().Listen(port, path);
			Console.WriteLine("Scope stand-in on 127.0.0.1:" + port + " and " + path);
			Thread.Sleep(Timeout.Infinite);
		}

		// -------------------------------------
		// Listen on TCP and on the Unix socket; returns the TCP port
		// -------------------------------------
		public int Listen(int port, string path) {
			Socket tcp = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			tcp.Bind(new IPEndPoint(IPAddress.Loopback, port));
			tcp.Listen(4);
			File.Delete(path);
			Socket unix = new Socket(AddressFamily.Unix, SocketType.Stream, ProtocolType.Unspecified);
			unix.Bind(new UnixEndPoint(path));
			unix.Listen(4);
			Start(() => Accept(tcp));
			Start(() => Accept(unix));
			return ((IPEndPoint)tcp.LocalEndPoint).Port;
		}
		private static void Start(ThreadStart work) {
			Thread thread = new Thread(work);
			thread.IsBackground = true;
			thread.Start();
		}
		private void Accept(Socket listener) {
			while (true) {
				Socket client = listener.Accept();
				Start(() => Serve(client));
			}
		}
		private void Serve(Socket client) {
			using (NetworkStream stream = new NetworkStream(client, true)) {
				StreamReader reader = new StreamReader(stream, Encoding.ASCII);
				string line;
				try {
					while ((line = reader.ReadLine()) != null) {
						byte[] answer = Answer(line);
						if (answer != null)
							stream.Write(answer, 0, answer.Length);
					}
				} catch (IOException) {
				}
			}
		}

		// -------------------------------------
		// Command handler (both sides)
		// -------------------------------------
		public byte[] Answer(string command) {
			string[] words = command.Trim().ToLowerInvariant().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				return null;
			lock (this) {
				switch (words[0]) {
				case "*idn?":
					return Encoding.ASCII.GetBytes(Identity + "\n");
				case ":acq:reco":
					RecordLength = int.Parse(words[1]);
					return null;
				case ":stop":
					if (running)
						heldTime = clock.Elapsed.TotalSeconds;
					running = false;
					return null;
				case ":run":
					running = true;
					return null;
				case ":acq1:mem?":
					short[] record = Record();
					byte[] data = new byte[record.Length * 2];
					for (int i = 0; i < record.Length; i++) {
						data[i * 2] = (byte)(record[i] >> 8);
						data[i * 2 + 1] = (byte)record[i];
					}
					string header = "Format,1.0B;Memory Length," + record.Length + ";Source,CH1;Waveform Data;\n";
					return Concat(Encoding.ASCII.GetBytes(header), Block(data));
				case "disp:outp?":
					return Block(Encode(Screen()));
				}
			}
			return null;
		}

		// -------------------------------------
		// CH1: a sine of two cycles a record, moving with the clock while running
		// -------------------------------------
		public short[] Record() {
			double time = running ? clock.Elapsed.TotalSeconds : heldTime;
			short[] record = new short[RecordLength];
			for (int i = 0; i < RecordLength; i++)
				record[i] = (short)Math.Round(100 * Math.Sin(2 * Math.PI * (2.0 * i / RecordLength + 0.5 * time)));
			return record;
		}

		// -------------------------------------
		// Screen: graticule and the CH1 trace, RGB565
		// -------------------------------------
		private ushort[] Screen() {
			ushort[] screen = new ushort[Width * Height];
			for (int y = 0; y < Height; y++) {
				for (int x = 0; x < Width; x++)
					screen[y * Width + x] = (x % 80 == 0 || y % 60 == 0) ? Grid : Background;
			}
			short[] record = Record();
			int last = -1;
			for (int x = 0; x < Width; x++) {
				int y = Height / 2 - 2 * record[(int)((long)x * record.Length / Width)];
				if (last < 0)
					last = y;
				for (int row = Math.Min(y, last); row <= Math.Max(y, last); row++)
					screen[row * Width + x] = Trace;
				last = y;
			}
			return screen;
		}
		private static byte[] Encode(ushort[] screen) {
			MemoryStream runs = new MemoryStream();
			for (int i = 0; i < screen.Length; ) {
				int count = 1;
				while (i + count < screen.Length && screen[i + count] == screen[i] && count < 0xffff)
					count++;
				runs.Write(new byte[] { (byte)count, (byte)(count >> 8), (byte)screen[i], (byte)(screen[i] >> 8) }, 0, 4);
				i += count;
			}
			return runs.ToArray();
		}

		// -------------------------------------
		// Definite-length block: # <digits> <length> <data> \n
		// -------------------------------------
		private static byte[] Block(byte[] data) {
			string length = data.Length.ToString();
			return Concat(Encoding.ASCII.GetBytes("#" + length.Length + length), data, new byte[] { 10 });
		}
		private static byte[] Concat(params byte[][] parts) {
			MemoryStream all = new MemoryStream();
			foreach (byte[] part in parts)
				all.Write(part, 0, part.Length);
			return all.ToArray();
		}
	}
}
