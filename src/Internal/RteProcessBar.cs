using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace torneTec.SystemDesk.Components.RteGenerationController.Internal
{
    /// <summary>
    /// Representation of the RTE process bar during generation phase.
    /// </summary>
    public class RteProcessBar : Form
    {
        private IContainer components;
        private ProgressBar progressBar;
        private Label statusText;

        /// <summary>
        /// Constructs a RteProcessBar instance.
        /// </summary>
        /// <param name="owner"></param>
        public RteProcessBar(Form owner)
        {
            InitializeComponent();
            Owner = owner;
        }

        /// <summary>
        /// Method to set the status text of the RTE process bar.
        /// </summary>
        /// <param name="statusText">The given status text.</param>
        public void SetRteStatusText(string statusText)
        {
            this.statusText.Text = statusText;
            // Refresh repaints at once, because the generator may keep the UI thread busy and no
            // paint message would be handled until it is done.
            this.statusText.Refresh();
        }

        /// <summary>
        /// Current value of the progress bar.
        /// </summary>
        public int Value
        {
            get
            {
                return progressBar.Value;
            }
        }

        /// <summary>
        /// Method to set the progress bar value.
        /// </summary>
        /// <param name="percent">The current percentage to set.</param>
        public void SetProgressBar(ushort percent)
        {
            progressBar.Value = percent;
            progressBar.Refresh();
        }

        /// <summary>
        /// Method to perform a process bar step.
        /// </summary>
        public void SetProgressBarStep()
        {
            // Each step adds 2 (the Step value set below), so 50 calls take the bar from 0 to the
            // default maximum of 100. Further steps stay at the maximum.
            progressBar.PerformStep();
            progressBar.Refresh();
        }
        /// <summary>
        /// Overriden Dispose method.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            progressBar = new ProgressBar();
            statusText = new Label();
            SuspendLayout();
            //
            // progressBar
            //
            progressBar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            progressBar.Location = new Point(31, 50);
            progressBar.Margin = new Padding(20, 3, 20, 20);
            progressBar.Name = "progressBar";
            progressBar.Size = new Size(384, 23);
            progressBar.Step = 2;
            progressBar.TabIndex = 0;
            //
            // statusText
            //
            statusText.AutoSize = true;
            statusText.Location = new Point(28, 20);
            statusText.Name = "statusText";
            statusText.Size = new Size(58, 13);
            statusText.TabIndex = 1;
            statusText.Text = "StatusText";
            //
            // RteProcessBar
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackgroundImageLayout = ImageLayout.None;
            ClientSize = new Size(444, 102);
            ControlBox = false;
            Controls.Add(statusText);
            Controls.Add(progressBar);
            MaximizeBox = false;
            MaximumSize = new Size(460, 140);
            MinimizeBox = false;
            MinimumSize = new Size(460, 140);
            Name = "RteProcessBar";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "SystemDesk RTE Code Generator";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
