/*
 * Gives the generated settings class a public parameterless constructor and two empty handler
 * methods for setting-changing and settings-saving events.
 */
namespace Evvinor.Plugin.Properties {
    
    internal sealed partial class Settings {
        
        public Settings() {
        }
        
        private void SettingChangingEventHandler(object sender, global::System.Configuration.SettingChangingEventArgs e) {
        }
        
        private void SettingsSavingEventHandler(object sender, global::System.ComponentModel.CancelEventArgs e) {
        }
    }
}
