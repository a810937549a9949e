/*
 * Plays a looping screen-saver video and leaves for the test plan selection page on the first left
 * mouse button press anywhere in the application. The constructor loads the video and registers
 * the page as an application-wide message filter. Each time the page is enabled it clears the icon
 * function keys, registers the filter again, restarts playback if it has stopped and switches the
 * player to full screen. PreFilterMessage handles the press: it closes the player, clears the
 * media-playing flag, removes the filter and changes page.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using AxWMPLib;

using Torvomex.Library;

namespace HEUI180
{
	public class FrontPage : TouchPage, IMessageFilter
	{
		/// <summary>
		/// Windows message code for a left mouse button press, checked in PreFilterMessage.
		/// </summary>
		const int WM_LBUTTONDOWN = 0x0201;

		private IContainer components = null;
		private PictureBox pictureBox1;
		private AxWindowsMediaPlayer MediaPlayer;

		public FrontPage()
		{
			InitializeComponent();

			PageName = "FrontPage";
			PageLabel = Localise.Translate("@FrontPage");            
			// The page starts disabled, and the handler is attached after this, so later enabling
			// is what runs Page_EnabledChanged.
			this.Enabled = false;
			this.EnabledChanged += new EventHandler(Page_EnabledChanged);

			IntialisePagecontent();

            // From here on, PreFilterMessage sees every message in the application's message loop,
            // not only those aimed at this page.
            Application.AddMessageFilter(this);
		}


		void IntialisePagecontent()
		{
            //Set media player to loop mode
            MediaPlayer.settings.setMode("loop", true);
            // Loads and starts the screen-saver file only when the player is not already playing.
            if (MediaPlayer.playState != WMPLib.WMPPlayState.wmppsPlaying)
            {
                //Set source file for screen saver
                MediaPlayer.URL = @ProgEnviron.ScreenSaver;
                MediaPlayer.Ctlcontrols.play();
            }
        }


        //function that run when the pages display property changes.
        void Page_EnabledChanged(object sender, EventArgs e)
        {
            if (Enabled)
            {
                IconFnKeys.UndefineAll();

                // Removing before adding keeps this page registered at most once in the filter
                // list, whether it is still registered from the constructor or not.
                Application.RemoveMessageFilter(this);
                Application.AddMessageFilter(this);

                if (MediaPlayer.playState != WMPLib.WMPPlayState.wmppsPlaying)
                {
                    MediaPlayer.URL = @ProgEnviron.ScreenSaver;
                    MediaPlayer.Ctlcontrols.play();
                }

                // The play state is read again after the play call, and full screen is requested
                // only when the player reports playing.
                if (MediaPlayer.playState == WMPLib.WMPPlayState.wmppsPlaying)
                    MediaPlayer.fullScreen = true;
            }
        }

 
        override public void RefreshData()
        {

        }
        

        //
        // Unfortunately, MouseClick events can't be detected from external applications (it's a security thing)
        // So to locate mouse clicks the application uses the Message Loop to detect mouse button clicks
        //
        public bool PreFilterMessage(ref Message m)
        {
            bool result = false;
            
            if (m.Msg == WM_LBUTTONDOWN)
            {
                // Returning true stops the press from being dispatched, so the touch that leaves
                // the video does not also act on a control.
                result = true;

                // Stop playing video
                MediaPlayer.close();
                AppDat.MediaPlaying = false;
                // The filter is added again each time the page is enabled, so touch-to-leave works
                // on every visit.
                Application.RemoveMessageFilter(this);
                SetActivePage("TestPlanSelect");
            }

            // All other messages return false and are processed normally.
            return result;
        }


        protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose( disposing );
		}


		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrontPage));
            this.MediaPlayer = new AxWMPLib.AxWindowsMediaPlayer();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.MediaPlayer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // MediaPlayer
            // 
            this.MediaPlayer.Enabled = true;
            this.MediaPlayer.Location = new System.Drawing.Point(0, -3);
            this.MediaPlayer.Name = "MediaPlayer";
            this.MediaPlayer.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("MediaPlayer.OcxState")));
            this.MediaPlayer.Size = new System.Drawing.Size(1277, 549);
            this.MediaPlayer.TabIndex = 1;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pictureBox1.Location = new System.Drawing.Point(-3, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(1280, 545);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // FrontPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.MediaPlayer);
            this.Controls.Add(this.pictureBox1);
            this.Name = "FrontPage";
            this.Size = new System.Drawing.Size(1280, 578);
            ((System.ComponentModel.ISupportInitialize)(this.MediaPlayer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

		}
    }
}
