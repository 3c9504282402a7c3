namespace Evvinor.Plugin.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string VideoLastFileOpenDirectory {
            get {
                return ((string)(this["VideoLastFileOpenDirectory"]));
            }
            set {
                this["VideoLastFileOpenDirectory"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int VideoListViewType {
            get {
                return ((int)(this["VideoListViewType"]));
            }
            set {
                this["VideoListViewType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        public int VideoThumbnailType {
            get {
                return ((int)(this["VideoThumbnailType"]));
            }
            set {
                this["VideoThumbnailType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("187.5")]
        public double VideoThumbnailSize {
            get {
                return ((double)(this["VideoThumbnailSize"]));
            }
            set {
                this["VideoThumbnailSize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.ArrayList VideoColumnHeader {
            get {
                return ((global::System.Collections.ArrayList)(this["VideoColumnHeader"]));
            }
            set {
                this["VideoColumnHeader"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.ArrayList VideoColumnHeaderSize {
            get {
                return ((global::System.Collections.ArrayList)(this["VideoColumnHeaderSize"]));
            }
            set {
                this["VideoColumnHeaderSize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool VideoDayThumbnailSortKind {
            get {
                return ((bool)(this["VideoDayThumbnailSortKind"]));
            }
            set {
                this["VideoDayThumbnailSortKind"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool VideoOtherThumbnailSortKind {
            get {
                return ((bool)(this["VideoOtherThumbnailSortKind"]));
            }
            set {
                this["VideoOtherThumbnailSortKind"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool VideoCreateAutoPlaylist {
            get {
                return ((bool)(this["VideoCreateAutoPlaylist"]));
            }
            set {
                this["VideoCreateAutoPlaylist"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("187.5")]
        public double VideoDayThumbnailSize {
            get {
                return ((double)(this["VideoDayThumbnailSize"]));
            }
            set {
                this["VideoDayThumbnailSize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("187.5")]
        public double VideoMonthThumbnailSize {
            get {
                return ((double)(this["VideoMonthThumbnailSize"]));
            }
            set {
                this["VideoMonthThumbnailSize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("187.5")]
        public double VideoYearThumbnailSize {
            get {
                return ((double)(this["VideoYearThumbnailSize"]));
            }
            set {
                this["VideoYearThumbnailSize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("187.5")]
        public double VideoFolderThumbnailSize {
            get {
                return ((double)(this["VideoFolderThumbnailSize"]));
            }
            set {
                this["VideoFolderThumbnailSize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("187.5")]
        public double VideoTagThumbnailSize {
            get {
                return ((double)(this["VideoTagThumbnailSize"]));
            }
            set {
                this["VideoTagThumbnailSize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.ArrayList VideoSortedItemListTemp {
            get {
                return ((global::System.Collections.ArrayList)(this["VideoSortedItemListTemp"]));
            }
            set {
                this["VideoSortedItemListTemp"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UpgradeRequired {
            get {
                return ((bool)(this["UpgradeRequired"]));
            }
            set {
                this["UpgradeRequired"] = value;
            }
        }
    }
}
