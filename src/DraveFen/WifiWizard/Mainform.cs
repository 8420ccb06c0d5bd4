using Core;
using DraveFen.SDK.DraveFenIO;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.Layouts;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.Themes;
using Telerik.WinControls.UI;
namespace DraveFen.WifiWizard
{
	public partial class Mainform : Form
	{
		private ToolTip Tooltips;

		private IContainer Components;

		private RadWizard Wizard;

		private WizardCompletionPage CompletionPage;

		private Panel HeaderPanel;

		private Panel FooterPanel;

		private Panel ContentPanel;

		private WizardPage ModeSelectionPage;

		private WizardPage DeviceSelectionPage;

		private Office2013LightTheme LightTheme;

		private Label TitleLabel;

		private Panel SidebarPanel;

		private Panel NavigationPanel;

		private Panel ButtonPanel;

		private Panel SummaryPanel;

		private Panel InfoPanel;

		private Panel ProgressPanel;

		private WizardPage ConfirmPage;

		private WizardPage ScanProgressPage;

		private WizardPage InterfacePage;

		private WizardPage ConnectingPage;

		private WizardPage CredentialsPage;

		private WizardPage ApplyPage;

		private Label ErrorLabel;

		private RadRadioButton UseExistingRadio;

		private Label DescriptionLabel;

		private Label StepLabel;

		private Label InstructionLabel;

		private Label NoteLabel;

		private Label WarningLabel;

		private RadScrollablePanel ScanScrollPanel;

		private Label ConnectionTypeLabel;

		private ComboBox ConnectionTypeCombo;

		private Label PasswordLabel;

		private RadTextBoxControl SsidTextBox;

		private RadTextBoxControl PassphraseTextBox;

		private RadTextBoxControl ConfirmPassphraseTextBox;

		private Label PassphraseLabel;

		private RadTextBoxControl IpAddressTextBox;

		private RadTextBoxControl SubnetTextBox;

		private RadTextBoxControl GatewayTextBox;

		private RadTextBoxControl DnsTextBox;

		private Label DhcpLabel;

		private RadTextBoxControl ProxyHostTextBox;

		private RadTextBoxControl ProxyPortTextBox;

		private RadTextBoxControl ProxyUserTextBox;

		private RadTextBoxControl ProxyPasswordTextBox;

		private Label ProxyLabel;

		private RadTextBoxControl TimeoutTextBox;

		private RadTextBoxControl RetryTextBox;

		private RadTextBoxControl IntervalTextBox;

		private RadTextBoxControl ThresholdTextBox;

		private Label ThresholdLabel;

		private RadTextBoxControl LogPathTextBox;

		private ComboBox AdapterCombo;

		private Label AdapterLabel;

		private Label ChannelLabel;

		private RadTextBoxControl NewSsidTextBox;

		private Label NewSsidLabel;

		private RadTextBoxControl NewSsidConfirmTextBox;

		private Label SsidMismatchLabel;

		private Label PassphraseMismatchLabel;

		private Label HintLabel;

		private PictureBox LoadingPicture;

		private Label CountryLabel;

		private ComboBox CountryCombo;

		private Label RegionLabel;

		private RadScrollablePanel OptionsScrollPanel;

		private PictureBox StatusIconPictureBox;

		private Label StatusLabel;

		private RadCheckBox EnableLoggingCheck;

		private RadRadioButton SilentModeRadio;

		private Panel OptionsPanel;

		private WizardPage ManualConfigPage;

		private Label ManualSsidLabel;

		private Label ManualKeyLabel;

		private Label ManualHintLabel;

		private RadRadioButton WpaRadio;

		private RadRadioButton WepRadio;

		private RadTextBoxControl NameTextBox;

		private Label NameHintLabel;

		private Label KeyHintLabel;

		private RadTextBoxControl KeyTextBox;

		private Label KeyConfirmLabel;

		private Label ValidationLabel;

		private Panel DetailsPanel;

		private WizardPage FinishPage;

		private Panel ConnectPanel;

		private WizardPage ConnectPage;

		private LinkLabel HelpLinkLabel;

		private Button RetryButton;

		private Label ConnectStatusLabel;

		private Label ConnectHintLabel;

		private RadTextBoxControl DeviceNameTextBox;

		private RadTextBoxControl DeviceIdTextBox;

		private RadScrollablePanel ReportScrollPanel;

		private PictureBox WarningIconPictureBox;

		private Label WarningTextLabel;

		private PictureBox SuccessIconPictureBox;

		private Label SuccessTextLabel;

		private PictureBox InfoIconPictureBox;

		private Label InfoTextLabel;

		private PictureBox ErrorIconPictureBox;

		private Label ErrorTextLabel;

		private PictureBox HelpIconPictureBox;

		private Label HelpTextLabel;

		private Label ResultLabel;

		private Label DetailLabel;

		private Label ReportStepLabel;

		private Label TimeLabel;

		private Label CodeLabel;

		private Label ReasonLabel;

		private Label SuggestionLabel;

		private Label FooterLabel;

		private Panel PresetPanel;

		private WizardPage PresetPage;

		private Label PresetLabel;

		private ComboBox PresetCombo;

		private Label PresetHintLabel;

		private Label PresetNameLabel;

		private RadScrollablePanel PresetScrollPanel;

		private Label ProgressLabel;

		private Label ProgressDetailLabel;

		private Button ScanButton;

		private Label ScanStatusLabel;

		private RadTextBoxControl ProfileNameTextBox;

		private PictureBox ProfileIconPictureBox;

		private Label ChannelWarningLabel;

		private Label SignalWarningLabel;

		private PictureBox HintIconPictureBox;

		private Label SkipNoticeLabel;

		private RadRadioButton CreateNewRadio;

		private LinkLabel TermsLinkLabel;

		private Label LicenseLabel;

		private Label VersionLabel;

		private Label CopyrightLabel;

		private Label ContactLabel;

		private Label SupportLabel;

		private Label WebsiteLabel;

		private Label EmailLabel;

		private Label PhoneLabel;

		private Label AddressLabel;

		private Label HoursLabel;

		private Label DisclaimerLabel;

		private Label FaqLabel;

		private Label ReleaseNotesLabel;

		private Label TroubleshootLabel;

		private Panel WelcomePanel;

		private WizardWelcomePage WelcomePage;

		private Label WelcomeTitleLabel;

		private Label WelcomeBodyLabel;

		private Label WelcomeHintLabel;

		private Label WelcomeFooterLabel;

		private LinkLabel ReadMeLinkLabel;

		private Label VersionInfoLabel;

		private LinkLabel SupportLinkLabel;

		private RadCheckBox ManualStartCheck;

		private RadCheckBox AutoStartCheck;

		private Label StatusTextLabel;

		private Label ProgressTextLabel;

		private Label ElapsedLabel;

		private Label RemainingLabel;

		private Label ResultTextLabel;

		private RadTextBoxControl ScanFilterTextBox;

		private Label FilterLabel;

		private Label FilterHintLabel;

		/// <summary>
		/// These fields are static, so their state is shared process-wide rather than per form.
		/// Instance points at the most recently constructed form.
		/// </summary>
		private static AppLinks.WizardMode CurrentMode;

		private static bool IsBusy;

		private static bool IsScanPage;

		private static bool IsPendingAction;

		private static bool HasDeviceSelected;

		private static bool IsAutomatic;

		private static bool IsNavigating;

		private static bool IsFinishing;

		private static bool IsWaiting;

		private static bool IsRefreshing;

		private static bool HasAdapters;

		private static bool IsRetryNeeded;

		private static bool IsLegacyMode;

		private static bool IsDebugEnabled;

		private static bool IsScanCancelled;

		private static bool IsAdvancedOption;

		private static bool IsSecureOnly;

		private static bool IsHiddenNetwork;

		private static bool IsSkipAllowed;

		private static bool IsLogEnabled;

		private static byte ScanState;

		private static int RetryCount;

		private static string LastStatusText;

		private static string LocalizedTitle;

		private static string LastMessage;

		private static string NextButtonText;

		private static string BackButtonText;

		private static string PresetSsid;

		private static string PresetPassphrase;

		private static string PresetProfile;

		private static string PendingConfig;

		private static DateTime LastProbeTime;

		private static bool[] ChannelFlags;

		private static byte[] ConfigBytes;

		private static AppLinks.NetworkProfile[] Profiles;

		private static string[] AdapterNames;

		private static int[] ChannelNumbers;

		private static int[] SignalLevels;

		private static string[] StatusLines;

		internal static string LocalizedBanner;

		internal static int ProgressValue;

		internal static int ProgressMax;

		internal static StartupMode LaunchMode;

		internal const int MaxPayloadSize = 2160;

		internal static int DefaultWidth = 768;

		internal static int MarkerCode = 3862;

		internal const string LineBreak = "\r\n";

		internal static byte[] RegistryFileBytes = new byte[]
		{
			76,
			111,
			103,
			84,
			97,
			103,
			82,
			101,
			103,
			70,
			105,
			108,
			101
		};

		internal static DraveFenHandle[] Devices;

		internal static ScannedType[] InterfaceTypes;

		internal static List<string> WarningMessages;

		internal static List<string> ErrorMessages;

		internal static List<SessionState> ScanResults;

		internal static List<SessionState> ScanCache;

		private static Mainform Instance;

		internal Thread WorkerThread;

		internal Thread BackgroundThread;

		internal static ResourceManager LocalStrings;

		private static TimerCallback ActionsTimerCallback;

		public static System.Threading.Timer ActionsTimer;

		public Mainform(string[] Switches)
		{
			ThemeResolutionService.ApplicationThemeName = StringTable.fr(3601);
			this.ub();
			// The default header children are cleared here, and HandleFormLoad adds the custom
			// PageHeader in their place.
			this.Wizard.PageHeaderElement.Children.Clear();
			Mainform.IsBusy = false;
			Mainform.IsScanPage = false;
			Mainform.ScanState = 0;
			// This array has five status line slots.
			Mainform.StatusLines = new string[5];
			Mainform.ScanResults = new List<SessionState>();
			Mainform.ErrorMessages = new List<string>();
			Mainform.Instance = this;
			Mainform.BackButtonText = string.Empty;
			Mainform.NextButtonText = string.Empty;
			Mainform.PresetSsid = string.Empty;
			Mainform.PresetPassphrase = string.Empty;
			Mainform.PresetProfile = string.Empty;
			Mainform.LaunchMode = StartupMode.None;
			Mainform.IsAutomatic = false;
			AppSettings.id = StringTable.fr(12394);
			// Every switch is compared against every pattern. When two switches set the same value
			// (LaunchMode or AppSettings.id), the later one on the command line wins.
			foreach (string option in Switches)
			{
				if (option == StringTable.fr(12473))
				{
					Mainform.LaunchMode = StartupMode.WIFI_DF_FormatDevice;
				}
				if (option == StringTable.fr(12490))
				{
					Mainform.LaunchMode = StartupMode.WIFI_FormatMetric;
				}
				if (option == StringTable.fr(12507))
				{
					AppSettings.id = StringTable.fr(12516);
				}
				if (option == StringTable.fr(12601))
				{
					AppSettings.id = StringTable.fr(12612);
				}
				if (option == StringTable.fr(12699))
				{
					AppSettings.ia = true;
				}
				if (option == StringTable.fr(12708))
				{
					Mainform.IsAutomatic = true;
				}
				try
				{
					// A switch shorter than the prefix length makes Substring throw. The empty
					// catch skips that switch, so short options such as the flags above are simply
					// ignored here.
					if (option.Substring(0, 6) == StringTable.fr(12721))
					{
						// The value starts one character after the 6-character prefix and drops
						// the last character. For a 20-character switch, Substring(7, 12) takes
						// indices 7 to 18, skipping index 6 and index 19.
						Mainform.PresetSsid = option.Substring(7, option.Length - 8);
					}
					if (option.Substring(0, 5) == StringTable.fr(12734))
					{
						// The same rule applies with a 5-character prefix. For a 20-character
						// switch, Substring(6, 13) takes indices 6 to 18.
						Mainform.PresetPassphrase = option.Substring(6, option.Length - 7);
					}
					if (option.Substring(0, 5) == StringTable.fr(12745))
					{
						Mainform.PresetProfile = option.Substring(6, option.Length - 7);
					}
				}
				catch
				{
				}
			}
			// Only the callback is created here. The timer that uses it is built in HandleShown.
			Mainform.ActionsTimerCallback = new TimerCallback(this.sz);
		}

		internal void ResetNavigationState()
		{
			Mainform.IsFinishing = false;
			Mainform.IsRetryNeeded = false;
			Mainform.IsBusy = false;
			Mainform.IsNavigating = false;
			// Navigation state is cleared before the page switch, so handlers raised by the switch
			// see an idle wizard.
			this.Wizard.SelectedPage = this.DeviceSelectionPage;
		}

		private void HandleFormClosing(object sender, FormClosingEventArgs e)
		{
			// Hide first so the window disappears at once instead of staying on screen during the
			// wait below.
			base.Hide();
			if (Mainform.ActionsTimer != null)
			{
				try
				{
					bool flag = Mainform.ActionsTimer.Change(-1, -1);
					// Change(-1, -1) stops further callbacks, but one may already be running on a
					// pool thread. The 1100 ms wait is longer than the 1000 ms one-shot delay set
					// on the welcome page, so a running callback gets time to return before
					// Dispose. Any exception is swallowed so closing still goes ahead.
					Thread.Sleep(1100);
					Mainform.ActionsTimer.Dispose();
					Mainform.ActionsTimer = null;
				}
				catch
				{
				}
			}
		}

		private void HandleFormLoad(object sender, EventArgs e)
		{
			PageHeader pageHeader = new PageHeader();
			pageHeader.Dock = DockStyle.Top;
			// Multiplying before dividing keeps precision in integer math. A 70-pixel header
			// element gives 70 * 5 / 7 = 50.
			pageHeader.Size = new Size(this.Wizard.PageHeaderElement.Size.Width, this.Wizard.PageHeaderElement.Size.Height * 5 / 7);
			this.Wizard.PageHeaderElement.Children.Add(new RadHostItem(pageHeader));
			// ResourceManager.GetString returns null for a missing key, which would add a null
			// item or caption.
			Mainform.LocalStrings = new ResourceManager("Telerik.WinForms.UI.Localization.wizardMessages", Assembly.GetExecutingAssembly());
			Mainform.LocalizedBanner = Mainform.LocalStrings.GetString("WifiDevice");
			// The order in which items are added fixes their indices in the combo.
			this.ConnectionTypeCombo.Items.Clear();
			this.ConnectionTypeCombo.Items.Add(Mainform.LocalStrings.GetString("None"));
			this.ConnectionTypeCombo.Items.Add(Mainform.LocalStrings.GetString("Open"));
			this.ConnectionTypeCombo.Items.Add(Mainform.LocalStrings.GetString("WEP"));
			this.ConnectionTypeCombo.Items.Add(Mainform.LocalStrings.GetString("Enterprise"));
			this.AdapterCombo.Items.Clear();
			this.AdapterCombo.Items.Add("2.4 GHz " + Mainform.LocalStrings.GetString("TestWifiChannel"));
			this.AdapterCombo.Items.Add("5 GHz " + Mainform.LocalStrings.GetString("TestWifiChannel"));
			this.AdapterCombo.Items.Add("5 GHz " + Mainform.LocalStrings.GetString("TestUWifiChannel"));
			Mainform.LocalizedTitle = Mainform.LocalStrings.GetString("NamePasswordMismatch");
			if (NetworkHelper.gn())
			{
				Mainform.IsAutomatic = true;
			}
			this.SilentModeRadio.Visible = Mainform.IsAutomatic;
			this.Tooltips = new ToolTip();
			// The wizard's own Back and Next captions are saved before they are overwritten below,
			// so later pages can restore them.
			Mainform.BackButtonText = this.Wizard.BackButton.Text;
			Mainform.NextButtonText = this.Wizard.NextButton.Text;
			this.Wizard.BackButton.Visibility = ElementVisibility.Collapsed;
			this.Wizard.CancelButton.Visibility = ElementVisibility.Collapsed;
			this.Wizard.NextButton.Text = Mainform.LocalStrings.GetString("WizardFinishButton");
			this.Wizard.CancelButton.Text = Mainform.LocalStrings.GetString("WizardCancelButton");
			Version version = new Version(10, 0, 0, 0);
			Telemetry.hq("FYWzrd4.tgc", version, "service.dravefen.com");
		}

		private void HandleShown(object sender, EventArgs e)
		{
			// The timer is created disabled (due time -1). The welcome page arms it as a one-shot,
			// and HandleFormClosing stops and disposes it.
			Mainform.ActionsTimer = new System.Threading.Timer(Mainform.ActionsTimerCallback, null, -1, -1);
			this.SetToolTips();
			if (Mainform.IsAutomatic)
			{
				this.SilentModeRadio.CheckState = CheckState.Checked;
			}
			this.Wizard.HelpButton.Click += new EventHandler(this.OpenHelpLink);
			if (Mainform.PresetSsid.Length > 0)
			{
				this.DeviceIdTextBox.Text = Mainform.PresetSsid;
			}
			if (Mainform.PresetPassphrase.Length > 0)
			{
				this.DeviceNameTextBox.Text = Mainform.PresetPassphrase;
			}
			if (Mainform.LaunchMode == StartupMode.WIFI_DF_FormatDevice)
			{
				this.ErrorLabel.Visible = false;
			}
			this.VersionInfoLabel.Text += string.Format("WizardVersion", Assembly.GetExecutingAssembly().GetName().Version.ToString());
			this.VersionInfoLabel.BringToFront();
		}

		private void SetToolTips()
		{
			this.Tooltips.SetToolTip(this.UseExistingRadio, Mainform.LocalStrings.GetString("HelpWifiDone").Replace("\r\n", Environment.NewLine));
			this.Tooltips.SetToolTip(this.CountryCombo, Mainform.LocalStrings.GetString("HelpWifiDevice"));
			this.Tooltips.SetToolTip(this.SignalWarningLabel, Mainform.LocalStrings.GetString("HelpWifiEapMethod"));
			this.Tooltips.SetToolTip(this.ChannelWarningLabel, Mainform.LocalStrings.GetString("HelpWifiEapMethod"));
			this.Tooltips.SetToolTip(this.HintIconPictureBox, Mainform.LocalStrings.GetString("HelpWifiClickToEdit"));
			this.Tooltips.SetToolTip(this.SilentModeRadio, Mainform.LocalStrings.GetString("HelpWifiDfFormat").Replace("\r\n", Environment.NewLine));
			this.Tooltips.SetToolTip(this.CreateNewRadio, Mainform.LocalStrings.GetString("HelpWifiMetricFirst").Replace("\r\n", Environment.NewLine));
		}

		private void HandleCancelClick(object sender, EventArgs e)
		{
			// While a worker is running the window is hidden first so it vanishes immediately.
			// Close runs in both cases.
			if (Mainform.IsBusy)
			{
				base.Hide();
			}
			base.Close();
		}

		private void OpenHelpLink(object sender, EventArgs e)
		{
			try
			{
				// Process.Start with a link uses the shell's default handler. If that throws, it
				// retries through chrome.exe, and any exception from that second attempt is not
				// caught.
				Process.Start(AppLinks.ff);
			}
			catch
			{
				Process.Start("chrome.exe", AppLinks.ff);
			}
		}

		private void HandleHelpRequested(object sender, HelpEventArgs e)
		{
			try
			{
				Process.Start(AppLinks.ff);
			}
			catch
			{
				Process.Start("chrome.exe", AppLinks.ff);
			}
		}

		private void HandleNextNavigation(object sender, WizardCancelEventArgs e)
		{
			// If sb() fails, all navigation is blocked and ResetNavigationState sends the wizard
			// back to DeviceSelectionPage. e is null when this handler is called directly from
			// HandlePageChanged.
			if (!this.sb())
			{
				if (e != null)
				{
					e.Cancel = true;
					this.ResetNavigationState();
				}
				return;
			}
			if (Mainform.IsBusy)
			{
				e.Cancel = true;
				return;
			}
			if (this.Wizard.SelectedPage == this.ModeSelectionPage)
			{
				// If neither radio is checked, the mode defaults to WIFI_DF_FormatDevice.
				if (this.UseExistingRadio.CheckState == CheckState.Checked)
				{
					Mainform.CurrentMode = AppLinks.WizardMode.WIFI_Initialize;
				}
				else if (this.CreateNewRadio.CheckState == CheckState.Checked)
				{
					Mainform.CurrentMode = AppLinks.WizardMode.WIFI_FormatMetric;
				}
				else
				{
					Mainform.CurrentMode = AppLinks.WizardMode.WIFI_DF_FormatDevice;
				}
				this.Wizard.BackButton.Text = Mainform.BackButtonText;
				this.Wizard.NextButton.Text = Mainform.NextButtonText;
				this.Wizard.BackButton.Visibility = ElementVisibility.Visible;
				// These two modes go straight to device selection. WIFI_Initialize continues to
				// the default next page.
				if (Mainform.CurrentMode == AppLinks.WizardMode.WIFI_FormatMetric || Mainform.CurrentMode == AppLinks.WizardMode.WIFI_DF_FormatDevice)
				{
					base.Cursor = Cursors.WaitCursor;
					this.Wizard.SelectedPage = this.DeviceSelectionPage;
					// Setting SelectedPage and then cancelling replaces the wizard's default next
					// page with this one. The same pattern is used throughout both navigation
					// handlers.
					e.Cancel = true;
					return;
				}
			}
			else
			{
				if (this.Wizard.SelectedPage == this.ConnectPage)
				{
					// Navigation is cancelled and td() is started without being awaited, so the
					// handler returns at once. The wait cursor stays until HandlePageChanged
					// resets it on the next page change.
					e.Cancel = true;
					base.Cursor = Cursors.WaitCursor;
					Task task = this.td();
					return;
				}
				if (this.Wizard.SelectedPage == this.PresetPage)
				{
					this.Wizard.SelectedPage = this.DeviceSelectionPage;
					e.Cancel = true;
					return;
				}
				if (this.Wizard.SelectedPage == this.DeviceSelectionPage)
				{
					// Next stays blocked until at least one device is present and
					// HasDeviceSelected has been set.
					if (Mainform.Devices == null || Mainform.Devices.Length == 0)
					{
						e.Cancel = true;
						return;
					}
					if (!Mainform.HasDeviceSelected)
					{
						e.Cancel = true;
						return;
					}
					// DF format mode skips the scan pages. sf and sq run before the manual
					// configuration page is shown.
					if (Mainform.CurrentMode == AppLinks.WizardMode.WIFI_DF_FormatDevice)
					{
						this.sf();
						this.sq();
						this.Wizard.SelectedPage = this.ManualConfigPage;
						e.Cancel = true;
						return;
					}
					base.Cursor = Cursors.WaitCursor;
					return;
				}
				else if (this.Wizard.SelectedPage == this.ConfirmPage)
				{
					base.Cursor = Cursors.WaitCursor;
					// sx returns a status code. 0 means the input passed, 1 selects the
					// WifiEapTooShort tooltip, and any other non-zero value selects FieldRequired.
					// sy and st run whatever the result.
					byte ext = this.sx();
					this.sy();
					this.st();
					if (ext != 0)
					{
						if (ext == 1)
						{
							this.Tooltips.SetToolTip(this.ChannelWarningLabel, Mainform.LocalStrings.GetString("WifiEapTooShort"));
							this.Tooltips.SetToolTip(this.SignalWarningLabel, Mainform.LocalStrings.GetString("WifiEapTooShort"));
						}
						else
						{
							this.Tooltips.SetToolTip(this.ChannelWarningLabel, Mainform.LocalStrings.GetString("FieldRequired"));
							this.Tooltips.SetToolTip(this.SignalWarningLabel, Mainform.LocalStrings.GetString("FieldRequired"));
						}
						this.ChannelWarningLabel.Visible = true;
						this.SignalWarningLabel.Visible = true;
						e.Cancel = true;
						return;
					}
					this.Tooltips.SetToolTip(this.ChannelWarningLabel, string.Empty);
					this.Tooltips.SetToolTip(this.SignalWarningLabel, string.Empty);
					// Every mode except WIFI_Unencrypted is routed to ApplyPage here and the
					// default step is cancelled. WIFI_Unencrypted falls through to the wizard's
					// default next page.
					if (Mainform.CurrentMode != AppLinks.WizardMode.WIFI_Unencrypted)
					{
						if (ext != 0)
						{
							this.SignalWarningLabel.Visible = (this.CountryCombo.Text.Length < 2);
							this.ChannelWarningLabel.Visible = (this.ProfileNameTextBox.Text.Length < 5);
							base.Cursor = Cursors.Default;
						}
						else
						{
							this.Wizard.SelectedPage = this.ApplyPage;
						}
						e.Cancel = true;
						return;
					}
				}
				else if (this.Wizard.SelectedPage == this.ScanProgressPage)
				{
					this.sy();
					return;
				}
				else if (this.Wizard.SelectedPage == this.InterfacePage)
				{
					base.Cursor = Cursors.WaitCursor;
					this.st();
					Mainform.HasAdapters = false;
					ScannedType[] array = Mainform.InterfaceTypes;
					// HasAdapters becomes true if any non-null entry has IsInterface false. An
					// empty array leaves it false.
					for (int i = 0; i < array.Length; i++)
					{
						ScannedType scanned = array[i];
						if (scanned != null && !scanned.IsInterface)
						{
							Mainform.HasAdapters = true;
						}
					}
					if (Mainform.HasAdapters)
					{
						this.Wizard.SelectedPage = this.ApplyPage;
						e.Cancel = true;
						return;
					}
					if (Mainform.CurrentMode == AppLinks.WizardMode.WIFI_Unencrypted)
					{
						this.Wizard.SelectedPage = this.CredentialsPage;
						e.Cancel = true;
						return;
					}
				}
				else if (this.Wizard.SelectedPage == this.ManualConfigPage)
				{
					Mainform.HasAdapters = false;
					ScannedType[] array = Mainform.InterfaceTypes;
					for (int i = 0; i < array.Length; i++)
					{
						ScannedType scanned = array[i];
						if (scanned != null && !scanned.IsInterface)
						{
							Mainform.HasAdapters = true;
						}
					}
					if (this.ta(this.NameTextBox, 65535, true))
					{
						e.Cancel = true;
						this.NameTextBox.Text = "8099";
						return;
					}
					// sr receives the flag computed just above, so the loop has to run first.
					this.sr(Mainform.HasAdapters);
					if (Mainform.CurrentMode == AppLinks.WizardMode.WIFI_DF_FormatDevice && Mainform.HasAdapters)
					{
						this.Wizard.SelectedPage = this.ApplyPage;
						e.Cancel = true;
						return;
					}
				}
				else if (this.Wizard.SelectedPage == this.ConnectingPage)
				{
					base.Cursor = Cursors.WaitCursor;
					if (Mainform.CurrentMode == AppLinks.WizardMode.WIFI_DF_FormatDevice)
					{
						this.Wizard.SelectedPage = this.ApplyPage;
						e.Cancel = true;
						return;
					}
				}
				else if (this.Wizard.SelectedPage == this.CredentialsPage)
				{
					this.SsidMismatchLabel.Visible = false;
					this.ValidationLabel.Visible = false;
					// This is an ordinal, case-sensitive comparison. If both boxes are empty the
					// check passes, and the tb check below is also skipped for an empty SSID.
					if (this.NewSsidTextBox.Text != this.NewSsidConfirmTextBox.Text)
					{
						this.SsidMismatchLabel.Visible = true;
						e.Cancel = true;
						return;
					}
					if (this.NewSsidTextBox.Text.Length > 0 && this.tb(this.NewSsidTextBox))
					{
						this.ValidationLabel.Visible = true;
						e.Cancel = true;
						return;
					}
					base.Cursor = Cursors.WaitCursor;
					this.ss();
					return;
				}
				else
				{
					if (this.Wizard.SelectedPage == this.FinishPage)
					{
						Mainform.IsNavigating = false;
						return;
					}
				}
			}
		}

		private void HandlePreviousNavigation(object sender, WizardCancelEventArgs e)
		{
			if (!this.sb())
			{
				if (e != null)
				{
					e.Cancel = true;
					this.Wizard.SelectedPage = this.DeviceSelectionPage;
				}
				return;
			}
			if (Mainform.IsBusy)
			{
				return;
			}
			if (this.Wizard.SelectedPage == this.ConnectPage)
			{
				e.Cancel = true;
				// Going Back from ConnectPage switches the mode to WIFI_FormatMetric. That way a
				// later Back from device selection leads to ModeSelectionPage rather than back
				// here.
				Mainform.CurrentMode = AppLinks.WizardMode.WIFI_FormatMetric;
				this.Wizard.SelectedPage = this.DeviceSelectionPage;
				return;
			}
			if (this.Wizard.SelectedPage == this.PresetPage)
			{
				this.Wizard.SelectedPage = this.ConnectPage;
				e.Cancel = true;
				return;
			}
			if (this.Wizard.SelectedPage == this.DeviceSelectionPage)
			{
				// Back from device selection depends on the mode. The format modes return to
				// ModeSelectionPage, and all other modes return to ConnectPage.
				if (Mainform.CurrentMode == AppLinks.WizardMode.WIFI_FormatMetric || Mainform.CurrentMode == AppLinks.WizardMode.WIFI_DF_FormatDevice)
				{
					this.Wizard.SelectedPage = this.ModeSelectionPage;
				}
				else
				{
					this.Wizard.SelectedPage = this.ConnectPage;
				}
				e.Cancel = true;
				return;
			}
			if (this.Wizard.SelectedPage == this.ManualConfigPage)
			{
				if (Mainform.CurrentMode == AppLinks.WizardMode.WIFI_DF_FormatDevice)
				{
					this.Wizard.SelectedPage = this.DeviceSelectionPage;
					e.Cancel = true;
					return;
				}
			}
			else if (this.Wizard.SelectedPage == this.CredentialsPage)
			{
				if (Mainform.CurrentMode == AppLinks.WizardMode.WIFI_Unencrypted)
				{
					this.Wizard.SelectedPage = this.InterfacePage;
					e.Cancel = true;
					return;
				}
			}
			else
			{
				// Back from the finish or completion page restarts the flow at mode selection
				// instead of retracing the steps.
				if (this.Wizard.SelectedPage == this.FinishPage)
				{
					this.Wizard.SelectedPage = this.ModeSelectionPage;
					e.Cancel = true;
					return;
				}
				if (this.Wizard.SelectedPage == this.CompletionPage)
				{
					this.Wizard.SelectedPage = this.ModeSelectionPage;
					e.Cancel = true;
				}
			}
		}

		private void HandleExitClick(object sender, EventArgs e)
		{
			base.Close();
		}

		private void HandlePageChanged(object sender, SelectedPageChangedEventArgs e)
		{
			base.Cursor = Cursors.Default;
			// The Cancel button is shown only on FinishPage.
			this.Wizard.CancelButton.Visibility = ((this.Wizard.SelectedPage == this.FinishPage) ? ElementVisibility.Visible : ElementVisibility.Collapsed);
			// If sb() fails, any page change is redirected to DeviceSelectionPage. That assignment
			// raises this handler again for the new page.
			if (!this.sb())
			{
				this.Wizard.SelectedPage = this.DeviceSelectionPage;
				return;
			}
			if (this.Wizard.SelectedPage == this.ConfirmPage)
			{
				Mainform.IsNavigating = false;
				this.Wizard.BackButton.Text = Mainform.BackButtonText;
				this.Wizard.BackButton.Visibility = ElementVisibility.Visible;
				this.Wizard.NextButton.Text = Mainform.NextButtonText;
				this.Wizard.NextButton.Visibility = ElementVisibility.Visible;
				Mainform.IsScanPage = true;
				this.sq();
				// The cache is passed by ref so gr can replace it. The result list replaces
				// ScanResults entirely.
				Mainform.ScanResults = NetworkHelper.gr(this.ScanFilterTextBox, ref Mainform.ScanCache);
				if (this.ScanFilterTextBox.Text.Length > 0)
				{
					this.ScanFilterTextBox.Visible = true;
				}
				this.sc(false);
				this.HintIconPictureBox.Visible = false;
				this.ty();
				this.se();
			}
			else
			{
				Mainform.IsScanPage = false;
				if (this.Wizard.SelectedPage == this.WelcomePage)
				{
					// This is a one-shot: it fires once after 1000 ms with no period. Clearing
					// PendingConfig and ConfigBytes makes every return to the welcome page start
					// with no pending configuration.
					Mainform.ActionsTimer.Change(1000, -1);
					this.Wizard.BackButton.Text = Mainform.BackButtonText;
					this.Wizard.BackButton.Visibility = ElementVisibility.Collapsed;
					this.Wizard.NextButton.Text = Mainform.LocalStrings.GetString("WizardFinishButton");
					this.Wizard.NextButton.Visibility = ElementVisibility.Visible;
					this.Wizard.FinishButton.Visibility = ElementVisibility.Collapsed;
					Mainform.PendingConfig = null;
					Mainform.ConfigBytes = null;
				}
				else if (this.Wizard.SelectedPage == this.ModeSelectionPage)
				{
					this.Wizard.BackButton.Text = Mainform.BackButtonText;
					this.Wizard.BackButton.Visibility = ElementVisibility.Visible;
					this.Wizard.NextButton.Text = Mainform.NextButtonText;
					this.Wizard.NextButton.Visibility = ElementVisibility.Visible;
					this.Wizard.FinishButton.Visibility = ElementVisibility.Collapsed;
					// Outside automatic mode the mode page is never shown. The Next logic runs
					// with no event args and the wizard moves straight on to ConnectPage.
					if (!Mainform.IsAutomatic)
					{
						this.HandleNextNavigation(null, null);
						this.Wizard.SelectedPage = this.ConnectPage;
					}
				}
				else if (this.Wizard.SelectedPage == this.ConnectPage)
				{
					this.PresetNameLabel.Text = "";
					this.PresetCombo.Items.Clear();
					this.Wizard.BackButton.Text = Mainform.LocalStrings.GetString("WizardCheckForUpdatesButton");
					this.Wizard.BackButton.Visibility = ElementVisibility.Visible;
					this.Wizard.NextButton.Text = Mainform.LocalStrings.GetString("WizardUploadProfileButton");
					this.Wizard.NextButton.Visibility = ElementVisibility.Visible;
					// SSID and passphrase given on the command line land in these boxes (see
					// HandleShown). When both are present, ti runs as if it had been clicked.
					if (this.DeviceIdTextBox.Text.Length > 0 && this.DeviceNameTextBox.Text.Length > 0 && !Mainform.IsAutomatic)
					{
						this.ti(null, null);
					}
				}
				else if (this.Wizard.SelectedPage == this.PresetPage)
				{
					this.Wizard.BackButton.Text = Mainform.BackButtonText;
					this.Wizard.BackButton.Visibility = ElementVisibility.Visible;
					this.Wizard.NextButton.Text = Mainform.NextButtonText;
					this.Wizard.NextButton.Visibility = ElementVisibility.Visible;
					this.si();
					// A profile given on the command line skips this page, except in automatic
					// mode.
					if (Mainform.PresetProfile.Length > 0 && !Mainform.IsAutomatic)
					{
						this.Wizard.SelectedPage = this.DeviceSelectionPage;
					}
				}
				else if (this.Wizard.SelectedPage == this.DeviceSelectionPage)
				{
					this.Wizard.BackButton.Text = Mainform.BackButtonText;
					this.Wizard.BackButton.Visibility = ElementVisibility.Visible;
					this.Wizard.NextButton.Text = Mainform.NextButtonText;
					this.Wizard.NextButton.Visibility = ElementVisibility.Visible;
					// These defaults are restored every time the device page is entered, so
					// choices made on an earlier pass do not carry over.
					Mainform.IsAdvancedOption = false;
					this.ManualStartCheck.Checked = false;
					this.AutoStartCheck.Checked = true;
					this.SkipNoticeLabel.Visible = false;
					this.sk();
				}
				else if (this.Wizard.SelectedPage == this.ScanProgressPage)
				{
					this.ty();
				}
				else if (this.Wizard.SelectedPage != this.InterfacePage)
				{
					if (this.Wizard.SelectedPage != this.ManualConfigPage)
					{
						if (this.Wizard.SelectedPage == this.ApplyPage)
						{
							base.Cursor = Cursors.WaitCursor;
							Mainform.IsNavigating = false;
							// IsBusy is set before the worker starts so that Next and Cancel see
							// it while su is running. The thread is a background thread, so it
							// does not keep the process alive after the form closes.
							Mainform.IsBusy = true;
							this.Wizard.NextButton.Visibility = ElementVisibility.Hidden;
							this.Wizard.BackButton.Visibility = ElementVisibility.Hidden;
							this.WorkerThread = new Thread(new ThreadStart(this.su));
							this.WorkerThread.IsBackground = true;
							this.WorkerThread.Start();
						}
						else if (this.Wizard.SelectedPage == this.FinishPage)
						{
							base.Cursor = Cursors.Default;
							Mainform.IsBusy = false;
							Mainform.IsNavigating = false;
							Mainform.LastProbeTime = DateTime.MinValue;
							this.sv();
							this.sa(false);
							// IsFinishing is set only after sv and sa have run.
							Mainform.IsFinishing = true;
							this.SkipNoticeLabel.Visible = false;
							this.Wizard.BackButton.Visibility = ElementVisibility.Visible;
							this.Wizard.BackButton.Text = Mainform.LocalStrings.GetString("WizardDone2Button");
							this.Wizard.FinishButton.Visibility = ElementVisibility.Hidden;
							this.Wizard.NextButton.Visibility = ElementVisibility.Hidden;
							this.Wizard.CancelButton.Visibility = ElementVisibility.Visible;
						}
						else
						{
							if (this.Wizard.SelectedPage == this.CompletionPage)
							{
								Mainform.IsNavigating = false;
							}
						}
					}
				}
			}
		}
	}
}
