// Stand-in for Telerik UI for WinForms, which no registry serves: only the members that WifiWizard
// calls, built on plain WinForms controls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls
{
    public static class ThemeResolutionService
    {
        /// <summary>
        /// This stub only stores the name; in Telerik, setting it applies the named theme to the
        /// application's controls.
        /// </summary>
        public static string ApplicationThemeName { get; set; }
    }

    public enum ElementVisibility
    {
        Visible,
        Hidden,
        Collapsed
    }
}

namespace Telerik.WinControls.Themes
{
    public class Office2013LightTheme : Component
    {
    }
}

namespace Telerik.WinControls.UI
{
    using Telerik.WinControls;

    /// <summary>Hosts a plain control among a wizard element's children.</summary>
    public class RadHostItem : Panel
    {
        public RadHostItem(Control hostedControl)
        {
            Dock = DockStyle.Fill;
            Controls.Add(hostedControl);
        }
    }

    public class RadTextBox : TextBox, ISupportInitialize
    {
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class RadButton : Button, ISupportInitialize
    {
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class RadTextBoxControl : TextBox
    {
    }

    public class RadCheckBox : CheckBox
    {
    }

    public class RadRadioButton : RadioButton
    {
        public CheckState CheckState
        {
            get { return Checked ? CheckState.Checked : CheckState.Unchecked; }
            set { Checked = value == CheckState.Checked; }
        }
    }

    public class RadScrollablePanel : Panel
    {
        public RadScrollablePanel()
        {
            AutoScroll = true;
        }
    }

    public class WizardPage
    {
        public WizardPage()
        {
            ContentArea = new Panel { Dock = DockStyle.Fill };
        }

        public Panel ContentArea { get; private set; }

        public string Title { get; set; }
    }

    public class WizardWelcomePage : WizardPage
    {
    }

    public class WizardCompletionPage : WizardPage
    {
    }

    public class WizardCancelEventArgs : CancelEventArgs
    {
    }

    public class SelectedPageChangedEventArgs : EventArgs
    {
    }

    /// <summary>The header strip: its children are the hosted items.</summary>
    public class WizardHeaderElement : Panel
    {
        public ControlCollection Children
        {
            get { return Controls; }
        }
    }

    /// <summary>A wizard command button; Hidden and Collapsed both take it off the screen.</summary>
    public class WizardButtonElement : Button
    {
        private ElementVisibility visibility;

        public ElementVisibility Visibility
        {
            get { return visibility; }
            set
            {
                visibility = value;
                // Here Hidden and Collapsed both hide the button and free its place in the footer;
                // in Telerik only Collapsed frees the space, while Hidden keeps it.
                Visible = value == ElementVisibility.Visible;
            }
        }
    }

    /// <summary>
    /// A header strip, the selected page's content area with its title, and Back, Next, Finish,
    /// Cancel and Help buttons. Next and Back raise Next and Previous, then, unless cancelled, select
    /// the following or preceding page of Pages.
    /// </summary>
    public class RadWizard : Control
    {
        private readonly Panel body = new Panel { Dock = DockStyle.Fill };
        private readonly Label title = new Label { Dock = DockStyle.Top, Height = 30, Font = new Font(SystemFonts.DefaultFont.FontFamily, 12f) };
        private WizardPage selectedPage;

        public RadWizard()
        {
            Pages = new List<WizardPage>();
            PageHeaderElement = new WizardHeaderElement { Dock = DockStyle.Top, Height = 70 };
            FlowLayoutPanel footer = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(6) };
            CancelButton = AddButton(footer, "Cancel", (s, e) => Cancel?.Invoke(this, EventArgs.Empty));
            FinishButton = AddButton(footer, "Finish", (s, e) => Finish?.Invoke(this, EventArgs.Empty));
            FinishButton.Visibility = ElementVisibility.Collapsed;
            NextButton = AddButton(footer, "Next", (s, e) => Step(Next, 1));
            BackButton = AddButton(footer, "Back", (s, e) => Step(Previous, -1));
            HelpButton = AddButton(footer, "Help", null);
            Controls.Add(body);
            Controls.Add(PageHeaderElement);
            Controls.Add(footer);
        }

        public event EventHandler<WizardCancelEventArgs> Next;
        public event EventHandler<WizardCancelEventArgs> Previous;
        public event EventHandler Finish;
        public event EventHandler Cancel;
        public event EventHandler<SelectedPageChangedEventArgs> SelectedPageChanged;

        public List<WizardPage> Pages { get; private set; }
        public WizardHeaderElement PageHeaderElement { get; private set; }
        public WizardButtonElement BackButton { get; private set; }
        public WizardButtonElement NextButton { get; private set; }
        public WizardButtonElement FinishButton { get; private set; }
        public WizardButtonElement CancelButton { get; private set; }
        public WizardButtonElement HelpButton { get; private set; }

        public WizardPage SelectedPage
        {
            get { return selectedPage ?? (Pages.Count > 0 ? Show(Pages[0]) : null); }
            set
            {
                if (value == SelectedPage)
                    return;
                Show(value);
                SelectedPageChanged?.Invoke(this, new SelectedPageChangedEventArgs());
            }
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (selectedPage == null && Pages.Count > 0)
                Show(Pages[0]);
        }

        private WizardPage Show(WizardPage page)
        {
            selectedPage = page;
            body.Controls.Clear();
            body.Controls.Add(page.ContentArea);
            title.Text = page.Title;
            body.Controls.Add(title);
            return page;
        }

        private WizardButtonElement AddButton(FlowLayoutPanel footer, string text, EventHandler click)
        {
            WizardButtonElement button = new WizardButtonElement { Text = text, AutoSize = true };
            if (click != null)
                button.Click += click;
            footer.Controls.Add(button);
            return button;
        }

        private void Step(EventHandler<WizardCancelEventArgs> handler, int offset)
        {
            WizardCancelEventArgs e = new WizardCancelEventArgs();
            handler?.Invoke(this, e);
            int index = Pages.IndexOf(SelectedPage) + offset;
            if (!e.Cancel && index >= 0 && index < Pages.Count)
                SelectedPage = Pages[index];
        }
    }
}
