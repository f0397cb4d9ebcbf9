using System.Drawing;
using System.IO;
using System.Net.Sockets;
using System.Windows.Forms;
using Xunit;

namespace DCS_2000E_Wave.Tests {
	// -------------------------------------
	// LAN: Start, Stop, SaveFile, a bad address
	// -------------------------------------
	public class LanTests {
		private static void StartLan(App app) {
			app.Post(() => {
				app.Get<TextBox>("txtIPadr1").Text = "127";
				app.Get<TextBox>("txtIPadr2").Text = "0";
				app.Get<TextBox>("txtIPadr3").Text = "0";
				app.Get<TextBox>("txtIPadr4").Text = "1";
				app.Get<TextBox>("txtIPport").Text = App.ScopePort.ToString();
			});
			app.Click("btnStartLan");
			Assert.True(app.Until(() => app.Form.Text == "DCS-2000E/1000B Picture Data [DCS-2204E ]"));
		}

		[Fact]
		public void StartDrawsTheScreenAgainAndAgainUntilStop() {
			using (App app = new App()) {
				PictureBox picture = app.Get<PictureBox>("pictureBox1");
				StartLan(app);
				Assert.True(app.Until(() => picture.Image != null));
				Image first = app.Ui(() => picture.Image);
				Assert.True(app.Until(() => picture.Image != first));
				App.AssertScopeScreen(app.Ui(() => picture.Image));
				app.Click("btnStopLan");
				Assert.True(app.Until(() => app.Form.Text == "DCS-2000E/1000B Picture Data"));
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
				StartLan(app);
				app.Post(() => save.Checked = true);
				app.Save(path);
				Assert.True(app.Until(() => !save.Checked));
				app.Click("btnStopLan");
			}
			using (Bitmap png = new Bitmap(path))
				Assert.Equal(new Size(800, 480), png.Size);
		}

		[Fact]
		public void EmptyAddressGivesOpenError() {
			using (App app = new App()) {
				app.Click("btnStartLan");
				Assert.Equal("Open Error", app.CloseMessage());
				Assert.True(app.Until(() => app.Get<Button>("btnStartLan").Enabled));
				Assert.Equal("Open error", app.Ui(() => app.Get<TextBox>("txtReadBuf").Text));
			}
		}
	}
}
