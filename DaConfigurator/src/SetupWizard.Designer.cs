namespace DaConfigurator
{
    partial class SetupWizard
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private DevExpress.XtraWizard.WizardControl wizardControl1;
        private DevExpress.XtraWizard.WelcomeWizardPage welcomeWizardPage1;
        private DevExpress.XtraWizard.WizardPage servicepage;
        private DevExpress.XtraWizard.CompletionWizardPage completionWizardPage1;
        private DevExpress.XtraEditors.SimpleButton simpleButton1;
        private DevExpress.XtraEditors.LabelControl statuslbl;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraWizard.WizardPage userpage;
        private DevExpress.XtraEditors.SimpleButton simpleButton5;
        private DevExpress.XtraEditors.SimpleButton stopbtn;
        private DevExpress.XtraEditors.SimpleButton startbtn;
        private DevExpress.XtraWizard.WizardPage serverpage;
        private DevExpress.XtraEditors.TextEdit portedt;
        private DevExpress.XtraEditors.LabelControl portlbl;
        private DevExpress.XtraEditors.LabelControl infolbl;
        private DevExpress.XtraWizard.WizardPage installpage;
        private DevExpress.XtraEditors.SimpleButton afinstallbtn;
        private DevExpress.XtraEditors.SimpleButton installbtn;
        private DevExpress.XtraEditors.LabelControl installbl;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox passwordedt;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox brugertb;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private System.Windows.Forms.RadioButton pwchk;
        private System.Windows.Forms.RadioButton adchk;
        private DevExpress.XtraWizard.WizardPage dbpage;
        private DevExpress.XtraEditors.SimpleButton testbtn;
        private DevExpress.XtraEditors.CheckEdit intchk;
        private DevExpress.XtraEditors.TextEdit pwedt;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.TextEdit useredt;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.TextEdit dbedt;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.TextEdit serverte;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl connlbl;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetupWizard));
			this.wizardControl1 = new DevExpress.XtraWizard.WizardControl();
			this.infolbl = new DevExpress.XtraEditors.LabelControl();
			this.welcomeWizardPage1 = new DevExpress.XtraWizard.WelcomeWizardPage();
			this.servicepage = new DevExpress.XtraWizard.WizardPage();
			this.simpleButton5 = new DevExpress.XtraEditors.SimpleButton();
			this.stopbtn = new DevExpress.XtraEditors.SimpleButton();
			this.startbtn = new DevExpress.XtraEditors.SimpleButton();
			this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
			this.statuslbl = new DevExpress.XtraEditors.LabelControl();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.completionWizardPage1 = new DevExpress.XtraWizard.CompletionWizardPage();
			this.dbpage = new DevExpress.XtraWizard.WizardPage();
			this.connlbl = new DevExpress.XtraEditors.LabelControl();
			this.testbtn = new DevExpress.XtraEditors.SimpleButton();
			this.intchk = new DevExpress.XtraEditors.CheckEdit();
			this.pwedt = new DevExpress.XtraEditors.TextEdit();
			this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
			this.useredt = new DevExpress.XtraEditors.TextEdit();
			this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
			this.dbedt = new DevExpress.XtraEditors.TextEdit();
			this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
			this.serverte = new DevExpress.XtraEditors.TextEdit();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this.userpage = new DevExpress.XtraWizard.WizardPage();
			this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
			this.pwchk = new System.Windows.Forms.RadioButton();
			this.adchk = new System.Windows.Forms.RadioButton();
			this.label2 = new System.Windows.Forms.Label();
			this.passwordedt = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.brugertb = new System.Windows.Forms.TextBox();
			this.serverpage = new DevExpress.XtraWizard.WizardPage();
			this.portedt = new DevExpress.XtraEditors.TextEdit();
			this.portlbl = new DevExpress.XtraEditors.LabelControl();
			this.installpage = new DevExpress.XtraWizard.WizardPage();
			this.afinstallbtn = new DevExpress.XtraEditors.SimpleButton();
			this.installbtn = new DevExpress.XtraEditors.SimpleButton();
			this.installbl = new DevExpress.XtraEditors.LabelControl();
			this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
			((System.ComponentModel.ISupportInitialize)(this.wizardControl1)).BeginInit();
			this.wizardControl1.SuspendLayout();
			this.servicepage.SuspendLayout();
			this.dbpage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.intchk.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pwedt.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.useredt.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dbedt.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.serverte.Properties)).BeginInit();
			this.userpage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
			this.groupControl1.SuspendLayout();
			this.serverpage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.portedt.Properties)).BeginInit();
			this.installpage.SuspendLayout();
			this.SuspendLayout();
			// 
			// wizardControl1
			// 
			this.wizardControl1.CancelText = "Afbryd";
			this.wizardControl1.Controls.Add(this.infolbl);
			this.wizardControl1.Controls.Add(this.welcomeWizardPage1);
			this.wizardControl1.Controls.Add(this.servicepage);
			this.wizardControl1.Controls.Add(this.completionWizardPage1);
			this.wizardControl1.Controls.Add(this.dbpage);
			this.wizardControl1.Controls.Add(this.userpage);
			this.wizardControl1.Controls.Add(this.serverpage);
			this.wizardControl1.Controls.Add(this.installpage);
			this.wizardControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.wizardControl1.FinishText = "&Afslut";
			this.wizardControl1.HelpText = "&Hjælp";
			this.wizardControl1.Image = ((System.Drawing.Image)(resources.GetObject("wizardControl1.Image")));
			this.wizardControl1.Location = new System.Drawing.Point(0, 0);
			this.wizardControl1.Name = "wizardControl1";
			this.wizardControl1.NextText = "&Næste >";
			this.wizardControl1.Pages.AddRange(new DevExpress.XtraWizard.BaseWizardPage[] {
            this.welcomeWizardPage1,
            this.installpage,
            this.userpage,
            this.serverpage,
            this.dbpage,
            this.servicepage,
            this.completionWizardPage1});
			this.wizardControl1.PreviousText = "< &Tilbage";
			this.wizardControl1.Size = new System.Drawing.Size(416, 323);
			this.wizardControl1.SelectedPageChanged += new DevExpress.XtraWizard.WizardPageChangedEventHandler(this.WizardControl1_SelectedPageChanged);
			this.wizardControl1.SelectedPageChanging += new DevExpress.XtraWizard.WizardPageChangingEventHandler(this.WizardControl1_SelectedPageChanging);
			this.wizardControl1.CancelClick += new System.ComponentModel.CancelEventHandler(this.WizardControl1_CancelClick);
			this.wizardControl1.FinishClick += new System.ComponentModel.CancelEventHandler(this.WizardControl1_FinishClick);
			// 
			// infolbl
			// 
			this.infolbl.Location = new System.Drawing.Point(18, 320);
			this.infolbl.Name = "infolbl";
			this.infolbl.Size = new System.Drawing.Size(0, 13);
			this.infolbl.TabIndex = 12;
			// 
			// welcomeWizardPage1
			// 
			this.welcomeWizardPage1.IntroductionText = "Denne guide hjælper dig igennem opsætningen af FensaRex-serveren";
			this.welcomeWizardPage1.Name = "welcomeWizardPage1";
			this.welcomeWizardPage1.ProceedText = "Tryk næste";
			this.welcomeWizardPage1.Size = new System.Drawing.Size(199, 190);
			this.welcomeWizardPage1.Text = "Velkommen";
			// 
			// servicepage
			// 
			this.servicepage.Controls.Add(this.simpleButton5);
			this.servicepage.Controls.Add(this.stopbtn);
			this.servicepage.Controls.Add(this.startbtn);
			this.servicepage.Controls.Add(this.simpleButton1);
			this.servicepage.Controls.Add(this.statuslbl);
			this.servicepage.Controls.Add(this.labelControl1);
			this.servicepage.DescriptionText = "";
			this.servicepage.Name = "servicepage";
			this.servicepage.Size = new System.Drawing.Size(384, 178);
			this.servicepage.Text = "Service Status";
			// 
			// simpleButton5
			// 
			this.simpleButton5.Location = new System.Drawing.Point(114, 161);
			this.simpleButton5.Name = "simpleButton5";
			this.simpleButton5.Size = new System.Drawing.Size(75, 23);
			this.simpleButton5.TabIndex = 5;
			this.simpleButton5.Text = "Vis  Service";
			this.simpleButton5.Visible = false;
			// 
			// stopbtn
			// 
			this.stopbtn.Location = new System.Drawing.Point(114, 66);
			this.stopbtn.Name = "stopbtn";
			this.stopbtn.Size = new System.Drawing.Size(75, 23);
			this.stopbtn.TabIndex = 4;
			this.stopbtn.Text = "Stop";
			this.stopbtn.Click += new System.EventHandler(this.StopBtn_Click);
			// 
			// startbtn
			// 
			this.startbtn.Location = new System.Drawing.Point(29, 66);
			this.startbtn.Name = "startbtn";
			this.startbtn.Size = new System.Drawing.Size(75, 23);
			this.startbtn.TabIndex = 3;
			this.startbtn.Text = "Start";
			this.startbtn.Click += new System.EventHandler(this.StartBtn_Click);
			// 
			// simpleButton1
			// 
			this.simpleButton1.Location = new System.Drawing.Point(33, 161);
			this.simpleButton1.Name = "simpleButton1";
			this.simpleButton1.Size = new System.Drawing.Size(75, 23);
			this.simpleButton1.TabIndex = 2;
			this.simpleButton1.Text = "Installer";
			this.simpleButton1.Visible = false;
			// 
			// statuslbl
			// 
			this.statuslbl.Location = new System.Drawing.Point(101, 24);
			this.statuslbl.Name = "statuslbl";
			this.statuslbl.Size = new System.Drawing.Size(63, 13);
			this.statuslbl.TabIndex = 1;
			this.statuslbl.Text = "labelControl2";
			// 
			// labelControl1
			// 
			this.labelControl1.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this.labelControl1.Appearance.Options.UseFont = true;
			this.labelControl1.Location = new System.Drawing.Point(29, 24);
			this.labelControl1.Name = "labelControl1";
			this.labelControl1.Size = new System.Drawing.Size(37, 13);
			this.labelControl1.TabIndex = 0;
			this.labelControl1.Text = "Status";
			// 
			// completionWizardPage1
			// 
			this.completionWizardPage1.FinishText = "Du har nu afsluttet guiden";
			this.completionWizardPage1.Name = "completionWizardPage1";
			this.completionWizardPage1.ProceedText = "Tryk på afslut";
			this.completionWizardPage1.Size = new System.Drawing.Size(199, 190);
			this.completionWizardPage1.Text = "På gensyn";
			// 
			// dbpage
			// 
			this.dbpage.Controls.Add(this.connlbl);
			this.dbpage.Controls.Add(this.testbtn);
			this.dbpage.Controls.Add(this.intchk);
			this.dbpage.Controls.Add(this.pwedt);
			this.dbpage.Controls.Add(this.labelControl5);
			this.dbpage.Controls.Add(this.useredt);
			this.dbpage.Controls.Add(this.labelControl4);
			this.dbpage.Controls.Add(this.dbedt);
			this.dbpage.Controls.Add(this.labelControl3);
			this.dbpage.Controls.Add(this.serverte);
			this.dbpage.Controls.Add(this.labelControl2);
			this.dbpage.DescriptionText = "Her opsættes forbindelse til Nordlys Ejendom database";
			this.dbpage.Name = "dbpage";
			this.dbpage.Size = new System.Drawing.Size(384, 178);
			this.dbpage.Text = "Databaseforbindelse";
			this.dbpage.PageValidating += new DevExpress.XtraWizard.WizardPageValidatingEventHandler(this.dbpage_PageValidating);
			// 
			// connlbl
			// 
			this.connlbl.Location = new System.Drawing.Point(268, 147);
			this.connlbl.Name = "connlbl";
			this.connlbl.Size = new System.Drawing.Size(0, 13);
			this.connlbl.TabIndex = 20;
			// 
			// testbtn
			// 
			this.testbtn.Location = new System.Drawing.Point(262, 117);
			this.testbtn.Name = "testbtn";
			this.testbtn.Size = new System.Drawing.Size(75, 23);
			this.testbtn.TabIndex = 19;
			this.testbtn.Text = "Test";
			this.testbtn.Click += new System.EventHandler(this.TestBtn_Click);
			// 
			// intchk
			// 
			this.intchk.Location = new System.Drawing.Point(96, 119);
			this.intchk.Name = "intchk";
			this.intchk.Properties.Caption = "Integrated";
			this.intchk.Size = new System.Drawing.Size(75, 19);
			this.intchk.TabIndex = 18;
			// 
			// pwedt
			// 
			this.pwedt.Location = new System.Drawing.Point(94, 93);
			this.pwedt.Name = "pwedt";
			this.pwedt.Properties.Appearance.Font = new System.Drawing.Font("Wingdings", 8.25F);
			this.pwedt.Properties.Appearance.Options.UseFont = true;
			this.pwedt.Properties.PasswordChar = 'l';
			this.pwedt.Size = new System.Drawing.Size(243, 18);
			this.pwedt.TabIndex = 17;
			// 
			// labelControl5
			// 
			this.labelControl5.Location = new System.Drawing.Point(31, 96);
			this.labelControl5.Name = "labelControl5";
			this.labelControl5.Size = new System.Drawing.Size(46, 13);
			this.labelControl5.TabIndex = 16;
			this.labelControl5.Text = "Password";
			// 
			// useredt
			// 
			this.useredt.Location = new System.Drawing.Point(94, 67);
			this.useredt.Name = "useredt";
			this.useredt.Size = new System.Drawing.Size(243, 20);
			this.useredt.TabIndex = 15;
			// 
			// labelControl4
			// 
			this.labelControl4.Location = new System.Drawing.Point(31, 70);
			this.labelControl4.Name = "labelControl4";
			this.labelControl4.Size = new System.Drawing.Size(48, 13);
			this.labelControl4.TabIndex = 14;
			this.labelControl4.Text = "Username";
			// 
			// dbedt
			// 
			this.dbedt.Location = new System.Drawing.Point(94, 41);
			this.dbedt.Name = "dbedt";
			this.dbedt.Size = new System.Drawing.Size(243, 20);
			this.dbedt.TabIndex = 13;
			// 
			// labelControl3
			// 
			this.labelControl3.Location = new System.Drawing.Point(31, 44);
			this.labelControl3.Name = "labelControl3";
			this.labelControl3.Size = new System.Drawing.Size(46, 13);
			this.labelControl3.TabIndex = 12;
			this.labelControl3.Text = "Database";
			// 
			// serverte
			// 
			this.serverte.Location = new System.Drawing.Point(94, 15);
			this.serverte.Name = "serverte";
			this.serverte.Size = new System.Drawing.Size(243, 20);
			this.serverte.TabIndex = 11;
			// 
			// labelControl2
			// 
			this.labelControl2.Location = new System.Drawing.Point(31, 18);
			this.labelControl2.Name = "labelControl2";
			this.labelControl2.Size = new System.Drawing.Size(32, 13);
			this.labelControl2.TabIndex = 10;
			this.labelControl2.Text = "Server";
			// 
			// userpage
			// 
			this.userpage.Controls.Add(this.groupControl1);
			this.userpage.Controls.Add(this.label2);
			this.userpage.Controls.Add(this.passwordedt);
			this.userpage.Controls.Add(this.label1);
			this.userpage.Controls.Add(this.brugertb);
			this.userpage.DescriptionText = "Opsætning af administrator login til FensaRex";
			this.userpage.Name = "userpage";
			this.userpage.Size = new System.Drawing.Size(384, 178);
			this.userpage.Text = "Administrator login";
			// 
			// groupControl1
			// 
			this.groupControl1.Controls.Add(this.pwchk);
			this.groupControl1.Controls.Add(this.adchk);
			this.groupControl1.Location = new System.Drawing.Point(19, 12);
			this.groupControl1.Name = "groupControl1";
			this.groupControl1.Size = new System.Drawing.Size(365, 51);
			this.groupControl1.TabIndex = 10;
			this.groupControl1.Text = "Logintype";
			// 
			// pwchk
			// 
			this.pwchk.AutoSize = true;
			this.pwchk.Checked = true;
			this.pwchk.Location = new System.Drawing.Point(59, 23);
			this.pwchk.Name = "pwchk";
			this.pwchk.Size = new System.Drawing.Size(90, 17);
			this.pwchk.TabIndex = 8;
			this.pwchk.TabStop = true;
			this.pwchk.Text = "Adgangskode";
			this.pwchk.UseVisualStyleBackColor = true;
			this.pwchk.CheckedChanged += new System.EventHandler(this.LoginType_CheckedChanged);
			// 
			// adchk
			// 
			this.adchk.AutoSize = true;
			this.adchk.Location = new System.Drawing.Point(179, 24);
			this.adchk.Name = "adchk";
			this.adchk.Size = new System.Drawing.Size(78, 17);
			this.adchk.TabIndex = 9;
			this.adchk.Text = "Automatisk";
			this.adchk.UseVisualStyleBackColor = true;
			this.adchk.CheckedChanged += new System.EventHandler(this.LoginType_CheckedChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(33, 109);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(53, 13);
			this.label2.TabIndex = 7;
			this.label2.Text = "Password";
			// 
			// passwordedt
			// 
			this.passwordedt.Location = new System.Drawing.Point(136, 106);
			this.passwordedt.Name = "passwordedt";
			this.passwordedt.PasswordChar = '*';
			this.passwordedt.Size = new System.Drawing.Size(169, 21);
			this.passwordedt.TabIndex = 5;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(33, 82);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(63, 13);
			this.label1.TabIndex = 6;
			this.label1.Text = "Brugernavn";
			// 
			// brugertb
			// 
			this.brugertb.Location = new System.Drawing.Point(136, 79);
			this.brugertb.Name = "brugertb";
			this.brugertb.Size = new System.Drawing.Size(169, 21);
			this.brugertb.TabIndex = 4;
			// 
			// serverpage
			// 
			this.serverpage.Controls.Add(this.portedt);
			this.serverpage.Controls.Add(this.portlbl);
			this.serverpage.DescriptionText = "Her indtastes information til opsætning af  FensaRex serveren";
			this.serverpage.Name = "serverpage";
			this.serverpage.Size = new System.Drawing.Size(384, 178);
			this.serverpage.Text = "Server opsætning";
			this.serverpage.Click += new System.EventHandler(this.Serverpage_Click);
			// 
			// portedt
			// 
			this.portedt.Location = new System.Drawing.Point(89, 27);
			this.portedt.Name = "portedt";
			this.portedt.Size = new System.Drawing.Size(163, 20);
			this.portedt.TabIndex = 1;
			// 
			// portlbl
			// 
			this.portlbl.Location = new System.Drawing.Point(29, 30);
			this.portlbl.Name = "portlbl";
			this.portlbl.Size = new System.Drawing.Size(48, 13);
			this.portlbl.TabIndex = 0;
			this.portlbl.Text = "Server Url";
			// 
			// installpage
			// 
			this.installpage.AllowNext = false;
			this.installpage.Controls.Add(this.afinstallbtn);
			this.installpage.Controls.Add(this.installbtn);
			this.installpage.Controls.Add(this.installbl);
			this.installpage.Controls.Add(this.labelControl7);
			this.installpage.DescriptionText = "";
			this.installpage.Name = "installpage";
			this.installpage.Size = new System.Drawing.Size(384, 178);
			this.installpage.Text = "Service install";
			// 
			// afinstallbtn
			// 
			this.afinstallbtn.Location = new System.Drawing.Point(109, 62);
			this.afinstallbtn.Name = "afinstallbtn";
			this.afinstallbtn.Size = new System.Drawing.Size(75, 23);
			this.afinstallbtn.TabIndex = 9;
			this.afinstallbtn.Text = "Afinstaller";
			this.afinstallbtn.Click += new System.EventHandler(this.AfinstallBtn_Click);
			// 
			// installbtn
			// 
			this.installbtn.Location = new System.Drawing.Point(28, 62);
			this.installbtn.Name = "installbtn";
			this.installbtn.Size = new System.Drawing.Size(75, 23);
			this.installbtn.TabIndex = 8;
			this.installbtn.Text = "Installer";
			this.installbtn.Click += new System.EventHandler(this.InstallBtn_Click);
			// 
			// installbl
			// 
			this.installbl.Location = new System.Drawing.Point(100, 25);
			this.installbl.Name = "installbl";
			this.installbl.Size = new System.Drawing.Size(63, 13);
			this.installbl.TabIndex = 7;
			this.installbl.Text = "labelControl2";
			// 
			// labelControl7
			// 
			this.labelControl7.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this.labelControl7.Appearance.Options.UseFont = true;
			this.labelControl7.Location = new System.Drawing.Point(28, 25);
			this.labelControl7.Name = "labelControl7";
			this.labelControl7.Size = new System.Drawing.Size(37, 13);
			this.labelControl7.TabIndex = 6;
			this.labelControl7.Text = "Status";
			// 
			// SetupWizard
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(416, 323);
			this.Controls.Add(this.wizardControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SetupWizard";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Nordlys FensaRex-Server Konfiguration";
			((System.ComponentModel.ISupportInitialize)(this.wizardControl1)).EndInit();
			this.wizardControl1.ResumeLayout(false);
			this.wizardControl1.PerformLayout();
			this.servicepage.ResumeLayout(false);
			this.servicepage.PerformLayout();
			this.dbpage.ResumeLayout(false);
			this.dbpage.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.intchk.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pwedt.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.useredt.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dbedt.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.serverte.Properties)).EndInit();
			this.userpage.ResumeLayout(false);
			this.userpage.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
			this.groupControl1.ResumeLayout(false);
			this.groupControl1.PerformLayout();
			this.serverpage.ResumeLayout(false);
			this.serverpage.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.portedt.Properties)).EndInit();
			this.installpage.ResumeLayout(false);
			this.installpage.PerformLayout();
			this.ResumeLayout(false);

        }

        #endregion

    }
}
