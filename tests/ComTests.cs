/*
 * Runs the program's COM path against a Unix socket given as the port name. The other end is the
 * shared Scope, a SlowScope that delays part of each screen, or a bound socket that never answers.
 * StartCom types the port and clicks open. StartScope also resets Scope's run state and record
 * length, which earlier tests leave changed, and waits for the identity in the title. Stop closes
 * the device and checks that the port is shut. Reads run inside AtNextPicture, on the UI thread
 * between two screens.
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using Mono.Unix;
using Xunit;

namespace DCS_2000E_Wave.Tests {
	// -------------------------------------
	// COM, through the serial stand-in to the scope stand-in's socket:
	// Start, Stop, Read wave, Read Pict, SaveFile, a port that never answers, a screen that comes in parts
	// -------------------------------------
	public class ComTests {
		private static void StartCom(App app, string port) {
			app.Post(() => app.Get<ComboBox>("cmbCOMPorts").Text = port);
			app.Click("BtnOpenDev");
		}
		private static void StartScope(App app) {
			App.Scope.Answer(":run");
			App.Scope.RecordLength = 1000;
			StartCom(app, App.ScopePath);
			// The bracket holds the second field of Scope's *idn? answer, so a match proves a
			// round trip over the port.
			Assert.True(app.Until(() => app.Form.Text == "DCS-2000E/1000B Picture Data [DCS-2204E ]"));
		}
		private static void Stop(App app) {
			app.Click("btnCloseDev");
			Assert.True(app.Until(() => app.Get<Button>("BtnOpenDev").Enabled && app.Form.Text == "DCS-2000E/1000B Picture Data"));
			Assert.False(app.Ui(() => app.Get<SerialPort>("serialPort1").IsOpen));
		}

		[Fact]
		public void StartStreamsTheScreenUntilStop() {
			using (App app = new App()) {
				PictureBox picture = app.Get<PictureBox>("pictureBox1");
				StartScope(app);
				// The program has set a 10000-point record through :acq:reco. A second Image
				// object then shows that the screen is redrawn.
				Assert.True(app.Until(() => App.Scope.RecordLength == 10000));
				Assert.True(app.Until(() => picture.Image != null));
				Image first = app.Ui(() => picture.Image);
				Assert.True(app.Until(() => picture.Image != first));
				App.AssertScopeScreen(app.Ui(() => picture.Image));
				Stop(app);
			}
		}

		[Fact]
		public void ReadWaveShowsTheRecordAndPlotsIt() {
			using (App app = new App()) {
				TextBox text = app.Get<TextBox>("txtReadBuf");
				short[] sent = null;
				string shown = null, wave = null;
				Bitmap plot = null;
				StartScope(app);
				app.AtNextPicture(() => {
					// The record is taken once, when the header of the :acq1:mem? answer first
					// appears in the box.
					text.TextChanged += (s, e) => {
						if (sent == null && text.Text.StartsWith("Format"))
							sent = App.Scope.Record();
					};
					// PerformClick runs synchronously here, so the text, wave and plot read next
					// are the results of this click.
					app.Get<Button>("btnRead").PerformClick();
					wave = app.Get<TextBox>("txtReadWave").Text;
					plot = new Bitmap(app.Get<PictureBox>("pictureBox1").Image);
					shown = text.Text;
				});
				Assert.True(app.Until(() => shown != null));
				string[] samples = wave.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
				Assert.Equal(sent.Select(v => v.ToString()), samples);
				// Every 40th sample lands in column i/40, at row (130 − v)/2 clamped to 0..130. A
				// sample of 100 gives row 15, and −100 gives row 115.
				for (int i = 0; i < sent.Length; i += 40)
					Assert.Equal(Color.OrangeRed.ToArgb(), plot.GetPixel(i / 40, Math.Min(130, Math.Max(0, (130 - sent[i]) / 2))).ToArgb());
				Assert.Equal(Color.Orange.ToArgb(), plot.GetPixel(125, 0).ToArgb());
				Assert.StartsWith("Format,1.0B;Memory Length,10000;", shown);
				// 10000 two-byte samples make the block header "#520000".
				Assert.Contains("20000", shown);
				Stop(app);
			}
		}

		[Fact]
		public void ReadPictDrawsOneScreen() {
			using (App app = new App()) {
				Image drawn = null;
				StartScope(app);
				app.AtNextPicture(() => {
					PictureBox picture = app.Get<PictureBox>("pictureBox1");
					Image before = picture.Image;
					app.Get<Button>("btnReadPict").PerformClick();
					// A new Image object after the synchronous click means this click drew one
					// screen.
					if (picture.Image != before)
						drawn = picture.Image;
				});
				Assert.True(app.Until(() => drawn != null));
				App.AssertScopeScreen(app.Ui(() => drawn));
				Stop(app);
			}
		}

		[Fact]
		public void SaveFileWritesTheWaveAsTextAndThePictureAsPng() {
			string wave = Path.Combine(Path.GetTempPath(), "com-test.txt");
			string png = Path.Combine(Path.GetTempPath(), "com-test.png");
			File.Delete(wave);
			File.Delete(png);
			using (App app = new App()) {
				CheckBox save = app.Get<CheckBox>("checkBox1");
				StartScope(app);
				app.AtNextPicture(() => {
					// The Read then opens two save dialogs, answered with the text path first and
					// the PNG path second.
					save.Checked = true;
					app.Get<Button>("btnRead").PerformClick();
				});
				app.Save(wave);
				app.Save(png);
				Assert.True(app.Until(() => !save.Checked));
				Stop(app);
			}
			// The text is read as Shift_JIS. Its first line is the header, and 10000 further lines
			// parse as samples.
			string[] lines = File.ReadAllText(wave, Encoding.GetEncoding("Shift_JIS")).Split(new[] { "\r\n" }, StringSplitOptions.None);
			Assert.StartsWith("Format,1.0B;Memory Length,10000;", lines[0]);
			Assert.Equal(10000, lines.Skip(1).Count(line => short.TryParse(line, out short v)));
			using (Bitmap picture = new Bitmap(png))
				Assert.Equal(new Size(800, 480), picture.Size);
		}

		[Fact]
		public void ScreenThatComesInPartsIsDrawnWhole() {
			string path = Path.Combine(Path.GetTempPath(), "DCS-slow-" + System.Diagnostics.Process.GetCurrentProcess().Id);
			File.Delete(path);
			using (App app = new App())
			using (new SlowScope(new UnixEndPoint(path), 0.75, 500)) {
				PictureBox picture = app.Get<PictureBox>("pictureBox1");
				StartCom(app, path);
				Assert.True(app.Until(() => picture.Image != null));
				App.AssertScopeScreen(app.Ui(() => picture.Image));
				Stop(app);
			}
		}

		[Fact]
		public void PortThatNeverAnswersGivesOpenError() {
			string path = Path.Combine(Path.GetTempPath(), "DCS-silent-" + System.Diagnostics.Process.GetCurrentProcess().Id);
			File.Delete(path);
			using (Socket silent = new Socket(AddressFamily.Unix, SocketType.Stream, ProtocolType.Unspecified))
			using (App app = new App()) {
				// The socket is bound and listening but never accepts, so nothing answers the
				// program's first command.
				silent.Bind(new UnixEndPoint(path));
				silent.Listen(1);
				StartCom(app, path);
				// The program reports "Open Error" and must leave the port closed and the COM row
				// usable again.
				Assert.Equal("Open Error", app.CloseMessage());
				Assert.True(app.Until(() => app.Get<Button>("BtnOpenDev").Enabled && app.Get<ComboBox>("cmbCOMPorts").Enabled));
				Assert.False(app.Ui(() => app.Get<SerialPort>("serialPort1").IsOpen || app.Get<Button>("btnCloseDev").Enabled));
			}
		}
	}
}
