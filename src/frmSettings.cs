/*
 * A modal settings dialog for conversion, with three tabs. The first is a grid that maps analysis
 * component names to ISKO2 names. The second is a grid of export column names. The third holds a
 * numeric error code. The constructor receives the caller's collections and error code, and Load
 * copies them into the controls. OK is disabled until any add, remove, move, edit or load from an
 * analysis file enables it. On OK the dialog rebuilds the component collection from the grid,
 * asking about duplicates, and passes it to Update on the caller's collection. It also writes
 * edited names into the ExportColumn objects kept on the grid rows and stores the error code for
 * ErrCode.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

namespace LaborPAHs
{
	/// <summary>
	/// Dialogové okno s nastavením pro konverzi
	/// </summary>
	public class frmSettings : System.Windows.Forms.Form
	{
		#region Private Vars
		/// <summary>
		/// Initial file name for the open dialog in butLoadFromAnalyse_Click; it is replaced by
		/// each file the user picks there.
		/// </summary>
		private string m_AnalyseFileName = string.Empty;
		/// <summary>
		/// The caller's collection; it is not replaced but changed in place through Update when OK
		/// is pressed.
		/// </summary>
		private ComponentColl m_ComponentColl;
		/// <summary>
		/// Its ExportColumn objects are edited in place: ShowExportColumnColl stores each one in
		/// its row's UserData, and butOk_Click writes names back through that reference.
		/// </summary>
		private ExportColumnColl m_ExportColumnColl;
		/// <summary>
		/// Holds the initial code until OK overwrites it with the edited value; Cancel leaves it
		/// unchanged.
		/// </summary>
		private int m_ErrCode;
		/// <summary>
		/// Only used to choose the filter initially selected in the open dialog.
		/// </summary>
		private AnalyseFile.AnalyseFileTypeEnum _DefaultAnalyseFileType;
		#endregion

		private System.Windows.Forms.Button butCancel;
		private System.Windows.Forms.Button butOk;
		private C1.Win.C1Command.C1DockingTab c1DockingTab1;
		private C1.Win.C1Command.C1DockingTabPage c1DockingTabPage1;
		private C1.Win.C1Command.C1DockingTabPage c1DockingTabPage2;
		private System.Windows.Forms.Label label1;
		private C1.Win.C1FlexGrid.C1FlexGrid lisComponentColl;
		private System.Windows.Forms.Button butAddComponent;
		private System.Windows.Forms.Button butRemoveComponent;
		private System.Windows.Forms.Button butLoadFromAnalyse;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Label label2;
		private C1.Win.C1FlexGrid.C1FlexGrid lisExportColumnColl;
		private C1.Win.C1Command.C1DockingTabPage c1DockingTabPage3;
		private System.Windows.Forms.Label label3;
		private C1.Win.C1Input.C1NumericEdit texErrorCode;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.VScrollBar scbMover;
		private System.ComponentModel.IContainer components;

		#region Constructor/Destructor

		/// <summary>
		/// Konstruktor třídy
		/// </summary>
		public frmSettings()
		{
			// InitializeComponent must run first, because the grid and edit settings below replace
			// what the designer set.
			this.InitializeComponent();

			// Nastavení C1FlexGrid
			this.lisComponentColl.BeginInit();
			// Clearing the designer columns makes the two columns added below sit at indexes 0 and
			// 1, which StartEditing, FindRow and the e.Col test elsewhere rely on.
			this.lisComponentColl.Cols.Count = 0;				// 2 sloupečky (0.NázevAnalýze,1.NázevISKO);
			this.lisComponentColl.Rows.Count = 1;				// 1 řádek (hlavičkový řádek)
			// Row 0 is the header, so data rows start at index 1; RemoveComponent, butOk_Click and
			// EnableComponentButtons all depend on that.
			this.lisComponentColl.Rows.Fixed = 1;				// hlavičkový řádek
			this.lisComponentColl.AllowSorting = AllowSortingEnum.None;
			this.lisComponentColl.AllowDragging = AllowDraggingEnum.None;
			this.lisComponentColl.KeyActionEnter = KeyActionEnum.MoveAcrossOut;
			this.lisComponentColl.SelectionMode = SelectionModeEnum.Cell;
			this.lisComponentColl.ShowButtons = ShowButtonsEnum.Always;
			this.lisComponentColl.ExtendLastCol = true;
			this.lisComponentColl.AllowEditing = true;
			this.lisComponentColl.AutoSearch = AutoSearchEnum.FromTop;

			this.lisComponentColl.Styles.EmptyArea.BackColor = System.Drawing.SystemColors.Window;
			this.lisComponentColl.Styles.Search.BackColor = System.Drawing.Color.DarkViolet;
			this.lisComponentColl.Styles.Search.ForeColor = System.Drawing.Color.White;
			this.lisComponentColl.Styles.NewRow.ForeColor = System.Drawing.Color.Red;

			Column column = this.lisComponentColl.Cols.Add();
			column.Name = "AnalyseName";
			column.Caption = "Název v analýze";
			column.DataType = typeof(string);
			column.Width = 100;

			column = this.lisComponentColl.Cols.Add();
			column.Name = "ISKOName";
			column.Caption = "Název v ISKO2";
			column.DataType = typeof(string);
			// The narrow width does not matter, because ExtendLastCol stretches this last column
			// to fill the grid.
			column.Width = 10;
			// The list has a leading separator followed by every known ISKO2 name.
			column.ComboList = "|" + string.Join("|", ComponentColl.GetISKO2ComponentNames());

			this.lisComponentColl.EndInit();

			// Nastavení lisExportColumnColl
			this.lisExportColumnColl.BeginInit();
			this.lisExportColumnColl.Cols.Count = 0;				// 2 sloupečky (0.name, 1.comment);
			this.lisExportColumnColl.Rows.Count = 1;				// 1 řádek (hlavičkový řádek)
			this.lisExportColumnColl.Rows.Fixed = 1;				// hlavičkový řádek
			this.lisExportColumnColl.AllowSorting = AllowSortingEnum.None;
			this.lisExportColumnColl.AllowDragging = AllowDraggingEnum.None;
			this.lisExportColumnColl.KeyActionEnter = KeyActionEnum.MoveDown;
			this.lisExportColumnColl.SelectionMode = SelectionModeEnum.Cell;
			this.lisExportColumnColl.ExtendLastCol = true;
			this.lisExportColumnColl.AllowEditing = true;
			this.lisExportColumnColl.AutoSearch = AutoSearchEnum.None;

			this.lisExportColumnColl.Styles.EmptyArea.BackColor = System.Drawing.SystemColors.Window;
			this.lisExportColumnColl.Styles.Search.BackColor = System.Drawing.Color.DarkViolet;
			this.lisExportColumnColl.Styles.Search.ForeColor = System.Drawing.Color.White;

			column = this.lisExportColumnColl.Cols.Add();
			column.Name = "name";
			column.Caption = "Název sloupce";
			column.DataType = typeof(string);
			column.Width = 70;

			column = this.lisExportColumnColl.Cols.Add();
			column.Name = "comment";
			column.Caption = "Popis";
			column.DataType = typeof(string);
			column.Width = 10;
			// Descriptions are read-only here; only the name column is written back on OK.
			column.AllowEditing = false;

			this.lisExportColumnColl.EndInit();

			// Nastavení texErrorCode
			this.texErrorCode.PostValidation.AllowDbNull = false;
			this.texErrorCode.TextAlign = HorizontalAlignment.Center;
			this.texErrorCode.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
			this.texErrorCode.ErrorInfo.ErrorMessageCaption = "Chybná hodnota";
			this.texErrorCode.NumericInputKeys = (C1.Win.C1Input.NumericInputKeyFlags)48;
			this.texErrorCode.DataType = typeof(int);
			this.texErrorCode.CustomFormat = "####0";
			// Both ends are inclusive, so -99999 and 99999 are accepted, matching the error
			// message; the "####0" format shows up to five digits.
			this.texErrorCode.PostValidation.Intervals.Add(new C1.Win.C1Input.ValueInterval(-99999, 99999, true, true));
			this.texErrorCode.ErrorInfo.ErrorMessage = "Zadaná hodnota je mimo povolený rozsah <-99999; 99999>.";
		}

		/// <summary>
		/// Konstruktor třídy
		/// </summary>
		/// <param name="componentColl">kolekce veličin pro převod</param>
		/// <param name="exportColumnColl">kolekce sloupců pro převod</param>
		/// <param name="analyseFileName">Jméno ADC souboru s analýzou</param>
		/// <param name="errCode">Chybový kód</param>
		/// <param name="defaultAnalyseFileType">Výchozí typ souboru s analýzou</param>
		internal frmSettings(ComponentColl componentColl, ExportColumnColl exportColumnColl, 
			string analyseFileName, int errCode, AnalyseFile.AnalyseFileTypeEnum defaultAnalyseFileType) : this()
		{
			// The parameterless constructor has already configured the controls; the collections
			// are only shown later, in the Load handler.
			m_ComponentColl = componentColl;
			m_AnalyseFileName = analyseFileName;
			m_ExportColumnColl = exportColumnColl;
			m_ErrCode = errCode;
			this._DefaultAnalyseFileType = defaultAnalyseFileType;
		}

		/// <summary>
		/// Destruktor třídy
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (this.components != null)	
					this.components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Forms Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSettings));
			this.butCancel = new System.Windows.Forms.Button();
			this.butOk = new System.Windows.Forms.Button();
			this.c1DockingTab1 = new C1.Win.C1Command.C1DockingTab();
			this.c1DockingTabPage1 = new C1.Win.C1Command.C1DockingTabPage();
			this.scbMover = new System.Windows.Forms.VScrollBar();
			this.butLoadFromAnalyse = new System.Windows.Forms.Button();
			this.butRemoveComponent = new System.Windows.Forms.Button();
			this.butAddComponent = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.lisComponentColl = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.c1DockingTabPage2 = new C1.Win.C1Command.C1DockingTabPage();
			this.label2 = new System.Windows.Forms.Label();
			this.lisExportColumnColl = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.c1DockingTabPage3 = new C1.Win.C1Command.C1DockingTabPage();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.texErrorCode = new C1.Win.C1Input.C1NumericEdit();
			this.label3 = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.c1DockingTab1)).BeginInit();
			this.c1DockingTab1.SuspendLayout();
			this.c1DockingTabPage1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.lisComponentColl)).BeginInit();
			this.c1DockingTabPage2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.lisExportColumnColl)).BeginInit();
			this.c1DockingTabPage3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.texErrorCode)).BeginInit();
			this.SuspendLayout();
			// 
			// butCancel
			// 
			this.butCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butCancel.Location = new System.Drawing.Point(180, 384);
			this.butCancel.Name = "butCancel";
			this.butCancel.Size = new System.Drawing.Size(72, 24);
			this.butCancel.TabIndex = 1;
			this.butCancel.Text = "&Storno";
			this.butCancel.Click += new System.EventHandler(this.butCancel_Click);
			// 
			// butOk
			// 
			this.butOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.butOk.Enabled = false;
			this.butOk.Location = new System.Drawing.Point(260, 384);
			this.butOk.Name = "butOk";
			this.butOk.Size = new System.Drawing.Size(72, 24);
			this.butOk.TabIndex = 2;
			this.butOk.Text = "&Ok";
			this.butOk.Click += new System.EventHandler(this.butOk_Click);
			// 
			// c1DockingTab1
			// 
			this.c1DockingTab1.Controls.Add(this.c1DockingTabPage1);
			this.c1DockingTab1.Controls.Add(this.c1DockingTabPage2);
			this.c1DockingTab1.Controls.Add(this.c1DockingTabPage3);
			this.c1DockingTab1.Location = new System.Drawing.Point(8, 8);
			this.c1DockingTab1.Name = "c1DockingTab1";
			this.c1DockingTab1.Size = new System.Drawing.Size(320, 368);
			this.c1DockingTab1.TabIndex = 0;
			this.c1DockingTab1.TabsCanFocus = false;
			this.c1DockingTab1.TabsSpacing = 0;
			this.c1DockingTab1.VisualStyleBase = (C1.Win.C1Command.VisualStyle)8;
			// 
			// c1DockingTabPage1
			// 
			this.c1DockingTabPage1.Controls.Add(this.scbMover);
			this.c1DockingTabPage1.Controls.Add(this.butLoadFromAnalyse);
			this.c1DockingTabPage1.Controls.Add(this.butRemoveComponent);
			this.c1DockingTabPage1.Controls.Add(this.butAddComponent);
			this.c1DockingTabPage1.Controls.Add(this.label1);
			this.c1DockingTabPage1.Controls.Add(this.lisComponentColl);
			this.c1DockingTabPage1.Location = new System.Drawing.Point(1, 24);
			this.c1DockingTabPage1.Name = "c1DockingTabPage1";
			this.c1DockingTabPage1.Size = new System.Drawing.Size(318, 343);
			this.c1DockingTabPage1.TabIndex = 0;
			this.c1DockingTabPage1.TabStop = false;
			this.c1DockingTabPage1.Text = "Veličiny";
			// 
			// scbMover
			// 
			this.scbMover.LargeChange = 1;
			this.scbMover.Location = new System.Drawing.Point(295, 32);
			this.scbMover.Maximum = 1;
			this.scbMover.Minimum = -1;
			this.scbMover.Name = "scbMover";
			this.scbMover.Size = new System.Drawing.Size(16, 32);
			this.scbMover.TabIndex = 2;
			this.toolTip1.SetToolTip(this.scbMover, "Změna pořadí");
			this.scbMover.ValueChanged += new System.EventHandler(this.scbMover_ValueChanged);
			// 
			// butLoadFromAnalyse
			// 
			this.butLoadFromAnalyse.Location = new System.Drawing.Point(16, 312);
			this.butLoadFromAnalyse.Name = "butLoadFromAnalyse";
			this.butLoadFromAnalyse.Size = new System.Drawing.Size(112, 20);
			this.butLoadFromAnalyse.TabIndex = 3;
			this.butLoadFromAnalyse.Text = "Načíst z '&Analýzy'…";
			this.toolTip1.SetToolTip(this.butLoadFromAnalyse, "Doplnit seznam veličin ze souboru s analýzou");
			this.butLoadFromAnalyse.Click += new System.EventHandler(this.butLoadFromAnalyse_Click);
			// 
			// butRemoveComponent
			// 
			this.butRemoveComponent.Location = new System.Drawing.Point(240, 312);
			this.butRemoveComponent.Name = "butRemoveComponent";
			this.butRemoveComponent.Size = new System.Drawing.Size(64, 20);
			this.butRemoveComponent.TabIndex = 5;
			this.butRemoveComponent.Text = "Odstranit";
			this.toolTip1.SetToolTip(this.butRemoveComponent, "Odstranit veličinu");
			this.butRemoveComponent.Click += new System.EventHandler(this.butRemoveComponent_Click);
			// 
			// butAddComponent
			// 
			this.butAddComponent.Location = new System.Drawing.Point(168, 312);
			this.butAddComponent.Name = "butAddComponent";
			this.butAddComponent.Size = new System.Drawing.Size(64, 20);
			this.butAddComponent.TabIndex = 4;
			this.butAddComponent.Text = "&Přidat";
			this.toolTip1.SetToolTip(this.butAddComponent, "Přidat veličinu");
			this.butAddComponent.Click += new System.EventHandler(this.butAddComponent_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(162, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "&Konverzní tabulka názvů veličin:";
			// 
			// lisComponentColl
			// 
			this.lisComponentColl.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
			this.lisComponentColl.ColumnInfo = "1,0,0,0,0,85,Columns:";
			this.lisComponentColl.Location = new System.Drawing.Point(16, 32);
			this.lisComponentColl.Name = "lisComponentColl";
			this.lisComponentColl.Rows.Count = 1;
			this.lisComponentColl.Rows.DefaultSize = 17;
			this.lisComponentColl.Size = new System.Drawing.Size(277, 272);
			this.lisComponentColl.TabIndex = 1;
			this.lisComponentColl.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.lisComponentColl_AfterEdit);
			this.lisComponentColl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lisComponentColl_KeyDown);
			// 
			// c1DockingTabPage2
			// 
			this.c1DockingTabPage2.Controls.Add(this.label2);
			this.c1DockingTabPage2.Controls.Add(this.lisExportColumnColl);
			this.c1DockingTabPage2.Location = new System.Drawing.Point(1, 24);
			this.c1DockingTabPage2.Name = "c1DockingTabPage2";
			this.c1DockingTabPage2.Size = new System.Drawing.Size(318, 343);
			this.c1DockingTabPage2.TabIndex = 0;
			this.c1DockingTabPage2.TabStop = false;
			this.c1DockingTabPage2.Text = "Sloupce";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(16, 16);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(180, 13);
			this.label2.TabIndex = 0;
			this.label2.Text = "&Názvy sloupců v exportním souboru:";
			// 
			// lisExportColumnColl
			// 
			this.lisExportColumnColl.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
			this.lisExportColumnColl.ColumnInfo = "2,0,0,0,0,85,Columns:";
			this.lisExportColumnColl.ExtendLastCol = true;
			this.lisExportColumnColl.Location = new System.Drawing.Point(16, 32);
			this.lisExportColumnColl.Name = "lisExportColumnColl";
			this.lisExportColumnColl.Rows.Count = 6;
			this.lisExportColumnColl.Rows.DefaultSize = 17;
			this.lisExportColumnColl.Size = new System.Drawing.Size(288, 288);
			this.lisExportColumnColl.TabIndex = 1;
			this.lisExportColumnColl.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.lisExportColumnColl_AfterEdit);
            // 
            // c1DockingTabPage3
            // 
            this.c1DockingTabPage3.Controls.Add(this.label5);
            this.c1DockingTabPage3.Controls.Add(this.label4);
            this.c1DockingTabPage3.Controls.Add(this.texErrorCode);
            this.c1DockingTabPage3.Controls.Add(this.label3);
            this.c1DockingTabPage3.Location = new System.Drawing.Point(1, 24);
            this.c1DockingTabPage3.Name = "c1DockingTabPage3";
            this.c1DockingTabPage3.Size = new System.Drawing.Size(318, 343);
            this.c1DockingTabPage3.TabIndex = 1;
            this.c1DockingTabPage3.TabStop = false;
            this.c1DockingTabPage3.Text = "Ostatní";
            // 
            // label5
            // 
            this.label5.BackColor = System.Drawing.SystemColors.Info;
            this.label5.Image = ((System.Drawing.Image)(resources.GetObject("label5.Image")));
            this.label5.Location = new System.Drawing.Point(16, 48);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(32, 56);
            this.label5.TabIndex = 4;
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.SystemColors.Info;
            this.label4.ForeColor = System.Drawing.SystemColors.InfoText;
            this.label4.Location = new System.Drawing.Point(48, 48);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(248, 56);
            this.label4.TabIndex = 3;
            this.label4.Text = "Data, která nebylo možno vypočítat (např. data, která nemají uvedenu hodnotu objemu vzduchu) budou nahrazena touto hodnotou. ";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // texErrorCode
            // 
            this.texErrorCode.Location = new System.Drawing.Point(96, 12);
            this.texErrorCode.Name = "texErrorCode";
            this.texErrorCode.Size = new System.Drawing.Size(80, 20);
            this.texErrorCode.TabIndex = 2;
            this.texErrorCode.Tag = null;
            this.texErrorCode.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.texErrorCode.ValueChanged += new System.EventHandler(this.texErrorCode_ValueChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(16, 16);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(72, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "&Chybový kód:";
            // 
            // frmSettings
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.butCancel;
            this.ClientSize = new System.Drawing.Size(338, 416);
            this.Controls.Add(this.c1DockingTab1);
            this.Controls.Add(this.butOk);
            this.Controls.Add(this.butCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmSettings";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Nastavení převodu";
            this.Load += new System.EventHandler(this.frmSettings_Load);
            ((System.ComponentModel.ISupportInitialize)(this.c1DockingTab1)).EndInit();
            this.c1DockingTab1.ResumeLayout(false);
            this.c1DockingTabPage1.ResumeLayout(false);
            this.c1DockingTabPage1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lisComponentColl)).EndInit();
            this.c1DockingTabPage2.ResumeLayout(false);
            this.c1DockingTabPage2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lisExportColumnColl)).EndInit();
            this.c1DockingTabPage3.ResumeLayout(false);
            this.c1DockingTabPage3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.texErrorCode)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		#region Members
		/// <summary>
		/// Funkce volaná při přidání nové veličiny
		/// </summary>
		private void AddComponent()
		{
			// Appends a placeholder row and opens the editor on its name;
			// lisComponentColl_AfterEdit then moves editing to the ISKO2 column while that is
			// still blank.
			Row row = lisComponentColl.Rows.Add();
			row["AnalyseName"] = "<nová veličina>";
			row["ISKOName"] = string.Empty;
			this.lisComponentColl.StartEditing(row.Index, 0);
			this.EnableComponentButtons();
			this.EnableOk();
		}

		/// <summary>
		/// Funkce volaná při odebrání veličiny
		/// </summary>
		private void RemoveComponent()
		{
			// Row is 0 for the header and negative when nothing is selected, so only a data row is
			// removed.
			if (lisComponentColl.Row > 0)
			{
				lisComponentColl.Rows.Remove(lisComponentColl.Row);
				this.EnableComponentButtons();
				this.EnableOk();
			}
		}

		/// <summary>
		/// funkce povolí stisk tlačítka OK					
		/// </summary>
		private void EnableOk()
		{
			// Nothing in this form disables OK again once it has been enabled.
			this.butOk.Enabled = true;
		}

		/// <summary>
		/// Funkce pro zobrazení kolekce Veličinu
		/// </summary>
		private void ShowComponentColl()
		{
			Row row;
			// Rows are appended in collection order; on OK the row position becomes the
			// component's index.
			foreach (Component comp in m_ComponentColl)
			{
				row = lisComponentColl.Rows.Add();
				row["AnalyseName"] = comp.AnalyseName;
				row["ISKOName"] = comp.ISKOName;
			}
			EnableComponentButtons();
		}

		/// <summary>
		/// Funkce pro zobrazení kolekce ExportColumnu
		/// </summary>
		private void ShowExportColumnColl()
		{
			Row row;
			foreach (ExportColumn ec in m_ExportColumnColl)
			{
				row = lisExportColumnColl.Rows.Add();
				row["name"] = ec.Name;
				row["comment"] = ec.Comment;
				row.UserData = ec;
			}
		}

		/// <summary>
		/// Funkce pro napárování názvu AnalyseName na ISKOName
		/// </summary>
        private void GoPairWithISKO2()
		{
			// Each pair is read as [0] = ISKO2 name and [1] = an alternative name; a row matches
			// if its analysis name equals either one, ignoring case.
			string[][] pairs = ComponentColl.GetISKO2Components();
			string localAnalyseName, localISKOName;

			foreach (Row row in lisComponentColl.Rows)
			{
				localAnalyseName = Convert.ToString(row["AnalyseName"]).ToUpper();
				localISKOName = Convert.ToString(row["ISKOName"]);

				// Rows that already have an ISKO2 name are left as they are. Because the inner
				// loop does not stop at a match, the last matching pair wins.
				if (localISKOName.Length == 0)
				{
					// najdeme...
					foreach (string[] pair in pairs)
					{
						if (pair[0].ToUpper() == localAnalyseName || pair[1].ToUpper() == localAnalyseName)
						{
							row["ISKOName"] = pair[0];
						}
					}
				}
			}
		}
		#endregion

		#region Events
		/// <summary>
		/// Chybový kód
		/// </summary>
		public int ErrCode
		{
			get { return m_ErrCode; }
		}

		/// <summary>
		/// Událost nastává při načítání formu
		/// </summary>
		private void frmSettings_Load(object sender, System.EventArgs e)
		{
			this.ShowComponentColl();
			this.ShowExportColumnColl();
			// The handler is detached while the initial value is set, so filling the form does not
			// enable OK.
			this.texErrorCode.ValueChanged -= new System.EventHandler(this.texErrorCode_ValueChanged);
			this.texErrorCode.Value = m_ErrCode;
			this.texErrorCode.ValueChanged += new System.EventHandler(this.texErrorCode_ValueChanged);
		}

		/// <summary>
		/// Událost nastává při kliknutí na tlačítko Storno
		/// </summary>
		private void butCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// Událost nastává při kliknutí na tlačítko OK
		/// </summary>
		private void butOk_Click(object sender, System.EventArgs e)
		{
			// nIndex counts only accepted rows, so indexes stay contiguous. Example: rows A, B, A
			// give A=0 and B=1, and the second A is dropped once the user answers Yes.
			ComponentColl newCompColl = new ComponentColl();
			int nIndex = 0;
			DialogResult result;
			foreach (Row row in this.lisComponentColl.Rows)
			{
				if (row.Index > 0)
				{
					// první přeskočíme (je to hlavičkový řádek)
					if (!newCompColl.IsExists(Convert.ToString(row["AnalyseName"])))
					{
						newCompColl.Add(Convert.ToString(row["AnalyseName"]), Convert.ToString(row["ISKOName"]), nIndex);
						nIndex++;
					}
					else
					{
						result = MessageBox.Show(this, string.Format("Veličina '{0}' je duplicitní a bude odstraněna!\r\n\r\nMám pokračovat?", row["AnalyseName"]), "Duplicitní veličina", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
						// Answering No leaves the dialog open with nothing applied; the component
						// collection, export columns and error code are all unchanged.
						if (result == DialogResult.No)
							return;
					}
				}
			}
			m_ComponentColl.Update(newCompColl);

			ExportColumn ec;
			foreach (Row row in this.lisExportColumnColl.Rows)
			{
				// The header row carries no UserData, so it is skipped here.
				ec = row.UserData as ExportColumn;
				if (ec != null)
				{
					ec.Name = Convert.ToString(row["name"]);
				}
			}
			// Only after this assignment does ErrCode return the edited value.
			this.m_ErrCode = Convert.ToInt32(this.texErrorCode.Value);

			this.DialogResult = DialogResult.OK;
			this.Close();
		}
		
		/// <summary>
		/// Událost nastává při kliknutí na tlačítko Přidat
		/// </summary>
		private void butAddComponent_Click(object sender, System.EventArgs e)
		{
			this.AddComponent();
		}
	
		/// <summary>
		/// Událost nastává při kliknutí na tlačítko Odstranit
		/// </summary>
		private void butRemoveComponent_Click(object sender, System.EventArgs e)
		{
			this.RemoveComponent();
		}

		/// <summary>
		/// Událost nastává při stisku klávesy v gridu lisComponentColl
		/// </summary>
		private void lisComponentColl_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Insert and Delete only act without modifier keys; Delete removes the whole current
			// row rather than clearing a cell.
			if (e.Modifiers == Keys.None)
			{
				if (e.KeyCode == Keys.Insert)
				{
					this.AddComponent();
				}
				else if (e.KeyCode == Keys.Delete)
				{
					this.RemoveComponent();
				}
			}
		}

		/// <summary>
		/// Událost nastává při kliknutí na tlačítko Načíst z analýzy
		/// </summary>
		private void butLoadFromAnalyse_Click(object sender, System.EventArgs e)
		{
			bool loadNew = false;
			OpenFileDialog ofd = new OpenFileDialog();
			ofd.Filter = AnalyseFile.GetFileMask();
			ofd.FilterIndex = AnalyseFile.GetFileMaskIndex(this._DefaultAnalyseFileType);
			ofd.FileName = m_AnalyseFileName;
			if (ofd.ShowDialog(this) == DialogResult.OK)
			{
				// Repaints the area left by the closed file dialog before the possibly slow file
				// read.
				this.Refresh();		// aktualizuji formulář
				this.Cursor = Cursors.WaitCursor;
				m_AnalyseFileName = ofd.FileName;

				// načtu analýzu ze souboru tak, aby se zjistilo, jaké jsou názvy v ADC
				AnalyseFile af = null;
				try
				{
					// FilterIndex is 1-based: index 1 opens the file with the Finnigan reader, and
					// any other index uses the Agilent reader.
					if (ofd.FilterIndex == 1) // analýza generovaná na Fianiganu
					{
						af = new AnalyseFileFinnigan(m_AnalyseFileName);
					}
					else
					{
						af = new AnalyseFileAgilent(m_AnalyseFileName);
					}
				}
				catch(Exception exception)
				{
					// A failed read is reported and af stays null, so the grid is not touched; the
					// cursor is still restored below.
					af = null;
					MessageBox.Show(this, exception.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}

				if (af != null)
				{
					// pokud jsou v analýze nové názvy, přidám je do mého lisComponentColl
					Row row;

					foreach (Component comp in af.ComponentColl)
					{
						// Searches the analysis-name column from the first data row. Only names
						// not yet present are appended, with an empty ISKO2 name and the red
						// NewRow style.
						if (lisComponentColl.FindRow(comp.AnalyseName, 1, 0, true) < 0)
						{
							row = lisComponentColl.Rows.Add();
							row["AnalyseName"] = comp.AnalyseName;
							row.Style = lisComponentColl.Styles.NewRow;
							loadNew = true;
						}
					}

					if (loadNew)
					{
						this.EnableOk();
						// Pairing fills blank ISKO2 names in all rows, not only the rows just
						// added.
						if (MessageBox.Show(this, "Mám se pokusit doplnit chybějící 'Název v ISKO2' ?", "Párování", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
						{
							this.GoPairWithISKO2();
						}
					}
					else
					{
						MessageBox.Show(this, "Nebyly nalezeny žádné nové veličiny.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
				}
				// Rows may have been added, so the mover and Remove states are recalculated.
				this.EnableComponentButtons();
				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Událost nastává při uložení do C1FlexGridu lisComponentColl
		/// </summary>
		private void lisComponentColl_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			Row row = lisComponentColl.Rows[e.Row];

			string localISKOName = Convert.ToString(row["ISKOName"]);

			// After the name column is edited and no ISKO2 name is set yet, editing continues in
			// column 1.
			if (e.Col == 0 && localISKOName.Length == 0)
			{
				lisComponentColl.StartEditing(e.Row, 1);
			}

			this.EnableOk();
		}

		/// <summary>
		/// Událost nastává při editaci lisExportColumnColl
		/// </summary>
		private void lisExportColumnColl_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			this.EnableOk();
		}


		/// <summary>
		/// Událost nastává při změně chybového kódu
		/// </summary>
		private void texErrorCode_ValueChanged(object sender, System.EventArgs e)
		{
			this.EnableOk();
		}
	
		/// <summary>
		/// Funkce, která nastaví povolení(a)/zakázání(z) tlačitek Odstranit a Změň pořadí pro zobrazení kolekce Veličinu
		/// </summary>
		private void EnableComponentButtons()
		{
			// Remove is enabled only when a data row is current. The mover needs at least two data
			// rows, with one header, which means Rows.Count >= 3.
			this.butRemoveComponent.Enabled = this.lisComponentColl.Row >= this.lisComponentColl.Rows.Fixed;
			this.scbMover.Enabled = this.lisComponentColl.Rows.Count >= this.lisComponentColl.Rows.Fixed + 2;
		}

		/// <summary>
		/// Událost nastává při posouvání položek kolekce Veličin
		/// </summary>
		private void scbMover_ValueChanged(object sender, System.EventArgs e)
		{
			// The range is -1..1, so one arrow click leaves Value at -1 (up) or +1 (down).
			// Detaching the handler stops the reset to 0 below from re-entering this method.
			this.scbMover.ValueChanged -= new EventHandler(this.scbMover_ValueChanged);
			int destRow = this.lisComponentColl.Row + this.scbMover.Value;
			// Example: with rows 1–4 and row 4 current, a down click gives destRow 5, which equals
			// Rows.Count, so nothing moves.
			if (destRow >= this.lisComponentColl.Rows.Fixed && destRow < this.lisComponentColl.Rows.Count)
			{
				this.lisComponentColl.Rows.Move(this.lisComponentColl.Row, destRow);
				// Move leaves the current row at its old number; it follows the item to the next click.
				this.lisComponentColl.Row = destRow;
				this.EnableOk();

				// zajistím, aby položka byla vždy vidět...
				if (destRow < this.lisComponentColl.TopRow)
				{
					this.lisComponentColl.TopRow = destRow;
				}
				if (destRow > this.lisComponentColl.BottomRow)
				{
					this.lisComponentColl.TopRow = destRow - (this.lisComponentColl.BottomRow - this.lisComponentColl.TopRow);
				}
			}
			// Resetting to 0 lets the next click in either direction move the row by one again.
			this.scbMover.Value = 0;
			this.scbMover.ValueChanged += new EventHandler(this.scbMover_ValueChanged);
		}
		#endregion
	}
}
