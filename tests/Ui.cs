using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Microsoft.Win32;
using ViewNResize3;

/// Drives the program's own forms: private handlers by reflection, modal dialogs answered by a timer.
/// The test classes share the collection "ui", so that forms and registry are never used in parallel.
static class Ui
{
	/// <summary>
	/// NonPublic reaches the form's private fields and handlers.
	/// </summary>
	const BindingFlags All = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

	public static object Get(object pObj, string pField)
	{
		return pObj.GetType().GetField(pField, All).GetValue(pObj);
	}

	public static MenuItem Menu(object pObj, string pField)
	{
		return (MenuItem)Get(pObj, pField);
	}

	public static object Call(object pObj, string pMethod, params object[] pArgs)
	{
		// Rethrows the program's own exception with its stack instead of the reflection wrapper;
		// the throw after it is never reached.
		try { return pObj.GetType().GetMethod(pMethod, All).Invoke(pObj, pArgs); }
		catch (TargetInvocationException ex) { ExceptionDispatchInfo.Capture(ex.InnerException).Throw(); throw; }
	}

	public static void Key(MainForm pForm, Keys pKeys)
	{
		Call(pForm, "MainFormKeyDown", pForm, new KeyEventArgs(pKeys));
		// Lets messages posted by the handler run before the test checks.
		Application.DoEvents();
	}

	public static void Toolbar(MainForm pForm, int pIndex)
	{
		ToolBar vBar = (ToolBar)Get(pForm, "theToolBar");
		Call(pForm, "TheToolBarButtonClick", vBar, new ToolBarButtonClickEventArgs(vBar.Buttons[pIndex]));
	}

	static void Settings(string pLanguage, string pSmtp)
	{
		// CreateSubKey opens or creates the key, so a first run works too.
		RegistryKey vKey = Registry.CurrentUser.CreateSubKey("Software\\ViewNResize");
		vKey.SetValue("Language", pLanguage);
		vKey.SetValue("FitOnlyBig", "True");
		vKey.SetValue("DefaultWidth", 640);
		vKey.SetValue("DefaultHeight", 480);
		vKey.SetValue("SmtpServer", pSmtp);
		vKey.SetValue("EmailAddress", "viewer@localhost");
		vKey.Close();
	}

	public static string Setting(string pName)
	{
		RegistryKey vKey = Registry.CurrentUser.CreateSubKey("Software\\ViewNResize");
		// GetValue gives null for a missing name, so ToString then throws.
		string vValue = vKey.GetValue(pName).ToString();
		vKey.Close();
		return vValue;
	}

	/// Starts the program as Main does, with English labels unless told otherwise.
	public static MainForm Start(string pSmtp = "")
	{
		// Stops a wait left by an earlier test, so it cannot answer this test's dialogs.
		if (theTimer != null)
			theTimer.Stop();
		// One guard serves the whole run.
		if (theGuard == null)
			Guard();
		Settings("EN", pSmtp);
		MainForm vForm = new MainForm();
		vForm.Show();
		Application.DoEvents();
		return vForm;
	}

	/// Opens a picture as File > Open does once its dialog is answered.
	public static void Open(MainForm pForm, string pPath)
	{
		OpenFileDialog vDialog = (OpenFileDialog)Get(pForm, "theOpenFileDialog");
		vDialog.FileName = pPath;
		Call(pForm, "TheOpenFileDialogFileOk", vDialog, new System.ComponentModel.CancelEventArgs());
	}

	/// A folder of JPEGs named a.jpg, b.jpg, ... of the given sizes.
	public static string Pictures(params int[] pSizes)
	{
		// The trailing "/" lets callers append file names.
		string vDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + "/";
		Directory.CreateDirectory(vDir);
		// pSizes holds width, height pairs, so an odd count runs past the end; pair 0 gives a.jpg,
		// pair 1 b.jpg.
		for (int i = 0; i < pSizes.Length; i += 2)
			using (Bitmap vBmp = new Bitmap(pSizes[i], pSizes[i + 1]))
			{
				using (Graphics vG = Graphics.FromImage(vBmp))
					vG.FillRectangle(Brushes.Red, 0, 0, pSizes[i] / 2, pSizes[i + 1]);
				vBmp.Save(vDir + (char)('a' + i / 2) + ".jpg", System.Drawing.Imaging.ImageFormat.Jpeg);
			}
		return vDir;
	}

	public static Size SizeOf(string pPath)
	{
		// Disposing releases the file, so tests may overwrite or delete it.
		using (Image vImg = Image.FromFile(pPath))
			return vImg.Size;
	}

	static Timer theTimer;
	static Timer theGuard;

	/// The modal dialog on top, the newest one shown, if any.
	static Form TopDialog()
	{
		// OpenForms lists forms oldest first, so searching from the end finds the newest.
		for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
			if (Application.OpenForms[i].Modal && Application.OpenForms[i].Visible)
				return Application.OpenForms[i];
		return null;
	}

	/// Closes a modal dialog that no test awaits, so that a broken job fails its test instead of blocking the run.
	static void Guard()
	{
		theGuard = new Timer();
		// Longer than the 200 ms wait ticks; a dialog is closed only while no wait is running.
		theGuard.Interval = 3000;
		theGuard.Tick += delegate
		{
			Form vForm = TopDialog();
			if (vForm != null && !(theTimer != null && theTimer.Enabled))
			{
				Console.Error.WriteLine("closing a dialog no test awaits: " + vForm.Text);
				vForm.Close();
			}
		};
		theGuard.Start();
	}

	/// Once the next modal dialog shows, hands it to pAct, which answers it; a dialog still awaited is no longer.
	public static void WhenDialog(Action<Form> pAct)
	{
		if (theTimer != null)
			theTimer.Stop();
		// Only one wait is active: a new one replaces the one before.
		Timer vTimer = theTimer = new Timer();
		vTimer.Interval = 200;
		vTimer.Tick += delegate
		{
			Form vForm = TopDialog();
			if (vForm != null)
			{
				// Stopped before pAct, so a tick during a modal loop pAct opens cannot hand the
				// same dialog over twice.
				vTimer.Stop();
				// If pAct fails, the dialog is closed so the test goes on and fails on its
				// assertions.
				try { pAct(vForm); }
				catch (Exception ex) { Console.Error.WriteLine(ex); vForm.Close(); }
			}
		};
		vTimer.Start();
	}

	public static Control Find(Form pForm, string pName)
	{
		// Searches nested controls; throws when no control has the name.
		return pForm.Controls.Find(pName, true)[0];
	}

	/// Presses the dialog's button that gives pResult, as a person would.
	public static void Press(Form pForm, DialogResult pResult)
	{
		// Matches by DialogResult or by text without the mnemonic, e.g. "&Yes" as "Yes".
		foreach (Control vCtl in pForm.Controls)
			if (vCtl is Button && (((Button)vCtl).DialogResult == pResult || vCtl.Text.Replace("&", "") == pResult.ToString()))
			{
				((Button)vCtl).PerformClick();
				return;
			}
		throw new InvalidOperationException("no " + pResult + " button on " + pForm.Text);
	}

	/// Answers the next message box with pResult and tells its caption.
	public static string[] AnswerMessage(DialogResult pResult)
	{
		// An array, so the timer can fill the caption after this returns.
		string[] vCaption = { null };
		WhenDialog(f => { vCaption[0] = f.Text; Press(f, pResult); });
		return vCaption;
	}
}
