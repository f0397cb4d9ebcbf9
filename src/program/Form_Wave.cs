/*
 * Fetches screen images and waveform memory from an instrument and draws them in pictureBox1, over
 * either a serial port or a TCP socket. On the serial side, BtnOpenDev_Click opens the port,
 * checks the identity reply and sets the record length. It then loops on ReadPicture until loopflg
 * becomes nonzero. On the LAN side, btnStartLan_Click connects, checks identity, and loops sending
 * "disp:outp?" and decoding the reply in SocketReadBinaryPict. Both loops run on the UI thread and
 * call Application.DoEvents, so a Stop click can set the shared static loopflg while a loop is
 * running. Images arrive as a "#"-prefixed length header followed by 4-byte run records.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.Management;
using System.Text;
using System.Text.RegularExpressions;
using System.Net.Sockets;          //Socket Transaction
using System.Diagnostics;
using System.Linq;

namespace DCS_2000E_Wave {
	public partial class Form_Wave : Form {
		/// <summary>
		/// 10000; sent as the record length with ":acq:reco", used as the sample count in
		/// btnRead_Click, and used as the byte threshold for bulk reads in ReadPicture.
		/// </summary>
		public const int mem_length = 100000/10;
		/// <summary>
		/// Zero keeps the serial and LAN read loops running; any nonzero value ends them. It is set
		/// by the Stop buttons and by read errors in ReadPicture.
		/// </summary>
		public static int loopflg;
		/// <summary>
		/// Set by SocketOpen and reset to null by SocketClose, SocketOpen failures and
		/// btnExitLan_Click.
		/// </summary>
		private TcpClient m_TcpClient;
		private NetworkStream m_NetworkStream; 
		public Form_Wave() {
			InitializeComponent();
			cmbCOMPorts.Enabled = true;
			btnCloseDev.Enabled = false;
			btnRead.Enabled = false;
            btnReadPict.Enabled = false;
			BtnOpenDev.Enabled = true;
			btnReloadCom.Enabled = true;
			btnExit.Enabled = true;
			// Fills the port list; if no port pairs with a device entry, the combo stays empty and
			// nothing is selected.
			ComReload();

			// Lan

			btnExitLan.Enabled = true;
			btnStartLan.Enabled = true;
			btnStopLan.Enabled = false;
		    txtIPadr1.Text = "";
			txtIPadr2.Text = "";
			txtIPadr3.Text = "";
			txtIPadr4.Text = "";
			// The IP octet boxes start empty, so the user must type all four parts before Start
			// builds an address.
			txtIPport.Text = "3000";



		}
		// -------------------------------------
		// COM Port ReOpen
		// -------------------------------------
		private void BtnOpenDev_Click(object sender, EventArgs e) {
			txtReadBuf.Text = "";
			txtReadWave.Text = "";
			string[] tmp = cmbCOMPorts.Text.Split(':');
			// The port name is the text before the first ':' of the entry ComReload built, e.g.
			// "COM3: USB Serial Port (COM3)" gives "COM3".
			serialPort1.PortName = tmp[0];
			serialPort1.BaudRate = 9600;
			serialPort1.DataBits = 8;
			serialPort1.Parity = Parity.None;
			serialPort1.StopBits = StopBits.One;
			serialPort1.Handshake = Handshake.None;
			serialPort1.ReadTimeout = 3000;
			serialPort1.WriteTimeout = 500;
			serialPort1.ReadBufferSize = 106000;
			serialPort1.NewLine = "\n";
			serialPort1.Open();
			serialPort1.DiscardInBuffer();
			cmbCOMPorts.Enabled = false;
			// FS02 Reopen Scan
			System.Threading.Thread.Sleep(300);
			while (serialPort1.BytesToRead != 0) {
				serialPort1.DiscardInBuffer();
				System.Threading.Thread.Sleep(100);
			}
			serialPort1.WriteLine("*idn?");
			System.Threading.Thread.Sleep(50);
			try {
				// A ReadLine timeout (3000 ms) or a reply without a comma (str[1] throws) both
				// land in the catch, which closes the port and restores the idle button state.
				txtReadBuf.Text = serialPort1.ReadLine();
				string[] str = txtReadBuf.Text.Split(',');
				this.Text = this.Text + " [" + str[1] + " ]";
				BtnOpenDev.Enabled = false;
				btnCloseDev.Enabled = true;
				btnRead.Enabled = true;
	            btnReadPict.Enabled = true;
				btnReloadCom.Enabled = false;
				btnExit.Enabled = false;
			} catch (Exception ex) {
				MessageBox.Show(ex.Message,"Open Error",MessageBoxButtons.OK,MessageBoxIcon.Stop);
				serialPort1.Close();	
				cmbCOMPorts.Enabled = true;
				btnCloseDev.Enabled = false;
				btnRead.Enabled = false;
			    btnReadPict.Enabled = false;
				BtnOpenDev.Enabled = true;
				btnReloadCom.Enabled = true;
				btnExit.Enabled = true;
				return;
			}
			// Once identity is confirmed, the record length is set and ReadPicture repeats until
			// btnCloseDev_Click or a read error sets loopflg.
			serialPort1.WriteLine(":acq:reco " + mem_length.ToString());
			System.Threading.Thread.Sleep(50);
			loopflg = 0;
			while (loopflg == 0) {
				Application.DoEvents();
				ReadPicture();
			}
			serialPort1.Close();
			cmbCOMPorts.Enabled = true;
			btnCloseDev.Enabled = false;
			btnRead.Enabled = false;
			btnReadPict.Enabled = false;
			BtnOpenDev.Enabled = true;
			btnReloadCom.Enabled = true;
			// Resets the red Stop colour; btnExit_Click only exits while this colour is Control.
			btnCloseDev.BackColor = Color.FromKnownColor(KnownColor.Control);
			btnExit.Enabled = true;
			this.Text = "DCS-2000E/1000B Picture Data";
		}

		// -------------------------------------
		// Close
		// -------------------------------------
		private void btnCloseDev_Click(object sender, EventArgs e) {
			// Only raises the flag; the loop in BtnOpenDev_Click notices it after the current
			// ReadPicture returns and does the closing itself.
			loopflg = 1;
			btnCloseDev.BackColor = Color.FromArgb(0xff, 0x00, 0x00);
		}

		// -------------------------------------
		// Read Waveform
		// -------------------------------------
		private void btnRead_Click(object sender, EventArgs e) {
			// Halts acquisition, requests channel 1 memory, shows the first text line of the
			// reply, then reads a binary block and plots it.
			string rstr="";
			int headlen;
			byte[] dat = new byte[mem_length * 2 +4];
			int[] buf = new int[mem_length +2];
			serialPort1.DiscardInBuffer();
				serialPort1.WriteLine(":stop");
				System.Threading.Thread.Sleep(150);
				serialPort1.WriteLine(":acq1:mem?");
				System.Threading.Thread.Sleep(250);
				try {
					rstr = serialPort1.ReadLine();
				} catch (Exception ex) {
					MessageBox.Show(ex.Message,"Open Error",MessageBoxButtons.OK,MessageBoxIcon.Stop);
					rstr="";
				}
			txtReadBuf.Text = rstr;
			txtReadWave.Text = "";
			Stopwatch sw1 = Stopwatch.StartNew();
			btnRead.Enabled = false;
			btnReadPict.Enabled = false;
			btnCloseDev.Enabled = false;

			try {
				for (int i = 0; i < 10; i++) {
					System.Threading.Thread.Sleep(100);
					if (serialPort1.BytesToRead > 1000) {
						break;
					}
				}
				// Header DD  #DDDDDDDDDD
				serialPort1.Read(dat, 0, 2);
				// dat is freshly allocated, so dat[2] is zero and this yields the ASCII digit
				// after '#' minus 48; "#5" gives 53 - 48 = 5 header digits.
				headlen = System.BitConverter.ToInt16(dat, 1) - 48;
				serialPort1.Read(dat,0,headlen);
				rstr = System.Text.Encoding.ASCII.GetString(dat);
				headlen = int.Parse(rstr);
				txtReadBuf.Text += rstr;
				Application.DoEvents();

				// Collects whatever is waiting every 100 ms until at least mem_length * 2 = 20000
				// bytes are in dat, then discards any excess.
				int waiting = 0;
				int len = 0;
				while (len < mem_length * 2) {
					if (serialPort1.BytesToRead > 1) {
						waiting = serialPort1.BytesToRead;
						serialPort1.Read(dat, len, waiting);
						len += waiting;
					}
					System.Threading.Thread.Sleep(100);
				}
				while (serialPort1.BytesToRead > 0) {
					serialPort1.DiscardInBuffer();
				}
				sw1.Stop();
				txtReadBuf.Text += ", " + len.ToString() + ", " + sw1.Elapsed.ToString();
				Application.DoEvents();

				sw1.Start();
				serialPort1.WriteLine(":run");
			} catch (Exception ex) {
				MessageBox.Show(ex.Message,"Open Error",MessageBoxButtons.OK,MessageBoxIcon.Stop);
			}
			rstr = "";
			// Samples arrive high byte first; swapping each pair lets BitConverter read them as
			// signed 16-bit values, e.g. 0x00,0x64 becomes 100. headlen is reused as the swap
			// temporary.
			for (int i = 0; i < mem_length; i++) {
				headlen = dat[i * 2];
				dat[i * 2]     = dat[i * 2 + 1];
				dat[i * 2 + 1] = (byte)headlen;
				buf[i] = System.BitConverter.ToInt16(dat, i * 2);
				rstr +=  "\r\n" + buf[i];
				Application.DoEvents();
			}
			txtReadWave.Text = rstr + "\r\n";

			// Draws a 250 x 130 frame (mem_length/40 wide), then plots 40 samples per column at y
			// = (130 - value)/2 clamped to 0..130; value 30 gives 50, value -200 gives 165,
			// clamped to 130.
			Bitmap bmp2 = new Bitmap(pictureBox1.Width, pictureBox1.Height);
			Graphics g2 = Graphics.FromImage(bmp2);
			g2.DrawLine(System.Drawing.Pens.Orange, 0, 0, 0, 130);
			g2.DrawLine(System.Drawing.Pens.Orange, 0, 0, mem_length/40, 0);
			g2.DrawLine(System.Drawing.Pens.Orange, mem_length/40, 130, mem_length/40,0);
			g2.DrawLine(System.Drawing.Pens.Orange, mem_length/40, 130, 0, 130);
			g2.Dispose();
			Color c = Color.OrangeRed;
			for (int i = 0; i < mem_length; i++) {
				headlen = (130 - buf[i])/2;
				if (headlen < 0)
					headlen = 0;
				if (headlen > 130)
					headlen = 130;
				bmp2.SetPixel(i / 40, headlen, c);
				Application.DoEvents();
			}
			pictureBox1.Image = bmp2;
			sw1.Stop();
			txtReadBuf.Text += ", " + sw1.Elapsed.ToString();
			btnRead.Enabled = true;
			btnReadPict.Enabled = true;
			btnCloseDev.Enabled = true;
			// When checked, saves the header text and the sample list together as a Shift_JIS text
			// file.
			if (checkBox1.Checked){
				SaveFileDialog sfd2 = new SaveFileDialog();
				sfd2.Title = "Save Wave data to File";
				sfd2.Filter = "TEXT File|*.txt|All File|*.*";
				sfd2.OverwritePrompt = true;
				if (sfd2.ShowDialog() == DialogResult.OK) {
					StreamWriter sw = new StreamWriter(sfd2.FileName, false, System.Text.Encoding.GetEncoding("Shift_JIS"));
					sw.Write(txtReadBuf.Text);
					sw.Write(txtReadWave.Text);
					sw.Close();
				}
				sfd2.Dispose();
			}
		}

		// -------------------------------------
		// Read Picture
		// -------------------------------------
		private void btnReadPict_Click(object sender, EventArgs e) {
			ReadPicture(); // Stop操作以降から作成
		}
		/// <summary>
		/// Sends "disp:outp?", waits up to 100 polls of 50 ms for more than 100 bytes, then parses
		/// the same "#&lt;n&gt;&lt;length&gt;" header as btnRead_Click.
		/// </summary>
		private void ReadPicture() {
			string rstr="";
			int strlen;
			byte[] dat = new byte[110];
			Stopwatch sw1 = Stopwatch.StartNew();
			serialPort1.DiscardInBuffer();
			serialPort1.WriteLine("disp:outp?");
			Application.DoEvents();
			System.Threading.Thread.Sleep(50);
			btnRead.Enabled = false;
			btnReadPict.Enabled = false;

			try {
				for (int i = 0; i < 100; i++) {
					System.Threading.Thread.Sleep(50);
					if (serialPort1.BytesToRead > 100) {
						break;
					}
				}
				serialPort1.Read(dat, 0, 2);
				strlen = System.BitConverter.ToInt16(dat, 1) - 48;
				serialPort1.Read(dat,0,strlen);
				rstr = System.Text.Encoding.ASCII.GetString(dat);
				strlen = int.Parse(rstr);
				txtReadBuf.Text = "#" + rstr + "\r\n";
				byte[] indat = new byte[strlen + 2];
				int insize = 0;
				int readbytes = 0;
				int loopcnt = 0;
                // Reads in bulk only when more than mem_length bytes are waiting. If the remainder
                // would complete the image, it leaves the loop and reads the rest below. After 80
                // idle polls (about 8 s), it reports an error and sets loopflg to end the serial
                // loop.
                while (insize < strlen) {
					loopcnt ++;
					System.Threading.Thread.Sleep(100);
					if (serialPort1.BytesToRead > mem_length) {
						readbytes = serialPort1.BytesToRead;
						serialPort1.Read(indat, insize, readbytes);
						insize += readbytes;
						loopcnt = 0;
					} else if(insize + serialPort1.BytesToRead > strlen) {
						break;
					} else if(loopcnt > 80) {
						loopflg = 1;
						MessageBox.Show("ERR","Trance Error",MessageBoxButtons.OK,MessageBoxIcon.Stop);
						break;
                    }
                }
                readbytes = serialPort1.BytesToRead;
                if (readbytes > 0)
                serialPort1.Read(indat, insize,serialPort1.BytesToRead);
                insize += readbytes;

				// Each 4-byte record is a little-endian run count followed by an RGB565 colour.
				// Each 5-bit channel v becomes ((v+1)*8-1)*2 and the 6-bit channel ((v+1)*4-1)*2,
				// clamped to 255. Blue 0 gives 14, blue 15 gives 254, blue 31 gives 510, clamped
				// to 255.
				if (insize >= strlen) {
					// ここから picture ができる
					Bitmap pbmp2 = new Bitmap(800, 480);
					Color pc;
					int x = 0;
					int y = 0;
					int pixelcnt = 0;
					int r, g, b;
					for (int i = 0; i < strlen; i+=4) {
						pixelcnt = indat[i] + indat[i + 1] * 256;
						int work = indat[i + 2] + indat[i + 3] * 256;
						b = ((work & 0x1f) + 1) * 8 - 1;

                        g = (((work >> 5) & 0x3f) + 1) * 4 -1;
                        r = (((work >> 11) & 0x1f) + 1) * 8 -1;
                        b *= 2;
                        if (b > 255) b = 255;
                        g *= 2;
                        if (g > 255) g = 255;
                        r *= 2;
                        if (r > 255) r = 255;
						pc = Color.FromArgb(r, g, b);
						// Runs fill pixels left to right, wrap at column 800, and stop once row
						// 480 is reached, so extra data is ignored.
						for (int j = 0; j < pixelcnt; j++) {
							pbmp2.SetPixel(x, y, pc);
							x += 1;
							if (x >= 800) {
								x = 0;
								y += 1;
							}
							if (y >= 480) break;
					}
						if (y >= 480) break;
				}
					sw1.Stop();
					txtReadBuf.Text += " " + sw1.Elapsed.ToString() + "\r\n";
					btnRead.Enabled = true;
					btnReadPict.Enabled = true;
					pictureBox1.Image = pbmp2;
					if (checkBox1.Checked){
					SaveFileDialog sfd = new SaveFileDialog();
					sfd.Title = "Save Image to File";
					sfd.Filter = "PNG File|*.png|All File|*.*";
					sfd.OverwritePrompt = true;
					if (sfd.ShowDialog() == DialogResult.OK) {
						pbmp2.Save(sfd.FileName, System.Drawing.Imaging.ImageFormat.Png);
					}
					sfd.Dispose();
					}
					// Unchecking after each image means the save dialog appears once, not on every
					// pass of the repeating loop.
					checkBox1.Checked = false;
			   }
				btnRead.Enabled = true;
				btnReadPict.Enabled = true;
			} catch (Exception ex) { 
				MessageBox.Show(ex.Message,"Trance Error",MessageBoxButtons.OK,MessageBoxIcon.Stop);
			    // Any exception also ends the serial loop, so the port is closed by
			    // BtnOpenDev_Click.
			    loopflg = 1;
            }
		}
		// -------------------------------------
		// Reload serial port
		// -------------------------------------
		private void ComReload() {
			cmbCOMPorts.Items.Clear();
			List<string> lst = new List<string>(SerialPort.GetPortNames());
			var moc = new System.Management.ManagementClass("Win32_SerialPort").GetInstances();
			foreach (var item in from str in lst
					from System.Management.ManagementObject mo in moc
					let devName = mo["Name"].ToString()
					let devID = mo["DeviceID"].ToString()
					where Regex.IsMatch(devName, str + "[^0-9]")
					select new { str, devName }) {
				cmbCOMPorts.Items.Add(item.str + ": " + item.devName);
			}
			if (cmbCOMPorts.Items.Count > 0)
				cmbCOMPorts.SelectedIndex = 0;
		}
		private void btnReloadCom_Click(object sender, EventArgs e) {
			ComReload();
		}
		private void btnExit_Click(object sender, EventArgs e) {
			// btnExit is disabled while a serial session runs; this colour check also blocks exit
			// while a stop is pending.
			if(btnCloseDev.BackColor == Color.FromKnownColor(KnownColor.Control)) 
				Application.Exit();
		}

		// -------------------------------------
		// LAN Read Picture
		// -------------------------------------
		private void btnStartLan_Click(object sender, EventArgs e) {
			// series becomes 1 when the second identity field contains "-1" after its first
			// character, which adds 250 ms per frame before reading.
			int series = 2;
			btnExitLan.Enabled = false;
			btnStopLan.Enabled = true;
			btnStartLan.Enabled = false;
			txtIPadr1.Enabled = false;
			txtIPadr2.Enabled = false;
			txtIPadr3.Enabled = false;
			txtIPadr4.Enabled = false;
			txtIPport.Enabled = false;
			string ipadr = txtIPadr1.Text + "." + txtIPadr2.Text + "." + txtIPadr3.Text + "." + txtIPadr4.Text;
			txtReadBuf.Text = "";
			if (SocketOpen(ipadr, txtIPport.Text)) {
				System.Threading.Thread.Sleep(100);
				SocketSendData("*IDN?" + "\n");
				System.Threading.Thread.Sleep(500);
				// SocketReadString only overwrites txtReadBuf when data is waiting, so the second
				// read keeps the first reply if nothing more arrived.
				SocketReadString();
				if(txtReadBuf.Text != "") {
					System.Threading.Thread.Sleep(500);
					SocketReadString();
				}
				if(txtReadBuf.Text != "") {
					string[] str = txtReadBuf.Text.Split(',');
					this.Text = this.Text + " [" + str[1] + " ]";
					txtReadBuf.Text = "";
					if(str[1].IndexOf("-1")>0) series = 1;
					loopflg = 0;
					// Each pass requests one screen and decodes it; btnStopLan_Click ends the loop
					// through loopflg.
					while (loopflg == 0) {
						SocketSendData("disp:outp?" + "\n");
						System.Threading.Thread.Sleep(250);
						if(series==1) System.Threading.Thread.Sleep(250);
						SocketReadBinaryPict();
						Application.DoEvents();
					}
				} else {
					SocketClose();
				}
			} else {
				txtReadBuf.Text = "Open error";
				MessageBox.Show("Open Error","Open Error",MessageBoxButtons.OK,MessageBoxIcon.Stop);
			}
			// SocketClose can run a second time after the else branch because it checks for null
			// first.
			SocketClose();
			btnExitLan.Enabled = true;
			btnStartLan.Enabled = true;
			btnStopLan.Enabled = false;
			this.Text = "DCS-2000E/1000B Picture Data";
			txtIPadr1.Enabled = true;
			txtIPadr2.Enabled = true;
			txtIPadr3.Enabled = true;
			txtIPadr4.Enabled = true;
			txtIPport.Enabled = true;
		}
		private void btnStopLan_Click(object sender, EventArgs e) {
			btnExitLan.Enabled = true;
			btnStartLan.Enabled = true;
			btnStopLan.Enabled = false;
			// The waits inside SocketReadBinaryPict also check loopflg, so a stop takes effect
			// mid-frame as well.
			loopflg = 1;
			txtIPadr1.Enabled = true;
			txtIPadr2.Enabled = true;
			txtIPadr3.Enabled = true;
			txtIPadr4.Enabled = true;
			txtIPport.Enabled = true;
		}
		private void btnExitLan_Click(object sender, EventArgs e) {
			m_NetworkStream = null;
			m_TcpClient = null;
			Application.Exit();
		}
		/// <summary>
		/// Returns false on any failure, including a non-numeric port text in Convert.ToInt32. Both
		/// fields are left null in that case.
		/// </summary>
		private bool SocketOpen(string strIpAddress, string IPv4_Port) {
			m_NetworkStream = null;
			m_TcpClient = null;
			Application.DoEvents();
			try  {
				m_TcpClient = new TcpClient();
				Application.DoEvents();
				m_TcpClient.Connect(strIpAddress, Convert.ToInt32(IPv4_Port));
				m_NetworkStream = m_TcpClient.GetStream();
				m_TcpClient.ReceiveBufferSize = 510000;
				return true;
			} catch (Exception) {
				m_NetworkStream = null;
				m_TcpClient = null;
				return false;
			}
		}
		/// <summary>
		/// The stream is closed only while the client still reports Connected; both fields become
		/// null in every case.
		/// </summary>
		private void SocketClose() {
			if (m_TcpClient != null) {
				if (m_TcpClient.Connected) {
					m_NetworkStream.Close();
					m_TcpClient.Close();
				}
			}
			m_NetworkStream = null;
			m_TcpClient = null;
			GC.Collect(3);
		}
		private void SocketSendData(string buf) {
			// Text is encoded as Shift-JIS; an empty string sends nothing.
			if (buf.Length > 0) {
				byte[] sendBytes = Encoding.GetEncoding("SHIFT-JIS").GetBytes(buf);
				m_NetworkStream.Write(sendBytes, 0, sendBytes.GetLength(0));
				m_NetworkStream.Flush();
			}
		}
		/// <summary>
		/// Reads one byte at a time until a line feed (10), which stays in the result. It does
		/// nothing if no bytes are waiting on entry, and it blocks on Read if a line never ends.
		/// </summary>
		private void SocketReadString() {
			int available = m_TcpClient.Available;          
			byte[] b = new byte[available];
			MemoryStream ms = new MemoryStream();  
			Encoding enc = Encoding.UTF8;
			if (available > 0) {
				do {
					m_NetworkStream.Read(b, 0, 1);
					ms.Write(b, 0, 1);
				} while (b[0] != 10);
				txtReadBuf.Text = enc.GetString(ms.GetBuffer(), 0, (int)ms.Length);
				ms.Close();
			}
		}
		/// <summary>
		/// Waits for at least 10 bytes or a stop, then accepts a "#&lt;d&gt;" header only when d is
		/// 5 to 7. The 12-byte buf01 holds up to 7 digits.
		/// </summary>
		private void SocketReadBinaryPict() {
			int ln = 10;
			byte[] buf01 = new byte[ln + 2];
			byte[] bufx = new byte[655350];
			MemoryStream ms = new MemoryStream();  
			Encoding enc = Encoding.UTF8;
			while (m_TcpClient.Available <  ln && loopflg == 0) {
				System.Threading.Thread.Sleep(100);
				Application.DoEvents();
			}
			if (m_TcpClient.Available >= ln) {
				m_NetworkStream.Read(buf01, 0, 2);
				ms.Write(buf01, 0, 2);
				int digits = buf01[1] - 48;
				if (digits > 4 && digits < 8) {
					m_NetworkStream.Read(buf01, 0, digits);
					ms.Write(buf01, 0, digits);
					ms.Close();
					int parsedLen;
					// An unparsable or non-positive length drains up to 655350 waiting bytes, so
					// the next frame starts on a fresh header.
					if (!int.TryParse(enc.GetString(ms.GetBuffer(), 2, digits), out parsedLen) || parsedLen <= 0) {
						if (m_TcpClient.Available > 0)
							m_NetworkStream.Read(bufx, 0, Math.Min(m_TcpClient.Available, bufx.Length));
						return;
					}
					ln = parsedLen;
					byte[] bufp = new byte[ln + 2];
					int got = 0;
					while (got < ln && loopflg == 0) {
						if (m_TcpClient.Available > 0) {
							got += m_NetworkStream.Read(bufp, got, ln - got);
						} else {
							System.Threading.Thread.Sleep(10);
							Application.DoEvents();
						}
					}
					// A stop during the payload read leaves the frame incomplete; it is dropped
					// without drawing.
					if (got < ln) return;
					Application.DoEvents();
					// Fewer than 10 trailing bytes, such as a line terminator, are discarded here.
					if (m_TcpClient.Available > 0 && m_TcpClient.Available < 10) 
						m_NetworkStream.Read(buf01, 0, m_TcpClient.Available);
					Bitmap pbmp2 = new Bitmap(800, 480);
					Color pc;
					int x = 0;
					int y = 0;
					int pixelcnt = 0;
					int r, g, b;
					// Same run-length and RGB565 decoding as ReadPicture. The bufp.Length check
					// keeps a length that is not a multiple of 4 from reading past the array.
					for (int i = 0; i < ln && i + 3 < bufp.Length; i+=4) {
						pixelcnt = bufp[i] + bufp[i + 1] * 256;
						int work = bufp[i + 2] + bufp[i + 3] * 256;
						b = ((work & 0x1f) + 1) * 8 - 1;

                        g = (((work >> 5) & 0x3f) + 1) * 4 -1;
                        r = (((work >> 11) & 0x1f) + 1) * 8 -1;
                        b *= 2;
                        if (b > 255) b = 255;
                        g *= 2;
                        if (g > 255) g = 255;
                        r *= 2;
                        if (r > 255) r = 255;
						pc = Color.FromArgb(r, g, b);
						for (int j = 0; j < pixelcnt; j++) {
							pbmp2.SetPixel(x, y, pc);
							x += 1;
							if (x >= 800) {
								x = 0;
								y += 1;
							}
							if (y >= 480) break;
						}
						if (y >= 480) break;
					}
					pictureBox1.Image = pbmp2;
					Application.DoEvents();
				// A checked SaveFile box saves this one frame as PNG and is then cleared.
				if (checkBox2.Checked){
					SaveFileDialog sfd = new SaveFileDialog();
					sfd.Title = "Save Image to File";
					sfd.Filter = "PNG File|*.png|All File|*.*";
					sfd.OverwritePrompt = true;
					if (sfd.ShowDialog() == DialogResult.OK) {
						pbmp2.Save(sfd.FileName, System.Drawing.Imaging.ImageFormat.Png);
					}
					sfd.Dispose();
					checkBox2.Checked = false;
				}
					txtReadBuf.Text += DateTime.Now + "\r\n";
				}
				if (m_TcpClient.Available > 0) 
					m_NetworkStream.Read(bufx, 0, Math.Min(m_TcpClient.Available, bufx.Length));
			}
		}

		/// <summary>
		/// Moves the picture to y = 44 while the LAN side is idle; label1_DoubleClick moves it to y
		/// = 4 while the serial side is idle.
		/// </summary>
		private void label2_DoubleClick(object sender, EventArgs e) {
			if (btnStartLan.Enabled)
				pictureBox1.Top = 44;
		}

		private void label1_DoubleClick(object sender, EventArgs e) {
			if (BtnOpenDev.Enabled)
				pictureBox1.Top = 4;
		}



	}
}
