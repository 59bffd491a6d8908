/*
 * A Windows Forms JPEG viewer that shows one picture stretched over a gray back panel, browses the
 * picture's folder in sorted order, rotates files in place with a ".jpg.original" backup, saves a
 * resized copy and keeps a basket of pictures for emailing. Almost every action ends in loadImage,
 * which reloads the picture, refits the box through XpPic.adjustPictureBox, rebuilds the title and
 * resets menu states. theCurrentImagePath is the shared state, and "" means only the default
 * picture is shown. verifyRegistry must run before updateLabels, since the labels depend on the
 * language it reads. A short-lived thread from clickPause blocks mouse clicks for a moment, and a
 * slideshow thread advances pictures through Invoke.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using libLang;
using libPath;
using libXpPic;
using Microsoft.Win32;

namespace ViewNResize3
{
	public class MainForm : Form
	{
		private IContainer components;
		private ToolBar theToolBar;
		private MenuItem mnuSep4;
		private MenuItem mnuSendByEmail2;
		private MenuItem mnuSep5;
		private MenuItem mnuRotate90;
		private MenuItem mnuSep6;
		private MenuItem mnuExit;
		private MenuItem mnuSep1;
		private MenuItem mnuSep3;
		private MenuItem mnuSep2;
		private MenuItem mnuOpen;
		private MenuItem mnuShowBasket;
		private MenuItem mnuSep9;
		private MenuItem mnuSep8;
		private MenuItem mnuFile;
		private ImageList myIconList;
		private ToolBarButton tBSave;
		private MenuItem mnu320;
		private MenuItem mnuFitOnlyBig;
		private ToolBarButton tBPrevious;
		private MenuItem mnuAddToBasket;
		private ToolBarButton tBPreferences;
		private MenuItem mnuCloseImage;
		private ToolBarButton tBOpen;
		private StatusBar theStatusBar;
		private ToolBarButton tBBasket;
		private MenuItem mnuSendByEmail;
		private MenuItem mnuSlideShow;
		private ToolBarButton tBNext;
		private MenuItem mnuLossless;
		private MenuItem mnu1024;
		private MenuItem mnuPreferences;
		private ToolBarButton tBLRotate;
		private SaveFileDialog theSaveFileDialog;
		private MenuItem mnuSaveResizedImage;
		private MenuItem mnu640;
		private MenuItem mnuEmptyTheBasket;
		private ToolBarButton tBRotate;
		private MenuItem mnuRestore;
		private ToolBarButton tBExit;
		private MenuItem mnuBasket;
		private Panel theBackPanel;
		private OpenFileDialog theOpenFileDialog;
		private MenuItem mnuView;
		private ToolBarButton tBDelete;
		private MainMenu theMainMenu;
		private PictureBox thePictureBox;
		private ToolBarButton tBClose;
		private MenuItem mnuDefaultSize;
		private Button theWheelButton;
		private MenuItem mnu800;
		private MenuItem mnuTools;
		private MenuItem mnuRotate;
		private MenuItem mnuRotateM90;
		private ToolBarButton tBSendEmail;
		private ToolBarButton tBUndo;
		/// <summary>
		/// Outer window size that gives the back panel the default size stored in the registry. It
		/// is computed in verifyRegistry and applied by adjustMainWindowSize.
		/// </summary>
		private int theDefaultWidth;
		private int theDefaultHeight;
		/// <summary>
		/// Raw default width and height from the registry, in back-panel pixels. The "Default size"
		/// menu entry uses them.
		/// </summary>
		private int theRegWidth;
		private int theRegHeight;
		/// <summary>
		/// Combined with theDefaultPicture, which starts with a slash, this gives the placeholder
		/// picture path. loadImage compares against that exact string to detect the placeholder.
		/// </summary>
		private string theDir = Application.StartupPath;
		private string theDefaultPicture = "/viewnresize.jpg";
		/// <summary>
		/// Full path of the user's picture, or "" when only the placeholder is shown. Most commands
		/// check it before acting.
		/// </summary>
		private string theCurrentImagePath = "";
		private string theLanguage = "";
		/// <summary>
		/// Maps label keys to localized text from LangFile. A missing key yields null, so ToString
		/// on it throws at the point of use.
		/// </summary>
		private Hashtable aLabelsHash = new Hashtable();
		/// <summary>
		/// Key is the picture's full path. Value is the displayed box size as "WxH" at the time it
		/// was added. It is passed by ref to the basket and email forms.
		/// </summary>
		private Hashtable thePictureBasket = new Hashtable();
		/// <summary>
		/// Set only at the end of MainFormLoad, so size changes raised while loading do not refit
		/// the picture box.
		/// </summary>
		private bool theFormLoaded;
		/// <summary>
		/// While this thread is alive, treatMouseUp ignores clicks.
		/// </summary>
		private Thread theTempThread;
		private Thread theSlideThread;

		/// <summary>
		/// Builds the controls. Settings, labels and the first picture are applied later, in
		/// MainFormLoad.
		/// </summary>
		public MainForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// WinForms, and the drag-and-drop used here, need a single-threaded apartment on the UI
		/// thread.
		/// </summary>
		[STAThread]
		public static void Main(string[] args)
		{
			Application.Run(new MainForm());
		}

		/// <summary>
		/// Creates the menus, toolbar, panel, picture box and status bar. The picture box and back
		/// panel share the same bounds and anchors. The picture box is added first, so it sits in
		/// front of the panel. theWheelButton has zero size; it only holds focus so that it
		/// receives wheel and key events. The toolbar buttons are added in the order that
		/// TheToolBarButtonClick switches on by index.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			ResourceManager resources = new ResourceManager(typeof(MainForm));
			tBUndo = new ToolBarButton();
			tBSendEmail = new ToolBarButton();
			mnuRotateM90 = new MenuItem();
			mnuRotate = new MenuItem();
			mnuTools = new MenuItem();
			mnu800 = new MenuItem();
			theWheelButton = new Button();
			mnuDefaultSize = new MenuItem();
			tBClose = new ToolBarButton();
			thePictureBox = new PictureBox();
			theMainMenu = new MainMenu();
			tBDelete = new ToolBarButton();
			mnuView = new MenuItem();
			theOpenFileDialog = new OpenFileDialog();
			theBackPanel = new Panel();
			mnuBasket = new MenuItem();
			tBExit = new ToolBarButton();
			mnuRestore = new MenuItem();
			tBRotate = new ToolBarButton();
			mnuEmptyTheBasket = new MenuItem();
			mnu640 = new MenuItem();
			mnuSaveResizedImage = new MenuItem();
			theSaveFileDialog = new SaveFileDialog();
			tBLRotate = new ToolBarButton();
			mnuPreferences = new MenuItem();
			mnu1024 = new MenuItem();
			mnuLossless = new MenuItem();
			tBNext = new ToolBarButton();
			mnuSlideShow = new MenuItem();
			mnuSendByEmail = new MenuItem();
			tBBasket = new ToolBarButton();
			theStatusBar = new StatusBar();
			tBOpen = new ToolBarButton();
			mnuCloseImage = new MenuItem();
			tBPreferences = new ToolBarButton();
			mnuAddToBasket = new MenuItem();
			tBPrevious = new ToolBarButton();
			mnuFitOnlyBig = new MenuItem();
			mnu320 = new MenuItem();
			tBSave = new ToolBarButton();
			myIconList = new ImageList(components);
			mnuFile = new MenuItem();
			mnuSep8 = new MenuItem();
			mnuSep9 = new MenuItem();
			mnuShowBasket = new MenuItem();
			mnuOpen = new MenuItem();
			mnuSep2 = new MenuItem();
			mnuSep3 = new MenuItem();
			mnuSep1 = new MenuItem();
			mnuExit = new MenuItem();
			mnuSep6 = new MenuItem();
			mnuRotate90 = new MenuItem();
			mnuSep5 = new MenuItem();
			mnuSendByEmail2 = new MenuItem();
			mnuSep4 = new MenuItem();
			theToolBar = new ToolBar();
			SuspendLayout();
			tBUndo.ImageIndex = 12;
			tBSendEmail.ImageIndex = 7;
			mnuRotateM90.Enabled = false;
			mnuRotateM90.Index = 1;
			mnuRotateM90.Text = "-90°";
			mnuRotateM90.Click += MnuRotateM90Click;
			mnuRotate.Index = 0;
			mnuRotate.MenuItems.AddRange(new MenuItem[3]
			{
				mnuRotate90,
				mnuRotateM90,
				mnuLossless
			});
			mnuRotate.Text = "Rotate";
			mnuTools.Index = 2;
			mnuTools.MenuItems.AddRange(new MenuItem[9]
			{
				mnuRotate,
				mnuSep3,
				mnuRestore,
				mnuSep4,
				mnuSendByEmail2,
				mnuSep6,
				mnuSlideShow,
				mnuSep5,
				mnuPreferences
			});
			mnuTools.Text = "Tools";
			mnu800.Index = 2;
			mnu800.Text = "800x600";
			mnu800.Click += Mnu800Click;
			theWheelButton.Location = new Point(0, 0);
			theWheelButton.Name = "theWheelButton";
			theWheelButton.Size = new Size(0, 0);
			theWheelButton.TabIndex = 3;
			theWheelButton.Text = "button1";
			theWheelButton.KeyDown += MainFormKeyDown;
			theWheelButton.MouseWheel += theWheelButton_MouseWheel;
			mnuDefaultSize.Index = 4;
			mnuDefaultSize.Text = "Default size";
			mnuDefaultSize.Click += MnuDefaultSizeClick;
			tBClose.ImageIndex = 2;
			thePictureBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			thePictureBox.Location = new Point(0, 40);
			thePictureBox.Name = "thePictureBox";
			thePictureBox.Size = new Size(510, 278);
			thePictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
			thePictureBox.TabIndex = 1;
			thePictureBox.TabStop = false;
			thePictureBox.DragEnter += ThePictureBoxDragEnter;
			thePictureBox.MouseHover += ThePictureBoxMouseHover;
			thePictureBox.DragDrop += ThePictureBoxDragDrop;
			thePictureBox.MouseUp += ThePictureBoxMouseUp;
			theMainMenu.MenuItems.AddRange(new MenuItem[4]
			{
				mnuFile,
				mnuView,
				mnuTools,
				mnuBasket
			});
			tBDelete.ImageIndex = 10;
			mnuView.Index = 1;
			mnuView.MenuItems.AddRange(new MenuItem[7]
			{
				mnu320,
				mnu640,
				mnu800,
				mnu1024,
				mnuDefaultSize,
				mnuSep2,
				mnuFitOnlyBig
			});
			mnuView.Text = "View";
			theOpenFileDialog.Filter = "Jpeg Files (*.jpg)|*.jpg";
			theOpenFileDialog.FileOk += TheOpenFileDialogFileOk;
			theBackPanel.AllowDrop = true;
			theBackPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			theBackPanel.BackColor = Color.DimGray;
			theBackPanel.BorderStyle = BorderStyle.FixedSingle;
			theBackPanel.ForeColor = Color.Transparent;
			theBackPanel.Location = new Point(0, 40);
			theBackPanel.Name = "theBackPanel";
			theBackPanel.Size = new Size(510, 278);
			theBackPanel.TabIndex = 2;
			theBackPanel.DragEnter += TheBackPanelDragEnter;
			theBackPanel.MouseUp += TheBackPanelMouseUp;
			theBackPanel.MouseHover += TheBackPanelMouseHover;
			theBackPanel.DragDrop += TheBackPanelDragDrop;
			mnuBasket.Index = 3;
			mnuBasket.MenuItems.AddRange(new MenuItem[6]
			{
				mnuAddToBasket,
				mnuEmptyTheBasket,
				mnuSep8,
				mnuSendByEmail,
				mnuSep9,
				mnuShowBasket
			});
			mnuBasket.Text = "Basket";
			tBExit.ImageIndex = 11;
			mnuRestore.Enabled = false;
			mnuRestore.Index = 2;
			mnuRestore.Text = "Restore Original";
			mnuRestore.Click += MnuRestoreClick;
			tBRotate.ImageIndex = 6;
			mnuEmptyTheBasket.Enabled = false;
			mnuEmptyTheBasket.Index = 1;
			mnuEmptyTheBasket.Text = "Empty the basket";
			mnuEmptyTheBasket.Click += MnuEmptyTheBasketClick;
			mnu640.Index = 1;
			mnu640.Text = "640x480";
			mnu640.Click += Mnu640Click;
			mnuSaveResizedImage.Enabled = false;
			mnuSaveResizedImage.Index = 1;
			mnuSaveResizedImage.Text = "Save Resized Image As...";
			mnuSaveResizedImage.Click += MnuSaveResizedImageClick;
			theSaveFileDialog.Filter = "Jpeg Files (*.jpg)|*.jpg";
			theSaveFileDialog.FileOk += TheSaveFileDialogFileOk;
			tBLRotate.ImageIndex = 5;
			mnuPreferences.Index = 8;
			mnuPreferences.Text = "Preferences";
			mnuPreferences.Click += MnuPreferencesClick;
			mnu1024.Index = 3;
			mnu1024.Text = "1024x768";
			mnu1024.Click += Mnu1024Click;
			mnuLossless.Index = 2;
			mnuLossless.Text = "Lossless rotation";
			mnuLossless.Visible = false;
			mnuLossless.Click += MnuLosslessClick;
			tBNext.ImageIndex = 4;
			mnuSlideShow.Enabled = false;
			mnuSlideShow.Index = 6;
			mnuSlideShow.Text = "Slideshow";
			mnuSlideShow.Visible = false;
			mnuSlideShow.Click += MnuSlideShowClick;
			mnuSendByEmail.Enabled = false;
			mnuSendByEmail.Index = 3;
			mnuSendByEmail.Text = "Send content by email";
			mnuSendByEmail.Click += MnuSendByEmailClick;
			tBBasket.ImageIndex = 8;
			theStatusBar.Location = new Point(0, 317);
			theStatusBar.Name = "theStatusBar";
			theStatusBar.Size = new Size(510, 22);
			theStatusBar.TabIndex = 0;
			theStatusBar.Text = "© 2005, Fenrato Pelletix";
			tBOpen.ImageIndex = 0;
			mnuCloseImage.Enabled = false;
			mnuCloseImage.Index = 2;
			mnuCloseImage.Text = "Close Image";
			mnuCloseImage.Click += MnuCloseImageClick;
			tBPreferences.ImageIndex = 9;
			mnuAddToBasket.Index = 0;
			mnuAddToBasket.Text = "Add this picture to basket";
			mnuAddToBasket.Click += MnuAddToBasketClick;
			tBPrevious.ImageIndex = 3;
			mnuFitOnlyBig.Checked = true;
			mnuFitOnlyBig.Index = 6;
			mnuFitOnlyBig.Text = "Fit Only Bigger Images";
			mnuFitOnlyBig.Click += MnuFitOnlyBigClick;
			mnu320.Index = 0;
			mnu320.Text = "320x240";
			mnu320.Click += Mnu320Click;
			tBSave.ImageIndex = 1;
			myIconList.ColorDepth = ColorDepth.Depth24Bit;
			myIconList.ImageSize = new Size(22, 22);
			myIconList.ImageStream = (ImageListStreamer)resources.GetObject("myIconList.ImageStream");
			myIconList.TransparentColor = Color.Transparent;
			mnuFile.Index = 0;
			mnuFile.MenuItems.AddRange(new MenuItem[5]
			{
				mnuOpen,
				mnuSaveResizedImage,
				mnuCloseImage,
				mnuSep1,
				mnuExit
			});
			mnuFile.Text = "File";
			mnuSep8.Index = 2;
			mnuSep8.Text = "-";
			mnuSep9.Index = 4;
			mnuSep9.Text = "-";
			mnuShowBasket.Index = 5;
			mnuShowBasket.Text = "Show basket";
			mnuShowBasket.Click += MnuShowBasketClick;
			mnuOpen.Index = 0;
			mnuOpen.Text = "Open...";
			mnuOpen.Click += MnuOpenClick;
			mnuSep2.Index = 5;
			mnuSep2.Text = "-";
			mnuSep3.Index = 1;
			mnuSep3.Text = "-";
			mnuSep3.Visible = false;
			mnuSep1.Index = 3;
			mnuSep1.Text = "-";
			mnuExit.Index = 4;
			mnuExit.Text = "Exit";
			mnuExit.Click += MnuExitClick;
			mnuSep6.Index = 5;
			mnuSep6.Text = "-";
			mnuSep6.Visible = false;
			mnuRotate90.Enabled = false;
			mnuRotate90.Index = 0;
			mnuRotate90.Text = "90°";
			mnuRotate90.Click += MnuRotate90Click;
			mnuSep5.Index = 7;
			mnuSep5.Text = "-";
			mnuSep5.Visible = false;
			mnuSendByEmail2.Enabled = false;
			mnuSendByEmail2.Index = 4;
			mnuSendByEmail2.Text = "Send Image by Email";
			mnuSendByEmail2.Visible = false;
			mnuSendByEmail2.Click += MnuSendByEmailClick;
			mnuSep4.Index = 3;
			mnuSep4.Text = "-";
			theToolBar.Appearance = ToolBarAppearance.Flat;
			theToolBar.AutoSize = false;
			theToolBar.Buttons.AddRange(new ToolBarButton[13]
			{
				tBOpen,
				tBSave,
				tBClose,
				tBPrevious,
				tBNext,
				tBLRotate,
				tBRotate,
				tBUndo,
				tBSendEmail,
				tBBasket,
				tBPreferences,
				tBDelete,
				tBExit
			});
			theToolBar.ButtonSize = new Size(22, 22);
			theToolBar.DropDownArrows = true;
			theToolBar.ImageList = myIconList;
			theToolBar.Location = new Point(0, 0);
			theToolBar.Name = "theToolBar";
			theToolBar.ShowToolTips = true;
			theToolBar.Size = new Size(510, 34);
			theToolBar.TabIndex = 4;
			theToolBar.Enter += TheToolBarEnter;
			theToolBar.ButtonClick += TheToolBarButtonClick;
			AllowDrop = true;
			AutoScaleBaseSize = new Size(5, 14);
			ClientSize = new Size(510, 339);
			Controls.Add(thePictureBox);
			Controls.Add(theBackPanel);
			Controls.Add(theToolBar);
			Controls.Add(theStatusBar);
			Controls.Add(theWheelButton);
			Icon = (Icon)resources.GetObject("$this.Icon");
			Menu = theMainMenu;
			MinimumSize = new Size(400, 150);
			Name = "MainForm";
			Text = "ViewNResize 3.0";
			KeyDown += MainFormKeyDown;
			SizeChanged += MainFormSizeChanged;
			Load += MainFormLoad;
			Closed += MainFormClosed;
			Activated += MainFormActivated;
			MenuComplete += MainFormMenuComplete;
			ResumeLayout(false);
		}

		private void MainFormLoad(object sender, EventArgs e)
		{
			// The first command-line argument after the program path is the picture to open.
			// Without one, indexing throws and the catch falls back to "".
			var startPicture = "";
			try
			{
				startPicture = Environment.GetCommandLineArgs()[1];
			}
			catch (Exception ex)
			{
				ex.ToString();
				startPicture = "";
			}
			// Registry settings come first: adjustMainWindowSize uses the sizes they compute, and
			// updateLabels uses the language.
			verifyRegistry();
			adjustMainWindowSize();
			updateLabels();
			loadImage(theDir + theDefaultPicture);
			if (startPicture == "")
			{
				loadImage(theDir + theDefaultPicture);
			}
			else
			{
				loadImage(startPicture);
			}
			// Refits the picture once the window has reached its final size.
			XpPic.adjustPictureBox(thePictureBox, theBackPanel.Location.X, theBackPanel.Location.Y, theBackPanel.Width - 2, theBackPanel.Height - 2, mnuFitOnlyBig.Checked);
			theFormLoaded = true;
		}

		private void adjustMainWindowSize()
		{
			// Applies the outer size computed in verifyRegistry. This raises SizeChanged, which
			// skips refitting while theFormLoaded is still false.
			Width = theDefaultWidth;
			Height = theDefaultHeight;
		}

		private void updateLabels()
		{
			// The labels are reloaded for the current language. The first missing key stops the
			// remaining assignments and shows the error box, while labels already set keep their
			// new text.
			aLabelsHash = LangFile.getLabels(theDir, theLanguage);
			try
			{
				mnuFile.Text = aLabelsHash["File"].ToString();
				mnuOpen.Text = aLabelsHash["Open"].ToString();
				mnuSaveResizedImage.Text = aLabelsHash["SaveResizedAs"].ToString();
				mnuCloseImage.Text = aLabelsHash["CloseImage"].ToString();
				mnuExit.Text = aLabelsHash["Exit"].ToString();
				mnuView.Text = aLabelsHash["View"].ToString();
				mnuFitOnlyBig.Text = aLabelsHash["FitOnlyBigger"].ToString();
				mnuTools.Text = aLabelsHash["Tools"].ToString();
				mnuRotate.Text = aLabelsHash["Rotate"].ToString();
				mnuRestore.Text = aLabelsHash["RestoreOriginal"].ToString();
				mnuPreferences.Text = aLabelsHash["Preferences"].ToString();
				theOpenFileDialog.Filter = aLabelsHash["JpegFiles"].ToString() + " (*.jpg)|*.jpg";
				theSaveFileDialog.Filter = aLabelsHash["JpegFiles"].ToString() + " (*.jpg)|*.jpg";
				mnuSlideShow.Text = aLabelsHash["StartSlideShow"].ToString();
				mnuAddToBasket.Text = aLabelsHash["AddPicToBasket"].ToString();
				mnuSendByEmail.Text = aLabelsHash["SendContentByEmail"].ToString();
				mnuEmptyTheBasket.Text = aLabelsHash["EmptyBasket"].ToString();
				mnuBasket.Text = aLabelsHash["Basket"].ToString();
				mnuShowBasket.Text = aLabelsHash["ShowBasket"].ToString();
				mnuDefaultSize.Text = aLabelsHash["DefSize"].ToString();
			}
			catch (Exception ex)
			{
				ex.ToString();
				MessageBox.Show("Your language file is corrupted", "Language file error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			thePictureBox.AllowDrop = true;
		}

		private void loadImage(string pImagePath)
		{
			// Disposes the previous image so its file is released. On the first call there is no
			// image, and the exception is caught.
			try
			{
				thePictureBox.Image.Dispose();
			}
			catch (Exception ex)
			{
				ex.ToString();
			}
			// A load failure propagates to the caller. manageDrop relies on this to detect
			// non-image drops.
			thePictureBox.Image = Image.FromFile(pImagePath);
			theCurrentImagePath = pImagePath;
			XpPic.adjustPictureBox(thePictureBox, theBackPanel.Location.X, theBackPanel.Location.Y, theBackPanel.Width - 2, theBackPanel.Height - 2, mnuFitOnlyBig.Checked);
			displayImageInfos();
			mnuSaveResizedImage.Enabled = true;
			mnuRotate90.Enabled = true;
			mnuRotateM90.Enabled = true;
			mnuAddToBasket.Enabled = true;
			mnuSlideShow.Enabled = true;
			var index = 0;
			// Finds the picture's position in the sorted folder listing for the title. For
			// example, with a.jpg, b.jpg and c.jpg, showing b.jpg gives "2/3". The compare must
			// match the path exactly as GetFiles returns it; if there is no match, the index ends
			// at Length.
			var pictures = Directory.GetFiles(FullPath.getPath(theCurrentImagePath), "*.jpg");
			Array.Sort(pictures);
			while (index < pictures.Length && string.Compare(theCurrentImagePath, pictures[index]) != 0)
			{
				index++;
			}
			Text = "ViewNResize 3.0 - " + (index + 1) + "/" + pictures.Length + " - " + FullPath.getFileName(theCurrentImagePath);
			mnuCloseImage.Enabled = true;
			// Restore is offered only when a backup made by rotateImage exists next to the file.
			mnuRestore.Enabled = File.Exists(FullPath.getPath(theCurrentImagePath) + FullPath.getFileNameWithoutExtension(theCurrentImagePath) + ".jpg.original");
			// For the placeholder picture the state is reset: the path goes back to "" and the
			// picture-specific menus are disabled again.
			if (pImagePath == theDir + theDefaultPicture)
			{
				theCurrentImagePath = "";
				Text = "ViewNResize 3.0";
				theStatusBar.Text = "© 2005, Fenrato Pelletix";
				mnuSaveResizedImage.Enabled = false;
				mnuRotate90.Enabled = false;
				mnuRotateM90.Enabled = false;
				mnuCloseImage.Enabled = false;
				mnuAddToBasket.Enabled = false;
				mnuSlideShow.Enabled = false;
			}
			// A " *" in the title and the menu text both show whether the current picture is in
			// the basket.
			if (thePictureBasket.ContainsKey(theCurrentImagePath))
			{
				Text = Text + " *";
				mnuAddToBasket.Text = aLabelsHash["RemovePicFromBasket"].ToString();
			}
			else
			{
				mnuAddToBasket.Text = aLabelsHash["AddPicToBasket"].ToString();
			}
		}

		private void exitProgram()
		{
			// Stops the worker threads before closing. A thread that was never created throws
			// here, and the exception is caught.
			try
			{
				theSlideThread.Abort();
				theTempThread.Abort();
			}
			catch (Exception ex)
			{
				ex.ToString();
			}
			thePictureBox.Image.Dispose();
			Close();
		}

		private void MainFormClosed(object sender, EventArgs e)
		{
			try
			{
				theSlideThread.Abort();
			}
			catch (Exception ex)
			{
				ex.ToString();
			}
		}

		private void MnuExitClick(object sender, EventArgs e)
		{
			exitProgram();
		}

		private void MainFormSizeChanged(object sender, EventArgs e)
		{
			// Starts the click pause, so the mouse release that ends a resize is not taken as a
			// navigation click.
			clickPause();
			if (theFormLoaded)
			{
				XpPic.adjustPictureBox(thePictureBox, theBackPanel.Location.X, theBackPanel.Location.Y, theBackPanel.Width - 2, theBackPanel.Height - 2, mnuFitOnlyBig.Checked);
			}
			displayImageInfos();
		}

		private void MnuSaveResizedImageClick(object sender, EventArgs e)
		{
			saveResizedImage();
		}

		private void saveResizedImage()
		{
			// Only suggests a target named "<name>_resized.jpg" in the same folder. The resize and
			// save happen in TheSaveFileDialogFileOk.
			if (theCurrentImagePath != "")
			{
				theSaveFileDialog.InitialDirectory = FullPath.getPath(theCurrentImagePath);
				theSaveFileDialog.FileName = FullPath.getFileNameWithoutExtension(theCurrentImagePath) + "_resized.jpg";
				theSaveFileDialog.ShowDialog();
			}
			else
			{
				MessageBox.Show(aLabelsHash["OpenImageFirst"].ToString(), aLabelsHash["SaveResizedAs"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			}
		}

		private void MnuOpenClick(object sender, EventArgs e)
		{
			theOpenFileDialog.ShowDialog();
		}

		private void TheOpenFileDialogFileOk(object sender, CancelEventArgs e)
		{
			loadImage(theOpenFileDialog.FileName);
		}

		private void TheSaveFileDialogFileOk(object sender, CancelEventArgs e)
		{
			if (theCurrentImagePath != "")
			{
				// The output size is the picture box's current on-screen size. For example, after
				// the 640x480 view entry it matches the fitted box.
				var width = thePictureBox.Width;
				var height = thePictureBox.Height;
				// Disposes the displayed image before reading the file again, then reloads the
				// picture to restore the display.
				thePictureBox.Image.Dispose();
				XpPic.resizeAndSavePicture(Image.FromFile(theCurrentImagePath), width, height, theSaveFileDialog.FileName);
				loadImage(theCurrentImagePath);
			}
		}

		private void MnuCloseImageClick(object sender, EventArgs e)
		{
			closeImage();
		}

		private void closeImage()
		{
			if (theCurrentImagePath != "")
			{
				// The placeholder is loaded through loadImage, which clears the state and disables
				// the picture menus.
				thePictureBox.Image.Dispose();
				theCurrentImagePath = "";
				loadImage(theDir + theDefaultPicture);
				mnuCloseImage.Enabled = false;
			}
			else
			{
				MessageBox.Show(aLabelsHash["OpenImageFirst"].ToString(), aLabelsHash["CloseImage"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			}
		}

		private void MnuFitOnlyBigClick(object sender, EventArgs e)
		{
			// Toggles between fitting every picture and fitting only pictures larger than the
			// panel, then refits at once.
			mnuFitOnlyBig.Checked = !mnuFitOnlyBig.Checked;
			XpPic.adjustPictureBox(thePictureBox, theBackPanel.Location.X, theBackPanel.Location.Y, theBackPanel.Width - 2, theBackPanel.Height - 2, mnuFitOnlyBig.Checked);
		}

		private void ThePictureBoxMouseUp(object sender, MouseEventArgs e)
		{
			treatMouseUp(e);
		}

		private void TheBackPanelMouseUp(object sender, MouseEventArgs e)
		{
			treatMouseUp(e);
		}

		private void treatMouseUp(MouseEventArgs pE)
		{
			// Clicks count only when no pause thread is alive. Before any pause has run the thread
			// is null, the exception is caught, and clicks are allowed.
			var pauseOver = true;
			try
			{
				if (theTempThread.IsAlive)
				{
					pauseOver = false;
				}
			}
			catch (Exception ex)
			{
				ex.ToString();
			}
			if (pauseOver)
			{
				// With no picture open, any click opens the file dialog.
				if (theCurrentImagePath == "")
				{
					theOpenFileDialog.ShowDialog();
					return;
				}

				// Right click goes to the previous picture, left click to the next, and middle
				// click toggles the basket.
				switch (pE.Button)
				{
					case MouseButtons.Right:
						loadFollowingImage(0);
						return;
					case MouseButtons.Left:
						loadFollowingImage(1);
						return;
					case MouseButtons.Middle:
						addRemoveFromBasket();
						break;
				}
			}
		}

		private void addRemoveFromBasket()
		{
			if (theCurrentImagePath != "")
			{
				// Toggles membership. The stored value records the size the picture is displayed
				// at right now.
				if (thePictureBasket.ContainsKey(theCurrentImagePath))
				{
					thePictureBasket.Remove(theCurrentImagePath);
					if (thePictureBasket.Keys.Count == 0)
					{
						mnuEmptyTheBasket.Enabled = false;
						mnuSendByEmail.Enabled = false;
					}
				}
				else
				{
					thePictureBasket.Add(theCurrentImagePath, thePictureBox.Width + "x" + thePictureBox.Height);
					mnuEmptyTheBasket.Enabled = true;
					mnuSendByEmail.Enabled = true;
				}
				// The reload refreshes the title marker and the add/remove menu text.
				loadImage(theCurrentImagePath);
			}
			// Keeps the send menu in step with the basket, whether or not a picture is open.
			if (thePictureBasket.Count == 0)
			{
				mnuSendByEmail.Enabled = false;
			}
			else
			{
				mnuSendByEmail.Enabled = true;
			}
		}

		private void emptyBasket()
		{
			// Asks for confirmation, then clears the basket and reloads the view so the basket
			// marker disappears.
			var dialogResult = MessageBox.Show(aLabelsHash["EmptyBasketSure"].ToString(), aLabelsHash["Attention"].ToString(), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
			if (dialogResult == DialogResult.Yes)
			{
				thePictureBasket.Clear();
				mnuEmptyTheBasket.Enabled = false;
				mnuSendByEmail.Enabled = false;
				if (theCurrentImagePath != "")
				{
					loadImage(theCurrentImagePath);
				}
				else
				{
					loadImage(theDir + theDefaultPicture);
				}
			}
		}

		/// <summary>
		/// pCode 0 means previous, 1 next, 2 first and 3 last. Any other code reloads the current
		/// picture. Indexes outside the list do nothing, so browsing does not wrap: at the first
		/// picture, code 0 gives -1 and nothing loads. If the current file is missing from the
		/// listing, the index is Length, so code 0 goes to the last picture.
		/// </summary>
		private void loadFollowingImage(int pCode)
		{
			if (theCurrentImagePath != "")
			{
				var index = 0;
				var pictures = Directory.GetFiles(FullPath.getPath(theCurrentImagePath), "*.jpg");
				Array.Sort(pictures);
				while (index < pictures.Length && string.Compare(theCurrentImagePath, pictures[index]) != 0)
				{
					index++;
				}
				switch (pCode)
				{
					case 0:
						index--;
						break;
					case 1:
						index++;
						break;
					case 2:
						index = 0;
						break;
					case 3:
						index = pictures.Length - 1;
						break;
				}
				if (index < pictures.Length && index >= 0)
				{
					loadImage(pictures[index]);
				}
			}
		}

		private void Mnu320Click(object sender, EventArgs e)
		{
			mnuSizeClick(mnu320, 320, 240);
		}

		private void Mnu640Click(object sender, EventArgs e)
		{
			mnuSizeClick(mnu640, 640, 480);
		}

		private void Mnu800Click(object sender, EventArgs e)
		{
			mnuSizeClick(mnu800, 800, 600);
		}

		private void Mnu1024Click(object sender, EventArgs e)
		{
			mnuSizeClick(mnu1024, 1024, 768);
		}

		private void MnuDefaultSizeClick(object sender, EventArgs e)
		{
			mnuSizeClick(mnuDefaultSize, theRegWidth, theRegHeight);
		}

		/// <summary>
		/// Changes the outer size by the difference between the wanted and current back-panel size.
		/// The anchored panel then grows by the same amount. For example, a 510-pixel panel and a
		/// target of 640 widen the window by 133 pixels. The +3 and +2 are the same offsets used in
		/// verifyRegistry. The window is set to Normal first so the new size takes effect on a
		/// normal window.
		/// </summary>
		private void mnuSizeClick(MenuItem pMenu, int pWidth, int pHeight)
		{
			WindowState = FormWindowState.Normal;
			Width += pWidth - theBackPanel.Width + 3;
			Height += pHeight - theBackPanel.Height + 2;
			displayImageInfos();
		}

		private void displayImageInfos()
		{
			// Shows the displayed size and the folder in the status bar. Nothing changes while
			// only the placeholder is shown.
			if (theCurrentImagePath != "")
			{
				theStatusBar.Text = thePictureBox.Width + "x" + thePictureBox.Height + " - " + FullPath.getPath(theCurrentImagePath);
			}
		}

		/// <summary>
		/// Reads each setting from HKCU Software\ViewNResize, which CreateSubKey opens or creates.
		/// A missing value makes GetValue return null, ToString throw, and the catch leave the
		/// value null. The default is then written back. FitOnlyBig counts as on only for the exact
		/// string "True". A non-numeric width or height makes Convert.ToInt32 throw out of this
		/// method. This method runs again after the Preferences dialog closes.
		/// </summary>
		private void verifyRegistry()
		{
			string value = null;
			var currentUser = Registry.CurrentUser;
			var registryKey = currentUser.CreateSubKey("Software\\ViewNResize");
			try
			{
				value = registryKey.GetValue("FitOnlyBig").ToString();
			}
			catch (Exception ex)
			{
				ex.ToString();
			}
			if (value != null)
			{
				if (string.Compare(registryKey.GetValue("FitOnlyBig").ToString(), "True") == 0)
				{
					mnuFitOnlyBig.Checked = true;
				}
				else
				{
					mnuFitOnlyBig.Checked = false;
				}
			}
			else
			{
				registryKey.SetValue("FitOnlyBig", "True");
			}
			value = null;
			try
			{
				value = registryKey.GetValue("DefaultWidth").ToString();
			}
			catch (Exception ex)
			{
				ex.ToString();
			}
			if (value != null)
			{
				theRegWidth = Convert.ToInt32(value.Trim());
				// Outer width that yields the stored panel width. For example, with a form width
				// W, a 510-pixel panel and a stored 640, this gives W + 133.
				theDefaultWidth = Width + (Convert.ToInt32(value.Trim()) - theBackPanel.Width) + 3;
			}
			else
			{
				theRegWidth = 640;
				registryKey.SetValue("DefaultWidth", 640);
				theDefaultWidth = Width + (640 - theBackPanel.Width) + 3;
			}
			value = null;
			try
			{
				value = registryKey.GetValue("DefaultHeight").ToString();
			}
			catch (Exception ex)
			{
				ex.ToString();
			}
			if (value != null)
			{
				theRegHeight = Convert.ToInt32(value.Trim());
				theDefaultHeight = Height + (Convert.ToInt32(value.Trim()) - theBackPanel.Height) + 2;
			}
			else
			{
				theRegHeight = 480;
				registryKey.SetValue("DefaultHeight", 480);
				theDefaultHeight = Height + (480 - theBackPanel.Height) + 2;
			}
			value = null;
			try
			{
				value = registryKey.GetValue("Language").ToString();
			}
			catch (Exception ex)
			{
				ex.ToString();
			}
			// A stored language wins. Otherwise the language is FR when the current input language
			// is French, else EN, and the choice is saved.
			if (value != null)
			{
				theLanguage = value;
			}
			else if (Application.CurrentInputLanguage.Culture.TwoLetterISOLanguageName.ToUpper() == "FR")
			{
				registryKey.SetValue("Language", "FR");
				theLanguage = "FR";
			}
			else
			{
				registryKey.SetValue("Language", "EN");
				theLanguage = "EN";
			}
			registryKey.Close();
			currentUser.Close();
		}

		private void MnuRotate90Click(object sender, EventArgs e)
		{
			rotateImage(1);
		}

		/// <summary>
		/// pWay is 1 for +90° and -1 for -90°. The rotation is computed from the loaded image,
		/// which is then disposed to release the file. A backup is copied only if none exists yet,
		/// so repeated rotations keep the first original. The file is then deleted and rewritten as
		/// a re-encoded JPEG. On any failure, the backup is copied back if the file is gone, and an
		/// error is shown. The picture is reloaded in every case.
		/// </summary>
		private void rotateImage(int pWay)
		{
			if (theCurrentImagePath != "")
			{
				var succeeded = true;
				var rotatedImage = XpPic.rotatePicture(thePictureBox.Image, pWay);
				thePictureBox.Image.Dispose();
				try
				{
					if (!File.Exists(FullPath.getPath(theCurrentImagePath) + FullPath.getFileNameWithoutExtension(theCurrentImagePath) + ".jpg.original"))
					{
						File.Copy(theCurrentImagePath, FullPath.getPath(theCurrentImagePath) + FullPath.getFileNameWithoutExtension(theCurrentImagePath) + ".jpg.original");
					}
				}
				catch (Exception ex)
				{
					ex.ToString();
					succeeded = false;
				}
				if (File.Exists(FullPath.getPath(theCurrentImagePath) + FullPath.getFileNameWithoutExtension(theCurrentImagePath) + ".jpg.original") && succeeded)
				{
					try
					{
						File.Delete(theCurrentImagePath);
					}
					catch (Exception ex)
					{
						ex.ToString();
						succeeded = false;
					}
					if (succeeded)
					{
						try
						{
							rotatedImage.Save(theCurrentImagePath, ImageFormat.Jpeg);
						}
						catch (Exception ex)
						{
							succeeded = false;
							ex.ToString();
						}
					}
				}
				if (!succeeded)
				{
					if (!File.Exists(theCurrentImagePath))
					{
						try
						{
							File.Copy(FullPath.getPath(theCurrentImagePath) + FullPath.getFileNameWithoutExtension(theCurrentImagePath) + ".jpg.original", theCurrentImagePath);
						}
						catch (Exception ex)
						{
							ex.ToString();
						}
					}
					MessageBox.Show(aLabelsHash["ErrorWhileRotating"].ToString(), aLabelsHash["Error"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				loadImage(theCurrentImagePath);
			}
			else
			{
				MessageBox.Show(aLabelsHash["OpenImageFirst"].ToString(), aLabelsHash["Rotate"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			}
		}

		private void MnuRotateM90Click(object sender, EventArgs e)
		{
			rotateImage(-1);
		}

		private void MnuRestoreClick(object sender, EventArgs e)
		{
			restoreImage();
		}

		private void restoreImage()
		{
			if (theCurrentImagePath != "")
			{
				// The restore copies the backup over the file and deletes the backup only after
				// the copy has produced the file. If a step fails, the later steps are skipped and
				// the message names the backup path.
				if (File.Exists(FullPath.getPath(theCurrentImagePath) + FullPath.getFileNameWithoutExtension(theCurrentImagePath) + ".jpg.original"))
				{
					thePictureBox.Image.Dispose();
					var succeeded = true;
					try
					{
						File.Delete(theCurrentImagePath);
					}
					catch (Exception ex)
					{
						succeeded = false;
						ex.ToString();
					}
					if (succeeded)
					{
						try
						{
							File.Copy(FullPath.getPath(theCurrentImagePath) + FullPath.getFileNameWithoutExtension(theCurrentImagePath) + ".jpg.original", theCurrentImagePath);
						}
						catch (Exception ex)
						{
							succeeded = false;
							ex.ToString();
						}
						if (succeeded && File.Exists(theCurrentImagePath))
						{
							try
							{
								File.Delete(FullPath.getPath(theCurrentImagePath) + FullPath.getFileNameWithoutExtension(theCurrentImagePath) + ".jpg.original");
							}
							catch (Exception ex)
							{
								succeeded = false;
								ex.ToString();
							}
						}
					}
					if (!succeeded)
					{
						MessageBox.Show(aLabelsHash["ErrorWhileRestoring"].ToString() + " \n" + FullPath.getPath(theCurrentImagePath) + FullPath.getFileNameWithoutExtension(theCurrentImagePath) + ".jpg.original", aLabelsHash["Error"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					}
				}
				else
				{
					MessageBox.Show(aLabelsHash["NothingToRestore"].ToString(), aLabelsHash["RestoreOriginal"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				}
				loadImage(theCurrentImagePath);
			}
			else
			{
				MessageBox.Show(aLabelsHash["OpenImageFirst"].ToString(), aLabelsHash["RestoreOriginal"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			}
		}

		private void MainFormKeyDown(object sender, KeyEventArgs e)
		{
			manageKeyDown(e);
		}

		private void manageKeyDown(KeyEventArgs e)
		{
			// A code of -1 means no navigation. Other codes go to loadFollowingImage with the
			// meanings listed there.
			var code = 0;
			if (e.KeyCode == Keys.Escape)
			{
				// Escape closes the open picture, or exits when only the placeholder is shown.
				if (theCurrentImagePath != "")
				{
					closeImage();
				}
				else
				{
					exitProgram();
				}
			}
			else if (theCurrentImagePath != "")
			{
				switch (e.KeyCode)
				{
					// Delete handles its own navigation inside deletePicture, so it sets no code.
					case Keys.Delete:
						code = -1;
						deletePicture();
						break;
					case Keys.Space:
						code = 1;
						break;
					case Keys.Right:
						code = 1;
						break;
					case Keys.Left:
						code = 0;
						break;
					case Keys.Down:
						code = 1;
						break;
					case Keys.Up:
						code = 0;
						break;
					case Keys.PageDown:
						code = 1;
						break;
					case Keys.PageUp:
						code = 0;
						break;
					case Keys.Return:
						code = 1;
						break;
					case Keys.Home:
						code = 2;
						break;
					case Keys.End:
						code = 3;
						break;
					// R rotates +90°, Ctrl+R rotates -90°, and Alt+R restores the original.
					case Keys.R:
						code = -1;
						if (e.Alt)
						{
							restoreImage();
						}
						else if (e.Control)
						{
							rotateImage(-1);
						}
						else
						{
							rotateImage(1);
						}
						break;
					case Keys.B:
						code = -1;
						if (e.Control)
						{
							showBasket();
						}
						else
						{
							addRemoveFromBasket();
						}
						break;
					default:
						code = -1;
						break;
				}
				if (code >= 0)
				{
					loadFollowingImage(code);
				}
			}
			else
			{
				// With no picture open, only Ctrl+B (show the basket) works.
				if (e.KeyCode == Keys.B && e.Control)
				{
					showBasket();
				}
			}
		}

		private void ThePictureBoxDragEnter(object sender, DragEventArgs e)
		{
			// Only file drops are accepted. Other data leaves the effect at None, so the drop is
			// refused.
			if (e.Data.GetDataPresent(DataFormats.FileDrop, false))
			{
				e.Effect = DragDropEffects.All;
			}
		}

		private void ThePictureBoxDragDrop(object sender, DragEventArgs e)
		{
			manageDrop(e);
		}

		private void TheBackPanelDragDrop(object sender, DragEventArgs e)
		{
			manageDrop(e);
		}

		private void manageDrop(DragEventArgs pE)
		{
			// Only the first dropped file is loaded. If it fails to load, the previous picture or
			// the placeholder comes back and a message says only JPEG files are accepted.
			Activate();
			var previousPath = theCurrentImagePath;
			try
			{
				var droppedFiles = (string[])pE.Data.GetData(DataFormats.FileDrop);
				loadImage(droppedFiles[0]);
				Activate();
			}
			catch (Exception ex)
			{
				if (previousPath == "")
				{
					loadImage(theDir + theDefaultPicture);
				}
				else
				{
					loadImage(previousPath);
				}
				ex.ToString();
				MessageBox.Show(aLabelsHash["JpegOnly"].ToString(), aLabelsHash["Error"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}

		private void TheBackPanelDragEnter(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop, false))
			{
				e.Effect = DragDropEffects.All;
			}
		}

		private void MnuPreferencesClick(object sender, EventArgs e)
		{
			showPreferences();
		}

		private void showPreferences()
		{
			// After the modal dialog closes, the registry settings and labels are read again, so
			// changes stored in the key take effect.
			var form = new optionsForm();
			form.ShowDialog();
			verifyRegistry();
			updateLabels();
		}

		private void MnuSendByMailClick(object sender, EventArgs e)
		{
		}

		private void MainFormMenuComplete(object sender, EventArgs e)
		{
			// Closing a menu starts the click pause, so the click that chose a menu item does not
			// also navigate.
			clickPause();
		}

		private void threadCode()
		{
			// The thread's 300 ms lifetime is the window in which treatMouseUp ignores clicks.
			Thread.Sleep(300);
		}

		private void MainFormActivated(object sender, EventArgs e)
		{
			clickPause();
		}

		private void clickPause()
		{
			// Each call replaces the reference with a new thread. Only the newest thread is
			// checked.
			theTempThread = new Thread(threadCode);
			theTempThread.Start();
		}

		private void slideThread()
		{
			// The sentinel value makes the loop run at least once. The loop ends when advancing
			// left the path unchanged, which happens at the last picture because
			// loadFollowingImage does nothing past the end.
			var previousPath = "CurrentImage";
			while (previousPath != theCurrentImagePath)
			{
				Thread.Sleep(3000);
				previousPath = theCurrentImagePath;
				// Navigation must run on the UI thread. Invoke waits until the step is done before
				// the next comparison.
				Invoke((MethodInvoker)delegate
				{
					loadFollowingImage(1);
					Text += "  :::";
				});
			}
			// The toggle is posted to the UI thread without waiting. It sees the "Stop" label and
			// takes the stop branch.
			BeginInvoke(new MethodInvoker(startStopSlideshow));
		}

		private void MnuSlideShowClick(object sender, EventArgs e)
		{
			startStopSlideshow();
		}

		private void startStopSlideshow()
		{
			// The slideshow state is read from the menu text. Preferences stay disabled while the
			// show runs, because updateLabels would reset that text.
			if (mnuSlideShow.Text == aLabelsHash["StopSlideShow"].ToString())
			{
				theSlideThread.Abort();
				if (theCurrentImagePath != "")
				{
					loadImage(theCurrentImagePath);
				}
				else
				{
					loadImage(theDir + theDefaultPicture);
				}
				mnuSlideShow.Text = aLabelsHash["StartSlideShow"].ToString();
				mnuPreferences.Enabled = true;
			}
			else
			{
				Text += "  :::";
				theSlideThread = new Thread(slideThread);
				theSlideThread.Start();
				mnuSlideShow.Text = aLabelsHash["StopSlideShow"].ToString();
				mnuPreferences.Enabled = false;
			}
		}

		private void theWheelButton_MouseWheel(object sender, MouseEventArgs e)
		{
			// Wheel down goes to the next picture and wheel up to the previous one. Hovering gives
			// theWheelButton focus so it receives the wheel.
			if (e.Delta < 0)
			{
				loadFollowingImage(1);
			}
			else
			{
				loadFollowingImage(0);
			}
		}

		private void TheWheelButtonKeyDown(object sender, KeyEventArgs e)
		{
			MainFormKeyDown(sender, e);
		}

		private void MnuAddToBasketClick(object sender, EventArgs e)
		{
			addRemoveFromBasket();
		}

		private void MnuEmptyTheBasketClick(object sender, EventArgs e)
		{
			emptyBasket();
		}

		private void MnuSendByEmailClick(object sender, EventArgs e)
		{
			// The whole basket is passed by ref, so the email form works on the shared table
			// itself.
			if (thePictureBasket.Count != 0)
			{
				sendDirect(ref thePictureBasket);
			}
		}

		private void sendByEmail()
		{
			string value = null;
			var currentUser = Registry.CurrentUser;
			var registryKey = currentUser.CreateSubKey("Software\\ViewNResize");
			try
			{
				value = registryKey.GetValue("SmtpServer").ToString();
			}
			catch (Exception ex)
			{
				ex.ToString();
			}
			registryKey.Close();
			currentUser.Close();
			if (value == "" || value == null)
			{
				MessageBox.Show(aLabelsHash["NoSmtpServer"].ToString() + "\n" + aLabelsHash["IndicateSmtp"].ToString(), aLabelsHash["Error"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				return;
			}
			var form = new manageEmailForm(ref thePictureBasket);
			form.ShowDialog();
			form.Dispose();
			loadImage(theCurrentImagePath);
		}

		private void sendDirect(ref Hashtable pPictureBasket)
		{
			// Sending needs an SMTP server name in the registry. A missing or empty value shows an
			// error and opens no form.
			string value = null;
			var currentUser = Registry.CurrentUser;
			var registryKey = currentUser.CreateSubKey("Software\\ViewNResize");
			try
			{
				value = registryKey.GetValue("SmtpServer").ToString();
			}
			catch (Exception ex)
			{
				ex.ToString();
			}
			registryKey.Close();
			currentUser.Close();
			if (value == "" || value == null)
			{
				MessageBox.Show(aLabelsHash["NoSmtpServer"].ToString() + "\n" + aLabelsHash["IndicateSmtp"].ToString(), aLabelsHash["Error"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				return;
			}
			var form = new manageEmailForm(ref pPictureBasket);
			form.ShowDialog();
			form.Dispose();
			// The reload refreshes the basket marker, since the form may have changed the basket.
			if (theCurrentImagePath != "")
			{
				loadImage(theCurrentImagePath);
			}
		}

		private void MnuShowBasketClick(object sender, EventArgs e)
		{
			showBasket();
		}

		private void showBasket()
		{
			// The basket form gets the shared table by ref. The reload afterwards updates the
			// marker and the menu text.
			var form = new basketForm(ref thePictureBasket);
			form.ShowDialog();
			if (theCurrentImagePath != "")
			{
				loadImage(theCurrentImagePath);
			}
		}

		private void MnuLosslessClick(object sender, EventArgs e)
		{
			// The displayed image is disposed so the file is released before XpPic changes it,
			// then the picture is reloaded.
			thePictureBox.Image.Dispose();
			XpPic.losslessRotate(theCurrentImagePath);
			loadImage(theCurrentImagePath);
		}

		private void deletePicture()
		{
			if (theCurrentImagePath != "")
			{
				// The next picture is chosen before deleting, because the choice uses the folder
				// listing and the current file's place in it.
				var pictureToDisplayAfterDeletion = getPictureToDisplayAfterDeletion();
				var dialogResult = MessageBox.Show(aLabelsHash["ConfirmDelete"].ToString(), aLabelsHash["Attention"].ToString(), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				if (dialogResult == DialogResult.Yes)
				{
					thePictureBox.Image.Dispose();
					// A failed delete shows no message. The chosen next picture is loaded anyway.
					try
					{
						File.Delete(theCurrentImagePath);
					}
					catch (Exception ex)
					{
						ex.ToString();
					}
					loadImage(pictureToDisplayAfterDeletion);
				}
			}
			else
			{
				MessageBox.Show(aLabelsHash["OpenImageFirst"].ToString(), aLabelsHash["DeletePicture"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			}
		}

		/// <summary>
		/// Returns the next picture, else the previous one, else the placeholder. For example, with
		/// [a, b, c] and c shown, the index goes to 3, which is out of range, then to 1, so b is
		/// returned. With a single picture, both 1 and -1 are out of range, so the placeholder is
		/// returned.
		/// </summary>
		private string getPictureToDisplayAfterDeletion()
		{
			var index = 0;
			var pictures = Directory.GetFiles(FullPath.getPath(theCurrentImagePath), "*.jpg");
			Array.Sort(pictures);
			while (index < pictures.Length && string.Compare(theCurrentImagePath, pictures[index]) != 0)
			{
				index++;
			}
			index++;
			if (index < pictures.Length && index >= 0)
			{
				return pictures[index];
			}
			index -= 2;
			if (index < pictures.Length && index >= 0)
			{
				return pictures[index];
			}
			return theDir + theDefaultPicture;
		}

		private void TheToolBarButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			// The indexes follow the AddRange order in InitializeComponent. Reordering the buttons
			// there changes what each one does.
			switch (theToolBar.Buttons.IndexOf(e.Button))
			{
				case 0:
					theOpenFileDialog.ShowDialog();
					break;
				case 1:
					saveResizedImage();
					break;
				case 2:
					closeImage();
					break;
				case 3:
					if (theCurrentImagePath != "")
					{
						loadFollowingImage(0);
					}
					else
					{
						MessageBox.Show(aLabelsHash["OpenImageFirst"].ToString(), aLabelsHash["PreviousNextPicture"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
					}
					break;
				case 4:
					if (theCurrentImagePath != "")
					{
						loadFollowingImage(1);
					}
					else
					{
						MessageBox.Show(aLabelsHash["OpenImageFirst"].ToString(), aLabelsHash["PreviousNextPicture"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
					}
					break;
				case 5:
					rotateImage(-1);
					break;
				case 6:
					rotateImage(1);
					break;
				case 7:
					restoreImage();
					break;
				case 8:
					// The send button emails only the current picture, in a one-entry table built
					// the same way as a basket entry.
					if (theCurrentImagePath != "")
					{
						var currentPicture = new Hashtable();
						currentPicture.Add(theCurrentImagePath, thePictureBox.Width + "x" + thePictureBox.Height);
						sendDirect(ref currentPicture);
					}
					break;
				case 9:
					showBasket();
					break;
				case 10:
					showPreferences();
					break;
				case 11:
					deletePicture();
					break;
				case 12:
					exitProgram();
					break;
			}
		}

		private void ThePictureBoxMouseHover(object sender, EventArgs e)
		{
			// Giving focus to the hidden button routes wheel and key events to its handlers.
			theWheelButton.Focus();
		}

		private void TheBackPanelMouseHover(object sender, EventArgs e)
		{
			theWheelButton.Focus();
		}

		private void TheToolBarEnter(object sender, EventArgs e)
		{
			theWheelButton.Focus();
		}
	}
}
