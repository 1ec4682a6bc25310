/*
 * Copies the settings of an EmailFilter into this panel's check boxes and multi-line text boxes,
 * and copies them back. LoadSettings fills every control from the filter, and SaveSettings writes
 * every control back to the filter before calling the base class. The Filter object must really be
 * an EmailFilter, or the cast gives null and the first property access throws. Each option's text
 * box is editable only while its check box is ticked, and the domain sub-options depend on the "no
 * duplicate domains" box. The last non-empty removal word list is kept in application settings and
 * put back whenever that box is found empty.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Engine.MultiThreading.WebScraper.Filters;
using Engine.MultiThreading.WebScraper.GUI.Properties;

namespace Engine.MultiThreading.WebScraper.GUI.Controls
{
    public partial class EmailFilterControl : BaseFilterControl
    {
        #region Constructor...
        public EmailFilterControl()
        {
            InitializeComponent();
        }
        #endregion

        #region Load/Save Settings...
        public override void LoadSettings()
        {
            try
            {
                // The base class runs first, so the fields it sets up are ready before the filter
                // values are shown.
                base.LoadSettings();

                // The as-cast yields null for any other filter type, so the following lines would
                // throw instead of loading partially.
                EmailFilter emailFilter = (Filter as EmailFilter);

                chbRemoveDuplicates.Checked = emailFilter.RemoveDuplicates;

                chbNoDuplicateDomains.Checked = emailFilter.IsNoDuplicateDomains;

                chbExceptMailServices.Checked = emailFilter.IsExceptMailServices;
                edtExceptMailServices.Text = emailFilter.GetMultiLineStringFromList(emailFilter.ExceptMailServices);

                chbPreferences.Checked = emailFilter.IsPreferences;
                edtPreferences.Text = emailFilter.GetMultiLineStringFromList(emailFilter.Preferences);

                chbNoDuplicateUrlDomains.Checked = emailFilter.IsNoDuplicateUrlDomains;
                chbCollectDomainsWoEmails.Checked = emailFilter.IsCollectDomainsWithoutEmails;

                chbEachEmailMustMatchUrlDomain.Checked = emailFilter.IsEachEmailMustMatchUrlDomain;

                chbRemoveAddressInTheseDomains.Checked = emailFilter.IsRemoveAddressInTheseDomains;
                edtRemoveAddressInTheseDomains.Text = emailFilter.GetMultiLineStringFromList(emailFilter.RemoveAddressInTheseDomains);

                chbRemoveAddressIfItContainsWords.Checked = emailFilter.IsRemoveAddressIfItContainsWords;
                edtRemoveAddressIfItContainsWords.Text = emailFilter.GetMultiLineStringFromList(emailFilter.RemoveAddressIfItContainsWords);

                chbIncludeAddressIfItContainsWords.Checked = emailFilter.IsIncludeAddressIfItContainsWords;
                edtIncludeAddressIfItContainsWords.Text = emailFilter.GetMultiLineStringFromList(emailFilter.IncludeAddressIfItContainsWords);

                chbIncludeAddressIfPageTitleContainsWords.Checked = emailFilter.IsIncludeAddressIfPageTitleContainsWords;
                edtIncludeAddressIfPageTitleContainsWords.Text = emailFilter.GetMultiLineStringFromList(emailFilter.IncludeAddressIfPageTitleContainsWords);

                // An empty loaded remove-words list is replaced by the last remembered list, so
                // the words the user saved earlier come back.
                if (String.IsNullOrEmpty(edtRemoveAddressIfItContainsWords.Text))
                {
                    edtRemoveAddressIfItContainsWords.Text = Settings.Default.FilterRemoveAddresPrevios;
                }
            }
            finally
            {
                // Clearing the flag in finally makes the CheckedChanged handlers react to user
                // clicks again, even if loading threw part way.
                isLoadSettings = false;
            }
        }

        public override void SaveSettings()
        {
            // Every list is rebuilt from the text of its box, whether or not the matching check
            // box is ticked, so the hidden lists keep their text for later.
            EmailFilter emailFilter = (Filter as EmailFilter);

            emailFilter.RemoveDuplicates = chbRemoveDuplicates.Checked;

            emailFilter.IsNoDuplicateDomains = chbNoDuplicateDomains.Checked;

            emailFilter.IsExceptMailServices = chbExceptMailServices.Checked;
            emailFilter.FillListFromMultiLineStrings(emailFilter.ExceptMailServices, edtExceptMailServices.Text);

            emailFilter.IsPreferences = chbPreferences.Checked;
            emailFilter.FillListFromMultiLineStrings(emailFilter.Preferences, edtPreferences.Text);

            emailFilter.IsNoDuplicateUrlDomains = chbNoDuplicateUrlDomains.Checked;
            emailFilter.IsCollectDomainsWithoutEmails = chbCollectDomainsWoEmails.Checked;

            emailFilter.IsEachEmailMustMatchUrlDomain = chbEachEmailMustMatchUrlDomain.Checked;

            emailFilter.IsRemoveAddressInTheseDomains = chbRemoveAddressInTheseDomains.Checked;
            emailFilter.FillListFromMultiLineStrings(emailFilter.RemoveAddressInTheseDomains, edtRemoveAddressInTheseDomains.Text);

            emailFilter.IsRemoveAddressIfItContainsWords = chbRemoveAddressIfItContainsWords.Checked;
            emailFilter.FillListFromMultiLineStrings(emailFilter.RemoveAddressIfItContainsWords, edtRemoveAddressIfItContainsWords.Text);

            emailFilter.IsIncludeAddressIfItContainsWords = chbIncludeAddressIfItContainsWords.Checked;
            emailFilter.FillListFromMultiLineStrings(emailFilter.IncludeAddressIfItContainsWords, edtIncludeAddressIfItContainsWords.Text);

            emailFilter.IsIncludeAddressIfPageTitleContainsWords = chbIncludeAddressIfPageTitleContainsWords.Checked;
            emailFilter.FillListFromMultiLineStrings(emailFilter.IncludeAddressIfPageTitleContainsWords, edtIncludeAddressIfPageTitleContainsWords.Text);

            // Only a non-empty list is remembered, so clearing the box never erases the saved
            // fallback list.
            if (!String.IsNullOrEmpty(edtRemoveAddressIfItContainsWords.Text))
            {
                Settings.Default.FilterRemoveAddresPrevios = edtRemoveAddressIfItContainsWords.Text;
            }

            // The base class runs last, after the filter already holds the new values.
            base.SaveSettings();
        }
        #endregion

        #region protected virtual...
        /// <summary>
        /// Works out the enabled and read-only state of every control from the read-only flag and
        /// the current check marks. For example, with value false and "no duplicate domains"
        /// unticked, the mail-service and preference check boxes stay disabled. Each text box is
        /// editable only when value is false and its own box is ticked (and, for those two, the
        /// "no duplicate domains" box too).
        /// </summary>
        protected override void SetIsReadOnly(bool value)
        {
            chbNoDuplicateDomains.Enabled = !value;
            chbExceptMailServices.Enabled = !value && chbNoDuplicateDomains.Checked;
            edtExceptMailServices.ReadOnly = value || !chbNoDuplicateDomains.Checked || !chbExceptMailServices.Checked;
            chbPreferences.Enabled = !value && chbNoDuplicateDomains.Checked;
            edtPreferences.ReadOnly = value || !chbNoDuplicateDomains.Checked || !chbPreferences.Checked;
            chbNoDuplicateUrlDomains.Enabled = !value;
            chbCollectDomainsWoEmails.Enabled = !value;
            chbEachEmailMustMatchUrlDomain.Enabled = !value;
            chbRemoveAddressInTheseDomains.Enabled = !value;
            edtRemoveAddressInTheseDomains.ReadOnly = value || !chbRemoveAddressInTheseDomains.Checked;
            chbRemoveAddressIfItContainsWords.Enabled = !value;
            edtRemoveAddressIfItContainsWords.ReadOnly = value || !chbRemoveAddressIfItContainsWords.Checked;
            btnSpam.Enabled = !value && chbRemoveAddressIfItContainsWords.Checked;
            chbIncludeAddressIfItContainsWords.Enabled = !value;
            edtIncludeAddressIfItContainsWords.ReadOnly = value || !chbIncludeAddressIfItContainsWords.Checked;
            chbIncludeAddressIfPageTitleContainsWords.Enabled = !value;
            edtIncludeAddressIfPageTitleContainsWords.ReadOnly = value || !chbIncludeAddressIfPageTitleContainsWords.Checked;

            base.SetIsReadOnly(value);
        }
        #endregion

        #region Event Handlers...
        private void chbNoDuplicateDomains_CheckedChanged(object sender, EventArgs e)
        {
            // All the handlers below return early while settings load, so setting Checked from the
            // filter does not change other controls' state half way through.
            if (isLoadSettings) return;
            // Unticking the parent disables both sub-options and makes both text boxes read-only,
            // but leaves their own check marks as they were. Ticking it again restores editability
            // from those check marks.
            chbExceptMailServices.Enabled = chbNoDuplicateDomains.Checked;
            edtExceptMailServices.ReadOnly = !chbNoDuplicateDomains.Checked || !chbExceptMailServices.Checked;
            chbPreferences.Enabled = chbNoDuplicateDomains.Checked;
            edtPreferences.ReadOnly = !chbNoDuplicateDomains.Checked || !chbPreferences.Checked;
        }

        private void chbExceptMailServices_CheckedChanged(object sender, EventArgs e)
        {
            if (isLoadSettings) return;
            edtExceptMailServices.ReadOnly = !chbExceptMailServices.Checked;
        }

        private void chbPreference_CheckedChanged(object sender, EventArgs e)
        {
            if (isLoadSettings) return;
            edtPreferences.ReadOnly = !chbPreferences.Checked;
        }

        private void chbRemoveAddressInTheseDomains_CheckedChanged(object sender, EventArgs e)
        {
            if (isLoadSettings) return;
            edtRemoveAddressInTheseDomains.ReadOnly = !chbRemoveAddressInTheseDomains.Checked;
        }

        private void chbRemoveAddressIfItContainsWords_CheckedChanged(object sender, EventArgs e)
        {
            // The Spam button is useful only for the remove-words list, so it is enabled and
            // disabled together with that list's text box.
            if (isLoadSettings) return;
            edtRemoveAddressIfItContainsWords.ReadOnly = !chbRemoveAddressIfItContainsWords.Checked;
            btnSpam.Enabled = chbRemoveAddressIfItContainsWords.Checked;
        }

        private void btnSpam_Click(object sender, EventArgs e)
        {
            // A comma-separated built-in word list. Commas become line breaks because the text box
            // holds one entry per line.
            string words = "abuse.net,illegel.com,abuse,postmaster,root,junk,daemon,mailer-daemon,hostmaster,spam,remove,spamcop,removeme,postmstr,administration,antispam,nospam,.gov,test,spamcop.net";
            // The text box's contents are replaced, not added to.
            edtRemoveAddressIfItContainsWords.Text = words.Replace(",", Environment.NewLine);
        }

        private void chbIncludeAddressIfItContainsWords_CheckedChanged(object sender, EventArgs e)
        {
            if (isLoadSettings) return;
            edtIncludeAddressIfItContainsWords.ReadOnly = !chbIncludeAddressIfItContainsWords.Checked;
        }

        private void chbIncludeAddressIfPageTitleContainsWords_CheckedChanged(object sender, EventArgs e)
        {
            if (isLoadSettings) return;
            edtIncludeAddressIfPageTitleContainsWords.ReadOnly = !chbIncludeAddressIfPageTitleContainsWords.Checked;
        }
        #endregion

        private void edtRemoveAddressIfItContainsWords_Leave(object sender, EventArgs e)
        {
            // When focus leaves an emptied remove-words box, the remembered list is put back. The
            // user can therefore not leave this list empty while one is remembered.
            if (String.IsNullOrEmpty(edtRemoveAddressIfItContainsWords.Text))
            {
                edtRemoveAddressIfItContainsWords.Text = Settings.Default.FilterRemoveAddresPrevios;
            }
        }
    }
}
