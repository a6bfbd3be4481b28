/*
 * Runs the main window of a desktop tool that collects two input Excel paths, an export path and
 * an analyzer type, and then runs a conversion over them. Each edit to a path box re-validates all
 * three boxes and enables the convert button only when all pass. Paths, analyzer type and export
 * columns are restored from per-user registry values on load and saved on close. The component
 * list is read from an XML file beside the assembly and saved back after the settings dialog
 * confirms. The shared Protocol log is cleared before each conversion.
 */
#region Using directives

using System;
using System.IO;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using IDEA.Forms;
using IDEA.Library;

#endregion

namespace LaborPAHs
{
	public class Form1 : System.Windows.Forms.Form
	{
		#region Private consts and fields

		/// <summary>
		/// Filter shared by the open dialogs and the export save dialog.
		/// </summary>
		private const string FileMask = "Soubory Microsoft Excel|*.xls";

		/// <summary>
		/// Registry value names; SaveSetting and LoadSetting use the same names, so renaming one
		/// breaks restoring the saved paths.
		/// </summary>
		private const string RegKeyIncomFile  = "IncomFile";
		private const string RegKeyAnalyseFile= "AnalyseFile";
		private const string RegKeyExportFile = "ExportFile";
		private const string RegKeyErrCode    = "ErrCode";
		private const string RegKeyAnalyseFileType = "AnalyseFileType";

		/// <summary>
		/// Set in Form1_Load, and replaced by an empty collection if loading fails. The conversion
		/// and the settings dialog both receive this instance.
		/// </summary>
		private ComponentColl m_ComponentColl;
		private string m_ComponentFileName;
		/// <summary>
		/// Read from the registry in LoadSetting and written back only after the settings dialog
		/// returns OK.
		/// </summary>
		private ExportColumnColl m_ExportColumnColl;

		#endregion

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox texIncomFile;
		private System.Windows.Forms.TextBox texAnalyseFile;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button butExit;
		private IDEA.Forms.RealPosition realPosition1;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Button butOpenAnalyseFile;
		private System.Windows.Forms.Button butOpenIncomFile;
		private System.Windows.Forms.Button butOpenExportFile;
		private System.Windows.Forms.TextBox texExportFile;
		private System.Windows.Forms.Button butGo;
		private System.Windows.Forms.Button butAbout;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.ErrorProvider errProvider;
		private System.Windows.Forms.Button butSettings;
		private System.Windows.Forms.Button butHelp;
		private System.Windows.Forms.HelpProvider helpProvider1;
		private System.Windows.Forms.Button butProtocol;
		private System.Windows.Forms.LinkLabel labWebSupport;
		private System.Windows.Forms.ComboBox comAnalyseFileType;
		private System.Windows.Forms.Label label4;
		private System.ComponentModel.IContainer components;
		
		#region Form constructing
		
		public Form1()
		{		
			InitializeComponent();
			// The path is the assembly folder, a backslash, the value of
			// GetAssemblyConfiguration() and ".xml"; a folder D and a value X give D\X.xml.
			m_ComponentFileName = MyAssembly.GetAssemblyPath()+@"\"+MyAssembly.GetAssemblyConfiguration()+@".xml";
			m_ExportColumnColl = new ExportColumnColl();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.comAnalyseFileType = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.butOpenAnalyseFile = new System.Windows.Forms.Button();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.butOpenIncomFile = new System.Windows.Forms.Button();
			this.texAnalyseFile = new System.Windows.Forms.TextBox();
			this.texIncomFile = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.butOpenExportFile = new System.Windows.Forms.Button();
			this.texExportFile = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.butExit = new System.Windows.Forms.Button();
			this.butGo = new System.Windows.Forms.Button();
			this.realPosition1 = new IDEA.Forms.RealPosition(this.components);
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.butAbout = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.butSettings = new System.Windows.Forms.Button();
			this.butHelp = new System.Windows.Forms.Button();
			this.labWebSupport = new System.Windows.Forms.LinkLabel();
			this.errProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.helpProvider1 = new System.Windows.Forms.HelpProvider();
			this.butProtocol = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.errProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(16, 29);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(41, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "&Příjem:";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.comAnalyseFileType);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.butOpenAnalyseFile);
			this.groupBox1.Controls.Add(this.butOpenIncomFile);
			this.groupBox1.Controls.Add(this.texAnalyseFile);
			this.groupBox1.Controls.Add(this.texIncomFile);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Location = new System.Drawing.Point(144, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(352, 114);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Vstupní datové soubory";
			// 
			// comAnalyseFileType
			// 
			this.comAnalyseFileType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comAnalyseFileType.FormattingEnabled = true;
			this.comAnalyseFileType.Location = new System.Drawing.Point(107, 74);
			this.comAnalyseFileType.Name = "comAnalyseFileType";
			this.comAnalyseFileType.Size = new System.Drawing.Size(187, 21);
			this.comAnalyseFileType.TabIndex = 7;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(16, 77);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(85, 13);
			this.label4.TabIndex = 6;
			this.label4.Text = "&Typ analyzátoru:";
			// 
			// butOpenAnalyseFile
			// 
			this.butOpenAnalyseFile.BackColor = System.Drawing.Color.White;
			this.butOpenAnalyseFile.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.butOpenAnalyseFile.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.butOpenAnalyseFile.ImageIndex = 0;
			this.butOpenAnalyseFile.ImageList = this.imageList1;
			this.butOpenAnalyseFile.Location = new System.Drawing.Point(312, 46);
			this.butOpenAnalyseFile.Name = "butOpenAnalyseFile";
			this.butOpenAnalyseFile.Size = new System.Drawing.Size(24, 22);
			this.butOpenAnalyseFile.TabIndex = 5;
			this.toolTip1.SetToolTip(this.butOpenAnalyseFile, "Dialog pro otevření datového souboru s údaji o analýze vzorků");
			this.butOpenAnalyseFile.UseVisualStyleBackColor = false;
			this.butOpenAnalyseFile.Click += new System.EventHandler(this.butOpenAnalyseFile_Click);
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "");
			// 
			// butOpenIncomFile
			// 
			this.butOpenIncomFile.BackColor = System.Drawing.Color.White;
			this.butOpenIncomFile.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.butOpenIncomFile.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.butOpenIncomFile.ImageIndex = 0;
			this.butOpenIncomFile.ImageList = this.imageList1;
			this.butOpenIncomFile.Location = new System.Drawing.Point(312, 22);
			this.butOpenIncomFile.Name = "butOpenIncomFile";
			this.butOpenIncomFile.Size = new System.Drawing.Size(24, 22);
			this.butOpenIncomFile.TabIndex = 2;
			this.toolTip1.SetToolTip(this.butOpenIncomFile, "Dialog pro otevření datového souboru s údaji o příjmu vzorků");
			this.butOpenIncomFile.UseVisualStyleBackColor = false;
			this.butOpenIncomFile.Click += new System.EventHandler(this.butOpenIncomFile_Click);
			// 
			// texAnalyseFile
			// 
			this.texAnalyseFile.Location = new System.Drawing.Point(64, 48);
			this.texAnalyseFile.Name = "texAnalyseFile";
			this.texAnalyseFile.Size = new System.Drawing.Size(232, 20);
			this.texAnalyseFile.TabIndex = 4;
			this.texAnalyseFile.TextChanged += new System.EventHandler(this.texAnalyseFile_TextChanged);
			// 
			// texIncomFile
			// 
			this.texIncomFile.Location = new System.Drawing.Point(64, 24);
			this.texIncomFile.Name = "texIncomFile";
			this.texIncomFile.Size = new System.Drawing.Size(232, 20);
			this.texIncomFile.TabIndex = 1;
			this.texIncomFile.TextChanged += new System.EventHandler(this.texIncomFile_TextChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(16, 53);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(47, 13);
			this.label2.TabIndex = 3;
			this.label2.Text = "&Analýza:";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.butOpenExportFile);
			this.groupBox2.Controls.Add(this.texExportFile);
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Location = new System.Drawing.Point(142, 128);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(352, 72);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Výstupní datový soubor:";
			// 
			// butOpenExportFile
			// 
			this.butOpenExportFile.BackColor = System.Drawing.Color.White;
			this.butOpenExportFile.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.butOpenExportFile.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.butOpenExportFile.ImageIndex = 0;
			this.butOpenExportFile.ImageList = this.imageList1;
			this.butOpenExportFile.Location = new System.Drawing.Point(312, 28);
			this.butOpenExportFile.Name = "butOpenExportFile";
			this.butOpenExportFile.Size = new System.Drawing.Size(24, 22);
			this.butOpenExportFile.TabIndex = 2;
			this.toolTip1.SetToolTip(this.butOpenExportFile, "Dialog pro zadání cílového datového souboru");
			this.butOpenExportFile.UseVisualStyleBackColor = false;
			this.butOpenExportFile.Click += new System.EventHandler(this.butOpenExportFile_Click);
			// 
			// texExportFile
			// 
			this.texExportFile.Location = new System.Drawing.Point(64, 30);
			this.texExportFile.Name = "texExportFile";
			this.texExportFile.Size = new System.Drawing.Size(232, 20);
			this.texExportFile.TabIndex = 1;
			this.texExportFile.TextChanged += new System.EventHandler(this.texExportFile_TextChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(16, 35);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(40, 13);
			this.label3.TabIndex = 0;
			this.label3.Text = "&Export:";
			// 
			// butExit
			// 
			this.butExit.AutoSize = true;
			this.butExit.Location = new System.Drawing.Point(448, 312);
			this.butExit.Name = "butExit";
			this.butExit.Size = new System.Drawing.Size(48, 24);
			this.butExit.TabIndex = 7;
			this.butExit.Text = "&Konec";
			this.toolTip1.SetToolTip(this.butExit, "Ukončit program");
			this.butExit.Click += new System.EventHandler(this.butExit_Click);
			// 
			// butGo
			// 
			this.butGo.Enabled = false;
			this.butGo.Location = new System.Drawing.Point(238, 248);
			this.butGo.Name = "butGo";
			this.butGo.Size = new System.Drawing.Size(168, 40);
			this.butGo.TabIndex = 2;
			this.butGo.Text = "Pře&vod";
			this.toolTip1.SetToolTip(this.butGo, "Spustit převod");
			this.butGo.Click += new System.EventHandler(this.butGo_Click);
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.Color.White;
			this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Left;
			this.pictureBox1.Image = global::LaborPAHs.Properties.Resources.j0309621;
			this.pictureBox1.Location = new System.Drawing.Point(0, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(136, 348);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox1.TabIndex = 6;
			this.pictureBox1.TabStop = false;
			// 
			// butAbout
			// 
			this.butAbout.AutoSize = true;
			this.butAbout.Location = new System.Drawing.Point(364, 312);
			this.butAbout.Name = "butAbout";
			this.butAbout.Size = new System.Drawing.Size(78, 24);
			this.butAbout.TabIndex = 6;
			this.butAbout.Text = "&O programu…";
			this.toolTip1.SetToolTip(this.butAbout, "Informace o programu");
			this.butAbout.Click += new System.EventHandler(this.butAbout_Click);
			// 
			// butSettings
			// 
			this.butSettings.AutoSize = true;
			this.butSettings.Location = new System.Drawing.Point(142, 312);
			this.butSettings.Name = "butSettings";
			this.butSettings.Size = new System.Drawing.Size(73, 24);
			this.butSettings.TabIndex = 3;
			this.butSettings.Text = "&Nastavení…";
			this.toolTip1.SetToolTip(this.butSettings, "Nastavení parametrů převodu");
			this.butSettings.Click += new System.EventHandler(this.butSettings_Click);
			// 
			// butHelp
			// 
			this.butHelp.AutoSize = true;
			this.butHelp.Location = new System.Drawing.Point(291, 312);
			this.butHelp.Name = "butHelp";
			this.butHelp.Size = new System.Drawing.Size(67, 24);
			this.butHelp.TabIndex = 5;
			this.butHelp.Text = "&Nápověda";
			this.toolTip1.SetToolTip(this.butHelp, "Informace o programu");
			this.butHelp.Click += new System.EventHandler(this.butHelp_Click);
			// 
			// labWebSupport
			// 
			this.labWebSupport.AutoSize = true;
			this.labWebSupport.Location = new System.Drawing.Point(142, 208);
			this.labWebSupport.Name = "labWebSupport";
			this.labWebSupport.Size = new System.Drawing.Size(152, 13);
			this.labWebSupport.TabIndex = 9;
			this.labWebSupport.TabStop = true;
			this.labWebSupport.Text = "Podpora aplikace v síti WWW";
			this.toolTip1.SetToolTip(this.labWebSupport, "Informace o novinkách, změnách a chybách");
			this.labWebSupport.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.labWebSupport_LinkClicked);
			// 
			// errProvider
			// 
			this.errProvider.ContainerControl = this;
			// 
			// butProtocol
			// 
			this.butProtocol.AutoSize = true;
			this.butProtocol.Location = new System.Drawing.Point(221, 312);
			this.butProtocol.Name = "butProtocol";
			this.butProtocol.Size = new System.Drawing.Size(64, 24);
			this.butProtocol.TabIndex = 4;
			this.butProtocol.Text = "Pro&tokol…";
			this.butProtocol.Click += new System.EventHandler(this.butProtocol_Click);
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(507, 348);
			this.Controls.Add(this.labWebSupport);
			this.Controls.Add(this.butProtocol);
			this.Controls.Add(this.butHelp);
			this.Controls.Add(this.butSettings);
			this.Controls.Add(this.butAbout);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.butGo);
			this.Controls.Add(this.butExit);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.Name = "Form1";
			this.realPosition1.SetRestoreLocation(this, true);
			this.helpProvider1.SetShowHelp(this, true);
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Form1";
			this.Closed += new System.EventHandler(this.Form1_Closed);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyDown);
			this.Load += new System.EventHandler(this.Form1_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.errProvider)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		
		#endregion

		#region Form processing

		/// <summary>
		/// WinForms dialogs and clipboard need a single-threaded apartment on the UI thread.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run(new Form1());
		}

		private void EnableGo()
		{
			// Non-short-circuit & runs all three checks every time, so each box gets its error
			// icon and tooltip refreshed; with && a failure in the first box would leave stale
			// markers on the others. The export file only has to be named, not exist.
			this.butGo.Enabled= IsFileCorrect(texIncomFile,true) & 
				                IsFileCorrect(texAnalyseFile,true) & 
				                IsFileCorrect(texExportFile,false);
		}

		/// <summary>
		/// Returns true only for non-empty text that, when checkExists is set, names an existing
		/// file. Otherwise it shows an error message beside the box. The tooltip always shows the
		/// full path.
		/// </summary>
		private bool IsFileCorrect(TextBox control, bool checkExists)
		{
			bool retval= false;

			toolTip1.SetToolTip(control,control.Text);
			if (control.Text.Length==0)
			{
				this.errProvider.SetError(control,"Údaj je povinný");
			}
			else if (checkExists && !File.Exists(control.Text))
			{
					this.errProvider.SetError(control,"Soubor neexistuje");
			}
			else
			{
				this.errProvider.SetError(control,null);
				retval= true;
			}
			return retval;
		}

		private void OpenFile(System.Windows.Forms.TextBox control)
		{
			OpenFileDialog fd= new OpenFileDialog();
			fd.Filter= FileMask;
			fd.FileName= control.Text;
			// On OK the new text fires TextChanged, which re-runs EnableGo; on cancel nothing
			// changes.
			if (fd.ShowDialog(this)==DialogResult.OK)
			{
				control.Text= fd.FileName;
				this.Refresh();
                // Puts the caret at the end so the file name, not the start of a long folder path,
                // stays visible.
                ShowEndOfLine(control);
			}			
		}

		private void SaveSetting()
		{
			MyRegistry.UserAppDataRegistry.SetValue(Form1.RegKeyIncomFile,texIncomFile.Text);
			MyRegistry.UserAppDataRegistry.SetValue(Form1.RegKeyAnalyseFile,texAnalyseFile.Text);
			MyRegistry.UserAppDataRegistry.SetValue(Form1.RegKeyExportFile,texExportFile.Text);
			// Stores the selected enum value; LoadSetting turns it back into the enum by its name.
			MyRegistry.UserAppDataRegistry.SetValue(Form1.RegKeyAnalyseFileType,comAnalyseFileType.SelectedItem);
		}

		private void LoadSetting()
		{
			// An absent value gives an empty box. Each assignment fires TextChanged, so the
			// convert button and error markers follow the restored paths.
			texIncomFile.Text = Convert.ToString(MyRegistry.UserAppDataRegistry.GetValue(Form1.RegKeyIncomFile,string.Empty));
			ShowEndOfLine(texIncomFile);
			texAnalyseFile.Text = Convert.ToString(MyRegistry.UserAppDataRegistry.GetValue(Form1.RegKeyAnalyseFile,string.Empty));
			ShowEndOfLine(texAnalyseFile);
			texExportFile.Text = Convert.ToString(MyRegistry.UserAppDataRegistry.GetValue(Form1.RegKeyExportFile,string.Empty));
			ShowEndOfLine(texExportFile);
			m_ExportColumnColl.Load(MyRegistry.UserAppDataRegistry);

			// A missing value falls back to Finnigan. An unparsable stored name throws here, and
			// the empty catch keeps the selection made in Form1_Load.
			try
			{
				comAnalyseFileType.SelectedItem = Enum.Parse(typeof(AnalyseFile.AnalyseFileTypeEnum),Convert.ToString(MyRegistry.UserAppDataRegistry.GetValue(Form1.RegKeyAnalyseFileType,AnalyseFile.AnalyseFileTypeEnum.Finnigan.ToString())));
			}
			catch 
			{
				
			}
		}

		private void ShowEndOfLine(System.Windows.Forms.TextBox control)
		{
			control.SelectionStart = control.Text.Length;
		}

		/// <summary>
		/// Registry-backed with -1 when no value is stored. The setter writes straight to the
		/// registry, so the value is persisted as soon as it is set.
		/// </summary>
		private int ErrCode
		{
			get
			{
				return Convert.ToInt32(MyRegistry.UserAppDataRegistry.GetValue(Form1.RegKeyErrCode,-1));
			}
			set
			{
				MyRegistry.UserAppDataRegistry.SetValue(Form1.RegKeyErrCode,value);
			}
		}

		private AnalyseFile.AnalyseFileTypeEnum AnalyseFileType
		{
			get
			{
				// Throws if nothing is selected; Form1_Load always selects an item before any
				// button can use this.
				return (AnalyseFile.AnalyseFileTypeEnum)comAnalyseFileType.SelectedItem;
			}
		}

		private void Form1_Load(object sender, System.EventArgs e)
		{
			this.Text = string.Format("{0}",MyAssembly.GetAssemblyTitle());
			this.helpProvider1.HelpNamespace = MyAssembly.GetHelpNameSpace();

			// The combo box is filled and set to Finnigan before LoadSetting, so a restored type
			// can override the default and a failed parse still leaves a valid choice.
			foreach (AnalyseFile.AnalyseFileTypeEnum fileType in Enum.GetValues(typeof(AnalyseFile.AnalyseFileTypeEnum)))
			{
				this.comAnalyseFileType.Items.Add(fileType);
			}
			this.comAnalyseFileType.SelectedItem = AnalyseFile.AnalyseFileTypeEnum.Finnigan;

			LoadSetting();
			this.Refresh();
			try
			{
				m_ComponentColl = new ComponentColl();
				m_ComponentColl.Load(m_ComponentFileName);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this,"Selhalo načtení seznamu veličin!\r\n\r\nPo spuštění programu editujte seznam veličin\r\nv dialogu 'Nastavení…'.\r\n\r\n"+ex.Message,"Seznam veličin",MessageBoxButtons.OK,MessageBoxIcon.Error);
				// Falls back to an empty list so the settings dialog can still be used to rebuild
				// and save the component list.
				m_ComponentColl = new ComponentColl();
			}
		}

		private void Form1_Closed(object sender, System.EventArgs e)
		{
			SaveSetting();		
		}

		private void butExit_Click(object sender, System.EventArgs e)
		{
			Close();		
		}

		private void texIncomFile_TextChanged(object sender, System.EventArgs e)
		{
			EnableGo();		
		}

		private void texAnalyseFile_TextChanged(object sender, System.EventArgs e)
		{
			EnableGo();		
		}

		private void texExportFile_TextChanged(object sender, System.EventArgs e)
		{
			EnableGo();		
		}

		private void butOpenExportFile_Click(object sender, System.EventArgs e)
		{
			// A save dialog is used because the export file need not exist yet; this matches the
			// check without existence in EnableGo.
			SaveFileDialog sfd = new SaveFileDialog();
			sfd.Filter = FileMask;
			sfd.CheckPathExists= true;
			sfd.OverwritePrompt= true;
			sfd.AddExtension   = true;
			sfd.FileName = texExportFile.Text;
			if (sfd.ShowDialog(this)==DialogResult.OK)
			{
				texExportFile.Text= sfd.FileName;
				this.Refresh();
                ShowEndOfLine(texExportFile);}
		}

		private void butOpenAnalyseFile_Click(object sender, System.EventArgs e)
		{
			OpenFile(texAnalyseFile);
		}

		private void butOpenIncomFile_Click(object sender, System.EventArgs e)
		{
			OpenFile(texIncomFile);
		}

		private void butGo_Click(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			
			// Clearing first leaves only this run's messages, plus a fresh start line, for the
			// protocol dialog.
			Protocol.Instance.Clear();
			LaborPAHsConversion conv = new LaborPAHsConversion(texIncomFile.Text,texAnalyseFile.Text,texExportFile.Text,m_ComponentColl,m_ExportColumnColl,this.ErrCode,this.AnalyseFileType);
			try
			{
				conv.Start();
				MessageBox.Show(this,"Převod byl dokončen.","Převod",MessageBoxButtons.OK,MessageBoxIcon.Information);
			}
			catch (DirectoryNotFoundException ex)
			{
				string mess= "Cílový adresář neexistuje.\n\nŘešení:\nVytvořte cílový adresář nebo upravte cestu\nk cílovému souboru.\n\nPopis chyby:\n"+ex.Message;
				MessageBox.Show(this,mess,"Převod",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
			catch (IOException ex)
			{
				string mess= "Cílový soubor se nepodařilo vytvořit, případně otevřít pro zápis.\nSoubor je již pravděpodobně otevřen jiným procesem.\n\nŘešení:\nUvolněte cílový soubor a zopakujte převod.\n\nPopis chyby:\n"+ex.Message;
				MessageBox.Show(this,mess,"Převod",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this,ex.Message,this.Text,MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
			this.Cursor = Cursors.Default;
		}

		private void butAbout_Click(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			frmAboutForm.ShowAbout();
			this.Cursor = Cursors.Default;
		}

		private void butSettings_Click(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			// The dialog gets the same collection instances. Only on OK is the component list
			// written to the XML file, the export columns to the registry and the error code to
			// its registry value.
			using (frmSettings frm = new frmSettings(m_ComponentColl,m_ExportColumnColl,this.texAnalyseFile.Text,ErrCode,AnalyseFileType))
			{
				if (frm.ShowDialog()==DialogResult.OK)
				{
					m_ComponentColl.Save(m_ComponentFileName);
					m_ExportColumnColl.Save(MyRegistry.UserAppDataRegistry);
					ErrCode = frm.ErrCode;
				}
			}
			this.Cursor = Cursors.Default;
		}

		private void butHelp_Click(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;

			Help.ShowHelp(this,this.helpProvider1.HelpNamespace,HelpNavigator.TableOfContents);

			this.Cursor = Cursors.Default;
		}

		private void Form1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// KeyPreview is on, so the form sees F1 before the focused control; only plain F1
			// opens help.
			if (e.KeyCode==Keys.F1 && e.Modifiers==Keys.None)
			{
				butHelp_Click(null,null);
			}
		}

		private void butProtocol_Click(object sender, System.EventArgs e)
		{
			// Only the export file's name, without folder or extension, goes to the protocol
			// dialog.
			string fileName = Path.GetFileNameWithoutExtension(this.texExportFile.Text);
			using (frmProtocol frm = new frmProtocol(fileName))
			{
				frm.ShowDialog();
			}
		}

		private void labWebSupport_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			Cursor = Cursors.AppStarting;
			MyAssembly.ShowAppInfoOnWEB();
			Cursor = Cursors.Default;
		}
		#endregion

	}
}
