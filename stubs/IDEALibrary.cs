// Stand-in written for this project: it replaces the maker's IDEA.Library, which no registry
// serves. It holds only the members that LaborPAHs calls.
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.Win32;

namespace IDEA.Library
{
    /// <summary>
    /// nastavení uživatele v registru
    /// </summary>
    public static class MyRegistry
    {
        /// <summary>
        /// klíč s nastavením aplikace pro aktuálního uživatele
        /// </summary>
        public static RegistryKey UserAppDataRegistry
        {
            get { return Application.UserAppDataRegistry; }
        }
    }

    /// <summary>
    /// údaje o sestavení programu; čte se sestavení, které metodu volá (LaborPAHs.exe),
    /// i když kód spouští testovací hostitel
    /// </summary>
    public static class MyAssembly
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetAssemblyPath()
        {
            return Path.GetDirectoryName(Assembly.GetCallingAssembly().Location);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetAssemblyConfiguration()
        {
            return GetAttribute<AssemblyConfigurationAttribute>(Assembly.GetCallingAssembly()).Configuration;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetAssemblyTitle()
        {
            return GetAttribute<AssemblyTitleAttribute>(Assembly.GetCallingAssembly()).Title;
        }

        /// <summary>
        /// soubor nápovědy vedle programu
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetHelpNameSpace()
        {
            Assembly assembly = Assembly.GetCallingAssembly();
            return Path.Combine(Path.GetDirectoryName(assembly.Location), assembly.GetName().Name + ".html");
        }

        /// <summary>
        /// otevře stránku podpory programu (appSettings "WebSupport" v konfiguraci programu)
        /// v prohlížeči systému; pod Mono na Linuxu přes xdg-open
        /// </summary>
        public static void ShowAppInfoOnWEB()
        {
            string address = ConfigurationManager.AppSettings["WebSupport"];
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                Process.Start("xdg-open", address);
            else
                Process.Start(address);
        }

        internal static T GetAttribute<T>(Assembly assembly) where T : Attribute
        {
            return (T)Attribute.GetCustomAttribute(assembly, typeof(T));
        }
    }
}
