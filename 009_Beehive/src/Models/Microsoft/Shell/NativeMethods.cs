/*
 * Wraps shell32 CommandLineToArgvW, which splits a command line into arguments using the Windows
 * parsing rules. The wrapper copies each native string into a managed array and then frees the
 * native block with LocalFree. A MessageHandler delegate signature is also declared here.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security;

namespace Beehive.Models.Microsoft.Shell
{
    [SuppressUnmanagedCodeSecurity]
    static class NativeMethods
    {
        public delegate IntPtr MessageHandler(WM uMsg, IntPtr wParam, IntPtr lParam, out bool handled);

        [DllImport("shell32.dll", EntryPoint = "CommandLineToArgvW", CharSet = CharSet.Unicode)]
        private static extern IntPtr _CommandLineToArgvW([MarshalAs(UnmanagedType.LPWStr)] string cmdLine, out int numArgs);
		
        [DllImport("kernel32.dll", EntryPoint = "LocalFree", SetLastError=true)]
        private static extern IntPtr _LocalFree(IntPtr hMem);
 
        public static string[] CommandLineToArgvW(string cmdLine)
        {
            IntPtr argv = IntPtr.Zero;
            try
            {
                int numArgs = 0;
                // On success this returns one allocated block holding numArgs pointers to UTF-16
                // strings; a zero pointer means failure.
                argv = _CommandLineToArgvW(cmdLine, out numArgs);
                if (argv == IntPtr.Zero)
                {
                    throw new Win32Exception();
                }
                var result = new string[numArgs];
 
                for (int i = 0; i < numArgs; i++)
                {
                    // Each pointer is read at i times the pointer size. On 64-bit that is 8 bytes
                    // per step, so the third argument sits at offset 16.
                    IntPtr currArg = Marshal.ReadIntPtr(argv, i * Marshal.SizeOf(typeof(IntPtr)));
                    result[i] = Marshal.PtrToStringUni(currArg);
                }
                return result;
            }
            finally
            {
                // Runs on both paths and frees the block only after every string has been copied
                // into managed memory.
                _LocalFree(argv);
            }
        }
    }
}
