using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace DCS_2000E_Wave.Tests {
	// -------------------------------------
	// LAN: Start, Stop, SaveFile, a bad address, a screen that comes late or not at all
	// -------------------------------------
	public class LanTests {
		private static void ClickStart(App app, int port) {
			app.Post(() => {
				app.Get<TextBox>("txtIPadr1").Text = "127";
				app.Get<TextBox>("txtIPadr2").Text = "0";
				app.Get<TextBox>("txtIPadr3").Text = "0";
				app.Get<TextBox>("txtIPadr4").Text = "1";
				app.Get<TextBox>("txtIPport").Text = port.ToString();
			});
			app.Click("btnStartLan");
		}
		private static void StartLan(App app, int port) {
			ClickStart(app, port);
			Assert.True(app.Until(() => app.Form.Text == "DCS-2000E/1000B Picture Data [DCS-2204E ]"));
		}

		[Fact]
		public void StartDrawsTheScreenAgainAndAgainUntilStop() {
			using (App app = new App()) {
				PictureBox picture = app.Get<PictureBox>("pictureBox1");
				StartLan(app, App.ScopePort);
				Assert.True(app.Until(() => picture.Image != null));
				Image first = app.Ui(() => picture.Image);
				Assert.True(app.Until(() => picture.Image != first));
				App.AssertScopeScreen(app.Ui(() => picture.Image));
				app.Click("btnStopLan");
				Assert.True(app.Until(() => app.Form.Text == "DCS-2000E/1000B Picture Data"));
				// After Stop, the TCP client field is cleared and the address row is editable
				// again.
				Assert.Null(app.Ui(() => app.Get<TcpClient>("m_TcpClient")));
				Assert.True(app.Ui(() => app.Get<Button>("btnStartLan").Enabled && app.Get<TextBox>("txtIPadr1").Enabled));
			}
		}

		[Fact]
		public void SaveFileWritesThePictureAsPng() {
			string path = Path.Combine(Path.GetTempPath(), "lan-test.png");
			File.Delete(path);
			using (App app = new App()) {
				CheckBox save = app.Get<CheckBox>("checkBox2");
				StartLan(app, App.ScopePort);
				// The box is checked during streaming, so the next screen asks for a PNG path.
				app.Post(() => save.Checked = true);
				app.Save(path);
				Assert.True(app.Until(() => !save.Checked));
				app.Click("btnStopLan");
			}
			using (Bitmap png = new Bitmap(path))
				Assert.Equal(new Size(800, 480), png.Size);
		}

		[Fact]
		public void ScreenThatComesInPartsIsDrawnWhole() {
			using (App app = new App())
			using (SlowScope slow = new SlowScope(new IPEndPoint(IPAddress.Loopback, 0), 0.75, 500)) {
				PictureBox picture = app.Get<PictureBox>("pictureBox1");
				StartLan(app, ((IPEndPoint)slow.Listener.LocalEndPoint).Port);
				Assert.True(app.Until(() => picture.Image != null));
				App.AssertScopeScreen(app.Ui(() => picture.Image));
				app.Click("btnStopLan");
			}
		}

		[Fact]
		public void StopEndsTheLoopWhileTheScreenHasNotCome() {
			using (App app = new App())
			using (SlowScope silent = new SlowScope(new IPEndPoint(IPAddress.Loopback, 0), 0, Timeout.Infinite)) {
				// read off the UI thread, which must not be held waiting for the screen
				Func<Func<bool>, bool> soon = (condition) => {
					// Polls up to 50 × 100 ms. Get reads the field directly, without Invoke.
					for (int i = 0; i < 50 && !condition(); i++)
						Thread.Sleep(100);
					return condition();
				};
				ClickStart(app, ((IPEndPoint)silent.Listener.LocalEndPoint).Port);
				// Share 0 and an infinite pause send no screen bytes until Dispose, so the stream
				// is open and the screen is still pending when Stop is clicked.
				Assert.True(soon(() => app.Get<NetworkStream>("m_NetworkStream") != null));
				app.Click("btnStopLan");
				// Stop must clear the stream while the screen is still pending; only after that is
				// the UI thread polled.
				Assert.True(soon(() => app.Get<NetworkStream>("m_NetworkStream") == null));
				Assert.True(app.Until(() => app.Form.Text == "DCS-2000E/1000B Picture Data" && app.Get<Button>("btnStartLan").Enabled));
			}
		}

		[Fact]
		public void EmptyAddressGivesOpenError() {
			using (App app = new App()) {
				// No address was typed, so Start fails. The message box caption and the read
				// buffer differ in case.
				app.Click("btnStartLan");
				Assert.Equal("Open Error", app.CloseMessage());
				Assert.True(app.Until(() => app.Get<Button>("btnStartLan").Enabled));
				Assert.Equal("Open error", app.Ui(() => app.Get<TextBox>("txtReadBuf").Text));
			}
		}
	}
}
