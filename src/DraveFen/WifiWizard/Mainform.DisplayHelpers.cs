/*
 * Small helpers for Mainform's wizard that set or clear label text from localized strings, show or
 * hide the loading picture, and change the selected wizard page. The advance helpers set the page
 * through Instance.Wizard, while ShowFinishPage sets this form's own Wizard.
 */
using System;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Text;
using System.Runtime.Versioning;
using Newtonsoft.Json;
using System.Net.NetworkInformation;
using Core;

namespace DraveFen.WifiWizard
{
    public partial class Mainform
    {
        #region "Local Definitions"
        /// <summary>
        /// Moves to ConfirmPage only while DeviceSelectionPage is showing; on any other page a call
        /// does nothing.
        /// </summary>
        private void AdvanceFromDeviceSelectionPage()
        {
            if (Instance.Wizard.SelectedPage == DeviceSelectionPage)
                Instance.Wizard.SelectedPage = ConfirmPage;
        }

        /// <summary>
        /// Clears the label by assigning an empty string, not null.
        /// </summary>
        private void ClearStatus()
        {
            DeviceStatusLabel.Text = "";
        }

        private void ClearHint()
        {
            HintLabel.Text = "";
        }

        /// <summary>
        /// Overwrites DescriptionLabel with a localized string looked up through LocalStrings.
        /// </summary>
        private void ShowMessage()
        {
            DescriptionLabel.Text = LocalStrings.GetString(StringTable.fr(12361));
        }

        /// <summary>
        /// Raises LoadingPicture in the z-order so it draws over sibling controls that overlap it.
        /// </summary>
        private void BringLoadingToFront()
        {
            LoadingPicture.BringToFront();
        }

        private void HideLoadingPicture()
        {
            LoadingPicture.Visible = false;
        }
        #endregion

        private void HideLoadingIndicator()
        {
            LoadingPicture.Visible = false;
        }

        /// <summary>
        /// Same guard as AdvanceFromDeviceSelectionPage: changes page only from DeviceSelectionPage.
        /// </summary>
        private void AdvanceFromDeviceSelectionPageRetry()
        {
            if (Instance.Wizard.SelectedPage == DeviceSelectionPage)
                Instance.Wizard.SelectedPage = ConfirmPage;
        }

        private void ShowSerialStatusFallback()
        {
            // The localized text contains a placeholder token that is swapped for WifiDeviceText.
            DeviceStatusLabel.Text = LocalStrings.GetString(StringTable.fr(3273)).Replace(StringTable.fr(2365), WifiDeviceText);
        }

        private void ShowHint()
        {
            HintLabel.Text = LocalStrings.GetString(StringTable.fr(12322));
        }

        /// <summary>
        /// If WifiDeviceText is null, String.Replace removes the token instead of inserting text.
        /// </summary>
        private void ShowSerialStatus()
        {
            DeviceStatusLabel.Text = LocalStrings.GetString(StringTable.fr(3273)).Replace(StringTable.fr(2365), WifiDeviceText);
        }

        private void HideLoadingOverlay()
        {
            LoadingPicture.Visible = false;
        }

        /// <summary>
        /// Jumps straight to FinishPage from whatever page is selected, with no guard on the
        /// current page.
        /// </summary>
        private void ShowFinishPage()
        {
            Wizard.SelectedPage = FinishPage;
        }
    }
}
