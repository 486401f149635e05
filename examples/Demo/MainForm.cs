/*
 * Builds a window filled by one ZalvoZa holding three panels, the last of which hosts a second
 * ZalvoZa with two panels; Main runs it as the application's form.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.ZalvoZa;

namespace Demo
{
    /// <summary>
    /// A form with one container, built as designer code builds it.
    /// </summary>
    public class MainForm : Form
    {
        private ZalvoZa zalvoZa1;
        private C1SplitterPanel c1SplitterPanel1;
        private C1SplitterPanel c1SplitterPanel2;
        private C1SplitterPanel c1SplitterPanel3;
        private ZalvoZa zalvoZa2;
        private C1SplitterPanel c1SplitterPanel4;
        private C1SplitterPanel c1SplitterPanel5;

        public MainForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both ZalvoZa objects are configured between BeginInit and EndInit, the inner one ended
        /// first, while form layout stays suspended.
        /// </summary>
        private void InitializeComponent()
        {
            this.zalvoZa1 = new ZalvoZa();
            this.c1SplitterPanel1 = new C1SplitterPanel();
            this.c1SplitterPanel2 = new C1SplitterPanel();
            this.c1SplitterPanel3 = new C1SplitterPanel();
            this.zalvoZa2 = new ZalvoZa();
            this.c1SplitterPanel4 = new C1SplitterPanel();
            this.c1SplitterPanel5 = new C1SplitterPanel();
            ((ISupportInitialize)(this.zalvoZa1)).BeginInit();
            ((ISupportInitialize)(this.zalvoZa2)).BeginInit();
            this.SuspendLayout();
            // zalvoZa1
            this.zalvoZa1.Dock = DockStyle.Fill;
            this.zalvoZa1.Panels.Add(this.c1SplitterPanel1);
            this.zalvoZa1.Panels.Add(this.c1SplitterPanel2);
            this.zalvoZa1.Panels.Add(this.c1SplitterPanel3);
            // c1SplitterPanel1
            this.c1SplitterPanel1.Collapsible = true;
            this.c1SplitterPanel1.ShowCloseButton = true;
            this.c1SplitterPanel1.Text = "Folders";
            this.c1SplitterPanel1.Width = 180;
            // c1SplitterPanel2
            this.c1SplitterPanel2.Dock = PanelDockStyle.Top;
            this.c1SplitterPanel2.Height = 120;
            this.c1SplitterPanel2.Text = "Messages";
            // c1SplitterPanel3
            this.c1SplitterPanel3.Controls.Add(this.zalvoZa2);
            this.c1SplitterPanel3.Text = "Preview";
            // zalvoZa2
            this.zalvoZa2.Dock = DockStyle.Fill;
            this.zalvoZa2.Panels.Add(this.c1SplitterPanel4);
            this.zalvoZa2.Panels.Add(this.c1SplitterPanel5);
            // c1SplitterPanel4
            this.c1SplitterPanel4.Text = "Details";
            this.c1SplitterPanel4.Width = 160;
            // c1SplitterPanel5
            this.c1SplitterPanel5.Text = "Notes";
            // MainForm
            this.ClientSize = new System.Drawing.Size(640, 420);
            this.Controls.Add(this.zalvoZa1);
            this.Text = "ZalvoZa";
            ((ISupportInitialize)(this.zalvoZa2)).EndInit();
            ((ISupportInitialize)(this.zalvoZa1)).EndInit();
            this.ResumeLayout(false);
        }

        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new MainForm());
        }
    }
}
