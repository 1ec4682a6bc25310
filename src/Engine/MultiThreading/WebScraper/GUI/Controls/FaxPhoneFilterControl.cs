using System.Windows.Forms;
using Engine.MultiThreading.WebScraper.Filters;

namespace Engine.MultiThreading.WebScraper.GUI.Controls
{
	/// <summary>
	/// Represents UI control that implements composite tuning a FaxPhoneFilter filter.
	/// </summary>
	public partial class FaxPhoneFilterControl : BaseFilterControl
	{
        /// <summary>
        /// Initializes the new instance of the FaxPhoneFilterControl class.
        /// </summary>
        public FaxPhoneFilterControl()
            : this(true, true){}

        /// <summary>
        /// Initializes the new instance of the FaxPhoneFilterControl class.
        /// </summary>
        public FaxPhoneFilterControl(bool usesPhone, bool usesFax)
        {
            InitializeComponent();
            // Stays enabled if either kind is used.
            chbRemoveDuplicates.Enabled = usesPhone || usesFax;

            // Controls for an unused kind are only disabled; LoadSettings and SaveSettings still
            // read and write their values.
            lblPhoneMust.Enabled = usesPhone;
            edtPhoneMustContain.Enabled = usesPhone;
            chbPhoneMustDigits.Enabled = usesPhone;
            numPhoneDigits.Enabled = usesPhone;
            
            lblFaxMust.Enabled = usesFax;
            edtFaxMustContain.Enabled = usesFax;
            chbFaxMustDigits.Enabled = usesFax;
            numFaxDigits.Enabled = usesFax;
        }

        /// <summary>
        /// Loads the settings into the UI.
        /// </summary>
        public override void LoadSettings()
        {
            try
            {
                base.LoadSettings();

                // Filter must hold a FaxPhoneFilter, or filter is null here.
                var filter = Filter as FaxPhoneFilter;
                chbRemoveDuplicates.Checked = filter.IsRemoveDuplicates;
                edtPhoneMustContain.Text = filter.GetMultiLineStringFromList(filter.PhoneMustContain);
                chbPhoneMustDigits.Checked = filter.IsPhoneDigitsNumber;
                // NumericUpDown throws ArgumentOutOfRangeException for values outside 0 to 4000.
                numPhoneDigits.Value = filter.PhoneDigitsNumber;
                edtFaxMustContain.Text = filter.GetMultiLineStringFromList(filter.FaxMustContain);
                chbFaxMustDigits.Checked = filter.IsFaxDigitsNumber;
                numFaxDigits.Value = filter.FaxDigitsNumber;
            }
            finally
            {
                // Cleared even when loading throws partway.
                isLoadSettings = false;
            }
        }

        /// <summary>
        /// Saves the changed settings from the UI to the current filter.
        /// The <see cref="BaseFilterControl.Filter"/> property is not equal to null.
        /// </summary>
        public override void SaveSettings()
        {
            var filter = Filter as FaxPhoneFilter;
            filter.IsRemoveDuplicates = chbRemoveDuplicates.Checked;
            filter.FillListFromMultiLineStrings(filter.PhoneMustContain, edtPhoneMustContain.Text);
            filter.IsPhoneDigitsNumber = chbPhoneMustDigits.Checked;
            // No decimal places are set and the range is 0 to 4000, so the cast always fits an
            // int.
            filter.PhoneDigitsNumber = (int)numPhoneDigits.Value;
            filter.FillListFromMultiLineStrings(filter.FaxMustContain, edtFaxMustContain.Text);
            filter.IsFaxDigitsNumber = chbFaxMustDigits.Checked;
            filter.FaxDigitsNumber = (int)numFaxDigits.Value;
            // Runs after every field is written, so the base sees the new values.
            base.SaveSettings();
        }

        protected override void SetIsReadOnly(bool value)
        {
            // Disabling the panel disables all its children at once. Enabling it again restores
            // each child's own Enabled state set in the constructor.
            pnlMain.Enabled = !value;
            base.SetIsReadOnly(value);
        }
	}
}
