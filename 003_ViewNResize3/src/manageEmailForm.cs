/*
 * Sends the basket's pictures by email. The constructor lists each entry as "path - size" and
 * loads the labels. Send reads the SMTP server and sender address from the registry. It resizes
 * every picture into its own temporary file, attaches those files and sends the message through
 * port 25. On success the form closes; on a failure the error is shown and the form stays open. In
 * both cases the message is disposed and the temporary files are deleted.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Net.Mail;
using System.Windows.Forms;
using Microsoft.Win32;
using libLang;
using libPath;
using libXpPic;

namespace ViewNResize3 {
/// <summary>
/// manageEmailForm, sends pictures by email
/// </summary>
public class manageEmailForm : System.Windows.Forms.Form
	{
    private System.Windows.Forms.Label lblTo;
    private System.Windows.Forms.TextBox tBoxTo;
    private System.Windows.Forms.Label lblSubject;
    private System.Windows.Forms.TextBox tBoxSubject;
    private System.Windows.Forms.Label lblMessage;
    private System.Windows.Forms.TextBox tBoxMessage;
    private System.Windows.Forms.ListBox lBoxPictures;
    private System.Windows.Forms.Button btnSend;
    private System.Windows.Forms.Button btnCancel;

    private string theDir = System.Windows.Forms.Application.StartupPath;
    private Hashtable thePictureBasket;
    /// <summary>
    /// Replaced by updateLabels; sendMail's error handler looks up "Error" in this table.
    /// </summary>
    private Hashtable htlang = new Hashtable();

/// <summary>
/// manageEmailForm constructor
/// </summary>
public manageEmailForm(ref Hashtable pPictureBasket)
	{
     InitializeComponent();
     thePictureBasket = pPictureBasket;
     foreach(DictionaryEntry d in thePictureBasket) {
      lBoxPictures.Items.Add(d.Key.ToString() + " - " + d.Value.ToString());
      }
     updateLabels();
    }

 private void InitializeComponent() {
    this.lblTo = new System.Windows.Forms.Label();
    this.tBoxTo = new System.Windows.Forms.TextBox();
    this.lblSubject = new System.Windows.Forms.Label();
    this.tBoxSubject = new System.Windows.Forms.TextBox();
    this.lblMessage = new System.Windows.Forms.Label();
    this.tBoxMessage = new System.Windows.Forms.TextBox();
    this.lBoxPictures = new System.Windows.Forms.ListBox();
    this.btnSend = new System.Windows.Forms.Button();
    this.btnCancel = new System.Windows.Forms.Button();
    this.SuspendLayout();
    // 
    // lblTo
    // 
    this.lblTo.Location = new System.Drawing.Point(8, 8);
    this.lblTo.Name = "lblTo";
    this.lblTo.Size = new System.Drawing.Size(64, 21);
    this.lblTo.TabIndex = 0;
    this.lblTo.Text = "To:";
    this.lblTo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
    // 
    // tBoxTo
    // 
    this.tBoxTo.Location = new System.Drawing.Point(72, 8);
    this.tBoxTo.Name = "tBoxTo";
    this.tBoxTo.Size = new System.Drawing.Size(392, 21);
    this.tBoxTo.TabIndex = 1;
    this.tBoxTo.Text = "";
    // 
    // lblSubject
    // 
    this.lblSubject.Location = new System.Drawing.Point(8, 36);
    this.lblSubject.Name = "lblSubject";
    this.lblSubject.Size = new System.Drawing.Size(64, 21);
    this.lblSubject.TabIndex = 2;
    this.lblSubject.Text = "Subject:";
    this.lblSubject.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
    // 
    // tBoxSubject
    // 
    this.tBoxSubject.Location = new System.Drawing.Point(72, 36);
    this.tBoxSubject.Name = "tBoxSubject";
    this.tBoxSubject.Size = new System.Drawing.Size(392, 21);
    this.tBoxSubject.TabIndex = 3;
    this.tBoxSubject.Text = "";
    // 
    // lblMessage
    // 
    this.lblMessage.Location = new System.Drawing.Point(8, 64);
    this.lblMessage.Name = "lblMessage";
    this.lblMessage.Size = new System.Drawing.Size(64, 21);
    this.lblMessage.TabIndex = 4;
    this.lblMessage.Text = "Message:";
    this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
    // 
    // tBoxMessage
    // 
    this.tBoxMessage.Location = new System.Drawing.Point(72, 64);
    this.tBoxMessage.Multiline = true;
    this.tBoxMessage.Name = "tBoxMessage";
    this.tBoxMessage.Size = new System.Drawing.Size(392, 96);
    this.tBoxMessage.TabIndex = 5;
    this.tBoxMessage.Text = "";
    // 
    // lBoxPictures
    // 
    this.lBoxPictures.Location = new System.Drawing.Point(72, 168);
    this.lBoxPictures.Name = "lBoxPictures";
    this.lBoxPictures.Size = new System.Drawing.Size(392, 82);
    this.lBoxPictures.TabIndex = 6;
    // 
    // btnSend
    // 
    this.btnSend.Location = new System.Drawing.Point(308, 258);
    this.btnSend.Name = "btnSend";
    this.btnSend.TabIndex = 7;
    this.btnSend.Text = "Send";
    this.btnSend.Click += new System.EventHandler(this.BtnSendClick);
    // 
    // btnCancel
    // 
    this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
    this.btnCancel.Location = new System.Drawing.Point(389, 258);
    this.btnCancel.Name = "btnCancel";
    this.btnCancel.TabIndex = 8;
    this.btnCancel.Text = "Cancel";
    // 
    // manageEmailForm
    // 
    this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
    this.CancelButton = this.btnCancel;
    this.ClientSize = new System.Drawing.Size(472, 289);
    this.Controls.Add(this.btnCancel);
    this.Controls.Add(this.btnSend);
    this.Controls.Add(this.lBoxPictures);
    this.Controls.Add(this.tBoxMessage);
    this.Controls.Add(this.lblMessage);
    this.Controls.Add(this.tBoxSubject);
    this.Controls.Add(this.lblSubject);
    this.Controls.Add(this.tBoxTo);
    this.Controls.Add(this.lblTo);
    this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
    this.Name = "manageEmailForm";
    this.Text = "Send content by email";
    this.ResumeLayout(false);
 }

 private void updateLabels() {
  RegistryKey theSoft = Registry.CurrentUser;
  RegistryKey soft = theSoft.CreateSubKey("Software\\ViewNResize");
  htlang = LangFile.getLabels(theDir, soft.GetValue("Language", "EN").ToString());
  soft.Close();
  theSoft.Close();
  try {
   this.Text = htlang["SendContentByEmail"].ToString();
   btnCancel.Text = htlang["Cancel"].ToString();
  } catch(Exception e) {
     e.ToString();
     MessageBox.Show("Your language file is corrupted", "Language file error", MessageBoxButtons.OK, 
MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
    }
 }

 private void sendMail() {
  RegistryKey theSoft = Registry.CurrentUser;
  RegistryKey soft = theSoft.CreateSubKey("Software\\ViewNResize");
  // Unset registry values fall back to empty strings here.
  string vServer = soft.GetValue("SmtpServer", "").ToString();
  string vFrom = soft.GetValue("EmailAddress", "").ToString();
  soft.Close();
  theSoft.Close();

  ArrayList vTempFiles = new ArrayList();
  MailMessage vMail = null;
  try {
   vMail = new MailMessage(vFrom, tBoxTo.Text, tBoxSubject.Text, tBoxMessage.Text);
   // each picture is resized to the size it was added at into a temporary file
   foreach(DictionaryEntry d in thePictureBasket) {
    // The value is read as width 'x' height, so "800x600" yields 800 and 600. A value without 'x'
    // gives a one-element array, and the index [1] throws into the catch below.
    string[] vSize = d.Value.ToString().Split('x');
    string vTemp = Path.GetTempFileName();
    // The path is recorded before the picture is written, so the finally block deletes it even
    // when resizing fails.
    vTempFiles.Add(vTemp);
    XpPic.resizeAndSavePicture(Image.FromFile(d.Key.ToString()), Convert.ToInt32(vSize[0]), Convert.ToInt32(vSize[1]), vTemp);
    Attachment vAttachment = new Attachment(vTemp, "image/jpeg");
    // The attachment takes the picture's own file name instead of the temporary file's name.
    vAttachment.Name = FullPath.getFileName(d.Key.ToString());
    vMail.Attachments.Add(vAttachment);
    }
   new SmtpClient(vServer, 25).Send(vMail);
   this.Close();
  } catch(Exception e) {
     MessageBox.Show(e.Message, htlang["Error"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
  } finally {
     // Disposing the message also disposes its attachments, which releases their open files before
     // the temporary files are deleted.
     if (vMail != null) vMail.Dispose();
     foreach(string s in vTempFiles) {
      File.Delete(s);
      }
    }
 }

 private void BtnSendClick(object sender, System.EventArgs e)
	{
  sendMail();
  }
 }
}
