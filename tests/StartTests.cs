/*
 * Checks the idle form at start, the COM list rebuilt on reload, the view switch on double-click,
 * and both exit buttons.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace DCS_2000E_Wave.Tests {
	// -------------------------------------
	// Start, the COM port list, the two views, Exit
	// -------------------------------------
	public class StartTests {
		[Fact]
		public void StartsWithTitleIconAndComRow() {
			using (App app = new App()) {
				Assert.Equal("DCS-2000E/1000B Picture Data", app.Ui(() => app.Form.Text));
				Assert.NotNull(app.Ui(() => app.Form.Icon));
				Assert.True(app.Ui(() => app.Get<Button>("BtnOpenDev").Enabled && app.Get<ComboBox>("cmbCOMPorts").Enabled));
				Assert.False(app.Ui(() => app.Get<Button>("btnStopLan").Enabled || app.Get<Button>("btnCloseDev").Enabled));
			}
		}

		[Fact]
		public void ReloadComListsThePortsBothKnow() {
			// Builds the expected list from SerialPort's names joined with WMI instances on
			// DeviceID, each entry written as "port: Name".
			var expected = from port in SerialPort.GetPortNames()
						   from ManagementObject mo in new ManagementClass("Win32_SerialPort").GetInstances()
						   where (string)mo["DeviceID"] == port
						   select port + ": " + mo["Name"];
			using (App app = new App()) {
				ComboBox ports = app.Get<ComboBox>("cmbCOMPorts");
				// A stale entry proves the list is cleared before it is refilled. Both sides are
				// sorted ordinally, so their order does not count.
				app.Ui(() => { ports.Items.Add("stale"); return true; });
				app.Click("btnReloadCom");
				Assert.True(app.Until(() => !ports.Items.Contains("stale")));
				Assert.Equal(expected.OrderBy(s => s, StringComparer.Ordinal), app.Ui(() => ports.Items.Cast<string>().OrderBy(s => s, StringComparer.Ordinal).ToList()));
			}
		}

		[Fact]
		public void DoubleClickSwitchesComAndLanView() {
			// OnDoubleClick is protected, so it is called by reflection to raise a label's
			// DoubleClick. Picture tops of 4 and 44 tell the two views apart.
			MethodInfo doubleClick = typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance);
			using (App app = new App()) {
				PictureBox picture = app.Get<PictureBox>("pictureBox1");
				app.Post(() => doubleClick.Invoke(app.Get<Label>("label1"), new object[] { EventArgs.Empty }));
				Assert.True(app.Until(() => picture.Top == 4));
				app.Post(() => doubleClick.Invoke(app.Get<Label>("label2"), new object[] { EventArgs.Empty }));
				Assert.True(app.Until(() => picture.Top == 44));
			}
		}

		[Theory]
		[InlineData("btnExit")]
		[InlineData("btnExitLan")]
		public void ExitClosesTheProgram(string button) {
			using (App app = new App()) {
				app.Click(button);
				// Each exit button must end Main on its thread within ten seconds.
				Assert.True(app.Exited());
			}
		}
	}
}
