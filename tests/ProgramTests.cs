/*
 * Drives MainForm end to end through Ui. Each test makes a temp folder of JPEGs, starts a form
 * with fresh registry settings, and acts through the form's private handlers, keys, menu items and
 * toolbar. It then checks the title, status bar, private fields, registry values and files on
 * disk. A modal box is answered by arming Ui.WhenDialog or Ui.AnswerMessage before the action that
 * shows it, because that action only returns once the box is closed. Titles have the form
 * "ViewNResize 3.0 - position/count - name", with " *" appended while the picture is in the
 * basket.
 */
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ViewNResize3;
using Xunit;

[Collection("ui")]
public class ProgramTests
{
	/// <summary>
	/// An empty string means the start-up picture is shown.
	/// </summary>
	static string Current(MainForm pForm)
	{
		return (string)Ui.Get(pForm, "theCurrentImagePath");
	}

	[Fact]
	public void Starts_WithStartupPictureAndLabelsFromLanguageFile()
	{
		using (MainForm vForm = Ui.Start())
		{
			Assert.Equal("ViewNResize 3.0", vForm.Text);
			Assert.Equal("", Current(vForm));
			// 320x240 is the size of the start-up picture.
			Assert.Equal(new Size(320, 240), ((PictureBox)Ui.Get(vForm, "thePictureBox")).Image.Size);
			Assert.Equal("File", Ui.Menu(vForm, "mnuFile").Text);
			Assert.Equal("Start slideshow", Ui.Menu(vForm, "mnuSlideShow").Text);
			Assert.Equal(13, ((ImageList)Ui.Get(vForm, "myIconList")).Images.Count);
		}
	}

	[Fact]
	public void Open_ShowsPictureWithTitleAndStatus()
	{
		// a.jpg, b.jpg and c.jpg, each 200x100.
		string vDir = Ui.Pictures(200, 100, 200, 100, 200, 100);
		using (MainForm vForm = Ui.Start())
		{
			Ui.Open(vForm, vDir + "b.jpg");
			Assert.Equal("ViewNResize 3.0 - 2/3 - b.jpg", vForm.Text);
			// The folder ends with a separator, as Ui.Pictures returns it.
			Assert.Equal("200x100 - " + vDir, ((StatusBar)Ui.Get(vForm, "theStatusBar")).Text);
			Assert.True(Ui.Menu(vForm, "mnuSaveResizedImage").Enabled);
			// a picture outside the *.jpg listing (upper-case extension) opens, and browsing goes on from it
			File.Copy(vDir + "a.jpg", vDir + "D.JPG");
			Ui.Open(vForm, vDir + "D.JPG");
			Assert.Equal(vDir + "D.JPG", Current(vForm));
			Ui.Key(vForm, Keys.Left);
			// c.jpg is the last of the listed a, b and c.
			Assert.Equal(vDir + "c.jpg", Current(vForm));
		}
	}

	[Fact]
	public void Browse_KeysAndClicks_StopAtTheEnds()
	{
		string vDir = Ui.Pictures(200, 100, 200, 100, 200, 100);
		using (MainForm vForm = Ui.Start())
		{
			Ui.Open(vForm, vDir + "a.jpg");
			// Left on the first picture and Right on the last leave the position unchanged.
			Ui.Key(vForm, Keys.Left);
			Assert.Equal(vDir + "a.jpg", Current(vForm));
			Ui.Key(vForm, Keys.Right);
			Assert.Equal(vDir + "b.jpg", Current(vForm));
			Ui.Key(vForm, Keys.End);
			Assert.Equal(vDir + "c.jpg", Current(vForm));
			Ui.Key(vForm, Keys.Right);
			Assert.Equal("ViewNResize 3.0 - 3/3 - c.jpg", vForm.Text);
			Ui.Key(vForm, Keys.Home);
			Assert.Equal(vDir + "a.jpg", Current(vForm));
			System.Threading.Thread.Sleep(400);
			// A left click on the picture moves forward; a right click on the panel behind it
			// moves back.
			Ui.Call(vForm, "ThePictureBoxMouseUp", vForm, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
			Assert.Equal(vDir + "b.jpg", Current(vForm));
			Ui.Call(vForm, "TheBackPanelMouseUp", vForm, new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
			Assert.Equal(vDir + "a.jpg", Current(vForm));
		}
	}

	[Fact]
	public void Drop_OpensJpeg_AndRefusesOtherFiles()
	{
		string vDir = Ui.Pictures(200, 100, 200, 100);
		File.WriteAllText(vDir + "notes.txt", "not a picture");
		using (MainForm vForm = Ui.Start())
		{
			// Calls the drop handler directly. The count 2 shows that notes.txt is not part of the
			// listing.
			Ui.Call(vForm, "ThePictureBoxDragDrop", vForm, Drop(vDir + "b.jpg"));
			Assert.Equal("ViewNResize 3.0 - 2/2 - b.jpg", vForm.Text);
			// Armed before the refused drop, whose error box is modal.
			string[] vCaption = Ui.AnswerMessage(DialogResult.OK);
			Ui.Call(vForm, "TheBackPanelDragDrop", vForm, Drop(vDir + "notes.txt"));
			Assert.Equal("Error", vCaption[0]);
			Assert.Equal(vDir + "b.jpg", Current(vForm));
		}
	}

	static DragEventArgs Drop(string pPath)
	{
		return new DragEventArgs(new DataObject(DataFormats.FileDrop, new string[] { pPath }), 0, 5, 5, DragDropEffects.All, DragDropEffects.All);
	}

	[Fact]
	public void ViewSizes_SetPictureArea_AndFitOnlyBiggerDecidesEnlarging()
	{
		string vDir = Ui.Pictures(200, 100);
		using (MainForm vForm = Ui.Start())
		{
			Panel vPanel = (Panel)Ui.Get(vForm, "theBackPanel");
			PictureBox vBox = (PictureBox)Ui.Get(vForm, "thePictureBox");
			Ui.Open(vForm, vDir + "a.jpg");
			// mnuDefaultSize gives 640x480, the DefaultWidth and DefaultHeight that Ui writes on
			// start.
			string[] vMenus = { "mnu320", "mnu640", "mnu800", "mnu1024", "mnuDefaultSize" };
			Size[] vSizes = { new Size(320, 240), new Size(640, 480), new Size(800, 600), new Size(1024, 768), new Size(640, 480) };
			for (int i = 0; i < vMenus.Length; i++)
			{
				Ui.Menu(vForm, vMenus[i]).PerformClick();
				// Lets the layout settle before the panel is measured.
				Application.DoEvents();
				// The panel is 3 wider and 2 higher than the chosen area: 320x240 gives 323x242.
				Assert.Equal(new Size(vSizes[i].Width + 3, vSizes[i].Height + 2), vPanel.Size);
			}
			// With FitOnlyBig on, the 200x100 picture stays at its own size in the 640x480 area.
			Assert.Equal(new Size(200, 100), vBox.Size);
			Ui.Menu(vForm, "mnuFitOnlyBig").PerformClick();
			// Unchecked, the picture is enlarged to the panel width minus 2 and keeps 2:1: a
			// 643-wide panel gives 641x320, with integer division.
			Assert.Equal(new Size(vPanel.Width - 2, (vPanel.Width - 2) / 2), vBox.Size);
		}
	}

	[Fact]
	public void SaveResized_WritesTheDisplayedSize()
	{
		// 1600x400 does not fit the 640x480 area, so it is shown smaller.
		string vDir = Ui.Pictures(1600, 400);
		using (MainForm vForm = Ui.Start())
		{
			Ui.Open(vForm, vDir + "a.jpg");
			PictureBox vBox = (PictureBox)Ui.Get(vForm, "thePictureBox");
			Size vShown = vBox.Size;
			Assert.True(vShown.Width < 1600);
			SaveFileDialog vDialog = (SaveFileDialog)Ui.Get(vForm, "theSaveFileDialog");
			vDialog.FileName = vDir + "a_resized.jpg";
			// Calls the dialog's FileOk handler with the name already set, skipping the modal
			// dialog.
			Ui.Call(vForm, "TheSaveFileDialogFileOk", vDialog, new CancelEventArgs());
			Assert.Equal(vShown, Ui.SizeOf(vDir + "a_resized.jpg"));
			Assert.Equal(new Size(1600, 400), Ui.SizeOf(vDir + "a.jpg"));
		}
	}

	[Fact]
	public void CloseImage_BackToStartup_ThenEscapeEndsTheProgram()
	{
		string vDir = Ui.Pictures(200, 100);
		// No using: Escape below is expected to close the form itself.
		MainForm vForm = Ui.Start();
		Ui.Open(vForm, vDir + "a.jpg");
		Ui.Menu(vForm, "mnuCloseImage").PerformClick();
		Assert.Equal("ViewNResize 3.0", vForm.Text);
		Assert.Equal("", Current(vForm));
		Assert.False(Ui.Menu(vForm, "mnuCloseImage").Enabled);
		bool vClosed = false;
		vForm.FormClosed += delegate { vClosed = true; };
		// With no picture open, Escape ends the program.
		Ui.Key(vForm, Keys.Escape);
		Assert.True(vClosed);
	}

	[Fact]
	public void Delete_AfterConfirmation_ShowsTheNextPicture()
	{
		string vDir = Ui.Pictures(200, 100, 200, 100, 200, 100);
		using (MainForm vForm = Ui.Start())
		{
			Ui.Open(vForm, vDir + "b.jpg");
			// Answers No first, so the picture stays.
			Ui.AnswerMessage(DialogResult.No);
			Ui.Key(vForm, Keys.Delete);
			Assert.True(File.Exists(vDir + "b.jpg"));
			string[] vCaption = Ui.AnswerMessage(DialogResult.Yes);
			// The toolbar button at index 11 asks again and Yes deletes. The listing is now a and
			// c, so c.jpg shows as 2 of 2.
			Ui.Toolbar(vForm, 11);
			Assert.Equal("Attention", vCaption[0]);
			Assert.False(File.Exists(vDir + "b.jpg"));
			Assert.Equal("ViewNResize 3.0 - 2/2 - c.jpg", vForm.Text);
		}
	}

	[Fact]
	public void Basket_AddRemove_AndEmptyAfterConfirmation()
	{
		string vDir = Ui.Pictures(200, 100, 200, 100);
		using (MainForm vForm = Ui.Start())
		{
			MenuItem vAdd = Ui.Menu(vForm, "mnuAddToBasket");
			Ui.Open(vForm, vDir + "a.jpg");
			Ui.Key(vForm, Keys.B);
			Assert.Equal("ViewNResize 3.0 - 1/2 - a.jpg *", vForm.Text);
			Assert.Equal("Remove this picture from basket", vAdd.Text);
			Assert.True(Ui.Menu(vForm, "mnuSendByEmail").Enabled);
			vAdd.PerformClick();
			Assert.Equal("ViewNResize 3.0 - 1/2 - a.jpg", vForm.Text);
			Assert.Equal("Add this picture to basket", vAdd.Text);
			// Adds a again, then b, so the basket holds two entries.
			vAdd.PerformClick();
			Ui.Key(vForm, Keys.Right);
			vAdd.PerformClick();
			Assert.Equal(2, ((System.Collections.Hashtable)Ui.Get(vForm, "thePictureBasket")).Count);
			// Armed before emptying, because the confirmation is modal.
			Ui.AnswerMessage(DialogResult.Yes);
			Ui.Menu(vForm, "mnuEmptyTheBasket").PerformClick();
			Assert.Empty((System.Collections.Hashtable)Ui.Get(vForm, "thePictureBasket"));
			Assert.Equal("ViewNResize 3.0 - 2/2 - b.jpg", vForm.Text);
			Assert.False(Ui.Menu(vForm, "mnuSendByEmail").Enabled);
		}
	}

	[Fact]
	public void RotateThenRestore_KeepsAndBringsBackTheOriginal()
	{
		string vDir = Ui.Pictures(200, 100);
		// The backup sits next to the picture, with ".original" appended to its name.
		string vOriginal = vDir + "a.jpg.original";
		byte[] vBytes = File.ReadAllBytes(vDir + "a.jpg");
		using (MainForm vForm = Ui.Start())
		{
			Ui.Open(vForm, vDir + "a.jpg");
			Assert.False(Ui.Menu(vForm, "mnuRestore").Enabled);
			// R turns the picture and rewrites the file as 100x200, keeping the untouched bytes in
			// the backup.
			Ui.Key(vForm, Keys.R);
			Assert.Equal(new Size(100, 200), Ui.SizeOf(vDir + "a.jpg"));
			Assert.Equal(vBytes, File.ReadAllBytes(vOriginal));
			Assert.True(Ui.Menu(vForm, "mnuRestore").Enabled);
			// Ctrl+R turns it back, and the backup still holds the bytes from before the first
			// turn.
			Ui.Key(vForm, Keys.R | Keys.Control);
			Assert.Equal(new Size(200, 100), Ui.SizeOf(vDir + "a.jpg"));
			Assert.Equal(vBytes, File.ReadAllBytes(vOriginal));
			// Alt+R puts the backup's exact bytes back and removes the backup.
			Ui.Key(vForm, Keys.R | Keys.Alt);
			Assert.Equal(vBytes, File.ReadAllBytes(vDir + "a.jpg"));
			Assert.False(File.Exists(vOriginal));
			Assert.False(Ui.Menu(vForm, "mnuRestore").Enabled);
		}
	}

	[Fact]
	public void RestoreWithoutBackup_SaysSo_AndKeepsThePicture()
	{
		string vDir = Ui.Pictures(200, 100);
		byte[] vBytes = File.ReadAllBytes(vDir + "a.jpg");
		using (MainForm vForm = Ui.Start())
		{
			Ui.Open(vForm, vDir + "a.jpg");
			PictureBox vBox = (PictureBox)Ui.Get(vForm, "thePictureBox");
			Size vShown = vBox.Image.Size;
			Size vWhileAsked = Size.Empty;
			string vCaption = null;
			// Also records the shown image size while the box is open, to prove the picture has
			// not changed before the answer.
			Ui.WhenDialog(f => { vCaption = f.Text; vWhileAsked = vBox.Image.Size; Ui.Press(f, DialogResult.OK); });
			// The toolbar button at index 7, used here with no backup present.
			Ui.Toolbar(vForm, 7);
			Assert.Equal("Restore Original", vCaption);
			Assert.Equal(vShown, vWhileAsked);
			Assert.Equal(vShown, vBox.Image.Size);
			Assert.Equal("ViewNResize 3.0 - 1/1 - a.jpg", vForm.Text);
			Assert.Equal(vBytes, File.ReadAllBytes(vDir + "a.jpg"));
		}
	}

	/// <summary>
	/// Polls for up to ten seconds, pumping messages so the form can apply the slideshow's updates.
	/// The menu text going back to "Start slideshow" marks the end.
	/// </summary>
	static void WaitForStop(MenuItem pShow)
	{
		System.DateTime vEnd = System.DateTime.Now.AddSeconds(10);
		while (pShow.Text != "Start slideshow" && System.DateTime.Now < vEnd)
		{
			Application.DoEvents();
			System.Threading.Thread.Sleep(10);
		}
		Assert.Equal("Start slideshow", pShow.Text);
	}

	[Fact]
	public void Slideshow_ShowsEachPictureOnTheFormsThread_StopsAtTheLast_AndEndsWithTheWindow()
	{
		string vDir = Ui.Pictures(200, 100, 200, 100);
		MainForm vForm = Ui.Start();
		MenuItem vShow = Ui.Menu(vForm, "mnuSlideShow");
		int vFromOtherThread = 0;
		// Counts title changes made from another thread, where InvokeRequired is true.
		vForm.TextChanged += delegate { if (vForm.InvokeRequired) vFromOtherThread++; };
		Ui.Open(vForm, vDir + "a.jpg");
		vShow.PerformClick();
		Assert.Equal("Stop slideshow", vShow.Text);
		Assert.False(Ui.Menu(vForm, "mnuPreferences").Enabled);
		WaitForStop(vShow);
		Assert.True(Ui.Menu(vForm, "mnuPreferences").Enabled);
		Assert.Equal("ViewNResize 3.0 - 2/2 - b.jpg", vForm.Text);
		Assert.Equal(0, vFromOtherThread);

		// closing the picture during a slideshow ends it too, on the start-up picture
		Ui.Key(vForm, Keys.Home);
		vShow.PerformClick();
		Ui.Key(vForm, Keys.Escape);
		WaitForStop(vShow);
		Assert.True(Ui.Menu(vForm, "mnuPreferences").Enabled);
		Assert.Equal("ViewNResize 3.0", vForm.Text);

		// closing the window, as its close button does, ends a running slideshow
		Ui.Open(vForm, vDir + "a.jpg");
		vShow.PerformClick();
		// The running thread is read by reflection before the form closes, so it can be joined
		// afterwards.
		System.Threading.Thread vThread = (System.Threading.Thread)Ui.Get(vForm, "theSlideThread");
		vForm.Close();
		// Waits up to one second for the thread to end; Abort only comes after the result is kept.
		bool vEnded = vThread.Join(1000);
		vThread.Abort();
		Assert.True(vEnded);
	}

	[Fact]
	public void ShowBasket_ListsPicturesWithSizes_AndTakesOneOut()
	{
		string vDir = Ui.Pictures(200, 100, 200, 100);
		using (MainForm vForm = Ui.Start())
		{
			Ui.Open(vForm, vDir + "a.jpg");
			Ui.Key(vForm, Keys.B);
			Ui.Key(vForm, Keys.Right);
			Ui.Key(vForm, Keys.B);
			string vListed = "";
			// Lists each row as "path size;", selects the b.jpg row whatever its position, removes
			// it and appends the count left.
			Ui.WhenDialog(f =>
			{
				ListView vList = (ListView)Ui.Find(f, "lViewPictures");
				foreach (ListViewItem vItem in vList.Items)
					vListed += vItem.Text + " " + vItem.SubItems[1].Text + ";";
				vList.Items[vList.Items[0].Text == vDir + "b.jpg" ? 0 : 1].Selected = true;
				((Button)Ui.Find(f, "btnRemove")).PerformClick();
				vListed += vList.Items.Count;
				Ui.Press(f, DialogResult.Cancel);
			});
			// Ctrl+B opens the basket dialog.
			Ui.Key(vForm, Keys.B | Keys.Control);
			Assert.Contains(vDir + "a.jpg 200x100;", vListed);
			Assert.Contains(vDir + "b.jpg 200x100;", vListed);
			Assert.EndsWith("1", vListed);
			Assert.Equal("ViewNResize 3.0 - 2/2 - b.jpg", vForm.Text);
			// The removal holds even though the dialog closed with Cancel, so b.jpg can be added
			// again.
			Assert.Equal("Add this picture to basket", Ui.Menu(vForm, "mnuAddToBasket").Text);
		}
	}

	[Fact]
	public void Preferences_ApplyAndOkWriteSettings_CancelWritesNothing()
	{
		using (MainForm vForm = Ui.Start())
		{
			string vApplied = "", vTitle = "";
			Ui.WhenDialog(f =>
			{
				Ui.Find(f, "tBoxSmtp").Text = "localhost";
				Ui.Find(f, "tBoxEmailAddress").Text = "me@localhost";
				((Button)Ui.Find(f, "btnApply")).PerformClick();
				// Read from the registry while the dialog is still open, right after Apply.
				vApplied = Ui.Setting("SmtpServer") + " " + Ui.Setting("EmailAddress") + " " + Ui.Setting("Language");
				Ui.Find(f, "tBoxWidth").Text = "320";
				Ui.Find(f, "tBoxHeight").Text = "240";
				((CheckBox)Ui.Find(f, "cBFitOnlyBig")).Checked = false;
				((ComboBox)Ui.Find(f, "cBoxLang")).SelectedItem = "lang_FR.ini";
				((Button)Ui.Find(f, "btnOk")).PerformClick();
			});
			Ui.Menu(vForm, "mnuPreferences").PerformClick();
			// The language is still EN, because the list was changed only after Apply.
			Assert.Equal("localhost me@localhost EN", vApplied);
			Assert.Equal("False", Ui.Setting("FitOnlyBig"));
			Assert.Equal("FR", Ui.Setting("Language"));
			// OK reloads the labels from the French file.
			Assert.Equal("Fichier", Ui.Menu(vForm, "mnuFile").Text);
			Assert.False(Ui.Menu(vForm, "mnuFitOnlyBig").Checked);
			Ui.Menu(vForm, "mnuDefaultSize").PerformClick();
			// The dialog's 320x240 gives a panel of 323x242.
			Assert.Equal(new Size(323, 242), ((Panel)Ui.Get(vForm, "theBackPanel")).Size);

			Ui.WhenDialog(f =>
			{
				vTitle = f.Text;
				Ui.Find(f, "tBoxSmtp").Text = "elsewhere";
				((Button)Ui.Find(f, "btnCancel")).PerformClick();
			});
			Ui.Toolbar(vForm, 10);
			// The French title shows that the new language reaches the dialogs too.
			Assert.Equal("Préférences", vTitle);
			// Cancel keeps the stored server despite the edited box.
			Assert.Equal("localhost", Ui.Setting("SmtpServer"));

			// with no language selected in the list (the stored one has no file there), the mail settings are still written
			Ui.WhenDialog(f =>
			{
				((ComboBox)Ui.Find(f, "cBoxLang")).SelectedIndex = -1;
				Ui.Find(f, "tBoxSmtp").Text = "mailhost";
				((Button)Ui.Find(f, "btnOk")).PerformClick();
			});
			Ui.Toolbar(vForm, 10);
			Assert.Equal("mailhost", Ui.Setting("SmtpServer"));
			// With nothing selected, the stored language stays FR.
			Assert.Equal("FR", Ui.Setting("Language"));
		}
	}
}
