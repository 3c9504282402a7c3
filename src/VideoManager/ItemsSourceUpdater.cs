/*
 * Hands out one shared updater through a lazily created static instance, which Dispose clears.
 */
using System;
using Evvinor.UI.Controls;

namespace Evvinor.Plugin.VideoManager
{
    public class ItemsSourceUpdater : ISupportListViewOverlayVirtualizer,IDisposable
    {
        private static ItemsSourceUpdater _instance = null;
        public static ItemsSourceUpdater Instance 
        {
            get {
                if (_instance == null)
                {
                    _instance = new ItemsSourceUpdater();
                }
                return _instance; 
            }
        }

        public void Update(Object Target, Object Source) 
        {
        }
        
        public Object Create() 
        {
            return null;
        }

        public void Dispose()
        {
            // Clearing the shared field makes the next Instance read create a new object instead
            // of returning this disposed one.
            _instance = null;
        }
    }
}
