namespace Engine.MultiThreading.WebScraper.GUI.Properties {
    
    
    /// <summary>
    /// The images of Resources.resx (blank placeholders).
    /// </summary>
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Engine.MultiThreading.WebScraper.GUI.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static System.Drawing.Bitmap ButtonNormal {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ButtonNormal"))); }
        }

        internal static System.Drawing.Bitmap ButtonNormalHover {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ButtonNormalHover"))); }
        }

        internal static System.Drawing.Bitmap ButtonDown {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ButtonDown"))); }
        }

        internal static System.Drawing.Bitmap ButtonDownHover {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ButtonDownHover"))); }
        }

        internal static System.Drawing.Bitmap ButtonNormalDisabled {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ButtonNormalDisabled"))); }
        }

        internal static System.Drawing.Bitmap ButtonDownDisabled {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ButtonDownDisabled"))); }
        }

        internal static System.Drawing.Bitmap ButtonHover {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ButtonHover"))); }
        }

        internal static System.Drawing.Bitmap Background {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Background"))); }
        }

        internal static System.Drawing.Bitmap misc1 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("misc1"))); }
        }

        internal static System.Drawing.Bitmap add_key {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("add_key"))); }
        }

        internal static System.Drawing.Bitmap web {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("web"))); }
        }

        internal static System.Drawing.Bitmap locking {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("locking"))); }
        }

        internal static System.Drawing.Bitmap add_keyBackLight {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("add_keyBackLight"))); }
        }
    }
}
