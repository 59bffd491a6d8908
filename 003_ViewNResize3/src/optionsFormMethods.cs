/*
 * Backs the preferences dialog with the HKCU\Software\ViewNResize registry key. On load it reads
 * stored values into the controls, saving defaults for missing size, fit and language entries,
 * then translates the captions and lists the language files. Apply and OK write the controls back
 * to the key, then reload both the values and the captions, so a newly chosen language shows at
 * once. The loaded language code is kept in theLanguage and shared by the caption and
 * language-list steps. Cancel, OK, and Escape pressed in any wired control close the form.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO;
using System.Resources;
using libXpPic;
using libLang;
using libPath;

namespace ViewNResize3 {
/// <summary>
/// member class for optionsForm
/// </summary>
public partial class optionsForm  {
		
 /// <summary>
 /// The order matters: verifyRegistry sets theLanguage, which updateLabels and updateCBoxLang then
 /// read; called first, they would see its empty starting value.
 /// </summary>
 private void OptionsFormLoad(object sender, System.EventArgs e)
	{
     verifyRegistry();
     updateLabels();
     updateCBoxLang();
  }
    		
 private void updateCBoxLang() {
  string thePath = theDir+"/Languages/";
  // Finds every lang_*.ini file in the Languages folder beside the executable, sorted by path so
  // the list order is stable.
  string[] theLangs = Directory.GetFiles(thePath, "lang_*.ini");
  Array.Sort(theLangs);
  foreach(string s in theLangs) {
   cBoxLang.Items.Add(FullPath.getFileName(s));
   }
  // Shows the current file name built from the code, e.g. EN gives lang_EN.ini. Items are only
  // added here, and applyChanges does not call this method, so the list is not filled twice.
  cBoxLang.Text = "lang_"+theLanguage+".ini";
 }

 private void updateLabels() {
  Hashtable htlang = new Hashtable();
  // LangFile.getLabels supplies a table from caption key to translated text for the chosen
  // language.
  htlang = LangFile.getLabels(theDir, theLanguage);
  // A key missing from the table gives null and ToString throws into the catch; captions set
  // before that key keep their new text and the rest keep their old text.
  try {
   this.Text = htlang["Preferences"].ToString();
   // Node indexes follow the tree built in InitializeComponent: 0 is general settings, 1 is mail
   // settings.
   theTreeView.Nodes[0].Text = htlang["GeneralSettings"].ToString();
   theTreeView.Nodes[1].Text = htlang["MailSettings"].ToString();
   btnOk.Text = htlang["OK"].ToString();
   btnApply.Text = htlang["Apply"].ToString();
   btnCancel.Text = htlang["Cancel"].ToString();
	lblGeneralSettings.Text = htlang["GeneralSettings"].ToString();
   cBFitOnlyBig.Text = htlang["FitOnlyBigger"].ToString();
   lblDefaultSize.Text = htlang["DefaultSize"].ToString();
   lblLanguage.Text = htlang["LangFile"].ToString();
   lblMailSettings.Text = htlang["MailSettings"].ToString();
   lblSmtp.Text = htlang["SmtpServer"].ToString();
   lblEmailAddress.Text = htlang["EmailAddress"].ToString();
   lblSmtpUser.Text = htlang["SmtpUser"].ToString();
   cBoxUseAuth.Text = htlang["UseAuthentication"].ToString();
  } catch(Exception e) {
     e.ToString();
     MessageBox.Show("Your language file is corrupted", "Language file error", MessageBoxButtons.OK, 
MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
    }
	}

 private void verifyRegistry() {
  string valore = null;
  RegistryKey theSoft = Registry.CurrentUser;
  // CreateSubKey opens the key or creates it when absent, so the reads and writes below have a key
  // to use.
  RegistryKey soft = theSoft.CreateSubKey("Software\\ViewNResize");
  try {
   // GetValue returns null for a missing value, so ToString throws and the catch leaves valore
   // null; each read below uses this pattern to tell missing from present.
   valore = soft.GetValue("SmtpUser").ToString();
  } catch(Exception e) {
     e.ToString();
   }
  // A missing SmtpUser, like a missing UseSmtpAuth, SmtpServer or EmailAddress, leaves its control
  // as it was and writes nothing back.
  if (valore != null) {
   tBoxSmtpUser.Text = valore;
  }
     
     valore = null;
     try {
      valore = soft.GetValue("UseSmtpAuth").ToString();
     } catch(Exception e) {
       e.ToString();
     }
     if (valore != null) {
      // Matches the lowercase text applyChanges writes; any other stored text counts as unchecked.
      if (valore == "true") {
       // Setting Checked raises CheckedChanged, which flips the enabled state of the user label
       // and box; the next two lines then pin both to enabled, whatever that flip did.
       cBoxUseAuth.Checked = true;
       lblSmtpUser.Enabled = true;
       tBoxSmtpUser.Enabled = true;
      } else {
         cBoxUseAuth.Checked = false;   
        }
     }
     
     valore = null;
     try {
      valore = soft.GetValue("SmtpServer").ToString();
     } catch(Exception e) {
       e.ToString();
     }
     if (valore != null) {
      tBoxSmtp.Text = valore;
     }

     valore = null;
     try {
      valore = soft.GetValue("EmailAddress").ToString();
     } catch(Exception e) {
       e.ToString();
     }
     if (valore != null) {
      tBoxEmailAddress.Text = valore;
     }
     
     valore = null;
     try {
      valore = soft.GetValue("DefaultWidth").ToString();
     } catch(Exception e) {
       e.ToString();
     }
     if (valore != null) {
      tBoxWidth.Text = valore;
     }
     else 
     {
      // A missing width is saved as the integer 512 and shown as text; applyChanges later saves
      // the box text as a string, and ToString reads both forms alike.
      soft.SetValue("DefaultWidth", 512);
      tBoxWidth.Text = "512";
     }

     valore = null;
     try {
      valore = soft.GetValue("DefaultHeight").ToString();
     } catch(Exception e) {
       e.ToString();
     }
     if (valore != null) {
      tBoxHeight.Text = valore;
     }
     else 
     {
      soft.SetValue("DefaultHeight", 320);
      tBoxHeight.Text = "320";
     }
     
     valore = null;
     try {
      valore = soft.GetValue("FitOnlyBig").ToString();
     } catch(Exception e) {
       e.ToString();
     }
     if (valore != null) {
		// Case-sensitive compare against True, the form applyChanges writes; a missing value
		// defaults to checked and is saved.
		if (string.Compare(soft.GetValue("FitOnlyBig").ToString(), "True") == 0) {
	       cBFitOnlyBig.Checked = true;
		  }
		else {
	       cBFitOnlyBig.Checked = false;
	     }
     }
     else 
     {
      soft.SetValue("FitOnlyBig", "True");
      cBFitOnlyBig.Checked = true;
     }

     valore = null;
     try {
      valore = soft.GetValue("Language").ToString();
     } catch(Exception e) {
       e.ToString();
     }
     if (valore != null) {
      // Holds only the code, such as EN, which updateCBoxLang turns back into a file name and
      // updateLabels passes to LangFile.getLabels.
      theLanguage = valore;
     }
     else 
     {
      soft.SetValue("Language", "EN");
      theLanguage = "EN";
     }

     soft.Close();
     theSoft.Close();
  }
    
 private void exitProgram() {
   this.Close();
 }

 /// <summary>
 /// Closes without writing; anything already saved with Apply stays in the registry.
 /// </summary>
 private void BtnCancelClick(object sender, System.EventArgs e)
	{
     exitProgram();
  }
		
 private void applyChanges() {
  RegistryKey theSoft = Registry.CurrentUser;
  RegistryKey soft = theSoft.CreateSubKey("Software\\ViewNResize");

  // Every value here is written as a string. An exception on any write skips the writes after it,
  // but the keys are still closed below.
  try {
   if (cBFitOnlyBig.Checked == true) {
    soft.SetValue("FitOnlyBig", "True");
   }
   else {
    soft.SetValue("FitOnlyBig", "False");
   }
   soft.SetValue("DefaultWidth", tBoxWidth.Text);
   soft.SetValue("DefaultHeight", tBoxHeight.Text);
   
   if (cBoxLang.SelectedIndex >= 0) {
			    // Gets the code back from the file name: lang_EN.ini splits on the underscore into
			    // lang and EN.ini, and EN.ini splits on the dot to give EN. With a negative
			    // SelectedIndex the stored language stays unchanged.
			    string linguaggioscelto = cBoxLang.Items[cBoxLang.SelectedIndex].ToString();
			    string[] temp, temp2;
			    temp = linguaggioscelto.Split('_');
			    temp2 = temp[1].Split('.');
			    soft.SetValue("Language", temp2[0]);
   }
   soft.SetValue("SmtpServer", tBoxSmtp.Text);
   soft.SetValue("EmailAddress", tBoxEmailAddress.Text);
   if (cBoxUseAuth.Checked == true) {
    soft.SetValue("UseSmtpAuth", "true");
   } else {
    soft.SetValue("UseSmtpAuth", "false");
   }
   soft.SetValue("SmtpUser", tBoxSmtpUser.Text);

  } catch(Exception e) {
     e.ToString();
    }
  soft.Close();
  theSoft.Close();
     
  // Rereading the key refreshes the controls and theLanguage, so updateLabels then shows captions
  // in any newly chosen language.
  verifyRegistry();
  updateLabels();
  }

 private void BtnApplyClick(object sender, System.EventArgs e)
	{
     applyChanges();
  }
		
 private void BtnOkClick(object sender, System.EventArgs e)
	{
		applyChanges();
		// Saves before closing, so OK acts as Apply followed by Cancel.
		exitProgram();
  }
		
 private void TheTreeViewAfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
	{
       // Both panels share one location and size, so both are hidden before the chosen one is
       // shown; any other index changes nothing.
       switch(e.Node.Index) {
         case 0:
            hideNodePanels();
            pGenSet.Visible = true;
            break;
         case 1:
            hideNodePanels();
            pMailSet.Visible = true;
            break;
         default:
            break;
        }
  }

 private void hideNodePanels() {
   pGenSet.Visible = false;
   pMailSet.Visible = false;
 }
        		
 private void OptionsFormKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
	{
  manageKeyDown(e);
  }

 private void manageKeyDown(KeyEventArgs e) {
  // Every KeyDown handler below forwards here. The form does not set KeyPreview, so each control
  // passes on its own keys and Escape closes the form from whichever wired control has focus.
  switch (e.KeyCode) {
   case Keys.Escape:
		exitProgram();
    break;    
   default:
    break;
  }
 }

 private void TheTreeViewKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
	{
  manageKeyDown(e);
  }
		
 private void TBoxSmtpKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
	{
  manageKeyDown(e);
  }
		
 private void TBoxEmailAddressKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
	{
    manageKeyDown(e);
 }
		
 private void BtnOkKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
	{
  manageKeyDown(e);
  }
		
 private void BtnApplyKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
	{
  manageKeyDown(e);
  }
		
 private void BtnCancelKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
	{
  manageKeyDown(e);
  }
		
 private void CBFitOnlyBigKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
	{
  manageKeyDown(e);
  }
		
 private void TBoxWidthKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
	{
  manageKeyDown(e);
  }
		
 private void TBoxHeightKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
	{
  manageKeyDown(e);
  }
		
 private void CBoxLangKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
	{
  manageKeyDown(e);
  }
		
 private void CBoxUseAuthCheckedChanged(object sender, System.EventArgs e)
	{
  // Flips the state instead of copying Checked, so the user label and box match the check box only
  // if their Enabled state matched it before the change; verifyRegistry sets them directly to keep
  // that so.
  lblSmtpUser.Enabled = !lblSmtpUser.Enabled;
  tBoxSmtpUser.Enabled = !tBoxSmtpUser.Enabled;
  }
 }
}
