/*
 * Shows the picture basket in a two-column list and lets the user remove the selected picture from
 * it. The basket is a table keyed by picture path, with a size string as each value. The
 * constructor keeps a reference to the caller's table, not a copy, so removals change the caller's
 * basket. Labels come from a language file chosen by the "Language" registry value, with "EN" as
 * the default.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Microsoft.Win32;
using libLang;

namespace ViewNResize3 {
/// <summary>
/// basketForm, shows the pictures of the basket
/// </summary>
public class basketForm : System.Windows.Forms.Form
	{
    private System.Windows.Forms.ListView lViewPictures;
    private System.Windows.Forms.ColumnHeader colPicture;
    private System.Windows.Forms.ColumnHeader colSize;
    private System.Windows.Forms.Button btnRemove;
    private System.Windows.Forms.Button btnClose;

    private string theDir = System.Windows.Forms.Application.StartupPath;
    /// <summary>
    /// Same Hashtable object the caller passed in; its keys fill the Picture column and its values
    /// fill the Size column.
    /// </summary>
    private Hashtable thePictureBasket;

/// <summary>
/// basketForm constructor
/// </summary>
public basketForm(ref Hashtable pPictureBasket)
	{
     InitializeComponent();
     thePictureBasket = pPictureBasket;
     updateLabels();
     updateList();
    }

 private void InitializeComponent() {
    this.lViewPictures = new System.Windows.Forms.ListView();
    this.colPicture = new System.Windows.Forms.ColumnHeader();
    this.colSize = new System.Windows.Forms.ColumnHeader();
    this.btnRemove = new System.Windows.Forms.Button();
    this.btnClose = new System.Windows.Forms.Button();
    this.SuspendLayout();
    // 
    // lViewPictures
    // 
    this.lViewPictures.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
    this.lViewPictures.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                this.colPicture,
                this.colSize});
    this.lViewPictures.FullRowSelect = true;
    this.lViewPictures.HideSelection = false;
    this.lViewPictures.Location = new System.Drawing.Point(8, 8);
    this.lViewPictures.MultiSelect = false;
    this.lViewPictures.Name = "lViewPictures";
    this.lViewPictures.Size = new System.Drawing.Size(456, 216);
    this.lViewPictures.TabIndex = 0;
    this.lViewPictures.View = System.Windows.Forms.View.Details;
    // 
    // colPicture
    // 
    this.colPicture.Text = "Picture";
    this.colPicture.Width = 360;
    // 
    // colSize
    // 
    this.colSize.Text = "Size";
    this.colSize.Width = 80;
    // 
    // btnRemove
    // 
    this.btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
    this.btnRemove.Location = new System.Drawing.Point(8, 232);
    this.btnRemove.Name = "btnRemove";
    this.btnRemove.Size = new System.Drawing.Size(224, 23);
    this.btnRemove.TabIndex = 1;
    this.btnRemove.Text = "Remove this picture from basket";
    this.btnRemove.Click += new System.EventHandler(this.BtnRemoveClick);
    // 
    // btnClose
    // 
    this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
    this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
    this.btnClose.Location = new System.Drawing.Point(389, 232);
    this.btnClose.Name = "btnClose";
    this.btnClose.TabIndex = 2;
    this.btnClose.Text = "OK";
    // 
    // basketForm
    // 
    this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
    this.CancelButton = this.btnClose;
    this.ClientSize = new System.Drawing.Size(472, 263);
    this.Controls.Add(this.btnClose);
    this.Controls.Add(this.btnRemove);
    this.Controls.Add(this.lViewPictures);
    this.MinimumSize = new System.Drawing.Size(400, 200);
    this.Name = "basketForm";
    this.Text = "Show basket";
    this.ResumeLayout(false);
 }

 private void updateLabels() {
  RegistryKey theSoft = Registry.CurrentUser;
  // CreateSubKey opens the key, or creates it when it is absent, so the read below also works on a
  // first run.
  RegistryKey soft = theSoft.CreateSubKey("Software\\ViewNResize");
  Hashtable htlang = LangFile.getLabels(theDir, soft.GetValue("Language", "EN").ToString());
  soft.Close();
  theSoft.Close();
  // A missing label key makes the indexer return null, so ToString throws. The dialog reports
  // this, and any labels already set keep their new text.
  try {
   this.Text = htlang["ShowBasket"].ToString();
   btnRemove.Text = htlang["RemovePicFromBasket"].ToString();
   btnClose.Text = htlang["OK"].ToString();
  } catch(Exception e) {
     e.ToString();
     MessageBox.Show("Your language file is corrupted", "Language file error", MessageBoxButtons.OK, 
MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
    }
 }

 private void updateList() {
  lViewPictures.Items.Clear();
  foreach(DictionaryEntry d in thePictureBasket) {
   // Items.Add returns the new row, so the size lands in the second column of that same row.
   lViewPictures.Items.Add(d.Key.ToString()).SubItems.Add(d.Value.ToString());
   }
 }

 private void BtnRemoveClick(object sender, System.EventArgs e)
	{
  if (lViewPictures.SelectedItems.Count != 0) {
   // The row's Text is the basket key, so this removes exactly that entry; the list is then
   // rebuilt from the table.
   thePictureBasket.Remove(lViewPictures.SelectedItems[0].Text);
   updateList();
   }
  }
 }
}
