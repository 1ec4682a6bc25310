namespace Engine.MultiThreading.WebScraper.GUI.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    public sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// Mono gives a value taken from its default an empty serialized form, which Save would
        /// write; each value is assigned again first, so it is written as it is.
        /// </summary>
        public override void Save() {
            foreach (global::System.Configuration.SettingsPropertyValue value in this.PropertyValues) {
                value.PropertyValue = value.PropertyValue;
            }
            base.Save();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string RegExpEditorRegExp {
            get {
                return ((string)(this["RegExpEditorRegExp"]));
            }
            set {
                this["RegExpEditorRegExp"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://google.com")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string RegExpEditorLoadFromUrl {
            get {
                return ((string)(this["RegExpEditorLoadFromUrl"]));
            }
            set {
                this["RegExpEditorLoadFromUrl"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("316")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int FoundUrlsColumnWidthUrl {
            get {
                return ((int)(this["FoundUrlsColumnWidthUrl"]));
            }
            set {
                this["FoundUrlsColumnWidthUrl"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("316")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int FoundUrlsColumnWidthTitle {
            get {
                return ((int)(this["FoundUrlsColumnWidthTitle"]));
            }
            set {
                this["FoundUrlsColumnWidthTitle"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("316")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int BadUrlsColumnWidthUrl {
            get {
                return ((int)(this["BadUrlsColumnWidthUrl"]));
            }
            set {
                this["BadUrlsColumnWidthUrl"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("316")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int BadUrlsColumnWidthTitle {
            get {
                return ((int)(this["BadUrlsColumnWidthTitle"]));
            }
            set {
                this["BadUrlsColumnWidthTitle"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("36")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int SessionIDColumnWidth {
            get {
                return ((int)(this["SessionIDColumnWidth"]));
            }
            set {
                this["SessionIDColumnWidth"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("280")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int SessionTitleColumnWidth {
            get {
                return ((int)(this["SessionTitleColumnWidth"]));
            }
            set {
                this["SessionTitleColumnWidth"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("120")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int SessionStartedDateColumnWidth {
            get {
                return ((int)(this["SessionStartedDateColumnWidth"]));
            }
            set {
                this["SessionStartedDateColumnWidth"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("120")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int SessionPausedDateColumnWidth {
            get {
                return ((int)(this["SessionPausedDateColumnWidth"]));
            }
            set {
                this["SessionPausedDateColumnWidth"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("120")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int SessionStoppedDateColumnWidth {
            get {
                return ((int)(this["SessionStoppedDateColumnWidth"]));
            }
            set {
                this["SessionStoppedDateColumnWidth"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("292")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int ProcessingColumnWidthUrl {
            get {
                return ((int)(this["ProcessingColumnWidthUrl"]));
            }
            set {
                this["ProcessingColumnWidthUrl"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("182")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int ProcessingColumnWidthTitle {
            get {
                return ((int)(this["ProcessingColumnWidthTitle"]));
            }
            set {
                this["ProcessingColumnWidthTitle"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("86")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int ProcessingColumnWidthState {
            get {
                return ((int)(this["ProcessingColumnWidthState"]));
            }
            set {
                this["ProcessingColumnWidthState"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("86")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int ProcessingColumnWidthSize {
            get {
                return ((int)(this["ProcessingColumnWidthSize"]));
            }
            set {
                this["ProcessingColumnWidthSize"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("82")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int ProcessingColumnWidthDownloaded {
            get {
                return ((int)(this["ProcessingColumnWidthDownloaded"]));
            }
            set {
                this["ProcessingColumnWidthDownloaded"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Cyan")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Drawing.Color lightColorPanelBackColor {
            get {
                return ((global::System.Drawing.Color)(this["lightColorPanelBackColor"]));
            }
            set {
                this["lightColorPanelBackColor"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Yellow")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Drawing.Color lightAltColorPanelBackColor {
            get {
                return ((global::System.Drawing.Color)(this["lightAltColorPanelBackColor"]));
            }
            set {
                this["lightAltColorPanelBackColor"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Navy")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Drawing.Color darkColorPanelBackColor {
            get {
                return ((global::System.Drawing.Color)(this["darkColorPanelBackColor"]));
            }
            set {
                this["darkColorPanelBackColor"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("BlueViolet")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Drawing.Color darkAltColorPanelBackColor {
            get {
                return ((global::System.Drawing.Color)(this["darkAltColorPanelBackColor"]));
            }
            set {
                this["darkAltColorPanelBackColor"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("99")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int Opacity {
            get {
                return ((int)(this["Opacity"]));
            }
            set {
                this["Opacity"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("128, 255, 128")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Drawing.Color MiddleColor {
            get {
                return ((global::System.Drawing.Color)(this["MiddleColor"]));
            }
            set {
                this["MiddleColor"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("64, 0, 191")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Drawing.Color MiddleColorDark {
            get {
                return ((global::System.Drawing.Color)(this["MiddleColorDark"]));
            }
            set {
                this["MiddleColorDark"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool ChBautoDetermineLight {
            get {
                return ((bool)(this["ChBautoDetermineLight"]));
            }
            set {
                this["ChBautoDetermineLight"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool ChBautoDetermineDark {
            get {
                return ((bool)(this["ChBautoDetermineDark"]));
            }
            set {
                this["ChBautoDetermineDark"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool toolTipsShow {
            get {
                return ((bool)(this["toolTipsShow"]));
            }
            set {
                this["toolTipsShow"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool toolTipsShowAll {
            get {
                return ((bool)(this["toolTipsShowAll"]));
            }
            set {
                this["toolTipsShowAll"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("8, 122")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Drawing.Point BrowserFormLocanion {
            get {
                return ((global::System.Drawing.Point)(this["BrowserFormLocanion"]));
            }
            set {
                this["BrowserFormLocanion"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("861, 451")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Drawing.Size BrowserFormSize {
            get {
                return ((global::System.Drawing.Size)(this["BrowserFormSize"]));
            }
            set {
                this["BrowserFormSize"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Drawing.Point CustomDataEditorFormLocation {
            get {
                return ((global::System.Drawing.Point)(this["CustomDataEditorFormLocation"]));
            }
            set {
                this["CustomDataEditorFormLocation"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("858, 427")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Drawing.Size CustomDataEditorFormSize {
            get {
                return ((global::System.Drawing.Size)(this["CustomDataEditorFormSize"]));
            }
            set {
                this["CustomDataEditorFormSize"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Windows.Forms.FormWindowState BrowserFormWinState {
            get {
                return ((global::System.Windows.Forms.FormWindowState)(this["BrowserFormWinState"]));
            }
            set {
                this["BrowserFormWinState"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Windows.Forms.FormWindowState CustomDataEditorFormWinState {
            get {
                return ((global::System.Windows.Forms.FormWindowState)(this["CustomDataEditorFormWinState"]));
            }
            set {
                this["CustomDataEditorFormWinState"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string comboBox1Text {
            get {
                return ((string)(this["comboBox1Text"]));
            }
            set {
                this["comboBox1Text"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool KeepBrowsingHistory {
            get {
                return ((bool)(this["KeepBrowsingHistory"]));
            }
            set {
                this["KeepBrowsingHistory"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("30")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public decimal NumberOfStoredPages {
            get {
                return ((decimal)(this["NumberOfStoredPages"]));
            }
            set {
                this["NumberOfStoredPages"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("4")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public decimal TrainingModeShowTime {
            get {
                return ((decimal)(this["TrainingModeShowTime"]));
            }
            set {
                this["TrainingModeShowTime"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("8, 87")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Drawing.Point splitter1Location {
            get {
                return ((global::System.Drawing.Point)(this["splitter1Location"]));
            }
            set {
                this["splitter1Location"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool LightBackcolor {
            get {
                return ((bool)(this["LightBackcolor"]));
            }
            set {
                this["LightBackcolor"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool SaveRemoveLineBreaks {
            get {
                return ((bool)(this["SaveRemoveLineBreaks"]));
            }
            set {
                this["SaveRemoveLineBreaks"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool SaveDoubleQuotes {
            get {
                return ((bool)(this["SaveDoubleQuotes"]));
            }
            set {
                this["SaveDoubleQuotes"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool FindImages {
            get {
                return ((bool)(this["FindImages"]));
            }
            set {
                this["FindImages"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool chbLanternChecked {
            get {
                return ((bool)(this["chbLanternChecked"]));
            }
            set {
                this["chbLanternChecked"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool chbNoContainerChecked {
            get {
                return ((bool)(this["chbNoContainerChecked"]));
            }
            set {
                this["chbNoContainerChecked"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string FilterRemoveAddresPrevios {
            get {
                return ((string)(this["FilterRemoveAddresPrevios"]));
            }
            set {
                this["FilterRemoveAddresPrevios"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool SaveAppendToFile {
            get {
                return ((bool)(this["SaveAppendToFile"]));
            }
            set {
                this["SaveAppendToFile"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool FindName {
            get {
                return ((bool)(this["FindName"]));
            }
            set {
                this["FindName"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool FindPrice {
            get {
                return ((bool)(this["FindPrice"]));
            }
            set {
                this["FindPrice"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool FindOldPrice {
            get {
                return ((bool)(this["FindOldPrice"]));
            }
            set {
                this["FindOldPrice"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool FindDescriptions {
            get {
                return ((bool)(this["FindDescriptions"]));
            }
            set {
                this["FindDescriptions"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("99")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int SearchSubItemsCollectionControlOpacity {
            get {
                return ((int)(this["SearchSubItemsCollectionControlOpacity"]));
            }
            set {
                this["SearchSubItemsCollectionControlOpacity"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("192, 255, 192")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Drawing.Color subItemsLightColor {
            get {
                return ((global::System.Drawing.Color)(this["subItemsLightColor"]));
            }
            set {
                this["subItemsLightColor"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string LastSavedFileName {
            get {
                return ((string)(this["LastSavedFileName"]));
            }
            set {
                this["LastSavedFileName"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool ExportToExcelFile {
            get {
                return ((bool)(this["ExportToExcelFile"]));
            }
            set {
                this["ExportToExcelFile"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10000")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int SplitSize {
            get {
                return ((int)(this["SplitSize"]));
            }
            set {
                this["SplitSize"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool UseProxy {
            get {
                return ((bool)(this["UseProxy"]));
            }
            set {
                this["UseProxy"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://proxy-list.org/russian/index.php?p={0}")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string ProxyImportUrlTemplate {
            get {
                return ((string)(this["ProxyImportUrlTemplate"]));
            }
            set {
                this["ProxyImportUrlTemplate"] = value;
            }
        }

        private void SettingChangingEventHandler(object sender, global::System.Configuration.SettingChangingEventArgs e) {
        }
        
        private void SettingsSavingEventHandler(object sender, global::System.ComponentModel.CancelEventArgs e) {
        }
    }
}
