using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ViewNResize3;
using Xunit;

[Collection("ui")]
public class ProgramTests
{
	static void Open(MainForm pForm, string pPath)
	{
		OpenFileDialog vDialog = (OpenFileDialog)Ui.Get(pForm, "theOpenFileDialog");
		vDialog.FileName = pPath;
		Ui.Call(pForm, "TheOpenFileDialogFileOk", vDialog, new CancelEventArgs());
	}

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
			Assert.Equal(new Size(320, 240), ((PictureBox)Ui.Get(vForm, "thePictureBox")).Image.Size);
			Assert.Equal("File", Ui.Menu(vForm, "mnuFile").Text);
			Assert.Equal("Start slideshow", Ui.Menu(vForm, "mnuSlideShow").Text);
			Assert.Equal(13, ((ImageList)Ui.Get(vForm, "myIconList")).Images.Count);
		}
	}

	[Fact]
	public void Open_ShowsPictureWithTitleAndStatus()
	{
		string vDir = Ui.Pictures(200, 100, 200, 100, 200, 100);
		using (MainForm vForm = Ui.Start())
		{
			Open(vForm, vDir + "b.jpg");
			Assert.Equal("ViewNResize 3.0 - 2/3 - b.jpg", vForm.Text);
			Assert.Equal("200x100 - " + vDir, ((StatusBar)Ui.Get(vForm, "theStatusBar")).Text);
			Assert.True(Ui.Menu(vForm, "mnuSaveResizedImage").Enabled);
		}
	}
}
