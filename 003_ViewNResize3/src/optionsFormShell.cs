/*
 * Declares the preferences dialog's controls and builds its layout. A tree view on the left
 * chooses between two panels stacked at the same spot: general settings starts visible and mail
 * settings hidden. OK, Apply and Cancel are anchored at the bottom right, and the handlers wired
 * here are in the methods half of the partial class.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ViewNResize3 {
/// <summary>
/// optionsForm, software preferences dialog
/// </summary>
public partial class optionsForm : System.Windows.Forms.Form
	{
    private System.Windows.Forms.Panel pGenSet;
    private System.Windows.Forms.Label lblLanguage;
    private System.Windows.Forms.Label lblSmtp;
    private System.Windows.Forms.CheckBox cBoxUseAuth;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Label lblSmtpUser;
    private System.Windows.Forms.Button btnApply;
    private System.Windows.Forms.Label lblDefaultSize;
    private System.Windows.Forms.ComboBox cBoxLang;
    private System.Windows.Forms.TextBox tBoxWidth;
    private System.Windows.Forms.TextBox tBoxHeight;
    private System.Windows.Forms.Label lblX;
    private System.Windows.Forms.Label lblMailSettings;
    private System.Windows.Forms.Panel pMailSet;
    private System.Windows.Forms.Label lblEmailAddress;
    private System.Windows.Forms.TextBox tBoxSmtp;
    private System.Windows.Forms.TextBox tBoxEmailAddress;
    private System.Windows.Forms.Button btnOk;
    private System.Windows.Forms.TextBox tBoxSmtpUser;
    private System.Windows.Forms.TreeView theTreeView;
    private System.Windows.Forms.Label lblGeneralSettings;
	private System.Windows.Forms.CheckBox cBFitOnlyBig;

    /// <summary>
    /// Folder of the running executable; the Languages folder and the caption lookup are found
    /// under it.
    /// </summary>
    private string theDir = System.Windows.Forms.Application.StartupPath;
    /// <summary>
    /// Stays empty until verifyRegistry fills it from the registry, or with EN when none is stored.
    /// </summary>
    private string theLanguage = "";
		
/// <summary>
/// optionsForm constructor
/// </summary>
public optionsForm()
	{
     //
     // Required for Windows Form Designer support
     //
     InitializeComponent();
    }

 private void InitializeComponent() {
    System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(optionsForm));
    this.cBFitOnlyBig = new System.Windows.Forms.CheckBox();
    this.lblGeneralSettings = new System.Windows.Forms.Label();
    this.theTreeView = new System.Windows.Forms.TreeView();
    this.tBoxSmtpUser = new System.Windows.Forms.TextBox();
    this.btnOk = new System.Windows.Forms.Button();
    this.tBoxEmailAddress = new System.Windows.Forms.TextBox();
    this.tBoxSmtp = new System.Windows.Forms.TextBox();
    this.lblEmailAddress = new System.Windows.Forms.Label();
    this.pMailSet = new System.Windows.Forms.Panel();
    this.lblMailSettings = new System.Windows.Forms.Label();
    this.lblX = new System.Windows.Forms.Label();
    this.tBoxHeight = new System.Windows.Forms.TextBox();
    this.tBoxWidth = new System.Windows.Forms.TextBox();
    this.cBoxLang = new System.Windows.Forms.ComboBox();
    this.lblDefaultSize = new System.Windows.Forms.Label();
    this.btnApply = new System.Windows.Forms.Button();
    this.lblSmtpUser = new System.Windows.Forms.Label();
    this.btnCancel = new System.Windows.Forms.Button();
    this.cBoxUseAuth = new System.Windows.Forms.CheckBox();
    this.lblSmtp = new System.Windows.Forms.Label();
    this.lblLanguage = new System.Windows.Forms.Label();
    this.pGenSet = new System.Windows.Forms.Panel();
    this.pMailSet.SuspendLayout();
    this.pGenSet.SuspendLayout();
    this.SuspendLayout();
    // 
    // cBFitOnlyBig
    // 
    this.cBFitOnlyBig.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
    this.cBFitOnlyBig.Location = new System.Drawing.Point(32, 48);
    this.cBFitOnlyBig.Name = "cBFitOnlyBig";
    this.cBFitOnlyBig.Size = new System.Drawing.Size(224, 24);
    this.cBFitOnlyBig.TabIndex = 1;
    this.cBFitOnlyBig.Text = "Fit Only Bigger Images";
    this.cBFitOnlyBig.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CBFitOnlyBigKeyDown);
    // 
    // lblGeneralSettings
    // 
    this.lblGeneralSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
    this.lblGeneralSettings.BackColor = System.Drawing.Color.LightGoldenrodYellow;
    this.lblGeneralSettings.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
    this.lblGeneralSettings.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
    this.lblGeneralSettings.Location = new System.Drawing.Point(8, 8);
    this.lblGeneralSettings.Name = "lblGeneralSettings";
    this.lblGeneralSettings.Size = new System.Drawing.Size(272, 23);
    this.lblGeneralSettings.TabIndex = 0;
    this.lblGeneralSettings.Text = "General settings";
    this.lblGeneralSettings.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
    // 
    // theTreeView
    // 
    this.theTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left)));
    this.theTreeView.ImageIndex = -1;
    this.theTreeView.Location = new System.Drawing.Point(0, 0);
    this.theTreeView.Name = "theTreeView";
    this.theTreeView.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
                new System.Windows.Forms.TreeNode("General settings"),
                new System.Windows.Forms.TreeNode("Mail settings")});
    this.theTreeView.SelectedImageIndex = -1;
    this.theTreeView.Size = new System.Drawing.Size(184, 256);
    this.theTreeView.TabIndex = 0;
    this.theTreeView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TheTreeViewKeyDown);
    this.theTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TheTreeViewAfterSelect);
    // 
    // tBoxSmtpUser
    // 
    this.tBoxSmtpUser.Enabled = false;
    this.tBoxSmtpUser.Location = new System.Drawing.Point(40, 192);
    this.tBoxSmtpUser.Name = "tBoxSmtpUser";
    this.tBoxSmtpUser.Size = new System.Drawing.Size(224, 21);
    this.tBoxSmtpUser.TabIndex = 5;
    this.tBoxSmtpUser.Text = "";
    this.tBoxSmtpUser.Visible = false;
    // 
    // btnOk
    // 
    this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
    this.btnOk.Location = new System.Drawing.Point(216, 264);
    this.btnOk.Name = "btnOk";
    this.btnOk.TabIndex = 4;
    this.btnOk.Text = "OK";
    this.btnOk.Click += new System.EventHandler(this.BtnOkClick);
    this.btnOk.KeyDown += new System.Windows.Forms.KeyEventHandler(this.BtnOkKeyDown);
    // 
    // tBoxEmailAddress
    // 
    this.tBoxEmailAddress.Location = new System.Drawing.Point(40, 104);
    this.tBoxEmailAddress.Name = "tBoxEmailAddress";
    this.tBoxEmailAddress.Size = new System.Drawing.Size(224, 21);
    this.tBoxEmailAddress.TabIndex = 3;
    this.tBoxEmailAddress.Text = "";
    this.tBoxEmailAddress.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TBoxEmailAddressKeyDown);
    // 
    // tBoxSmtp
    // 
    this.tBoxSmtp.Location = new System.Drawing.Point(40, 56);
    this.tBoxSmtp.Name = "tBoxSmtp";
    this.tBoxSmtp.Size = new System.Drawing.Size(224, 21);
    this.tBoxSmtp.TabIndex = 2;
    this.tBoxSmtp.Text = "";
    this.tBoxSmtp.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TBoxSmtpKeyDown);
    // 
    // lblEmailAddress
    // 
    this.lblEmailAddress.Location = new System.Drawing.Point(16, 80);
    this.lblEmailAddress.Name = "lblEmailAddress";
    this.lblEmailAddress.Size = new System.Drawing.Size(256, 23);
    this.lblEmailAddress.TabIndex = 3;
    this.lblEmailAddress.Text = "Your email address:";
    this.lblEmailAddress.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
    // 
    // pMailSet
    // 
    this.pMailSet.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
    this.pMailSet.Controls.Add(this.cBoxUseAuth);
    this.pMailSet.Controls.Add(this.tBoxSmtpUser);
    this.pMailSet.Controls.Add(this.lblSmtpUser);
    this.pMailSet.Controls.Add(this.tBoxEmailAddress);
    this.pMailSet.Controls.Add(this.lblEmailAddress);
    this.pMailSet.Controls.Add(this.tBoxSmtp);
    this.pMailSet.Controls.Add(this.lblSmtp);
    this.pMailSet.Controls.Add(this.lblMailSettings);
    this.pMailSet.Location = new System.Drawing.Point(184, 0);
    this.pMailSet.Name = "pMailSet";
    this.pMailSet.Size = new System.Drawing.Size(288, 256);
    this.pMailSet.TabIndex = 1;
    this.pMailSet.Visible = false;
    // 
    // lblMailSettings
    // 
    this.lblMailSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
    this.lblMailSettings.BackColor = System.Drawing.Color.LightGoldenrodYellow;
    this.lblMailSettings.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
    this.lblMailSettings.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
    this.lblMailSettings.Location = new System.Drawing.Point(8, 8);
    this.lblMailSettings.Name = "lblMailSettings";
    this.lblMailSettings.Size = new System.Drawing.Size(272, 23);
    this.lblMailSettings.TabIndex = 0;
    this.lblMailSettings.Text = "Mail settings";
    this.lblMailSettings.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
    // 
    // lblX
    // 
    this.lblX.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
    this.lblX.Location = new System.Drawing.Point(120, 104);
    this.lblX.Name = "lblX";
    this.lblX.Size = new System.Drawing.Size(24, 23);
    this.lblX.TabIndex = 5;
    this.lblX.Text = "x";
    this.lblX.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
    // 
    // tBoxHeight
    // 
    this.tBoxHeight.Location = new System.Drawing.Point(144, 104);
    this.tBoxHeight.Name = "tBoxHeight";
    this.tBoxHeight.Size = new System.Drawing.Size(48, 21);
    this.tBoxHeight.TabIndex = 4;
    this.tBoxHeight.Text = "";
    this.tBoxHeight.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TBoxHeightKeyDown);
    // 
    // tBoxWidth
    // 
    this.tBoxWidth.Location = new System.Drawing.Point(72, 104);
    this.tBoxWidth.Name = "tBoxWidth";
    this.tBoxWidth.Size = new System.Drawing.Size(48, 21);
    this.tBoxWidth.TabIndex = 3;
    this.tBoxWidth.Text = "";
    this.tBoxWidth.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TBoxWidthKeyDown);
    // 
    // cBoxLang
    // 
    this.cBoxLang.Location = new System.Drawing.Point(72, 168);
    this.cBoxLang.Name = "cBoxLang";
    this.cBoxLang.Size = new System.Drawing.Size(120, 21);
    this.cBoxLang.TabIndex = 7;
    this.cBoxLang.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CBoxLangKeyDown);
    // 
    // lblDefaultSize
    // 
    this.lblDefaultSize.Location = new System.Drawing.Point(32, 88);
    this.lblDefaultSize.Name = "lblDefaultSize";
    this.lblDefaultSize.Size = new System.Drawing.Size(224, 16);
    this.lblDefaultSize.TabIndex = 2;
    this.lblDefaultSize.Text = "Default size:";
    // 
    // btnApply
    // 
    this.btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
    this.btnApply.Location = new System.Drawing.Point(296, 264);
    this.btnApply.Name = "btnApply";
    this.btnApply.TabIndex = 5;
    this.btnApply.Text = "Apply";
    this.btnApply.Click += new System.EventHandler(this.BtnApplyClick);
    this.btnApply.KeyDown += new System.Windows.Forms.KeyEventHandler(this.BtnApplyKeyDown);
    // 
    // lblSmtpUser
    // 
    this.lblSmtpUser.Enabled = false;
    this.lblSmtpUser.Location = new System.Drawing.Point(16, 168);
    this.lblSmtpUser.Name = "lblSmtpUser";
    this.lblSmtpUser.Size = new System.Drawing.Size(248, 23);
    this.lblSmtpUser.TabIndex = 4;
    this.lblSmtpUser.Text = "Smtp User (if needed):";
    this.lblSmtpUser.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
    this.lblSmtpUser.Visible = false;
    // 
    // btnCancel
    // 
    this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
    this.btnCancel.Location = new System.Drawing.Point(376, 264);
    this.btnCancel.Name = "btnCancel";
    this.btnCancel.TabIndex = 6;
    this.btnCancel.Text = "Cancel";
    this.btnCancel.Click += new System.EventHandler(this.BtnCancelClick);
    this.btnCancel.KeyDown += new System.Windows.Forms.KeyEventHandler(this.BtnCancelKeyDown);
    // 
    // cBoxUseAuth
    // 
    this.cBoxUseAuth.Location = new System.Drawing.Point(16, 144);
    this.cBoxUseAuth.Name = "cBoxUseAuth";
    this.cBoxUseAuth.Size = new System.Drawing.Size(248, 24);
    this.cBoxUseAuth.TabIndex = 6;
    this.cBoxUseAuth.Text = "Use Authentication";
    this.cBoxUseAuth.Visible = false;
    this.cBoxUseAuth.CheckedChanged += new System.EventHandler(this.CBoxUseAuthCheckedChanged);
    // 
    // lblSmtp
    // 
    this.lblSmtp.Location = new System.Drawing.Point(16, 32);
    this.lblSmtp.Name = "lblSmtp";
    this.lblSmtp.Size = new System.Drawing.Size(256, 23);
    this.lblSmtp.TabIndex = 1;
    this.lblSmtp.Text = "Smtp server:";
    this.lblSmtp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
    // 
    // lblLanguage
    // 
    this.lblLanguage.Location = new System.Drawing.Point(32, 144);
    this.lblLanguage.Name = "lblLanguage";
    this.lblLanguage.Size = new System.Drawing.Size(224, 23);
    this.lblLanguage.TabIndex = 6;
    this.lblLanguage.Text = "Language file:";
    this.lblLanguage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
    // 
    // pGenSet
    // 
    this.pGenSet.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
    this.pGenSet.Controls.Add(this.cBoxLang);
    this.pGenSet.Controls.Add(this.lblLanguage);
    this.pGenSet.Controls.Add(this.tBoxHeight);
    this.pGenSet.Controls.Add(this.tBoxWidth);
    this.pGenSet.Controls.Add(this.cBFitOnlyBig);
    this.pGenSet.Controls.Add(this.lblGeneralSettings);
    this.pGenSet.Controls.Add(this.lblX);
    this.pGenSet.Controls.Add(this.lblDefaultSize);
    this.pGenSet.Location = new System.Drawing.Point(184, 0);
    this.pGenSet.Name = "pGenSet";
    this.pGenSet.Size = new System.Drawing.Size(288, 256);
    this.pGenSet.TabIndex = 4;
    // 
    // optionsForm
    // 
    this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
    this.ClientSize = new System.Drawing.Size(472, 293);
    this.Controls.Add(this.btnCancel);
    this.Controls.Add(this.btnApply);
    this.Controls.Add(this.btnOk);
    this.Controls.Add(this.theTreeView);
    this.Controls.Add(this.pMailSet);
    this.Controls.Add(this.pGenSet);
    this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
    this.MinimumSize = new System.Drawing.Size(480, 320);
    this.Name = "optionsForm";
    this.Text = "Preferences";
    this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OptionsFormKeyDown);
    this.Load += new System.EventHandler(this.OptionsFormLoad);
    this.pMailSet.ResumeLayout(false);
    this.pGenSet.ResumeLayout(false);
    this.ResumeLayout(false);
 }
		
 }
}
