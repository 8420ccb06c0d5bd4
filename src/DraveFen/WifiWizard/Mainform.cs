/*
 * Runs a multi-page WiFi setup wizard that builds a JSON configuration from the user's choices and
 * writes it to the devices the user checks. The Next and Previous handlers route between pages,
 * often by setting SelectedPage themselves and cancelling the wizard's own step, while
 * HandlePageChanged prepares each page as it appears and rescans devices or networks. Settings
 * build up in the static PendingConfig string through StartConfig and AddConfig merges.
 * EncodeConfig turns them into bytes, and WriteDevices writes them on a background thread before
 * FinishPage shows the results. Network profiles are kept in a JSON file under local application
 * data and cached in Profiles, whose order must match PresetCombo. Most state is static, so the
 * handlers, the timer callback and the worker thread all read and write it.
 */
using Core;
using DraveFen.SDK.DraveFenIO;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.Themes;
using Telerik.WinControls.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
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

		private Label DeviceStatusLabel;

		private ComboBox SecurityCombo;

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

		private ComboBox BandCombo;

		private Label BandLabel;

		private Label EapIdentityLabel;

		private RadTextBoxControl NewSsidTextBox;

		private Label NewSsidLabel;

		private RadTextBoxControl NewSsidConfirmTextBox;

		private Label SsidMismatchLabel;

		private Label PassphraseMismatchLabel;

		private Label HintLabel;

		private PictureBox LoadingPicture;

		private Label EapMethodLabel;

		private ComboBox EapMethodCombo;

		private Label RegionLabel;

		private RadScrollablePanel DeviceScrollPanel;

		private PictureBox StatusIconPictureBox;

		private Label StatusLabel;

		private RadCheckBox EnableLoggingCheck;

		private RadRadioButton DfFormatRadio;

		private Panel OptionsPanel;

		private WizardPage ManualConfigPage;

		private Label SsidLabel;

		private Label SecurityLabel;

		private Label ManualHintLabel;

		private RadRadioButton WpaRadio;

		private RadRadioButton WepRadio;

		private RadTextBoxControl PortTextBox;

		private Label PortLabel;

		private Label KeyHintLabel;

		private RadTextBoxControl KeyTextBox;

		private Label NewSsidConfirmLabel;

		private Label ValidationLabel;

		private Panel DetailsPanel;

		private WizardPage FinishPage;

		private Panel ConnectPanel;

		private WizardPage ConnectPage;

		private LinkLabel HelpLinkLabel;

		private Button AddProfileButton;

		private Label ConnectStatusLabel;

		private Label ConnectHintLabel;

		private RadTextBoxControl ProfilePassphraseTextBox;

		private RadTextBoxControl ProfileSsidTextBox;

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

		private RadTextBoxControl EapIdentityTextBox;

		private PictureBox ProfileIconPictureBox;

		private Label EapIdentityWarningLabel;

		private Label EapMethodWarningLabel;

		private PictureBox HintIconPictureBox;

		private Label SkipNoticeLabel;

		private RadRadioButton MetricFormatRadio;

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
		/// Set from the ModeSelectionPage radios in HandleNextNavigation, or forced to
		/// WIFI_FormatMetric when going back from ConnectPage. It picks the page route in both
		/// navigation handlers and is written into the JSON as "Mode".
		/// </summary>
		private static AppLinks.WizardMode CurrentMode;

		/// <summary>
		/// True from the moment ApplyPage starts the writer thread until FinishPage appears. While
		/// it is set, Next is cancelled, Previous falls through to the wizard's default, and Cancel
		/// hides the window before closing it.
		/// </summary>
		private static bool IsBusy;

		/// <summary>
		/// True only while ConfirmPage is shown, so typing in the filter box rescans networks only
		/// on that page.
		/// </summary>
		private static bool IsScanPage;

		private static bool IsPendingAction;

		/// <summary>
		/// Kept in step with the device check boxes by HandleDeviceChecked and CheckAllDevices. It
		/// is cleared by ShowDevices and when a checked device is found to be unplugged.
		/// </summary>
		private static bool HasDeviceSelected;

		/// <summary>
		/// Set by the switch check in the constructor or by HandleFormLoad when the machine is on
		/// WiFi. When false, ModeSelectionPage is skipped and command-line presets are applied
		/// without waiting for the user.
		/// </summary>
		private static bool IsAutomatic;

		private static bool IsNavigating;

		private static bool IsFinishing;

		private static bool IsWaiting;

		private static bool IsRefreshing;

		/// <summary>
		/// Recomputed from InterfaceTypes on InterfacePage and ManualConfigPage. It is true when
		/// any scanned entry is not an interface, and in that case those pages jump straight to
		/// ApplyPage.
		/// </summary>
		private static bool HasDirectDevice;

		/// <summary>
		/// Set by WriteDevices when at least one checked device was not written. ShowResults then
		/// picks the red-cross icon and calls ShowMessage.
		/// </summary>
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

		private static string NamePasswordMismatchText;

		private static string LastMessage;

		private static string NextButtonText;

		private static string BackButtonText;

		/// <summary>
		/// PresetSsid, PresetPassphrase and PresetProfile come from command-line switches. They
		/// stay empty strings, never null, when no switch is given.
		/// </summary>
		private static string PresetSsid;

		private static string PresetPassphrase;

		private static string PresetProfile;

		/// <summary>
		/// Compact JSON text that is rebuilt by StartConfig and extended by AddConfig. It must hold
		/// valid JSON before AddConfig or EncodeConfig runs.
		/// </summary>
		private static string PendingConfig;

		/// <summary>
		/// The time of the last device probe in CheckedDevicesAttached. Setting it to
		/// DateTime.MinValue forces the next check to rescan.
		/// </summary>
		private static DateTime LastProbeTime;

		private static bool[] ChannelFlags;

		/// <summary>
		/// The UTF-8 form of PendingConfig, or null when it is larger than MaxPayloadSize.
		/// WriteDevices writes nothing while it is null.
		/// </summary>
		private static byte[] ConfigBytes;

		/// <summary>
		/// Lazily loaded by LoadProfiles. PresetCombo indexes map one-to-one onto this array, so
		/// entries may only be replaced in place or appended.
		/// </summary>
		private static AppLinks.NetworkProfile[] Profiles;

		private static string[] AdapterNames;

		private static int[] ChannelNumbers;

		private static int[] SignalLevels;

		/// <summary>
		/// Holds up to five per-device result lines from WriteDevices. Unused slots stay null, and
		/// ShowResults skips them.
		/// </summary>
		private static string[] StatusLines;

		internal static string WifiDeviceText;

		/// <summary>
		/// The form's position, captured on the UI thread just before the device password dialog
		/// opens.
		/// </summary>
		internal static int OwnerLeft;

		internal static int OwnerTop;

		internal static StartupMode LaunchMode;

		/// <summary>
		/// The largest configuration, in UTF-8 bytes, that EncodeConfig lets through.
		/// </summary>
		internal const int MaxPayloadSize = 2160;

		/// <summary>
		/// Width of the form's client area, set in InitializeComponent, with a height of 520.
		/// </summary>
		internal static int DefaultWidth = 768;

		internal static int MarkerCode = 3862;

		/// <summary>
		/// Localized help strings use this sequence for line breaks. SetToolTips replaces it with
		/// Environment.NewLine, and ShowResults joins the status lines with it.
		/// </summary>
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

		/// <summary>
		/// Replaced on each ScanDevices call, which can run on the timer's thread-pool thread as
		/// well as on the UI thread.
		/// </summary>
		internal static DraveFenHandle[] Devices;

		/// <summary>
		/// Filled by the same DeviceScanner.Scan call as Devices. Null entries are skipped when
		/// HasDirectDevice is computed.
		/// </summary>
		internal static ScannedType[] InterfaceTypes;

		internal static List<string> WarningMessages;

		/// <summary>
		/// Passwords checked here let WriteDevices write to a protected device without showing the
		/// password dialog.
		/// </summary>
		internal static List<string> AcceptedPasswords;

		/// <summary>
		/// Networks shown on ConfirmPage. Each call to NetworkHelper.FindNetworks replaces the list
		/// entirely.
		/// </summary>
		internal static List<SessionState> ScanResults;

		/// <summary>
		/// Scan cache that FindNetworks may replace through its ref parameter. ShowDevices sets it
		/// to null, so the next ConfirmPage visit starts without it.
		/// </summary>
		internal static List<SessionState> ScanCache;

		private static Mainform Instance;

		internal Thread WorkerThread;

		internal Thread BackgroundThread;

		internal static ResourceManager LocalStrings;

		/// <summary>
		/// Bound to ScanDevices in the constructor. It becomes the timer's callback in HandleShown.
		/// </summary>
		private static TimerCallback ActionsTimerCallback;

		/// <summary>
		/// Created dormant in HandleShown, armed as a one-shot one-second scan each time
		/// WelcomePage appears, and stopped and disposed in HandleFormClosing.
		/// </summary>
		public static System.Threading.Timer ActionsTimer;

		/// <summary>
		/// Resets the static state, because statics outlive any one form. It then reads the
		/// command-line switches. Values from the switches are only stored here; HandleShown and
		/// HandlePageChanged copy them into the controls.
		/// </summary>
		public Mainform(string[] Switches)
		{
			// The application-wide theme name is set before InitializeComponent creates the
			// Telerik controls.
			ThemeResolutionService.ApplicationThemeName = StringTable.fr(3601);
			this.InitializeComponent();
			// The default page header is emptied so that HandleFormLoad can host a custom
			// PageHeader in its place.
			this.Wizard.PageHeaderElement.Children.Clear();
			Mainform.IsBusy = false;
			Mainform.IsScanPage = false;
			Mainform.ScanState = 0;
			Mainform.StatusLines = new string[5];
			Mainform.ScanResults = new List<SessionState>();
			Mainform.AcceptedPasswords = new List<string>();
			Mainform.Instance = this;
			Mainform.BackButtonText = string.Empty;
			Mainform.NextButtonText = string.Empty;
			Mainform.PresetSsid = string.Empty;
			Mainform.PresetPassphrase = string.Empty;
			Mainform.PresetProfile = string.Empty;
			Mainform.LaunchMode = StartupMode.None;
			Mainform.IsAutomatic = false;
			// This default service id applies unless one of the two service switches below
			// overrides it.
			AppSettings.ServiceId = StringTable.fr(12394);
			// Every switch is compared against every pattern. When two switches set the same value
			// (LaunchMode or AppSettings.ServiceId), the later one on the command line wins.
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
					AppSettings.ServiceId = StringTable.fr(12516);
				}
				if (option == StringTable.fr(12601))
				{
					AppSettings.ServiceId = StringTable.fr(12612);
				}
				if (option == StringTable.fr(12699))
				{
					AppSettings.ia = true;
				}
				if (option == StringTable.fr(12708))
				{
					Mainform.IsAutomatic = true;
				}
				// Prefix checks use Substring, which throws for an option shorter than the prefix.
				// The empty catch then ends the prefix checks for that option: a 5-character
				// option fails the 6-character test and so never reaches the 5-character ones.
				try
				{
					// The value starts one character after the 6-character prefix and drops the
					// last character. For a 20-character option, Substring(7, 12) keeps characters
					// 7 to 18. A 7-character option asks for length -1, throws, and is ignored.
					if (option.Substring(0, 6) == StringTable.fr(12721))
					{
						Mainform.PresetSsid = option.Substring(7, option.Length - 8);
					}
					// For the 5-character prefixes the value is Substring(6, length - 7). A
					// 20-character option yields characters 6 to 18, which is 13 characters.
					if (option.Substring(0, 5) == StringTable.fr(12734))
					{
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
			Mainform.ActionsTimerCallback = new TimerCallback(this.ScanDevices);
		}

		/// <summary>
		/// Clears the flags for the busy, navigating, finishing and retry states, then returns the
		/// wizard to DeviceSelectionPage. It is called when a checked device has disappeared.
		/// </summary>
		internal void ResetNavigationState()
		{
			Mainform.IsFinishing = false;
			Mainform.IsRetryNeeded = false;
			Mainform.IsBusy = false;
			Mainform.IsNavigating = false;
			this.Wizard.SelectedPage = this.DeviceSelectionPage;
		}

		/// <summary>
		/// The form is hidden first, so the window vanishes at once while the timer shuts down.
		/// Change(-1, -1) stops further callbacks, and the 1.1-second pause lets a ScanDevices call
		/// already in progress finish before Dispose. Any exception here is swallowed so closing
		/// always goes on.
		/// </summary>
		private void HandleFormClosing(object sender, FormClosingEventArgs e)
		{
			base.Hide();
			if (Mainform.ActionsTimer != null)
			{
				try
				{
					Mainform.ActionsTimer.Change(-1, -1);
					Thread.Sleep(1100);
					Mainform.ActionsTimer.Dispose();
					Mainform.ActionsTimer = null;
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Runs once before the form is shown. It adds the custom header, loads the localized
		/// strings that every later handler reads from LocalStrings, and fills the security and
		/// band lists. The security items are added in a fixed order, so the selected index stored
		/// in a profile means None=0, Open=1, WEP=2, Enterprise=3.
		/// </summary>
		private void HandleFormLoad(object sender, EventArgs e)
		{
			PageHeader pageHeader = new PageHeader();
			pageHeader.Dock = DockStyle.Top;
			// The header takes five sevenths of the wizard header's height; for a 70-pixel header
			// element that is 70*5/7 = 50 pixels.
			pageHeader.Size = new Size(this.Wizard.PageHeaderElement.Size.Width, this.Wizard.PageHeaderElement.Size.Height * 5 / 7);
			this.Wizard.PageHeaderElement.Children.Add(new RadHostItem(pageHeader));
			// LocalStrings must be loaded here before any handler calls GetString, because every
			// later label and tooltip text comes from it.
			Mainform.LocalStrings = new ResourceManager("Telerik.WinForms.UI.Localization.wizardMessages", Assembly.GetExecutingAssembly());
			Mainform.WifiDeviceText = Mainform.LocalStrings.GetString("WifiDevice");
			this.SecurityCombo.Items.Clear();
			this.SecurityCombo.Items.Add(Mainform.LocalStrings.GetString("None"));
			this.SecurityCombo.Items.Add(Mainform.LocalStrings.GetString("Open"));
			this.SecurityCombo.Items.Add(Mainform.LocalStrings.GetString("WEP"));
			this.SecurityCombo.Items.Add(Mainform.LocalStrings.GetString("Enterprise"));
			this.BandCombo.Items.Clear();
			this.BandCombo.Items.Add("2.4 GHz " + Mainform.LocalStrings.GetString("TestWifiChannel"));
			this.BandCombo.Items.Add("5 GHz " + Mainform.LocalStrings.GetString("TestWifiChannel"));
			this.BandCombo.Items.Add("5 GHz " + Mainform.LocalStrings.GetString("TestUWifiChannel"));
			Mainform.NamePasswordMismatchText = Mainform.LocalStrings.GetString("NamePasswordMismatch");
			// Being on WiFi turns automatic mode on even when no switch asked for it. The DF
			// format choice is offered only in automatic mode.
			if (NetworkHelper.IsOnWifi())
			{
				Mainform.IsAutomatic = true;
			}
			this.DfFormatRadio.Visible = Mainform.IsAutomatic;
			this.Tooltips = new ToolTip();
			Mainform.BackButtonText = this.Wizard.BackButton.Text;
			Mainform.NextButtonText = this.Wizard.NextButton.Text;
			this.Wizard.BackButton.Visibility = ElementVisibility.Collapsed;
			this.Wizard.CancelButton.Visibility = ElementVisibility.Collapsed;
			// While on WelcomePage, the Next button carries the finish-button caption. The
			// original Back and Next captions are saved just above so later pages can restore
			// them.
			this.Wizard.NextButton.Text = Mainform.LocalStrings.GetString("WizardFinishButton");
			this.Wizard.CancelButton.Text = Mainform.LocalStrings.GetString("WizardCancelButton");
			Version version = new Version(10, 0, 0, 0);
			Telemetry.SendVersion("FYWzrd4.tgc", version, "service.dravefen.com");
		}

		/// <summary>
		/// Runs after the form first appears. It creates the scan timer dormant, with due time and
		/// period both -1, and moves the command-line SSID and passphrase into the ConnectPage
		/// boxes.
		/// </summary>
		private void HandleShown(object sender, EventArgs e)
		{
			Mainform.ActionsTimer = new System.Threading.Timer(Mainform.ActionsTimerCallback, null, -1, -1);
			this.SetToolTips();
			if (Mainform.IsAutomatic)
			{
				this.DfFormatRadio.CheckState = CheckState.Checked;
			}
			this.Wizard.HelpButton.Click += new EventHandler(this.OpenHelpLink);
			// These boxes must be filled before ConnectPage is first shown, because
			// HandlePageChanged adds the profile automatically when both hold text.
			if (Mainform.PresetSsid.Length > 0)
			{
				this.ProfileSsidTextBox.Text = Mainform.PresetSsid;
			}
			if (Mainform.PresetPassphrase.Length > 0)
			{
				this.ProfilePassphraseTextBox.Text = Mainform.PresetPassphrase;
			}
			if (Mainform.LaunchMode == StartupMode.WIFI_DF_FormatDevice)
			{
				this.ErrorLabel.Visible = false;
			}
			// Appends the executing assembly's version to the label text through the localized
			// format string; the label's designer text is kept as the prefix.
			this.VersionInfoLabel.Text += string.Format(Mainform.LocalStrings.GetString("WizardVersion"), Assembly.GetExecutingAssembly().GetName().Version.ToString());
			this.VersionInfoLabel.BringToFront();
		}

		/// <summary>
		/// Attaches localized help to the mode radios, the EAP fields and the hint icon. Multi-line
		/// strings get their line breaks converted first.
		/// </summary>
		private void SetToolTips()
		{
			this.Tooltips.SetToolTip(this.UseExistingRadio, Mainform.LocalStrings.GetString("HelpWifiDone").Replace(Mainform.LineBreak, Environment.NewLine));
			this.Tooltips.SetToolTip(this.EapMethodCombo, Mainform.LocalStrings.GetString("HelpWifiDevice"));
			this.Tooltips.SetToolTip(this.EapMethodWarningLabel, Mainform.LocalStrings.GetString("HelpWifiEapMethod"));
			this.Tooltips.SetToolTip(this.EapIdentityWarningLabel, Mainform.LocalStrings.GetString("HelpWifiEapMethod"));
			this.Tooltips.SetToolTip(this.HintIconPictureBox, Mainform.LocalStrings.GetString("HelpWifiClickToEdit"));
			this.Tooltips.SetToolTip(this.DfFormatRadio, Mainform.LocalStrings.GetString("HelpWifiDfFormat").Replace(Mainform.LineBreak, Environment.NewLine));
			this.Tooltips.SetToolTip(this.MetricFormatRadio, Mainform.LocalStrings.GetString("HelpWifiMetricFirst").Replace(Mainform.LineBreak, Environment.NewLine));
		}

		/// <summary>
		/// Hides the form first while a write is running, so the window disappears before the
		/// closing steps in HandleFormClosing run.
		/// </summary>
		private void HandleCancelClick(object sender, EventArgs e)
		{
			if (Mainform.IsBusy)
			{
				base.Hide();
			}
			base.Close();
		}

		/// <summary>
		/// Opens the help page through the shell. If that throws, it tries once more by starting a
		/// named browser executable with the same link; a second failure is not caught.
		/// </summary>
		private void OpenHelpLink(object sender, EventArgs e)
		{
			try
			{
				Process.Start(AppLinks.HelpPage);
			}
			catch
			{
				Process.Start("chrome.exe", AppLinks.HelpPage);
			}
		}

		private void HandleHelpRequested(object sender, HelpEventArgs e)
		{
			try
			{
				Process.Start(AppLinks.HelpPage);
			}
			catch
			{
				Process.Start("chrome.exe", AppLinks.HelpPage);
			}
		}

		/// <summary>
		/// Handles the wizard's Next click. For most pages it either validates and lets the wizard
		/// advance to the next page in the Pages list, or sets SelectedPage itself and cancels the
		/// default step. Setting e.Cancel after assigning SelectedPage keeps the wizard from moving
		/// one page further on top of that jump.
		/// </summary>
		private void HandleNextNavigation(object sender, WizardCancelEventArgs e)
		{
			// If CheckedDevicesAttached() fails, all navigation is blocked and ResetNavigationState sends the wizard
			// back to DeviceSelectionPage. e is null when this handler is called directly from
			// HandlePageChanged.
			if (!this.CheckedDevicesAttached())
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
			// UseExistingRadio is checked by default, so with no change the mode is
			// WIFI_Initialize and the wizard advances to ConnectPage, the next page in the list.
			if (this.Wizard.SelectedPage == this.ModeSelectionPage)
			{
				if (this.UseExistingRadio.CheckState == CheckState.Checked)
				{
					Mainform.CurrentMode = AppLinks.WizardMode.WIFI_Initialize;
				}
				else if (this.MetricFormatRadio.CheckState == CheckState.Checked)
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
				// Both format modes skip the profile pages and go straight to device selection.
				if (Mainform.CurrentMode == AppLinks.WizardMode.WIFI_FormatMetric || Mainform.CurrentMode == AppLinks.WizardMode.WIFI_DF_FormatDevice)
				{
					base.Cursor = Cursors.WaitCursor;
					this.Wizard.SelectedPage = this.DeviceSelectionPage;
					e.Cancel = true;
					return;
				}
			}
			else
			{
				if (this.Wizard.SelectedPage == this.ConnectPage)
				{
					// Navigation is cancelled and SaveProfilesAsync() is started without being awaited, so the
					// handler returns at once. The wait cursor stays until HandlePageChanged
					// resets it on the next page change.
					e.Cancel = true;
					base.Cursor = Cursors.WaitCursor;
					_ = this.SaveProfilesAsync();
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
					// DF format mode skips the scan pages. StartConfig and HideEapWarnings run before the manual
					// configuration page is shown.
					if (Mainform.CurrentMode == AppLinks.WizardMode.WIFI_DF_FormatDevice)
					{
						this.StartConfig();
						this.HideEapWarnings();
						this.Wizard.SelectedPage = this.ManualConfigPage;
						e.Cancel = true;
						return;
					}
					// In the other modes the wizard advances to ConfirmPage. HandlePageChanged
					// then scans for networks and resets the cursor.
					base.Cursor = Cursors.WaitCursor;
					return;
				}
				else if (this.Wizard.SelectedPage == this.ConfirmPage)
				{
					base.Cursor = Cursors.WaitCursor;
					// CheckEapFields returns a status code. 0 means the input passed, 1 selects the
					// WifiEapTooShort tooltip, and any other non-zero value selects FieldRequired.
					// StartNetworkConfig and EncodeConfig run whatever the result.
					byte eapStatus = this.CheckEapFields();
					this.StartNetworkConfig();
					this.EncodeConfig();
					if (eapStatus != 0)
					{
						if (eapStatus == 1)
						{
							this.Tooltips.SetToolTip(this.EapIdentityWarningLabel, Mainform.LocalStrings.GetString("WifiEapTooShort"));
							this.Tooltips.SetToolTip(this.EapMethodWarningLabel, Mainform.LocalStrings.GetString("WifiEapTooShort"));
						}
						else
						{
							this.Tooltips.SetToolTip(this.EapIdentityWarningLabel, Mainform.LocalStrings.GetString("FieldRequired"));
							this.Tooltips.SetToolTip(this.EapMethodWarningLabel, Mainform.LocalStrings.GetString("FieldRequired"));
						}
						this.EapIdentityWarningLabel.Visible = true;
						this.EapMethodWarningLabel.Visible = true;
						e.Cancel = true;
						return;
					}
					this.Tooltips.SetToolTip(this.EapIdentityWarningLabel, string.Empty);
					this.Tooltips.SetToolTip(this.EapMethodWarningLabel, string.Empty);
					// In modes other than WIFI_Unencrypted a valid entry goes straight to
					// ApplyPage. WIFI_Unencrypted falls through and advances to ScanProgressPage.
					if (Mainform.CurrentMode != AppLinks.WizardMode.WIFI_Unencrypted)
					{
						if (eapStatus != 0)
						{
							this.EapMethodWarningLabel.Visible = (this.EapMethodCombo.Text.Length < 2);
							this.EapIdentityWarningLabel.Visible = (this.EapIdentityTextBox.Text.Length < 5);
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
					this.StartNetworkConfig();
					return;
				}
				else if (this.Wizard.SelectedPage == this.InterfacePage)
				{
					base.Cursor = Cursors.WaitCursor;
					this.EncodeConfig();
					Mainform.HasDirectDevice = false;
					// HasDirectDevice becomes true if any non-null entry has IsInterface false. An
					// empty array leaves it false.
					foreach (ScannedType scanned in Mainform.InterfaceTypes)
					{
						if (scanned != null && !scanned.IsInterface)
						{
							Mainform.HasDirectDevice = true;
						}
					}
					if (Mainform.HasDirectDevice)
					{
						this.Wizard.SelectedPage = this.ApplyPage;
						e.Cancel = true;
						return;
					}
					// With no direct device, WIFI_Unencrypted jumps to CredentialsPage. Other
					// modes advance to ManualConfigPage.
					if (Mainform.CurrentMode == AppLinks.WizardMode.WIFI_Unencrypted)
					{
						this.Wizard.SelectedPage = this.CredentialsPage;
						e.Cancel = true;
						return;
					}
				}
				else if (this.Wizard.SelectedPage == this.ManualConfigPage)
				{
					Mainform.HasDirectDevice = false;
					foreach (ScannedType scanned in Mainform.InterfaceTypes)
					{
						if (scanned != null && !scanned.IsInterface)
						{
							Mainform.HasDirectDevice = true;
						}
					}
					// The port must be a whole number from 1 to 65535 and may not be empty. "0",
					// "70000", "abc" or "" cancels the step and puts back the default 8099.
					if (this.IsBadNumber(this.PortTextBox, 65535, true))
					{
						e.Cancel = true;
						this.PortTextBox.Text = "8099";
						return;
					}
					// AddPortConfig receives the flag computed just above, so the loop has to run first.
					this.AddPortConfig(Mainform.HasDirectDevice);
					if (Mainform.CurrentMode == AppLinks.WizardMode.WIFI_DF_FormatDevice && Mainform.HasDirectDevice)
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
					// check passes, and the IsSsidTooLong check below is also skipped for an empty SSID.
					if (this.NewSsidTextBox.Text != this.NewSsidConfirmTextBox.Text)
					{
						this.SsidMismatchLabel.Visible = true;
						e.Cancel = true;
						return;
					}
					if (this.NewSsidTextBox.Text.Length > 0 && this.IsSsidTooLong(this.NewSsidTextBox))
					{
						this.ValidationLabel.Visible = true;
						e.Cancel = true;
						return;
					}
					base.Cursor = Cursors.WaitCursor;
					this.AddNewSsidConfig();
					return;
				}
				else
				{
					// Leaving FinishPage lets the wizard advance to CompletionPage.
					if (this.Wizard.SelectedPage == this.FinishPage)
					{
						Mainform.IsNavigating = false;
						return;
					}
				}
			}
		}

		/// <summary>
		/// Handles the wizard's Back click. Most pages set SelectedPage explicitly and cancel the
		/// default step, because the page order going back does not match the Pages list order.
		/// While IsBusy is set, the default step is not blocked.
		/// </summary>
		private void HandlePreviousNavigation(object sender, WizardCancelEventArgs e)
		{
			if (!this.CheckedDevicesAttached())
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
			// Going back from ConnectPage forces WIFI_FormatMetric, so that going back again from
			// DeviceSelectionPage returns to ModeSelectionPage.
			if (this.Wizard.SelectedPage == this.ConnectPage)
			{
				e.Cancel = true;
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
			// Device selection leads back to mode selection in the format modes and to the profile
			// entry page otherwise.
			if (this.Wizard.SelectedPage == this.DeviceSelectionPage)
			{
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

		/// <summary>
		/// Prepares each page after it becomes current. It sets button captions and visibility,
		/// starts scans or the writer thread, and applies presets. Any SelectedPage assignment made
		/// here raises this handler again for the new page.
		/// </summary>
		private void HandlePageChanged(object sender, SelectedPageChangedEventArgs e)
		{
			base.Cursor = Cursors.Default;
			// The wizard's Cancel button is shown only on FinishPage and collapsed everywhere
			// else.
			this.Wizard.CancelButton.Visibility = ((this.Wizard.SelectedPage == this.FinishPage) ? ElementVisibility.Visible : ElementVisibility.Collapsed);
			// If CheckedDevicesAttached() fails, any page change is redirected to DeviceSelectionPage. That assignment
			// raises this handler again for the new page.
			if (!this.CheckedDevicesAttached())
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
				this.HideEapWarnings();
				// The cache is passed by ref so FindNetworks can replace it. The result list replaces
				// ScanResults entirely.
				Mainform.ScanResults = NetworkHelper.FindNetworks(this.ScanFilterTextBox, ref Mainform.ScanCache);
				if (this.ScanFilterTextBox.Text.Length > 0)
				{
					this.ScanFilterTextBox.Visible = true;
				}
				this.ShowNetworks(false);
				this.HintIconPictureBox.Visible = false;
				this.ShowNetworkCount();
				this.ShowEapFieldsAndHint();
			}
			else
			{
				Mainform.IsScanPage = false;
				if (this.Wizard.SelectedPage == this.WelcomePage)
				{
					// Each visit to WelcomePage arms the timer for a single ScanDevices call after
					// one second, with no repeat. The pending configuration is discarded so a new
					// pass starts clean.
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
					// Outside automatic mode the mode page is not shown to the user. The direct
					// call sets CurrentMode from the radios' current state, and the page then
					// moves on to ConnectPage.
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
					// On this page Back and Next are relabelled with the check-for-updates and
					// upload-profile captions, while the previous-navigation handler still routes
					// Back to device selection.
					this.Wizard.BackButton.Text = Mainform.LocalStrings.GetString("WizardCheckForUpdatesButton");
					this.Wizard.BackButton.Visibility = ElementVisibility.Visible;
					this.Wizard.NextButton.Text = Mainform.LocalStrings.GetString("WizardUploadProfileButton");
					this.Wizard.NextButton.Visibility = ElementVisibility.Visible;
					// SSID and passphrase given on the command line land in these boxes (see
					// HandleShown). When both are present, HandleAddProfileClick runs as if it had been clicked.
					if (this.ProfileSsidTextBox.Text.Length > 0 && this.ProfilePassphraseTextBox.Text.Length > 0 && !Mainform.IsAutomatic)
					{
						this.HandleAddProfileClick(null, null);
					}
				}
				else if (this.Wizard.SelectedPage == this.PresetPage)
				{
					this.Wizard.BackButton.Text = Mainform.BackButtonText;
					this.Wizard.BackButton.Visibility = ElementVisibility.Visible;
					this.Wizard.NextButton.Text = Mainform.NextButtonText;
					this.Wizard.NextButton.Visibility = ElementVisibility.Visible;
					this.ShowProfiles();
					// A profile named on the command line is preselected by ShowProfiles, and
					// outside automatic mode the page is skipped.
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
					// Each visit resets the start options to automatic start and rebuilds the
					// device list from a fresh scan, so earlier checks are lost.
					Mainform.IsAdvancedOption = false;
					this.ManualStartCheck.Checked = false;
					this.AutoStartCheck.Checked = true;
					this.SkipNoticeLabel.Visible = false;
					this.ShowDevices();
				}
				else if (this.Wizard.SelectedPage == this.ScanProgressPage)
				{
					this.ShowNetworkCount();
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
							// it while WriteDevices is running. The thread is a background thread, so it
							// does not keep the process alive after the form closes.
							Mainform.IsBusy = true;
							this.Wizard.NextButton.Visibility = ElementVisibility.Hidden;
							this.Wizard.BackButton.Visibility = ElementVisibility.Hidden;
							this.WorkerThread = new Thread(new ThreadStart(this.WriteDevices));
							this.WorkerThread.IsBackground = true;
							this.WorkerThread.Start();
						}
						else if (this.Wizard.SelectedPage == this.FinishPage)
						{
							base.Cursor = Cursors.Default;
							Mainform.IsBusy = false;
							Mainform.IsNavigating = false;
							// Clearing the probe time forces the next CheckedDevicesAttached call
							// to rescan. CheckAllDevices(false) then unchecks every device, so the
							// following navigation has no checked devices to test.
							Mainform.LastProbeTime = DateTime.MinValue;
							this.ShowResults();
							this.CheckAllDevices(false);
							// IsFinishing is set only after ShowResults and CheckAllDevices have run.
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

		/// <summary>
		/// Builds the controls and the wizard. The order of Wizard.Pages defines where the default
		/// Next and Previous steps go. The event hookups at the end connect the navigation,
		/// page-change, form lifecycle and help handlers used throughout the form. EapMethodCombo
		/// is editable, so its text may be anything the user types, which is why CheckEapFields
		/// checks lengths.
		/// </summary>
		private void InitializeComponent()
		{
			this.Components = new Container();
			this.LightTheme = new Office2013LightTheme();
			this.Wizard = new RadWizard();
			this.WelcomePage = new WizardWelcomePage();
			this.ModeSelectionPage = new WizardPage();
			this.ConnectPage = new WizardPage();
			this.PresetPage = new WizardPage();
			this.DeviceSelectionPage = new WizardPage();
			this.ConfirmPage = new WizardPage();
			this.ScanProgressPage = new WizardPage();
			this.InterfacePage = new WizardPage();
			this.ManualConfigPage = new WizardPage();
			this.CredentialsPage = new WizardPage();
			this.ConnectingPage = new WizardPage();
			this.ApplyPage = new WizardPage();
			this.FinishPage = new WizardPage();
			this.CompletionPage = new WizardCompletionPage();
			this.VersionInfoLabel = new Label();
			this.ErrorLabel = new Label();
			this.UseExistingRadio = new RadRadioButton();
			this.MetricFormatRadio = new RadRadioButton();
			this.DfFormatRadio = new RadRadioButton();
			this.SsidLabel = new Label();
			this.ProfileSsidTextBox = new RadTextBoxControl();
			this.PassphraseLabel = new Label();
			this.ProfilePassphraseTextBox = new RadTextBoxControl();
			this.SecurityLabel = new Label();
			this.SecurityCombo = new ComboBox();
			this.AddProfileButton = new Button();
			this.PassphraseMismatchLabel = new Label();
			this.PresetLabel = new Label();
			this.PresetCombo = new ComboBox();
			this.PresetNameLabel = new Label();
			this.DeviceScrollPanel = new RadScrollablePanel();
			this.AutoStartCheck = new RadCheckBox();
			this.ManualStartCheck = new RadCheckBox();
			this.DeviceStatusLabel = new Label();
			this.SkipNoticeLabel = new Label();
			this.ScanFilterTextBox = new RadTextBoxControl();
			this.HintIconPictureBox = new PictureBox();
			this.ScanScrollPanel = new RadScrollablePanel();
			this.ScanStatusLabel = new Label();
			this.HintLabel = new Label();
			this.BandLabel = new Label();
			this.BandCombo = new ComboBox();
			this.EapMethodLabel = new Label();
			this.EapMethodCombo = new ComboBox();
			this.EapMethodWarningLabel = new Label();
			this.EapIdentityLabel = new Label();
			this.EapIdentityTextBox = new RadTextBoxControl();
			this.EapIdentityWarningLabel = new Label();
			this.PortLabel = new Label();
			this.PortTextBox = new RadTextBoxControl();
			this.NewSsidLabel = new Label();
			this.NewSsidTextBox = new RadTextBoxControl();
			this.NewSsidConfirmLabel = new Label();
			this.NewSsidConfirmTextBox = new RadTextBoxControl();
			this.SsidMismatchLabel = new Label();
			this.ValidationLabel = new Label();
			this.LoadingPicture = new PictureBox();
			this.StatusIconPictureBox = new PictureBox();
			this.ResultLabel = new Label();
			this.DescriptionLabel = new Label();
			this.SuspendLayout();
			//
			// Wizard
			//
			this.Wizard.Dock = DockStyle.Fill;
			this.Wizard.Name = "Wizard";
			this.Wizard.Pages.Add(this.WelcomePage);
			this.Wizard.Pages.Add(this.ModeSelectionPage);
			this.Wizard.Pages.Add(this.ConnectPage);
			this.Wizard.Pages.Add(this.PresetPage);
			this.Wizard.Pages.Add(this.DeviceSelectionPage);
			this.Wizard.Pages.Add(this.ConfirmPage);
			this.Wizard.Pages.Add(this.ScanProgressPage);
			this.Wizard.Pages.Add(this.InterfacePage);
			this.Wizard.Pages.Add(this.ManualConfigPage);
			this.Wizard.Pages.Add(this.CredentialsPage);
			this.Wizard.Pages.Add(this.ConnectingPage);
			this.Wizard.Pages.Add(this.ApplyPage);
			this.Wizard.Pages.Add(this.FinishPage);
			this.Wizard.Pages.Add(this.CompletionPage);
			this.Wizard.Next += new EventHandler<WizardCancelEventArgs>(this.HandleNextNavigation);
			this.Wizard.Previous += new EventHandler<WizardCancelEventArgs>(this.HandlePreviousNavigation);
			this.Wizard.SelectedPageChanged += new EventHandler<SelectedPageChangedEventArgs>(this.HandlePageChanged);
			this.Wizard.Cancel += new EventHandler(this.HandleCancelClick);
			this.Wizard.Finish += new EventHandler(this.HandleExitClick);
			//
			// WelcomePage
			//
			this.WelcomePage.ContentArea.Controls.Add(this.VersionInfoLabel);
			this.WelcomePage.ContentArea.Controls.Add(this.ErrorLabel);
			this.WelcomePage.Title = "Welcome";
			//
			// VersionInfoLabel
			//
			this.VersionInfoLabel.AutoSize = true;
			this.VersionInfoLabel.Location = new Point(30, 30);
			this.VersionInfoLabel.Name = "VersionInfoLabel";
			this.VersionInfoLabel.Text = "WifiWizard  ";
			//
			// ErrorLabel
			//
			this.ErrorLabel.AutoSize = true;
			this.ErrorLabel.ForeColor = Color.Red;
			this.ErrorLabel.Location = new Point(30, 60);
			this.ErrorLabel.Name = "ErrorLabel";
			//
			// ModeSelectionPage
			//
			this.ModeSelectionPage.ContentArea.Controls.Add(this.UseExistingRadio);
			this.ModeSelectionPage.ContentArea.Controls.Add(this.MetricFormatRadio);
			this.ModeSelectionPage.ContentArea.Controls.Add(this.DfFormatRadio);
			this.ModeSelectionPage.Title = "Choose what to write";
			//
			// UseExistingRadio
			//
			this.UseExistingRadio.AutoSize = true;
			this.UseExistingRadio.Checked = true;
			this.UseExistingRadio.Location = new Point(30, 30);
			this.UseExistingRadio.Name = "UseExistingRadio";
			this.UseExistingRadio.Text = "WiFi configuration";
			//
			// MetricFormatRadio
			//
			this.MetricFormatRadio.AutoSize = true;
			this.MetricFormatRadio.Location = new Point(30, 60);
			this.MetricFormatRadio.Name = "MetricFormatRadio";
			this.MetricFormatRadio.Text = "Metric format";
			//
			// DfFormatRadio
			//
			this.DfFormatRadio.AutoSize = true;
			this.DfFormatRadio.Location = new Point(30, 90);
			this.DfFormatRadio.Name = "DfFormatRadio";
			this.DfFormatRadio.Text = "DF format";
			//
			// ConnectPage
			//
			this.ConnectPage.ContentArea.Controls.Add(this.SsidLabel);
			this.ConnectPage.ContentArea.Controls.Add(this.ProfileSsidTextBox);
			this.ConnectPage.ContentArea.Controls.Add(this.PassphraseLabel);
			this.ConnectPage.ContentArea.Controls.Add(this.ProfilePassphraseTextBox);
			this.ConnectPage.ContentArea.Controls.Add(this.SecurityLabel);
			this.ConnectPage.ContentArea.Controls.Add(this.SecurityCombo);
			this.ConnectPage.ContentArea.Controls.Add(this.AddProfileButton);
			this.ConnectPage.ContentArea.Controls.Add(this.PassphraseMismatchLabel);
			this.ConnectPage.Title = "WiFi network";
			//
			// SsidLabel
			//
			this.SsidLabel.AutoSize = true;
			this.SsidLabel.Location = new Point(30, 30);
			this.SsidLabel.Name = "SsidLabel";
			this.SsidLabel.Text = "SSID";
			//
			// ProfileSsidTextBox
			//
			this.ProfileSsidTextBox.Location = new Point(170, 27);
			this.ProfileSsidTextBox.Name = "ProfileSsidTextBox";
			this.ProfileSsidTextBox.Size = new Size(300, 20);
			//
			// PassphraseLabel
			//
			this.PassphraseLabel.AutoSize = true;
			this.PassphraseLabel.Location = new Point(30, 65);
			this.PassphraseLabel.Name = "PassphraseLabel";
			this.PassphraseLabel.Text = "Passphrase";
			//
			// ProfilePassphraseTextBox
			//
			this.ProfilePassphraseTextBox.Location = new Point(170, 62);
			this.ProfilePassphraseTextBox.Name = "ProfilePassphraseTextBox";
			this.ProfilePassphraseTextBox.Size = new Size(300, 20);
			//
			// SecurityLabel
			//
			this.SecurityLabel.AutoSize = true;
			this.SecurityLabel.Location = new Point(30, 100);
			this.SecurityLabel.Name = "SecurityLabel";
			this.SecurityLabel.Text = "Security";
			//
			// SecurityCombo
			//
			this.SecurityCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			this.SecurityCombo.Location = new Point(170, 97);
			this.SecurityCombo.Name = "SecurityCombo";
			this.SecurityCombo.Size = new Size(300, 21);
			//
			// AddProfileButton
			//
			this.AddProfileButton.AutoSize = true;
			this.AddProfileButton.Location = new Point(170, 135);
			this.AddProfileButton.Name = "AddProfileButton";
			this.AddProfileButton.Text = "Add profile";
			this.AddProfileButton.Click += new EventHandler(this.HandleAddProfileClick);
			//
			// PassphraseMismatchLabel
			//
			this.PassphraseMismatchLabel.AutoSize = true;
			this.PassphraseMismatchLabel.ForeColor = Color.Red;
			this.PassphraseMismatchLabel.Location = new Point(170, 175);
			this.PassphraseMismatchLabel.Name = "PassphraseMismatchLabel";
			//
			// PresetPage
			//
			this.PresetPage.ContentArea.Controls.Add(this.PresetLabel);
			this.PresetPage.ContentArea.Controls.Add(this.PresetCombo);
			this.PresetPage.ContentArea.Controls.Add(this.PresetNameLabel);
			this.PresetPage.Title = "Saved network";
			//
			// PresetLabel
			//
			this.PresetLabel.AutoSize = true;
			this.PresetLabel.Location = new Point(30, 30);
			this.PresetLabel.Name = "PresetLabel";
			this.PresetLabel.Text = "Profile";
			//
			// PresetCombo
			//
			this.PresetCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			this.PresetCombo.Location = new Point(170, 27);
			this.PresetCombo.Name = "PresetCombo";
			this.PresetCombo.Size = new Size(300, 21);
			this.PresetCombo.SelectedIndexChanged += new EventHandler(this.HandlePresetChanged);
			//
			// PresetNameLabel
			//
			this.PresetNameLabel.AutoSize = true;
			this.PresetNameLabel.Location = new Point(170, 62);
			this.PresetNameLabel.Name = "PresetNameLabel";
			//
			// DeviceSelectionPage
			//
			this.DeviceSelectionPage.ContentArea.Controls.Add(this.DeviceScrollPanel);
			this.DeviceSelectionPage.ContentArea.Controls.Add(this.AutoStartCheck);
			this.DeviceSelectionPage.ContentArea.Controls.Add(this.ManualStartCheck);
			this.DeviceSelectionPage.ContentArea.Controls.Add(this.DeviceStatusLabel);
			this.DeviceSelectionPage.ContentArea.Controls.Add(this.SkipNoticeLabel);
			this.DeviceSelectionPage.Title = "Devices";
			//
			// DeviceScrollPanel
			//
			this.DeviceScrollPanel.BorderStyle = BorderStyle.FixedSingle;
			this.DeviceScrollPanel.Location = new Point(30, 20);
			this.DeviceScrollPanel.Name = "DeviceScrollPanel";
			this.DeviceScrollPanel.Size = new Size(480, 160);
			//
			// AutoStartCheck
			//
			this.AutoStartCheck.AutoSize = true;
			this.AutoStartCheck.Location = new Point(30, 195);
			this.AutoStartCheck.Name = "AutoStartCheck";
			this.AutoStartCheck.Text = "Automatic start";
			//
			// ManualStartCheck
			//
			this.ManualStartCheck.AutoSize = true;
			this.ManualStartCheck.Location = new Point(200, 195);
			this.ManualStartCheck.Name = "ManualStartCheck";
			this.ManualStartCheck.Text = "Manual start";
			//
			// DeviceStatusLabel
			//
			this.DeviceStatusLabel.AutoSize = true;
			this.DeviceStatusLabel.Location = new Point(30, 230);
			this.DeviceStatusLabel.Name = "DeviceStatusLabel";
			//
			// SkipNoticeLabel
			//
			this.SkipNoticeLabel.AutoSize = true;
			this.SkipNoticeLabel.Location = new Point(30, 255);
			this.SkipNoticeLabel.Name = "SkipNoticeLabel";
			this.SkipNoticeLabel.Visible = false;
			//
			// ConfirmPage
			//
			this.ConfirmPage.ContentArea.Controls.Add(this.ScanFilterTextBox);
			this.ConfirmPage.ContentArea.Controls.Add(this.HintIconPictureBox);
			this.ConfirmPage.ContentArea.Controls.Add(this.ScanScrollPanel);
			this.ConfirmPage.ContentArea.Controls.Add(this.ScanStatusLabel);
			this.ConfirmPage.ContentArea.Controls.Add(this.HintLabel);
			this.ConfirmPage.ContentArea.Controls.Add(this.BandLabel);
			this.ConfirmPage.ContentArea.Controls.Add(this.BandCombo);
			this.ConfirmPage.ContentArea.Controls.Add(this.EapMethodLabel);
			this.ConfirmPage.ContentArea.Controls.Add(this.EapMethodCombo);
			this.ConfirmPage.ContentArea.Controls.Add(this.EapMethodWarningLabel);
			this.ConfirmPage.ContentArea.Controls.Add(this.EapIdentityLabel);
			this.ConfirmPage.ContentArea.Controls.Add(this.EapIdentityTextBox);
			this.ConfirmPage.ContentArea.Controls.Add(this.EapIdentityWarningLabel);
			this.ConfirmPage.Title = "Networks in range";
			//
			// ScanFilterTextBox
			//
			this.ScanFilterTextBox.Location = new Point(30, 12);
			this.ScanFilterTextBox.Name = "ScanFilterTextBox";
			this.ScanFilterTextBox.Size = new Size(200, 20);
			this.ScanFilterTextBox.Visible = false;
			this.ScanFilterTextBox.TextChanged += new EventHandler(this.HandleFilterChanged);
			//
			// HintIconPictureBox
			//
			this.HintIconPictureBox.Image = ImageResources.Help;
			this.HintIconPictureBox.Location = new Point(240, 12);
			this.HintIconPictureBox.Name = "HintIconPictureBox";
			this.HintIconPictureBox.Size = new Size(20, 20);
			this.HintIconPictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
			this.HintIconPictureBox.Click += new EventHandler(this.HandleHintClick);
			//
			// ScanScrollPanel
			//
			this.ScanScrollPanel.BorderStyle = BorderStyle.FixedSingle;
			this.ScanScrollPanel.Location = new Point(30, 40);
			this.ScanScrollPanel.Name = "ScanScrollPanel";
			this.ScanScrollPanel.Size = new Size(480, 130);
			//
			// ScanStatusLabel
			//
			this.ScanStatusLabel.AutoSize = true;
			this.ScanStatusLabel.Location = new Point(30, 178);
			this.ScanStatusLabel.Name = "ScanStatusLabel";
			//
			// HintLabel
			//
			this.HintLabel.AutoSize = true;
			this.HintLabel.Location = new Point(30, 200);
			this.HintLabel.Name = "HintLabel";
			//
			// BandLabel
			//
			this.BandLabel.AutoSize = true;
			this.BandLabel.Location = new Point(30, 230);
			this.BandLabel.Name = "BandLabel";
			this.BandLabel.Text = "Band";
			//
			// BandCombo
			//
			this.BandCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			this.BandCombo.Location = new Point(170, 227);
			this.BandCombo.Name = "BandCombo";
			this.BandCombo.Size = new Size(200, 21);
			//
			// EapMethodLabel
			//
			this.EapMethodLabel.AutoSize = true;
			this.EapMethodLabel.Location = new Point(30, 262);
			this.EapMethodLabel.Name = "EapMethodLabel";
			this.EapMethodLabel.Text = "EAP method";
			//
			// EapMethodCombo
			//
			this.EapMethodCombo.Location = new Point(170, 259);
			this.EapMethodCombo.Name = "EapMethodCombo";
			this.EapMethodCombo.Size = new Size(200, 21);
			this.EapMethodCombo.Items.AddRange(new object[] { "PEAP", "TTLS", "TLS" });
			//
			// EapMethodWarningLabel
			//
			this.EapMethodWarningLabel.AutoSize = true;
			this.EapMethodWarningLabel.ForeColor = Color.Red;
			this.EapMethodWarningLabel.Location = new Point(380, 262);
			this.EapMethodWarningLabel.Name = "EapMethodWarningLabel";
			this.EapMethodWarningLabel.Text = "!";
			//
			// EapIdentityLabel
			//
			this.EapIdentityLabel.AutoSize = true;
			this.EapIdentityLabel.Location = new Point(30, 294);
			this.EapIdentityLabel.Name = "EapIdentityLabel";
			this.EapIdentityLabel.Text = "Identity";
			//
			// EapIdentityTextBox
			//
			this.EapIdentityTextBox.Location = new Point(170, 291);
			this.EapIdentityTextBox.Name = "EapIdentityTextBox";
			this.EapIdentityTextBox.Size = new Size(200, 20);
			//
			// EapIdentityWarningLabel
			//
			this.EapIdentityWarningLabel.AutoSize = true;
			this.EapIdentityWarningLabel.ForeColor = Color.Red;
			this.EapIdentityWarningLabel.Location = new Point(380, 294);
			this.EapIdentityWarningLabel.Name = "EapIdentityWarningLabel";
			this.EapIdentityWarningLabel.Text = "!";
			//
			// ScanProgressPage
			//
			this.ScanProgressPage.Title = "Scanning";
			//
			// InterfacePage
			//
			this.InterfacePage.Title = "Interface";
			//
			// ManualConfigPage
			//
			this.ManualConfigPage.ContentArea.Controls.Add(this.PortLabel);
			this.ManualConfigPage.ContentArea.Controls.Add(this.PortTextBox);
			this.ManualConfigPage.Title = "Service port";
			//
			// PortLabel
			//
			this.PortLabel.AutoSize = true;
			this.PortLabel.Location = new Point(30, 30);
			this.PortLabel.Name = "PortLabel";
			this.PortLabel.Text = "Port";
			//
			// PortTextBox
			//
			this.PortTextBox.Location = new Point(170, 27);
			this.PortTextBox.Name = "PortTextBox";
			this.PortTextBox.Size = new Size(100, 20);
			this.PortTextBox.Text = "8099";
			//
			// CredentialsPage
			//
			this.CredentialsPage.ContentArea.Controls.Add(this.NewSsidLabel);
			this.CredentialsPage.ContentArea.Controls.Add(this.NewSsidTextBox);
			this.CredentialsPage.ContentArea.Controls.Add(this.NewSsidConfirmLabel);
			this.CredentialsPage.ContentArea.Controls.Add(this.NewSsidConfirmTextBox);
			this.CredentialsPage.ContentArea.Controls.Add(this.SsidMismatchLabel);
			this.CredentialsPage.ContentArea.Controls.Add(this.ValidationLabel);
			this.CredentialsPage.Title = "New SSID";
			//
			// NewSsidLabel
			//
			this.NewSsidLabel.AutoSize = true;
			this.NewSsidLabel.Location = new Point(30, 30);
			this.NewSsidLabel.Name = "NewSsidLabel";
			this.NewSsidLabel.Text = "New SSID";
			//
			// NewSsidTextBox
			//
			this.NewSsidTextBox.Location = new Point(170, 27);
			this.NewSsidTextBox.Name = "NewSsidTextBox";
			this.NewSsidTextBox.Size = new Size(300, 20);
			//
			// NewSsidConfirmLabel
			//
			this.NewSsidConfirmLabel.AutoSize = true;
			this.NewSsidConfirmLabel.Location = new Point(30, 65);
			this.NewSsidConfirmLabel.Name = "NewSsidConfirmLabel";
			this.NewSsidConfirmLabel.Text = "Confirm SSID";
			//
			// NewSsidConfirmTextBox
			//
			this.NewSsidConfirmTextBox.Location = new Point(170, 62);
			this.NewSsidConfirmTextBox.Name = "NewSsidConfirmTextBox";
			this.NewSsidConfirmTextBox.Size = new Size(300, 20);
			//
			// SsidMismatchLabel
			//
			this.SsidMismatchLabel.AutoSize = true;
			this.SsidMismatchLabel.ForeColor = Color.Red;
			this.SsidMismatchLabel.Location = new Point(170, 95);
			this.SsidMismatchLabel.Name = "SsidMismatchLabel";
			this.SsidMismatchLabel.Visible = false;
			this.SsidMismatchLabel.Text = "The two SSIDs differ";
			//
			// ValidationLabel
			//
			this.ValidationLabel.AutoSize = true;
			this.ValidationLabel.ForeColor = Color.Red;
			this.ValidationLabel.Location = new Point(170, 120);
			this.ValidationLabel.Name = "ValidationLabel";
			this.ValidationLabel.Visible = false;
			this.ValidationLabel.Text = "The SSID is longer than 32 bytes";
			//
			// ConnectingPage
			//
			this.ConnectingPage.Title = "Connecting";
			//
			// ApplyPage
			//
			this.ApplyPage.ContentArea.Controls.Add(this.LoadingPicture);
			this.ApplyPage.Title = "Writing the configuration";
			//
			// LoadingPicture
			//
			this.LoadingPicture.Image = ImageResources.Loading;
			this.LoadingPicture.Location = new Point(30, 30);
			this.LoadingPicture.Name = "LoadingPicture";
			this.LoadingPicture.Size = new Size(64, 64);
			this.LoadingPicture.Visible = false;
			//
			// FinishPage
			//
			this.FinishPage.ContentArea.Controls.Add(this.StatusIconPictureBox);
			this.FinishPage.ContentArea.Controls.Add(this.ResultLabel);
			this.FinishPage.ContentArea.Controls.Add(this.DescriptionLabel);
			this.FinishPage.Title = "Result";
			//
			// StatusIconPictureBox
			//
			this.StatusIconPictureBox.Location = new Point(30, 30);
			this.StatusIconPictureBox.Name = "StatusIconPictureBox";
			this.StatusIconPictureBox.Size = new Size(48, 48);
			this.StatusIconPictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
			//
			// ResultLabel
			//
			this.ResultLabel.AutoSize = true;
			this.ResultLabel.Location = new Point(100, 30);
			this.ResultLabel.Name = "ResultLabel";
			//
			// DescriptionLabel
			//
			this.DescriptionLabel.AutoSize = true;
			this.DescriptionLabel.Location = new Point(100, 150);
			this.DescriptionLabel.Name = "DescriptionLabel";
			//
			// CompletionPage
			//
			this.CompletionPage.Title = "Done";
			//
			// Mainform
			//
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(Mainform.DefaultWidth, 520);
			this.Controls.Add(this.Wizard);
			this.Icon = ImageResources.WifiWizard;
			this.Name = "Mainform";
			this.Text = "WifiWizard";
			this.Load += new EventHandler(this.HandleFormLoad);
			this.Shown += new EventHandler(this.HandleShown);
			this.FormClosing += new FormClosingEventHandler(this.HandleFormClosing);
			this.HelpRequested += new HelpEventHandler(this.HandleHelpRequested);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// The path is built afresh on each read from the user's local application data folder.
		/// SaveProfilesAsync creates the folders before writing.
		/// </summary>
		private static string ProfilesPath
		{
			get
			{
				return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DraveFen", "WifiWizard", "profiles.json");
			}
		}

		/// <summary>
		/// Reads the file only while Profiles is null; later calls return the cached array even if
		/// the file changes. A missing file gives an empty array.
		/// </summary>
		private static AppLinks.NetworkProfile[] LoadProfiles()
		{
			if (Mainform.Profiles == null)
			{
				Mainform.Profiles = File.Exists(Mainform.ProfilesPath) ? JsonConvert.DeserializeObject<AppLinks.NetworkProfile[]>(File.ReadAllText(Mainform.ProfilesPath)) : new AppLinks.NetworkProfile[0];
			}
			return Mainform.Profiles;
		}

		/// <summary>
		/// Maps the combo index straight onto Profiles, so it depends on ShowProfiles having filled
		/// the combo from that same array. With nothing selected, index -1, it returns null.
		/// </summary>
		private AppLinks.NetworkProfile SelectedProfile()
		{
			return (this.PresetCombo.SelectedIndex < 0) ? null : Mainform.Profiles[this.PresetCombo.SelectedIndex];
		}

		/// <summary>
		/// Builds a profile from the ConnectPage fields and stores it in the cached Profiles only;
		/// the file is written by SaveProfilesAsync. An empty SSID or passphrase shows the mismatch
		/// text and adds nothing.
		/// </summary>
		private void HandleAddProfileClick(object sender, EventArgs e)
		{
			if (this.ProfileSsidTextBox.Text.Length == 0 || this.ProfilePassphraseTextBox.Text.Length == 0)
			{
				this.PassphraseMismatchLabel.Text = Mainform.NamePasswordMismatchText;
				return;
			}
			this.PassphraseMismatchLabel.Text = string.Empty;
			AppLinks.NetworkProfile profile = new AppLinks.NetworkProfile();
			profile.Name = this.ProfileSsidTextBox.Text;
			profile.Ssid = this.ProfileSsidTextBox.Text;
			profile.Passphrase = this.ProfilePassphraseTextBox.Text;
			// The stored security value is the combo index, -1 when nothing is picked. An index of
			// 3, Enterprise, later makes ConfirmPage show the EAP fields.
			profile.Security = this.SecurityCombo.SelectedIndex;
			List<AppLinks.NetworkProfile> profiles = new List<AppLinks.NetworkProfile>(Mainform.LoadProfiles());
			// Profiles are keyed by name, which is the SSID. Adding "Home" twice replaces the
			// first entry at its position instead of adding a second one, so existing combo
			// indexes stay valid.
			int index = profiles.FindIndex(p => p.Name == profile.Name);
			if (index < 0)
			{
				profiles.Add(profile);
			}
			else
			{
				profiles[index] = profile;
			}
			// The new profile name becomes PresetProfile, so ShowProfiles selects it when
			// PresetPage opens.
			Mainform.Profiles = profiles.ToArray();
			Mainform.PresetProfile = profile.Name;
		}

		/// <summary>
		/// Adds the current ConnectPage entry if it is complete, then serializes the whole cached
		/// profile list on the UI thread before the write starts.
		/// </summary>
		private async Task SaveProfilesAsync()
		{
			if (this.ProfileSsidTextBox.Text.Length > 0 && this.ProfilePassphraseTextBox.Text.Length > 0)
			{
				this.HandleAddProfileClick(null, null);
			}
			string json = JsonConvert.SerializeObject(Mainform.LoadProfiles());
			string path = Mainform.ProfilesPath;
			// The file is written off the UI thread; the page changes once it is saved.
			await Task.Run(delegate
			{
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				File.WriteAllText(path, json);
			});
			this.Wizard.SelectedPage = this.PresetPage;
		}

		/// <summary>
		/// Refills the combo in Profiles order. Setting SelectedIndex raises HandlePresetChanged,
		/// which copies the chosen SSID into the network filter.
		/// </summary>
		private void ShowProfiles()
		{
			this.PresetCombo.Items.Clear();
			foreach (AppLinks.NetworkProfile profile in Mainform.LoadProfiles())
			{
				this.PresetCombo.Items.Add(profile.Name);
			}
			if (this.PresetCombo.Items.Count > 0)
			{
				// If PresetProfile is not in the list, IndexOf returns -1 and Math.Max turns it
				// into 0, which selects the first profile.
				this.PresetCombo.SelectedIndex = Math.Max(this.PresetCombo.Items.IndexOf(Mainform.PresetProfile), 0);
			}
		}

		/// <summary>
		/// Shows the selected profile's SSID and uses it as the network filter text. The filter
		/// only triggers a rescan while ConfirmPage is current.
		/// </summary>
		private void HandlePresetChanged(object sender, EventArgs e)
		{
			AppLinks.NetworkProfile profile = this.SelectedProfile();
			this.PresetNameLabel.Text = (profile == null) ? string.Empty : profile.Ssid;
			this.ScanFilterTextBox.Text = this.PresetNameLabel.Text;
		}

		/// <summary>
		/// Called by the timer on a thread-pool thread and directly by ShowDevices on the UI
		/// thread. Both write the same static arrays.
		/// </summary>
		private void ScanDevices(object state)
		{
			Mainform.Devices = DeviceScanner.Scan(out Mainform.InterfaceTypes);
		}

		/// <summary>
		/// Rescans synchronously and rebuilds one check box per device. Each box's Tag holds its
		/// handle, which CheckedDevices reads back.
		/// </summary>
		private void ShowDevices()
		{
			this.ScanDevices(null);
			Mainform.ScanCache = null;
			Mainform.HasDeviceSelected = false;
			this.DeviceScrollPanel.Controls.Clear();
			foreach (DraveFenHandle device in Mainform.Devices)
			{
				RadCheckBox box = new RadCheckBox();
				box.AutoSize = true;
				// Boxes are placed 25 pixels apart by the current child count: the third box, with
				// two already added, sits at y = 10 + 2*25 = 60.
				box.Location = new Point(10, 10 + this.DeviceScrollPanel.Controls.Count * 25);
				box.Tag = device;
				box.Text = device.Serial + "   " + device.Description;
				box.CheckedChanged += new EventHandler(this.HandleDeviceChecked);
				this.DeviceScrollPanel.Controls.Add(box);
			}
			if (Mainform.Devices.Length == 0)
			{
				this.ShowSerialStatus();
			}
			else
			{
				this.ClearStatus();
			}
		}

		/// <summary>
		/// Collects the Tag handle of every checked box. The loop casts each child to RadCheckBox,
		/// so the panel must hold only the boxes ShowDevices adds.
		/// </summary>
		private List<DraveFenHandle> CheckedDevices()
		{
			List<DraveFenHandle> devices = new List<DraveFenHandle>();
			foreach (RadCheckBox box in this.DeviceScrollPanel.Controls)
			{
				if (box.Checked)
				{
					devices.Add((DraveFenHandle)box.Tag);
				}
			}
			return devices;
		}

		private void HandleDeviceChecked(object sender, EventArgs e)
		{
			Mainform.HasDeviceSelected = this.CheckedDevices().Count > 0;
		}

		/// <summary>
		/// Sets every box to the same state and updates HasDeviceSelected directly to match.
		/// </summary>
		private void CheckAllDevices(bool selected)
		{
			foreach (RadCheckBox box in this.DeviceScrollPanel.Controls)
			{
				box.Checked = selected;
			}
			Mainform.HasDeviceSelected = selected;
		}

		/// <summary>
		/// Confirms that every checked device is still attached by comparing serial numbers against
		/// a fresh scan. With no devices checked, the scan still runs but the result is true.
		/// </summary>
		private bool CheckedDevicesAttached()
		{
			// The attached devices are probed at most once a second.
			if (DateTime.Now - Mainform.LastProbeTime < TimeSpan.FromSeconds(1.0))
			{
				return true;
			}
			Mainform.LastProbeTime = DateTime.Now;
			ScannedType[] types;
			List<string> attached = new List<string>();
			foreach (DraveFenHandle device in DeviceScanner.Scan(out types))
			{
				attached.Add(device.Serial);
			}
			// One missing serial is enough: the method clears HasDeviceSelected and returns false,
			// and the navigation handlers then send the wizard back to DeviceSelectionPage.
			foreach (DraveFenHandle device in this.CheckedDevices())
			{
				if (!attached.Contains(device.Serial))
				{
					Mainform.HasDeviceSelected = false;
					return false;
				}
			}
			return true;
		}

		private void HideEapWarnings()
		{
			this.EapIdentityWarningLabel.Visible = false;
			this.EapMethodWarningLabel.Visible = false;
		}

		/// <summary>
		/// Lists each network in ScanResults as its label and last result in dBm. With append
		/// false, earlier rows are removed first.
		/// </summary>
		private void ShowNetworks(bool append)
		{
			if (!append)
			{
				this.ScanScrollPanel.Controls.Clear();
			}
			foreach (SessionState network in Mainform.ScanResults)
			{
				Label label = new Label();
				label.AutoSize = true;
				// Rows are spaced 22 pixels by child count; the fourth row starts at y = 5 + 3*22
				// = 71.
				label.Location = new Point(10, 5 + this.ScanScrollPanel.Controls.Count * 22);
				label.Text = network.Label + "   " + network.LastResult + " dBm";
				this.ScanScrollPanel.Controls.Add(label);
			}
		}

		private void ShowNetworkCount()
		{
			this.ScanStatusLabel.Text = string.Format("{0} networks found", Mainform.ScanResults.Count);
		}

		/// <summary>
		/// Shows the EAP method and identity fields only when the selected profile's security is 3,
		/// the Enterprise entry. The hint icon is shown only when no networks were found.
		/// </summary>
		private void ShowEapFieldsAndHint()
		{
			AppLinks.NetworkProfile profile = this.SelectedProfile();
			bool enterprise = profile != null && profile.Security == 3;
			this.EapMethodLabel.Visible = enterprise;
			this.EapMethodCombo.Visible = enterprise;
			this.EapIdentityLabel.Visible = enterprise;
			this.EapIdentityTextBox.Visible = enterprise;
			this.HintIconPictureBox.Visible = Mainform.ScanResults.Count == 0;
			if (Mainform.ScanResults.Count == 0)
			{
				this.ShowHint();
			}
			else
			{
				this.ClearHint();
			}
		}

		private void HandleHintClick(object sender, EventArgs e)
		{
			this.ScanFilterTextBox.Visible = true;
		}

		/// <summary>
		/// Re-runs the network search whenever the filter text changes, including changes made by
		/// HandlePresetChanged. It does nothing off ConfirmPage.
		/// </summary>
		private void HandleFilterChanged(object sender, EventArgs e)
		{
			if (Mainform.IsScanPage)
			{
				Mainform.ScanResults = NetworkHelper.FindNetworks(this.ScanFilterTextBox, ref Mainform.ScanCache);
				this.ShowNetworks(false);
				this.ShowNetworkCount();
				this.ShowEapFieldsAndHint();
			}
		}

		/// <summary>
		/// Returns 0 when the EAP fields are hidden, because only enterprise profiles need them.
		/// Returns 2 if either field is empty, and 1 if the method has fewer than 2 characters or
		/// the identity fewer than 5. For example, "TLS" with identity "abc" gives 1.
		/// </summary>
		private byte CheckEapFields()
		{
			if (!this.EapMethodCombo.Visible)
			{
				return 0;
			}
			if (this.EapMethodCombo.Text.Length == 0 || this.EapIdentityTextBox.Text.Length == 0)
			{
				return 2;
			}
			if (this.EapMethodCombo.Text.Length < 2 || this.EapIdentityTextBox.Text.Length < 5)
			{
				return 1;
			}
			return 0;
		}

		/// <summary>
		/// Merges settings into PendingConfig. Keys already present take the new values, so a later
		/// call overrides an earlier one.
		/// </summary>
		private static void AddConfig(JObject settings)
		{
			JObject config = JObject.Parse(Mainform.PendingConfig);
			config.Merge(settings);
			Mainform.PendingConfig = config.ToString(Formatting.None);
		}

		/// <summary>
		/// Starts a fresh configuration, which drops any keys added before. StartNetworkConfig
		/// therefore rebuilds the network part from scratch each time ConfirmPage or
		/// ScanProgressPage moves on.
		/// </summary>
		private void StartConfig()
		{
			Mainform.PendingConfig = new JObject
			{
				{ "Mode", Mainform.CurrentMode.ToString() },
				{ "Server", AppSettings.ServiceId },
				{ "Ia", AppSettings.ia }
			}.ToString(Formatting.None);
		}

		private void StartNetworkConfig()
		{
			this.StartConfig();
			// With no profile selected, an empty profile supplies the SSID, passphrase and
			// security values.
			AppLinks.NetworkProfile profile = this.SelectedProfile() ?? new AppLinks.NetworkProfile();
			Mainform.AddConfig(new JObject
			{
				{ "AutoStart", this.AutoStartCheck.Checked },
				{ "ManualStart", this.ManualStartCheck.Checked },
				{ "Band", this.BandCombo.SelectedIndex },
				{ "Ssid", profile.Ssid },
				{ "Passphrase", profile.Passphrase },
				{ "Security", profile.Security },
				{ "Eap", this.EapMethodCombo.Text },
				{ "Identity", this.EapIdentityTextBox.Text }
			});
		}

		/// <summary>
		/// int.Parse does not guard the text itself; HandleNextNavigation calls this only after
		/// IsBadNumber has accepted the port.
		/// </summary>
		private void AddPortConfig(bool direct)
		{
			Mainform.AddConfig(new JObject
			{
				{ "Port", int.Parse(this.PortTextBox.Text) },
				{ "Direct", direct }
			});
		}

		/// <summary>
		/// An empty new SSID adds no key, leaving any earlier NewSsid value in place.
		/// </summary>
		private void AddNewSsidConfig()
		{
			if (this.NewSsidTextBox.Text.Length > 0)
			{
				Mainform.AddConfig(new JObject { { "NewSsid", this.NewSsidTextBox.Text } });
			}
		}

		/// <summary>
		/// Encodes the whole configuration as UTF-8.
		/// </summary>
		private void EncodeConfig()
		{
			Mainform.ConfigBytes = Encoding.UTF8.GetBytes(Mainform.PendingConfig);
			// A 2161-byte configuration is over the 2160-byte limit and becomes null, so
			// WriteDevices marks every device as not written.
			if (Mainform.ConfigBytes.Length > Mainform.MaxPayloadSize)
			{
				Mainform.ConfigBytes = null;
			}
		}

		/// <summary>
		/// Empty text returns the required flag. Otherwise the value must parse as an int between 1
		/// and max: with max 65535, "8099" passes while "0" and "65536" fail.
		/// </summary>
		private bool IsBadNumber(RadTextBoxControl box, int max, bool required)
		{
			int value;
			if (box.Text.Length == 0)
			{
				return required;
			}
			return !int.TryParse(box.Text, out value) || value < 1 || value > max;
		}

		/// <summary>
		/// Counts UTF-8 bytes, not characters: eleven 3-byte characters make 33 bytes and fail,
		/// even though 11 characters is short.
		/// </summary>
		private bool IsSsidTooLong(RadTextBoxControl box)
		{
			return Encoding.UTF8.GetByteCount(box.Text) > 32;
		}

		/// <summary>
		/// Runs on the worker thread started from ApplyPage. Every control access goes through
		/// Invoke onto the UI thread, including reading the checked devices and showing the
		/// password dialog.
		/// </summary>
		private void WriteDevices()
		{
			base.Invoke(new MethodInvoker(delegate
			{
				this.LoadingPicture.Visible = true;
				this.BringLoadingToFront();
			}));
			// The configuration is encoded again from PendingConfig, so the bytes reflect the last
			// change made before ApplyPage appeared.
			this.EncodeConfig();
			Mainform.IsRetryNeeded = false;
			Mainform.StatusLines = new string[5];
			int line = 0;
			// The checked list is read once at the start, so checking or unchecking devices during
			// the write has no effect on it.
			foreach (DraveFenHandle device in (List<DraveFenHandle>)base.Invoke(new Func<List<DraveFenHandle>>(this.CheckedDevices)))
			{
				bool written = false;
				// A protected device asks for its password once; a declined dialog skips it.
				if (string.IsNullOrEmpty(device.Password) || Mainform.AcceptedPasswords.Contains(device.Password) || (DialogResult)base.Invoke(new Func<DialogResult>(delegate
				{
					Mainform.OwnerLeft = base.Left;
					Mainform.OwnerTop = base.Top;
					using (Password dialog = new Password(device.Password, device.Description, device.Serial))
					{
						return dialog.ShowDialog(this);
					}
				})) == DialogResult.OK)
				{
					try
					{
						// With no payload, or when Write throws, written stays false and the
						// device counts as failed.
						if (Mainform.ConfigBytes != null)
						{
							device.Write(Mainform.ConfigBytes);
							written = true;
						}
					}
					catch
					{
					}
				}
				// One failed device is enough to make IsRetryNeeded true for the whole run.
				Mainform.IsRetryNeeded |= !written;
				// Only the first five devices get a status line. With seven devices, the sixth and
				// seventh still affect IsRetryNeeded but are not listed.
				if (line < Mainform.StatusLines.Length)
				{
					Mainform.StatusLines[line++] = device.Serial + " " + device.Description + ": " + (written ? "written" : "not written");
				}
			}
			base.Invoke(new MethodInvoker(delegate
			{
				this.HideLoadingPicture();
				this.ShowFinishPage();
			}));
		}

		/// <summary>
		/// Fills FinishPage from the writer's results, joining only the status lines that were
		/// filled.
		/// </summary>
		private void ShowResults()
		{
			this.ResultLabel.Text = string.Join(Mainform.LineBreak, Array.FindAll(Mainform.StatusLines, text => text != null));
			// The green tick appears only when every checked device was written.
			this.StatusIconPictureBox.Image = Mainform.IsRetryNeeded ? ImageResources.RedCross : ImageResources.GreenTick;
			if (Mainform.IsRetryNeeded)
			{
				this.ShowMessage();
			}
		}
	}
}
