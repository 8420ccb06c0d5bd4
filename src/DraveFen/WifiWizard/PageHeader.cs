/*
 * A fixed-size header control that shows the Logo2 image in a picture box. The box is anchored on
 * all four sides and stretches the image, so the logo scales with the control.
 */
using System.Drawing;
using System.Windows.Forms;
using Core;

namespace DraveFen.WifiWizard
{
    public class PageHeader : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox logoPictureBox;

        public PageHeader()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.logoPictureBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)this.logoPictureBox).BeginInit();
            this.SuspendLayout();
            //
            // logoPictureBox
            //
            this.logoPictureBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.logoPictureBox.Image = ImageResources.Logo2;
            this.logoPictureBox.Location = new Point(0, 0);
            this.logoPictureBox.Name = StringTable.fr(12756);
            this.logoPictureBox.Size = new System.Drawing.Size(539, 47);
            this.logoPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.logoPictureBox.TabIndex = 0;
            this.logoPictureBox.TabStop = false;
            //
            // PageHeader
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.logoPictureBox);
            this.Name = StringTable.fr(12779);
            this.Size = new System.Drawing.Size(542, 50);
            ((System.ComponentModel.ISupportInitialize)this.logoPictureBox).EndInit();
            this.ResumeLayout(false);
        }
    }
}
