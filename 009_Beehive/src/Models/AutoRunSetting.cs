/*
 * Adds or removes a value under the local-machine Run registry key so that Windows starts the
 * executing assembly at logon. IsEnabled reports whether that value exists, and Enable writes the
 * quoted assembly path or deletes the value. Every registry failure, such as a missing key or
 * denied access, is swallowed and reported as false.
 */
using System;
using Microsoft.Win32;
using System.Reflection;

namespace Beehive.Models
{
    public static class AutoRunSetting
    {
        private const string RegAppName = "Garrolor Inspect";
        private const string StartupRegKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";

        
        public static bool IsEnabled
        {
            get
            {
                try
                {
                    // Opened read-only; OpenSubKey returns null when the key is absent, and the
                    // null check below then leads to false.
                    using (RegistryKey startupKey = Registry.LocalMachine.OpenSubKey(StartupRegKey, false))
                    {
                        if (startupKey is object)
                        {
                            // If setting present in the registry, then set enabled value  
                            return startupKey.GetValue(RegAppName) != null;
                        }
                    }
                }
                catch (Exception)
                {
                }

                return false;
            }
        }

        public static bool Enable(bool i_Enable)
        {
            bool l_WasEnable = false;
            try
            {
                using (RegistryKey startupKey = Registry.LocalMachine.OpenSubKey(StartupRegKey, true))
                {
                    if (startupKey is object)
                    {
                        if (i_Enable)
                        {
                            // Quoting keeps a location that contains spaces together as one
                            // command when Windows reads the Run entry.
                            string executablePath = $"\"{Assembly.GetExecutingAssembly().Location}\"";
                            startupKey.SetValue(RegAppName, executablePath);
                            l_WasEnable = true;
                        }
                        else
                        {
                            // DeleteValue throws when the value is missing, and the catch turns
                            // that into false. Disabling returns false even when the delete
                            // succeeds, because l_WasEnable is set only after a write.
                            startupKey.DeleteValue(RegAppName);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return l_WasEnable;
        }
    }
}
