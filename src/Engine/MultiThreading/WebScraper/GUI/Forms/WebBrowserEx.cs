using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;

namespace Engine.MultiThreading.WebScraper.GUI.Forms
{
    /// <summary>
    /// A WebBrowser that tells Internet Explorer's engine what a page may load (its download
    /// control ambient property), read when a page loads.
    /// </summary>
    public class WebBrowserEx : WebBrowser
    {
        /// <summary>
        /// The ambient property the engine asks its site for.
        /// </summary>
        private const string DISPID_AMBIENT_DLCONTROL = "[DISPID=-5512]";

        /// <summary>
        /// 0 is the engine's default: images, videos and sounds, with scripts.
        /// </summary>
        public WebBrowserDownloadControlFlags DownloadControlFlags { get; set; }

        /// <summary>
        /// For picking items: the page's images load, its scripts, Java and ActiveX do not run.
        /// </summary>
        public void Init()
        {
            DownloadControlFlags = WebBrowserDownloadControlFlags.DLIMAGES | WebBrowserDownloadControlFlags.NO_SCRIPTS |
                WebBrowserDownloadControlFlags.NO_JAVA | WebBrowserDownloadControlFlags.NO_RUNACTIVEXCTLS |
                WebBrowserDownloadControlFlags.NO_DLACTIVEXCTLS | WebBrowserDownloadControlFlags.SILENT;
        }

        /// <summary>
        /// For browsing: the engine's default.
        /// </summary>
        public void InitDefault()
        {
            DownloadControlFlags = 0;
        }

        protected override WebBrowserSiteBase CreateWebBrowserSiteBase()
        {
            return new WebBrowserExSite(this);
        }

        /// <summary>
        /// The engine reads ambient properties through the site's IDispatch, which .NET serves
        /// from IReflect.
        /// </summary>
        private class WebBrowserExSite : WebBrowserSite, IReflect
        {
            private WebBrowserEx host;

            public WebBrowserExSite(WebBrowserEx host) : base(host)
            {
                this.host = host;
            }

            public object InvokeMember(string name, BindingFlags invokeAttr, Binder binder, object target, object[] args,
                ParameterModifier[] modifiers, CultureInfo culture, string[] namedParameters)
            {
                return name == DISPID_AMBIENT_DLCONTROL ? (object)(int)host.DownloadControlFlags : null;
            }

            public Type UnderlyingSystemType { get { return GetType(); } }
            public FieldInfo GetField(string name, BindingFlags bindingAttr) { return null; }
            public FieldInfo[] GetFields(BindingFlags bindingAttr) { return new FieldInfo[0]; }
            public MemberInfo[] GetMember(string name, BindingFlags bindingAttr) { return new MemberInfo[0]; }
            public MemberInfo[] GetMembers(BindingFlags bindingAttr) { return new MemberInfo[0]; }
            public MethodInfo GetMethod(string name, BindingFlags bindingAttr) { return null; }
            public MethodInfo GetMethod(string name, BindingFlags bindingAttr, Binder binder, Type[] types, ParameterModifier[] modifiers) { return null; }
            public MethodInfo[] GetMethods(BindingFlags bindingAttr) { return new MethodInfo[0]; }
            public PropertyInfo GetProperty(string name, BindingFlags bindingAttr) { return null; }
            public PropertyInfo GetProperty(string name, BindingFlags bindingAttr, Binder binder, Type returnType, Type[] types, ParameterModifier[] modifiers) { return null; }
            public PropertyInfo[] GetProperties(BindingFlags bindingAttr) { return new PropertyInfo[0]; }
        }
    }
}
