namespace DCS_2000E_Wave {
	partial class Form_Wave {
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_Wave));
			this.label1 = new System.Windows.Forms.Label();
			this.BtnOpenDev = new System.Windows.Forms.Button();
			this.btnCloseDev = new System.Windows.Forms.Button();
			this.btnRead = new System.Windows.Forms.Button();
			this.txtReadBuf = new System.Windows.Forms.TextBox();
			this.serialPort1 = new System.IO.Ports.SerialPort(this.components);
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.cmbCOMPorts = new System.Windows.Forms.ComboBox();
			this.btnReadPict = new System.Windows.Forms.Button();
			this.txtReadWave = new System.Windows.Forms.TextBox();
			this.checkBox1 = new System.Windows.Forms.CheckBox();
			this.btnReloadCom = new System.Windows.Forms.Button();
			this.btnExit = new System.Windows.Forms.Button();
			this.btnStartLan = new System.Windows.Forms.Button();
			this.btnStopLan = new System.Windows.Forms.Button();
			this.btnExitLan = new System.Windows.Forms.Button();
			this.checkBox2 = new System.Windows.Forms.CheckBox();
			this.txtIPadr1 = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtIPadr2 = new System.Windows.Forms.TextBox();
			this.txtIPadr3 = new System.Windows.Forms.TextBox();
			this.txtIPadr4 = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.txtIPport = new System.Windows.Forms.TextBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label1.Location = new System.Drawing.Point(10, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(95, 16);
			this.label1.TabIndex = 1;
			this.label1.Text = "COM PORT";
			this.label1.DoubleClick += new System.EventHandler(this.label1_DoubleClick);
			// 
			// BtnOpenDev
			// 
			this.BtnOpenDev.Location = new System.Drawing.Point(412, 4);
			this.BtnOpenDev.Name = "BtnOpenDev";
			this.BtnOpenDev.Size = new System.Drawing.Size(70, 29);
			this.BtnOpenDev.TabIndex = 3;
			this.BtnOpenDev.Text = "Start";
			this.BtnOpenDev.UseVisualStyleBackColor = true;
			this.BtnOpenDev.Click += new System.EventHandler(this.BtnOpenDev_Click);
			// 
			// btnCloseDev
			// 
			this.btnCloseDev.Location = new System.Drawing.Point(488, 4);
			this.btnCloseDev.Name = "btnCloseDev";
			this.btnCloseDev.Size = new System.Drawing.Size(70, 29);
			this.btnCloseDev.TabIndex = 4;
			this.btnCloseDev.Text = "Stop";
			this.btnCloseDev.UseVisualStyleBackColor = true;
			this.btnCloseDev.Click += new System.EventHandler(this.btnCloseDev_Click);
			// 
			// btnRead
			// 
			this.btnRead.Location = new System.Drawing.Point(16, 85);
			this.btnRead.Name = "btnRead";
			this.btnRead.Size = new System.Drawing.Size(70, 29);
			this.btnRead.TabIndex = 5;
			this.btnRead.Text = "Read wave";
			this.btnRead.UseVisualStyleBackColor = true;
			this.btnRead.Click += new System.EventHandler(this.btnRead_Click);
			// 
			// txtReadBuf
			// 
			this.txtReadBuf.Location = new System.Drawing.Point(16, 124);
			this.txtReadBuf.Multiline = true;
			this.txtReadBuf.Name = "txtReadBuf";
			this.txtReadBuf.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtReadBuf.Size = new System.Drawing.Size(303, 167);
			this.txtReadBuf.TabIndex = 6;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Location = new System.Drawing.Point(7, 44);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(800, 480);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox1.TabIndex = 7;
			this.pictureBox1.TabStop = false;
			// 
			// cmbCOMPorts
			// 
			this.cmbCOMPorts.FormattingEnabled = true;
			this.cmbCOMPorts.Location = new System.Drawing.Point(103, 9);
			this.cmbCOMPorts.Name = "cmbCOMPorts";
			this.cmbCOMPorts.Size = new System.Drawing.Size(303, 20);
			this.cmbCOMPorts.Sorted = true;
			this.cmbCOMPorts.TabIndex = 8;
			// 
			// btnReadPict
			// 
			this.btnReadPict.Location = new System.Drawing.Point(92, 85);
			this.btnReadPict.Name = "btnReadPict";
			this.btnReadPict.Size = new System.Drawing.Size(70, 29);
			this.btnReadPict.TabIndex = 9;
			this.btnReadPict.Text = "Read Pict";
			this.btnReadPict.UseVisualStyleBackColor = true;
			this.btnReadPict.Click += new System.EventHandler(this.btnReadPict_Click);
			// 
			// txtReadWave
			// 
			this.txtReadWave.Location = new System.Drawing.Point(300, 306);
			this.txtReadWave.Multiline = true;
			this.txtReadWave.Name = "txtReadWave";
			this.txtReadWave.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtReadWave.Size = new System.Drawing.Size(18, 121);
			this.txtReadWave.TabIndex = 10;
			this.txtReadWave.Visible = false;
			// 
			// checkBox1
			// 
			this.checkBox1.AutoSize = true;
			this.checkBox1.Location = new System.Drawing.Point(724, 13);
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.Size = new System.Drawing.Size(68, 16);
			this.checkBox1.TabIndex = 11;
			this.checkBox1.Text = "SaveFile";
			this.checkBox1.UseVisualStyleBackColor = true;
			// 
			// btnReloadCom
			// 
			this.btnReloadCom.Location = new System.Drawing.Point(564, 4);
			this.btnReloadCom.Name = "btnReloadCom";
			this.btnReloadCom.Size = new System.Drawing.Size(76, 29);
			this.btnReloadCom.TabIndex = 12;
			this.btnReloadCom.Text = "Reload Com";
			this.btnReloadCom.UseVisualStyleBackColor = true;
			this.btnReloadCom.Click += new System.EventHandler(this.btnReloadCom_Click);
			// 
			// btnExit
			// 
			this.btnExit.Location = new System.Drawing.Point(646, 4);
			this.btnExit.Name = "btnExit";
			this.btnExit.Size = new System.Drawing.Size(70, 29);
			this.btnExit.TabIndex = 13;
			this.btnExit.Text = "Exit";
			this.btnExit.UseVisualStyleBackColor = true;
			this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
			// 
			// btnStartLan
			// 
			this.btnStartLan.Location = new System.Drawing.Point(488, 493);
			this.btnStartLan.Name = "btnStartLan";
			this.btnStartLan.Size = new System.Drawing.Size(70, 29);
			this.btnStartLan.TabIndex = 14;
			this.btnStartLan.Text = "Start";
			this.btnStartLan.UseVisualStyleBackColor = true;
			this.btnStartLan.Click += new System.EventHandler(this.btnStartLan_Click);
			// 
			// btnStopLan
			// 
			this.btnStopLan.Location = new System.Drawing.Point(565, 493);
			this.btnStopLan.Name = "btnStopLan";
			this.btnStopLan.Size = new System.Drawing.Size(70, 29);
			this.btnStopLan.TabIndex = 15;
			this.btnStopLan.Text = "Stop";
			this.btnStopLan.UseVisualStyleBackColor = true;
			this.btnStopLan.Click += new System.EventHandler(this.btnStopLan_Click);
			// 
			// btnExitLan
			// 
			this.btnExitLan.Location = new System.Drawing.Point(646, 493);
			this.btnExitLan.Name = "btnExitLan";
			this.btnExitLan.Size = new System.Drawing.Size(70, 29);
			this.btnExitLan.TabIndex = 16;
			this.btnExitLan.Text = "Exit";
			this.btnExitLan.UseVisualStyleBackColor = true;
			this.btnExitLan.Click += new System.EventHandler(this.btnExitLan_Click);
			// 
			// checkBox2
			// 
			this.checkBox2.AutoSize = true;
			this.checkBox2.Location = new System.Drawing.Point(724, 500);
			this.checkBox2.Name = "checkBox2";
			this.checkBox2.Size = new System.Drawing.Size(68, 16);
			this.checkBox2.TabIndex = 17;
			this.checkBox2.Text = "SaveFile";
			this.checkBox2.UseVisualStyleBackColor = true;
			// 
			// txtIPadr1
			// 
			this.txtIPadr1.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.txtIPadr1.ImeMode = System.Windows.Forms.ImeMode.Off;
			this.txtIPadr1.Location = new System.Drawing.Point(105, 497);
			this.txtIPadr1.Name = "txtIPadr1";
			this.txtIPadr1.Size = new System.Drawing.Size(32, 23);
			this.txtIPadr1.TabIndex = 18;
			this.txtIPadr1.Text = "255";
			this.txtIPadr1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label2.Location = new System.Drawing.Point(15, 500);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(88, 16);
			this.label2.TabIndex = 19;
			this.label2.Text = "IPv4 Addr:";
			this.label2.DoubleClick += new System.EventHandler(this.label2_DoubleClick);
			// 
			// txtIPadr2
			// 
			this.txtIPadr2.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.txtIPadr2.ImeMode = System.Windows.Forms.ImeMode.Off;
			this.txtIPadr2.Location = new System.Drawing.Point(145, 497);
			this.txtIPadr2.Name = "txtIPadr2";
			this.txtIPadr2.Size = new System.Drawing.Size(32, 23);
			this.txtIPadr2.TabIndex = 20;
			this.txtIPadr2.Text = "255";
			this.txtIPadr2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// txtIPadr3
			// 
			this.txtIPadr3.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.txtIPadr3.ImeMode = System.Windows.Forms.ImeMode.Off;
			this.txtIPadr3.Location = new System.Drawing.Point(186, 497);
			this.txtIPadr3.Name = "txtIPadr3";
			this.txtIPadr3.Size = new System.Drawing.Size(32, 23);
			this.txtIPadr3.TabIndex = 21;
			this.txtIPadr3.Text = "255";
			this.txtIPadr3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// txtIPadr4
			// 
			this.txtIPadr4.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.txtIPadr4.ImeMode = System.Windows.Forms.ImeMode.Off;
			this.txtIPadr4.Location = new System.Drawing.Point(227, 497);
			this.txtIPadr4.Name = "txtIPadr4";
			this.txtIPadr4.Size = new System.Drawing.Size(32, 23);
			this.txtIPadr4.TabIndex = 22;
			this.txtIPadr4.Text = "255";
			this.txtIPadr4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label3.Location = new System.Drawing.Point(175, 500);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(12, 16);
			this.label3.TabIndex = 23;
			this.label3.Text = ".";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label4.Location = new System.Drawing.Point(136, 501);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(12, 16);
			this.label4.TabIndex = 24;
			this.label4.Text = ".";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label5.Location = new System.Drawing.Point(216, 500);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(12, 16);
			this.label5.TabIndex = 25;
			this.label5.Text = ".";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label6.Location = new System.Drawing.Point(265, 501);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(115, 16);
			this.label6.TabIndex = 26;
			this.label6.Text = "Socket PORT:";
			// 
			// txtIPport
			// 
			this.txtIPport.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.txtIPport.ImeMode = System.Windows.Forms.ImeMode.Off;
			this.txtIPport.Location = new System.Drawing.Point(386, 497);
			this.txtIPport.Name = "txtIPport";
			this.txtIPport.Size = new System.Drawing.Size(63, 23);
			this.txtIPport.TabIndex = 27;
			this.txtIPport.Text = "0000";
			this.txtIPport.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// Form_Wave
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(810, 526);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.txtIPport);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.txtIPadr4);
			this.Controls.Add(this.txtIPadr3);
			this.Controls.Add(this.txtIPadr2);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.txtIPadr1);
			this.Controls.Add(this.checkBox2);
			this.Controls.Add(this.btnExitLan);
			this.Controls.Add(this.btnStopLan);
			this.Controls.Add(this.btnStartLan);
			this.Controls.Add(this.btnExit);
			this.Controls.Add(this.btnReloadCom);
			this.Controls.Add(this.checkBox1);
			this.Controls.Add(this.txtReadWave);
			this.Controls.Add(this.btnReadPict);
			this.Controls.Add(this.cmbCOMPorts);
			this.Controls.Add(this.txtReadBuf);
			this.Controls.Add(this.btnRead);
			this.Controls.Add(this.btnCloseDev);
			this.Controls.Add(this.BtnOpenDev);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label4);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Form_Wave";
			this.Text = "DCS-2000E/1000B Picture Data";
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button BtnOpenDev;
		private System.Windows.Forms.Button btnCloseDev;
		private System.Windows.Forms.Button btnRead;
		private System.Windows.Forms.TextBox txtReadBuf;
		private System.IO.Ports.SerialPort serialPort1;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.ComboBox cmbCOMPorts;
		private System.Windows.Forms.Button btnReadPict;
		private System.Windows.Forms.TextBox txtReadWave;
		private System.Windows.Forms.CheckBox checkBox1;
		private System.Windows.Forms.Button btnReloadCom;
		private System.Windows.Forms.Button btnExit;
		private System.Windows.Forms.Button btnStartLan;
		private System.Windows.Forms.Button btnStopLan;
		private System.Windows.Forms.Button btnExitLan;
		private System.Windows.Forms.CheckBox checkBox2;
		private System.Windows.Forms.TextBox txtIPadr1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtIPadr2;
		private System.Windows.Forms.TextBox txtIPadr3;
		private System.Windows.Forms.TextBox txtIPadr4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox txtIPport;
	}
}
