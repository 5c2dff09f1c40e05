namespace BLE_SPP_Config
{
    partial class Main_Form
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label_Headline = new System.Windows.Forms.Label();
            this.button_Open = new System.Windows.Forms.Button();
            this.comboBox_ComPort = new System.Windows.Forms.ComboBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label_TXPO = new System.Windows.Forms.Label();
            this.comboBox_TXPO = new System.Windows.Forms.ComboBox();
            this.button_Write = new System.Windows.Forms.Button();
            this.checkBox_FlowControl = new System.Windows.Forms.CheckBox();
            this.label_stopBits = new System.Windows.Forms.Label();
            this.comboBox_StopBits = new System.Windows.Forms.ComboBox();
            this.label_Parity = new System.Windows.Forms.Label();
            this.label_BaudRate = new System.Windows.Forms.Label();
            this.label_PassKey = new System.Windows.Forms.Label();
            this.label_Name = new System.Windows.Forms.Label();
            this.textBox_PassKey = new System.Windows.Forms.TextBox();
            this.textBox_Name = new System.Windows.Forms.TextBox();
            this.comboBox_Parity = new System.Windows.Forms.ComboBox();
            this.comboBox_BaudRate = new System.Windows.Forms.ComboBox();
            this.label_BDA = new System.Windows.Forms.Label();
            this.textBox_BDA = new System.Windows.Forms.TextBox();
            this.label_Hardware = new System.Windows.Forms.Label();
            this.label_Firmware = new System.Windows.Forms.Label();
            this.textBox_Hardware = new System.Windows.Forms.TextBox();
            this.textBox_Firmware = new System.Windows.Forms.TextBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.button_Save = new System.Windows.Forms.Button();
            this.label_ConnName = new System.Windows.Forms.Label();
            this.textBox_ConnName = new System.Windows.Forms.TextBox();
            this.button_Debo = new System.Windows.Forms.Button();
            this.button_Disc = new System.Windows.Forms.Button();
            this.label_BondBDA = new System.Windows.Forms.Label();
            this.textBox_BondBDA = new System.Windows.Forms.TextBox();
            this.label_BondJaNein = new System.Windows.Forms.Label();
            this.label_Gebondet = new System.Windows.Forms.Label();
            this.label_RSSI = new System.Windows.Forms.Label();
            this.label_ConnBDA = new System.Windows.Forms.Label();
            this.textBox_RSSI = new System.Windows.Forms.TextBox();
            this.textBox_ConnBDA = new System.Windows.Forms.TextBox();
            this.label_ConnJaNein = new System.Windows.Forms.Label();
            this.label_Conn = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.button_Change = new System.Windows.Forms.Button();
            this.checkBox_Peripheral = new System.Windows.Forms.CheckBox();
            this.checkBox_Central = new System.Windows.Forms.CheckBox();
            this.button_Connect = new System.Windows.Forms.Button();
            this.label_BTDevices = new System.Windows.Forms.Label();
            this.comboBox_BTDevices = new System.Windows.Forms.ComboBox();
            this.button_Scan = new System.Windows.Forms.Button();
            this.label_Mode = new System.Windows.Forms.Label();
            this.button_Refresh = new System.Windows.Forms.Button();
            this.button_Reset = new System.Windows.Forms.Button();
            this.button_OTA = new System.Windows.Forms.Button();
            this.Meldung_Box = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // label_Headline
            // 
            this.label_Headline.AutoSize = true;
            this.label_Headline.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_Headline.Location = new System.Drawing.Point(79, 28);
            this.label_Headline.Name = "label_Headline";
            this.label_Headline.Size = new System.Drawing.Size(407, 42);
            this.label_Headline.TabIndex = 0;
            this.label_Headline.Text = "BLE SPP Konfigurator";
            // 
            // button_Open
            // 
            this.button_Open.Location = new System.Drawing.Point(183, 90);
            this.button_Open.Name = "button_Open";
            this.button_Open.Size = new System.Drawing.Size(63, 23);
            this.button_Open.TabIndex = 2;
            this.button_Open.Text = "Öffnen";
            this.button_Open.UseVisualStyleBackColor = true;
            this.button_Open.Click += new System.EventHandler(this.button_Open_Click);
            // 
            // comboBox_ComPort
            // 
            this.comboBox_ComPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_ComPort.FormattingEnabled = true;
            this.comboBox_ComPort.Location = new System.Drawing.Point(78, 92);
            this.comboBox_ComPort.Name = "comboBox_ComPort";
            this.comboBox_ComPort.Size = new System.Drawing.Size(86, 21);
            this.comboBox_ComPort.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.label_TXPO);
            this.panel1.Controls.Add(this.comboBox_TXPO);
            this.panel1.Controls.Add(this.button_Write);
            this.panel1.Controls.Add(this.checkBox_FlowControl);
            this.panel1.Controls.Add(this.label_stopBits);
            this.panel1.Controls.Add(this.comboBox_StopBits);
            this.panel1.Controls.Add(this.label_Parity);
            this.panel1.Controls.Add(this.label_BaudRate);
            this.panel1.Controls.Add(this.label_PassKey);
            this.panel1.Controls.Add(this.label_Name);
            this.panel1.Controls.Add(this.textBox_PassKey);
            this.panel1.Controls.Add(this.textBox_Name);
            this.panel1.Controls.Add(this.comboBox_Parity);
            this.panel1.Controls.Add(this.comboBox_BaudRate);
            this.panel1.Location = new System.Drawing.Point(77, 215);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(412, 133);
            this.panel1.TabIndex = 3;
            // 
            // label_TXPO
            // 
            this.label_TXPO.AutoSize = true;
            this.label_TXPO.Location = new System.Drawing.Point(287, 6);
            this.label_TXPO.Name = "label_TXPO";
            this.label_TXPO.Size = new System.Drawing.Size(74, 13);
            this.label_TXPO.TabIndex = 15;
            this.label_TXPO.Text = "Sendeleistung";
            // 
            // comboBox_TXPO
            // 
            this.comboBox_TXPO.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_TXPO.FormattingEnabled = true;
            this.comboBox_TXPO.Location = new System.Drawing.Point(289, 22);
            this.comboBox_TXPO.Name = "comboBox_TXPO";
            this.comboBox_TXPO.Size = new System.Drawing.Size(94, 21);
            this.comboBox_TXPO.TabIndex = 7;
            // 
            // button_Write
            // 
            this.button_Write.Enabled = false;
            this.button_Write.Location = new System.Drawing.Point(307, 94);
            this.button_Write.Name = "button_Write";
            this.button_Write.Size = new System.Drawing.Size(75, 23);
            this.button_Write.TabIndex = 11;
            this.button_Write.Text = "Speichern";
            this.button_Write.UseVisualStyleBackColor = true;
            this.button_Write.Click += new System.EventHandler(this.button_Write_Click);
            // 
            // checkBox_FlowControl
            // 
            this.checkBox_FlowControl.AutoSize = true;
            this.checkBox_FlowControl.Enabled = false;
            this.checkBox_FlowControl.Location = new System.Drawing.Point(26, 98);
            this.checkBox_FlowControl.Name = "checkBox_FlowControl";
            this.checkBox_FlowControl.Size = new System.Drawing.Size(93, 17);
            this.checkBox_FlowControl.TabIndex = 12;
            this.checkBox_FlowControl.Text = "Flußsteuerung";
            this.checkBox_FlowControl.UseVisualStyleBackColor = true;
            // 
            // label_stopBits
            // 
            this.label_stopBits.AutoSize = true;
            this.label_stopBits.Location = new System.Drawing.Point(287, 44);
            this.label_stopBits.Name = "label_stopBits";
            this.label_stopBits.Size = new System.Drawing.Size(46, 13);
            this.label_stopBits.TabIndex = 11;
            this.label_stopBits.Text = "Stoppbit";
            // 
            // comboBox_StopBits
            // 
            this.comboBox_StopBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_StopBits.FormattingEnabled = true;
            this.comboBox_StopBits.Location = new System.Drawing.Point(289, 60);
            this.comboBox_StopBits.Name = "comboBox_StopBits";
            this.comboBox_StopBits.Size = new System.Drawing.Size(93, 21);
            this.comboBox_StopBits.TabIndex = 10;
            // 
            // label_Parity
            // 
            this.label_Parity.AutoSize = true;
            this.label_Parity.Location = new System.Drawing.Point(170, 44);
            this.label_Parity.Name = "label_Parity";
            this.label_Parity.Size = new System.Drawing.Size(37, 13);
            this.label_Parity.TabIndex = 9;
            this.label_Parity.Text = "Parität";
            // 
            // label_BaudRate
            // 
            this.label_BaudRate.AutoSize = true;
            this.label_BaudRate.Location = new System.Drawing.Point(23, 44);
            this.label_BaudRate.Name = "label_BaudRate";
            this.label_BaudRate.Size = new System.Drawing.Size(50, 13);
            this.label_BaudRate.TabIndex = 7;
            this.label_BaudRate.Text = "Baudrate";
            // 
            // label_PassKey
            // 
            this.label_PassKey.AutoSize = true;
            this.label_PassKey.Location = new System.Drawing.Point(170, 6);
            this.label_PassKey.Name = "label_PassKey";
            this.label_PassKey.Size = new System.Drawing.Size(47, 13);
            this.label_PassKey.TabIndex = 6;
            this.label_PassKey.Text = "Passkey";
            // 
            // label_Name
            // 
            this.label_Name.AutoSize = true;
            this.label_Name.Location = new System.Drawing.Point(24, 6);
            this.label_Name.Name = "label_Name";
            this.label_Name.Size = new System.Drawing.Size(35, 13);
            this.label_Name.TabIndex = 5;
            this.label_Name.Text = "Name";
            // 
            // textBox_PassKey
            // 
            this.textBox_PassKey.Location = new System.Drawing.Point(173, 22);
            this.textBox_PassKey.MaxLength = 6;
            this.textBox_PassKey.Name = "textBox_PassKey";
            this.textBox_PassKey.Size = new System.Drawing.Size(96, 20);
            this.textBox_PassKey.TabIndex = 6;
            // 
            // textBox_Name
            // 
            this.textBox_Name.Location = new System.Drawing.Point(26, 22);
            this.textBox_Name.MaxLength = 20;
            this.textBox_Name.Name = "textBox_Name";
            this.textBox_Name.Size = new System.Drawing.Size(126, 20);
            this.textBox_Name.TabIndex = 5;
            this.textBox_Name.TextChanged += new System.EventHandler(this.textBox_Name_TextChanged);
            // 
            // comboBox_Parity
            // 
            this.comboBox_Parity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_Parity.FormattingEnabled = true;
            this.comboBox_Parity.Location = new System.Drawing.Point(173, 60);
            this.comboBox_Parity.Name = "comboBox_Parity";
            this.comboBox_Parity.Size = new System.Drawing.Size(96, 21);
            this.comboBox_Parity.TabIndex = 9;
            // 
            // comboBox_BaudRate
            // 
            this.comboBox_BaudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_BaudRate.FormattingEnabled = true;
            this.comboBox_BaudRate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.comboBox_BaudRate.Location = new System.Drawing.Point(26, 60);
            this.comboBox_BaudRate.Name = "comboBox_BaudRate";
            this.comboBox_BaudRate.Size = new System.Drawing.Size(126, 21);
            this.comboBox_BaudRate.TabIndex = 8;
            // 
            // label_BDA
            // 
            this.label_BDA.AutoSize = true;
            this.label_BDA.Location = new System.Drawing.Point(279, 6);
            this.label_BDA.Name = "label_BDA";
            this.label_BDA.Size = new System.Drawing.Size(93, 13);
            this.label_BDA.TabIndex = 18;
            this.label_BDA.Text = "Bluetooth Adresse";
            // 
            // textBox_BDA
            // 
            this.textBox_BDA.Location = new System.Drawing.Point(282, 22);
            this.textBox_BDA.Name = "textBox_BDA";
            this.textBox_BDA.ReadOnly = true;
            this.textBox_BDA.Size = new System.Drawing.Size(100, 20);
            this.textBox_BDA.TabIndex = 0;
            this.textBox_BDA.TabStop = false;
            this.textBox_BDA.TextChanged += new System.EventHandler(this.textBox_BDA_TextChanged);
            // 
            // label_Hardware
            // 
            this.label_Hardware.AutoSize = true;
            this.label_Hardware.Location = new System.Drawing.Point(148, 6);
            this.label_Hardware.Name = "label_Hardware";
            this.label_Hardware.Size = new System.Drawing.Size(91, 13);
            this.label_Hardware.TabIndex = 16;
            this.label_Hardware.Text = "Hardware Version";
            // 
            // label_Firmware
            // 
            this.label_Firmware.AutoSize = true;
            this.label_Firmware.Location = new System.Drawing.Point(24, 6);
            this.label_Firmware.Name = "label_Firmware";
            this.label_Firmware.Size = new System.Drawing.Size(87, 13);
            this.label_Firmware.TabIndex = 15;
            this.label_Firmware.Text = "Firmware Version";
            // 
            // textBox_Hardware
            // 
            this.textBox_Hardware.Location = new System.Drawing.Point(151, 22);
            this.textBox_Hardware.Name = "textBox_Hardware";
            this.textBox_Hardware.ReadOnly = true;
            this.textBox_Hardware.Size = new System.Drawing.Size(94, 20);
            this.textBox_Hardware.TabIndex = 0;
            this.textBox_Hardware.TabStop = false;
            // 
            // textBox_Firmware
            // 
            this.textBox_Firmware.Location = new System.Drawing.Point(27, 22);
            this.textBox_Firmware.Name = "textBox_Firmware";
            this.textBox_Firmware.ReadOnly = true;
            this.textBox_Firmware.Size = new System.Drawing.Size(84, 20);
            this.textBox_Firmware.TabIndex = 0;
            this.textBox_Firmware.TabStop = false;
            // 
            // panel3
            // 
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel3.Controls.Add(this.textBox_Firmware);
            this.panel3.Controls.Add(this.textBox_BDA);
            this.panel3.Controls.Add(this.label_Firmware);
            this.panel3.Controls.Add(this.label_BDA);
            this.panel3.Controls.Add(this.textBox_Hardware);
            this.panel3.Controls.Add(this.label_Hardware);
            this.panel3.Location = new System.Drawing.Point(78, 136);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(411, 61);
            this.panel3.TabIndex = 19;
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel2.Controls.Add(this.button_Save);
            this.panel2.Controls.Add(this.label_ConnName);
            this.panel2.Controls.Add(this.textBox_ConnName);
            this.panel2.Controls.Add(this.button_Debo);
            this.panel2.Controls.Add(this.button_Disc);
            this.panel2.Controls.Add(this.label_BondBDA);
            this.panel2.Controls.Add(this.textBox_BondBDA);
            this.panel2.Controls.Add(this.label_BondJaNein);
            this.panel2.Controls.Add(this.label_Gebondet);
            this.panel2.Controls.Add(this.label_RSSI);
            this.panel2.Controls.Add(this.label_ConnBDA);
            this.panel2.Controls.Add(this.textBox_RSSI);
            this.panel2.Controls.Add(this.textBox_ConnBDA);
            this.panel2.Controls.Add(this.label_ConnJaNein);
            this.panel2.Controls.Add(this.label_Conn);
            this.panel2.Location = new System.Drawing.Point(78, 366);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(411, 132);
            this.panel2.TabIndex = 20;
            this.panel2.Paint += new System.Windows.Forms.PaintEventHandler(this.panel2_Paint);
            // 
            // button_Save
            // 
            this.button_Save.Enabled = false;
            this.button_Save.Location = new System.Drawing.Point(306, 58);
            this.button_Save.Name = "button_Save";
            this.button_Save.Size = new System.Drawing.Size(75, 23);
            this.button_Save.TabIndex = 13;
            this.button_Save.Text = "Speichern";
            this.button_Save.UseVisualStyleBackColor = true;
            this.button_Save.Click += new System.EventHandler(this.button_Save_Click);
            // 
            // label_ConnName
            // 
            this.label_ConnName.AutoSize = true;
            this.label_ConnName.Location = new System.Drawing.Point(129, 44);
            this.label_ConnName.Name = "label_ConnName";
            this.label_ConnName.Size = new System.Drawing.Size(35, 13);
            this.label_ConnName.TabIndex = 13;
            this.label_ConnName.Text = "Name";
            // 
            // textBox_ConnName
            // 
            this.textBox_ConnName.Location = new System.Drawing.Point(132, 60);
            this.textBox_ConnName.MaxLength = 20;
            this.textBox_ConnName.Name = "textBox_ConnName";
            this.textBox_ConnName.Size = new System.Drawing.Size(101, 20);
            this.textBox_ConnName.TabIndex = 0;
            this.textBox_ConnName.TabStop = false;
            // 
            // button_Debo
            // 
            this.button_Debo.Enabled = false;
            this.button_Debo.Location = new System.Drawing.Point(306, 96);
            this.button_Debo.Name = "button_Debo";
            this.button_Debo.Size = new System.Drawing.Size(75, 23);
            this.button_Debo.TabIndex = 14;
            this.button_Debo.Text = "Debonden";
            this.button_Debo.UseVisualStyleBackColor = true;
            this.button_Debo.Click += new System.EventHandler(this.button_Debo_Click);
            // 
            // button_Disc
            // 
            this.button_Disc.Enabled = false;
            this.button_Disc.Location = new System.Drawing.Point(307, 20);
            this.button_Disc.Name = "button_Disc";
            this.button_Disc.Size = new System.Drawing.Size(75, 23);
            this.button_Disc.TabIndex = 12;
            this.button_Disc.Text = "Trennen";
            this.button_Disc.UseVisualStyleBackColor = true;
            this.button_Disc.Click += new System.EventHandler(this.button_Disc_Click);
            // 
            // label_BondBDA
            // 
            this.label_BondBDA.AutoSize = true;
            this.label_BondBDA.Location = new System.Drawing.Point(129, 82);
            this.label_BondBDA.Name = "label_BondBDA";
            this.label_BondBDA.Size = new System.Drawing.Size(93, 13);
            this.label_BondBDA.TabIndex = 9;
            this.label_BondBDA.Text = "Bluetooth Adresse";
            // 
            // textBox_BondBDA
            // 
            this.textBox_BondBDA.Enabled = false;
            this.textBox_BondBDA.Location = new System.Drawing.Point(132, 98);
            this.textBox_BondBDA.Name = "textBox_BondBDA";
            this.textBox_BondBDA.ReadOnly = true;
            this.textBox_BondBDA.Size = new System.Drawing.Size(100, 20);
            this.textBox_BondBDA.TabIndex = 0;
            this.textBox_BondBDA.TabStop = false;
            // 
            // label_BondJaNein
            // 
            this.label_BondJaNein.AutoSize = true;
            this.label_BondJaNein.Location = new System.Drawing.Point(91, 101);
            this.label_BondJaNein.Name = "label_BondJaNein";
            this.label_BondJaNein.Size = new System.Drawing.Size(29, 13);
            this.label_BondJaNein.TabIndex = 7;
            this.label_BondJaNein.Text = "Nein";
            // 
            // label_Gebondet
            // 
            this.label_Gebondet.AutoSize = true;
            this.label_Gebondet.Location = new System.Drawing.Point(24, 101);
            this.label_Gebondet.Name = "label_Gebondet";
            this.label_Gebondet.Size = new System.Drawing.Size(54, 13);
            this.label_Gebondet.TabIndex = 6;
            this.label_Gebondet.Text = "Gebondet";
            // 
            // label_RSSI
            // 
            this.label_RSSI.AutoSize = true;
            this.label_RSSI.Location = new System.Drawing.Point(253, 6);
            this.label_RSSI.Name = "label_RSSI";
            this.label_RSSI.Size = new System.Drawing.Size(32, 13);
            this.label_RSSI.TabIndex = 5;
            this.label_RSSI.Text = "RSSI";
            // 
            // label_ConnBDA
            // 
            this.label_ConnBDA.AutoSize = true;
            this.label_ConnBDA.Location = new System.Drawing.Point(129, 6);
            this.label_ConnBDA.Name = "label_ConnBDA";
            this.label_ConnBDA.Size = new System.Drawing.Size(93, 13);
            this.label_ConnBDA.TabIndex = 4;
            this.label_ConnBDA.Text = "Bluetooth Adresse";
            // 
            // textBox_RSSI
            // 
            this.textBox_RSSI.Enabled = false;
            this.textBox_RSSI.Location = new System.Drawing.Point(256, 22);
            this.textBox_RSSI.Name = "textBox_RSSI";
            this.textBox_RSSI.ReadOnly = true;
            this.textBox_RSSI.Size = new System.Drawing.Size(29, 20);
            this.textBox_RSSI.TabIndex = 0;
            this.textBox_RSSI.TabStop = false;
            // 
            // textBox_ConnBDA
            // 
            this.textBox_ConnBDA.Enabled = false;
            this.textBox_ConnBDA.Location = new System.Drawing.Point(132, 22);
            this.textBox_ConnBDA.Name = "textBox_ConnBDA";
            this.textBox_ConnBDA.ReadOnly = true;
            this.textBox_ConnBDA.Size = new System.Drawing.Size(101, 20);
            this.textBox_ConnBDA.TabIndex = 0;
            this.textBox_ConnBDA.TabStop = false;
            // 
            // label_ConnJaNein
            // 
            this.label_ConnJaNein.AutoSize = true;
            this.label_ConnJaNein.Location = new System.Drawing.Point(91, 25);
            this.label_ConnJaNein.Name = "label_ConnJaNein";
            this.label_ConnJaNein.Size = new System.Drawing.Size(29, 13);
            this.label_ConnJaNein.TabIndex = 1;
            this.label_ConnJaNein.Text = "Nein";
            // 
            // label_Conn
            // 
            this.label_Conn.AutoSize = true;
            this.label_Conn.Location = new System.Drawing.Point(23, 25);
            this.label_Conn.Name = "label_Conn";
            this.label_Conn.Size = new System.Drawing.Size(59, 13);
            this.label_Conn.TabIndex = 0;
            this.label_Conn.Text = "Verbunden";
            // 
            // panel4
            // 
            this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel4.Controls.Add(this.button_Change);
            this.panel4.Controls.Add(this.checkBox_Peripheral);
            this.panel4.Controls.Add(this.checkBox_Central);
            this.panel4.Controls.Add(this.button_Connect);
            this.panel4.Controls.Add(this.label_BTDevices);
            this.panel4.Controls.Add(this.comboBox_BTDevices);
            this.panel4.Controls.Add(this.button_Scan);
            this.panel4.Controls.Add(this.label_Mode);
            this.panel4.Location = new System.Drawing.Point(78, 518);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(412, 138);
            this.panel4.TabIndex = 21;
            // 
            // button_Change
            // 
            this.button_Change.Enabled = false;
            this.button_Change.Location = new System.Drawing.Point(307, 15);
            this.button_Change.Name = "button_Change";
            this.button_Change.Size = new System.Drawing.Size(75, 23);
            this.button_Change.TabIndex = 15;
            this.button_Change.Text = "Umschalten";
            this.button_Change.UseVisualStyleBackColor = true;
            this.button_Change.Click += new System.EventHandler(this.button_Change_Click);
            // 
            // checkBox_Peripheral
            // 
            this.checkBox_Peripheral.AutoSize = true;
            this.checkBox_Peripheral.Location = new System.Drawing.Point(196, 19);
            this.checkBox_Peripheral.Name = "checkBox_Peripheral";
            this.checkBox_Peripheral.Size = new System.Drawing.Size(73, 17);
            this.checkBox_Peripheral.TabIndex = 0;
            this.checkBox_Peripheral.TabStop = false;
            this.checkBox_Peripheral.Text = "Peripheral";
            this.checkBox_Peripheral.UseVisualStyleBackColor = true;
            // 
            // checkBox_Central
            // 
            this.checkBox_Central.AutoSize = true;
            this.checkBox_Central.Location = new System.Drawing.Point(119, 19);
            this.checkBox_Central.Name = "checkBox_Central";
            this.checkBox_Central.Size = new System.Drawing.Size(59, 17);
            this.checkBox_Central.TabIndex = 0;
            this.checkBox_Central.TabStop = false;
            this.checkBox_Central.Text = "Central";
            this.checkBox_Central.UseVisualStyleBackColor = true;
            // 
            // button_Connect
            // 
            this.button_Connect.Enabled = false;
            this.button_Connect.Location = new System.Drawing.Point(307, 89);
            this.button_Connect.Name = "button_Connect";
            this.button_Connect.Size = new System.Drawing.Size(75, 23);
            this.button_Connect.TabIndex = 17;
            this.button_Connect.Text = "Verbinden";
            this.button_Connect.UseVisualStyleBackColor = true;
            this.button_Connect.Click += new System.EventHandler(this.button_Connect_Click);
            // 
            // label_BTDevices
            // 
            this.label_BTDevices.AutoSize = true;
            this.label_BTDevices.Location = new System.Drawing.Point(27, 46);
            this.label_BTDevices.Name = "label_BTDevices";
            this.label_BTDevices.Size = new System.Drawing.Size(112, 13);
            this.label_BTDevices.TabIndex = 4;
            this.label_BTDevices.Text = "Gefundene BT Geräte";
            // 
            // comboBox_BTDevices
            // 
            this.comboBox_BTDevices.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_BTDevices.FormattingEnabled = true;
            this.comboBox_BTDevices.Location = new System.Drawing.Point(30, 62);
            this.comboBox_BTDevices.Name = "comboBox_BTDevices";
            this.comboBox_BTDevices.Size = new System.Drawing.Size(352, 21);
            this.comboBox_BTDevices.TabIndex = 0;
            this.comboBox_BTDevices.TabStop = false;
            // 
            // button_Scan
            // 
            this.button_Scan.Enabled = false;
            this.button_Scan.Location = new System.Drawing.Point(27, 89);
            this.button_Scan.Name = "button_Scan";
            this.button_Scan.Size = new System.Drawing.Size(75, 23);
            this.button_Scan.TabIndex = 16;
            this.button_Scan.Text = "Scannen";
            this.button_Scan.UseVisualStyleBackColor = true;
            this.button_Scan.Click += new System.EventHandler(this.button_Scan_Click);
            // 
            // label_Mode
            // 
            this.label_Mode.AutoSize = true;
            this.label_Mode.Location = new System.Drawing.Point(27, 20);
            this.label_Mode.Name = "label_Mode";
            this.label_Mode.Size = new System.Drawing.Size(34, 13);
            this.label_Mode.TabIndex = 0;
            this.label_Mode.Text = "Mode";
            // 
            // button_Refresh
            // 
            this.button_Refresh.Enabled = false;
            this.button_Refresh.Location = new System.Drawing.Point(261, 90);
            this.button_Refresh.Name = "button_Refresh";
            this.button_Refresh.Size = new System.Drawing.Size(75, 23);
            this.button_Refresh.TabIndex = 3;
            this.button_Refresh.Text = "Aktualisieren";
            this.button_Refresh.UseVisualStyleBackColor = true;
            this.button_Refresh.Click += new System.EventHandler(this.button_Refresh_Click);
            // 
            // button_Reset
            // 
            this.button_Reset.Enabled = false;
            this.button_Reset.Location = new System.Drawing.Point(441, 90);
            this.button_Reset.Name = "button_Reset";
            this.button_Reset.Size = new System.Drawing.Size(61, 23);
            this.button_Reset.TabIndex = 4;
            this.button_Reset.Text = "Reset";
            this.button_Reset.UseVisualStyleBackColor = true;
            this.button_Reset.Click += new System.EventHandler(this.button_Factory_Click);
            // 
            // button_OTA
            // 
            this.button_OTA.Enabled = false;
            this.button_OTA.Location = new System.Drawing.Point(350, 90);
            this.button_OTA.Name = "button_OTA";
            this.button_OTA.Size = new System.Drawing.Size(75, 23);
            this.button_OTA.TabIndex = 22;
            this.button_OTA.Text = "OTA Modus";
            this.button_OTA.UseVisualStyleBackColor = true;
            this.button_OTA.Click += new System.EventHandler(this.button_OTA_Click);
            // 
            // Meldung_Box
            // 
            this.Meldung_Box.AutoSize = true;
            this.Meldung_Box.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.Meldung_Box.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F);
            this.Meldung_Box.Location = new System.Drawing.Point(225, 199);
            this.Meldung_Box.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.Meldung_Box.Name = "Meldung_Box";
            this.Meldung_Box.Size = new System.Drawing.Size(0, 31);
            this.Meldung_Box.TabIndex = 23;
            this.Meldung_Box.Visible = false;
            // 
            // timer1
            // 
            this.timer1.Interval = 30000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // Main_Form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.ClientSize = new System.Drawing.Size(574, 678);
            this.Controls.Add(this.Meldung_Box);
            this.Controls.Add(this.button_OTA);
            this.Controls.Add(this.button_Reset);
            this.Controls.Add(this.button_Refresh);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.comboBox_ComPort);
            this.Controls.Add(this.button_Open);
            this.Controls.Add(this.label_Headline);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "Main_Form";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "BLE SPP Konfigurator V1.16";
            this.Load += new System.EventHandler(this.Main_Form_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label label_Headline;
        private System.Windows.Forms.Button button_Open;
        private System.Windows.Forms.ComboBox comboBox_ComPort;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.CheckBox checkBox_FlowControl;
        private System.Windows.Forms.Label label_stopBits;
        private System.Windows.Forms.ComboBox comboBox_StopBits;
        private System.Windows.Forms.Label label_Parity;
        private System.Windows.Forms.Label label_BaudRate;
        private System.Windows.Forms.Label label_PassKey;
        private System.Windows.Forms.Label label_Name;
        private System.Windows.Forms.TextBox textBox_PassKey;
        private System.Windows.Forms.TextBox textBox_Name;
        private System.Windows.Forms.ComboBox comboBox_Parity;
        private System.Windows.Forms.ComboBox comboBox_BaudRate;
        private System.Windows.Forms.Label label_BDA;
        private System.Windows.Forms.TextBox textBox_BDA;
        private System.Windows.Forms.Label label_Hardware;
        private System.Windows.Forms.Label label_Firmware;
        private System.Windows.Forms.TextBox textBox_Hardware;
        private System.Windows.Forms.TextBox textBox_Firmware;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label_BondBDA;
        private System.Windows.Forms.TextBox textBox_BondBDA;
        private System.Windows.Forms.Label label_BondJaNein;
        private System.Windows.Forms.Label label_Gebondet;
        private System.Windows.Forms.Label label_RSSI;
        private System.Windows.Forms.Label label_ConnBDA;
        private System.Windows.Forms.TextBox textBox_RSSI;
        private System.Windows.Forms.TextBox textBox_ConnBDA;
        private System.Windows.Forms.Label label_ConnJaNein;
        private System.Windows.Forms.Label label_Conn;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Label label_Mode;
        private System.Windows.Forms.Button button_Connect;
        private System.Windows.Forms.Label label_BTDevices;
        private System.Windows.Forms.Button button_Scan;
        private System.Windows.Forms.CheckBox checkBox_Central;
        private System.Windows.Forms.CheckBox checkBox_Peripheral;
        private System.Windows.Forms.Button button_Change;
        private System.Windows.Forms.Button button_Debo;
        private System.Windows.Forms.Button button_Disc;
        private System.Windows.Forms.Button button_Refresh;
        private System.Windows.Forms.Button button_Write;
        private System.Windows.Forms.TextBox textBox_ConnName;
        private System.Windows.Forms.Label label_ConnName;
        private System.Windows.Forms.Button button_Save;
        private System.Windows.Forms.Button button_Reset;
        private System.Windows.Forms.Label label_TXPO;
        private System.Windows.Forms.ComboBox comboBox_TXPO;
        public System.Windows.Forms.ComboBox comboBox_BTDevices;
        private System.Windows.Forms.Button button_OTA;
        private System.Windows.Forms.Label Meldung_Box;
        private System.Windows.Forms.Timer timer1;
    }
}
