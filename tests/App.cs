/*
 * Drives the real Form_Wave from xUnit. App runs Program.Main by reflection on its own STA thread,
 * finds the form, and lets tests read its private fields, run or queue code on its UI thread, poll
 * conditions, answer modal boxes and check a drawn screen against Scope's three colours. Every
 * test shares one static Scope and the static Form_Wave.loopflg, so the assembly attribute runs
 * tests one at a time. SlowScope answers a single connection through that same Scope.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ScopeStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DCS_2000E_Wave.Tests {
	// -------------------------------------
	// The program as Program.Main starts it, on a UI thread of its own,
	// and one scope stand-in for all tests (TCP on a free port, and a Unix socket)
	// -------------------------------------
	public class App : IDisposable {
		/// <summary>
		/// Static initialisers run in textual order, so Listen already sees Scope and ScopePath.
		/// Port 0 lets the system choose a free port, and Listen returns the port it chose.
		/// </summary>
		public static Scope Scope = new Scope();
		public static string ScopePath = Path.Combine(Path.GetTempPath(), "DCS-2000E-test-" + System.Diagnostics.Process.GetCurrentProcess().Id);
		public static int ScopePort = Scope.Listen(0, ScopePath);
		public Form_Wave Form;
		private Thread thread;

		public App() {
			MethodInfo main = typeof(Form_Wave).Assembly.GetType("DCS_2000E_Wave.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
			thread = new Thread(() => main.Invoke(null, null));
			// The file dialogs that Save fills in need a single-threaded apartment.
			thread.SetApartmentState(ApartmentState.STA);
			thread.IsBackground = true;
			thread.Start();
			// Waits up to 200 × 50 ms for the form to be open with a window handle, which Invoke
			// and BeginInvoke need.
			for (int i = 0; i < 200 && (Form == null || !Form.IsHandleCreated); i++) {
				Thread.Sleep(50);
				Form = Application.OpenForms.OfType<Form_Wave>().FirstOrDefault();
			}
			Assert.True(Until(() => Form.Visible));
		}
		/// <summary>
		/// The read is not marshalled; callers wrap it in Ui when it must happen on the UI thread.
		/// </summary>
		public T Get<T>(string name) {
			return (T)typeof(Form_Wave).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
		}
		public T Ui<T>(Func<T> read) {
			return (T)Form.Invoke(read);
		}
		/// <summary>
		/// BeginInvoke only queues, in order, so a click that opens a modal box or enters the
		/// streaming loop does not block the test.
		/// </summary>
		public void Post(Action action) {
			Form.BeginInvoke(action);
		}
		public void Click(string name) {
			Post(() => Get<Button>(name).PerformClick());
		}
		/// <summary>
		/// Each check runs on the UI thread, so a UI thread that stops pumping messages stalls this
		/// loop. A timeout returns false rather than throwing.
		/// </summary>
		public bool Until(Func<bool> condition, int seconds = 20) {
			DateTime end = DateTime.Now.AddSeconds(seconds);
			while (!Ui(condition)) {
				if (DateTime.Now > end)
					return false;
				Thread.Sleep(100);
			}
			return true;
		}
		public bool Exited() {
			return thread.Join(10000);
		}

		// -------------------------------------
		// Once the streaming loop sets the next picture's text, run an action
		// at the loop's own DoEvents, where a user's click lands
		// -------------------------------------
		public void AtNextPicture(Action action) {
			TextBox text = Get<TextBox>("txtReadBuf");
			// The handler is declared first so it can unsubscribe itself, which keeps the action
			// to one run. "#" begins the block header of Scope's screen answer.
			EventHandler once = null;
			once = (s, e) => {
				if (text.Text.StartsWith("#")) {
					text.TextChanged -= once;
					Post(action);
				}
			};
			Post(() => text.TextChanged += once);
		}

		// -------------------------------------
		// Modal boxes: a message box is closed, a save dialog gets a path
		// -------------------------------------
		public Form Dialog() {
			Form dialog = null;
			Assert.True(Until(() => (dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != Form && f.Visible)) != null));
			return dialog;
		}
		public string CloseMessage() {
			Form box = Dialog();
			return Ui(() => { string caption = box.Text; box.Close(); return caption; });
		}
		public void Save(string path) {
			Form dialog = Dialog();
			// Types the path into the focused box and presses the accept button. Tests delete the
			// file first, so its existence proves the save.
			Ui(() => { dialog.ActiveControl.Text = path; dialog.AcceptButton.PerformClick(); return true; });
			Assert.True(Until(() => File.Exists(path)));
		}

		// -------------------------------------
		// The stand-in's screen colours after the program's RGB565 rule
		// -------------------------------------
		public static Color Shown(ushort colour) {
			// Worked through: Background 0x0000 gives 14,6,14, Grid 0x4208 gives 142,134,142, and
			// Trace 0xffe0 gives 255,255,14.
			int b = Math.Min(255, (((colour & 0x1f) + 1) * 8 - 1) * 2);
			int g = Math.Min(255, ((((colour >> 5) & 0x3f) + 1) * 4 - 1) * 2);
			int r = Math.Min(255, ((((colour >> 11) & 0x1f) + 1) * 8 - 1) * 2);
			return Color.FromArgb(r, g, b);
		}
		public static void AssertScopeScreen(Image image) {
			Bitmap picture = new Bitmap(image);
			Assert.Equal(new Size(Scope.Width, Scope.Height), picture.Size);
			int[] colours = { Shown(Scope.Background).ToArgb(), Shown(Scope.Grid).ToArgb(), Shown(Scope.Trace).ToArgb() };
			// Row 1 lies above the trace, whose rows run from 240 − 2·100 = 40 to 440, so pixel
			// 80,1 is grid and pixel 1,1 is background.
			Assert.Equal(colours[1], picture.GetPixel(80, 1).ToArgb());
			Assert.Equal(colours[0], picture.GetPixel(1, 1).ToArgb());
			bool trace = false;
			for (int y = 0; y < picture.Height; y++) {
				for (int x = 0; x < picture.Width; x++) {
					int argb = picture.GetPixel(x, y).ToArgb();
					Assert.Contains(argb, colours);
					trace |= argb == colours[2];
				}
			}
			Assert.True(trace);
		}

		public void Dispose() {
			// Waits up to ten seconds for the title without the bracketed identity, then exits the
			// message loop.
			Form_Wave.loopflg = 1;
			if (thread.IsAlive) {
				Until(() => Form.Text == "DCS-2000E/1000B Picture Data", 10);
				Post(() => Application.Exit());
				thread.Join(10000);
			}
		}
	}

	// -------------------------------------
	// A scope on a slow link: the stand-in's answers, but each screen comes in two
	// parts, the first share of it at once and the rest after a pause
	// -------------------------------------
	public class SlowScope : IDisposable {
		public Socket Listener;
		private ManualResetEvent disposed = new ManualResetEvent(false);

		public SlowScope(EndPoint where, double share, int pause) {
			Listener = new Socket(where.AddressFamily, SocketType.Stream, ProtocolType.Unspecified);
			Listener.Bind(where);
			Listener.Listen(1);
			Thread thread = new Thread(() => {
				try {
					using (NetworkStream stream = new NetworkStream(Listener.Accept(), true)) {
						StreamReader reader = new StreamReader(stream, Encoding.ASCII);
						string line;
						while ((line = reader.ReadLine()) != null) {
							byte[] answer = App.Scope.Answer(line) ?? new byte[0];
							// Only the exact line "disp:outp?" is split. With share 0.75 the first
							// three quarters go out, and the rest follows after pause
							// milliseconds, or at once on Dispose.
							int first = line == "disp:outp?" ? (int)(answer.Length * share) : answer.Length;
							stream.Write(answer, 0, first);
							if (first < answer.Length)
								disposed.WaitOne(pause);
							stream.Write(answer, first, answer.Length - first);
						}
					}
				} catch (Exception) {
				}
			});
			thread.IsBackground = true;
			thread.Start();
		}
		public void Dispose() {
			// Closing the listener makes a still-waiting Accept throw, which the thread's catch
			// absorbs.
			disposed.Set();
			Listener.Close();
		}
	}
}
