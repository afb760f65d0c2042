using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Shell;

namespace WindowHost.Core
{
    /// <summary>
    /// Win32 window host.
    /// </summary>
    public class Win32WindowHostControl : HwndHost
    {
        #region Variable to store caller window
        /// <summary>
        /// Variable to store caller window.
        /// </summary>
        public IntPtr ThisHostWindowHandle { get; set; }

        /// <summary>
        /// Variable to store caller handle ref.
        /// </summary>
        public HandleRef CurrentHanldleRef { get; set; } = new HandleRef();
        #endregion

        #region Win32
        /// <summary>
        /// GetWindowStyles of window as Integer negative.
        /// </summary>
        public static int GwlStyle = -16;

        /// <summary>
        /// WS_CHILD style integer.
        /// </summary>
        public static int WsChild = 0x40000000;     //WS_CHILD style

        /// <summary>
        /// Set parent of one HWND to another.
        /// </summary>
        /// <param name="hWndChild">The Hwnd to set.</param>
        /// <param name="hWndNewParent">The Hwnd you want to set to.</param>
        /// <returns>Previous handle if Success.</returns>
        [DllImport("user32.dll", EntryPoint = "SetParent")]
        public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        /// <summary>
        /// Set one HWND to another argument.
        /// </summary>
        /// <param name="hWnd">The Hwnd in which you want to set before.</param>
        /// <param name="nIndex">Index.</param>
        /// <param name="dwNewLong">The Hwnd you want to set to.</param>
        /// <returns>Long value returning.</returns>
        [DllImport("USER32.DLL", EntryPoint = "SetWindowLong")]
        public static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// Get the HWND of another one.
        /// </summary>
        /// <param name="hWnd">The Hwnd to get.</param>
        /// <param name="nIndex">Index.</param>
        /// <returns>Long value returning.</returns>
        [DllImport("USER32.DLL", EntryPoint = "GetWindowLong")]
        public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        /// <summary>
        /// MoveWindow from Win32 class.
        /// </summary>
        /// <param name="hWnd">The Hwnd to set.</param>
        /// <param name="X">X.</param>
        /// <param name="Y">Y.</param>
        /// <param name="nWidth">nWidth.</param>
        /// <param name="nHeight">nHeight.</param>
        /// <param name="bRepaint">bRepaint.</param>
        /// <returns>Returns true if success.</returns>
        [DllImport("USER32.dll", EntryPoint = "MoveWindow")]
        public static extern bool MoveWindow(IntPtr hWnd, int X, int Y, int nWidth, int nHeight, bool bRepaint);
        #endregion

        /// <summary>
        /// Update window.
        /// </summary>
        /// <param name="hWnd">Handle of the window to update.</param>
        /// <returns>Returns true if success.</returns>
        [DllImport("user32.dll")]
        private static extern bool UpdateWindow(IntPtr hWnd);

        /// <summary>
        /// hosted hwnd on win32.
        /// </summary>
        public IntPtr HwndTobeHosted { get; set; } = IntPtr.Zero;

        /// <summary>
        /// Store the style int that we furht need it.
        /// </summary>
        public int ActualStyle { get; set; } = 0;

        /// <summary>
        /// Original parent's hwnd.
        /// </summary>
        private IntPtr _originalParentHandle = IntPtr.Zero;

        /// <summary>
        /// Leaves HwndTobeHosted at zero, so IsValid stays false until the property is set before
        /// the host is built.
        /// </summary>
        public Win32WindowHostControl()
        {

        }

        /// <summary>
        /// Initialize 
        /// </summary>
        /// <param name="i_HwndTobeHosted">Handle of the window to be hosted.</param>
        public Win32WindowHostControl(IntPtr i_HwndTobeHosted)
        {
            // The handle must be set before WPF builds the host, because BuildWindowCore reads it
            // to fetch the style and reparent the window.
            HwndTobeHosted = i_HwndTobeHosted;
        }

        /// <summary>
        /// Window Handle Create.
        /// </summary>
        /// <param name="i_HwndParent">Store the parent of orignal window.</param>
        /// <returns>Return handle of thiw window.</returns>
        protected override System.Runtime.InteropServices.HandleRef BuildWindowCore(System.Runtime.InteropServices.HandleRef i_HwndParent)
        {
            // Get attribute of original window 
            ActualStyle = GetWindowLong(HwndTobeHosted, GwlStyle);

            // Make original window a child
            // Have to use call set window long first, then set actual style to console window
            // While using visual host, default style will not effected on owner's style
            SetWindowLong(HwndTobeHosted, GwlStyle, ActualStyle | WsChild);

            // Set parent and record its original. ****IMPORTANT****
            _originalParentHandle = SetParent(HwndTobeHosted, i_HwndParent.Handle);

            // Caller reference
            CurrentHanldleRef = new HandleRef(this, HwndTobeHosted);
            // HwndHost treats this handle as its child window. Passing this as the wrapper keeps
            // the control reachable while the handle is in use.
            return CurrentHanldleRef;
        }

        /// <summary>
        /// Destroy window
        /// </summary>
        /// <param name="i_Hwnd">Store the parent of orignal window.</param>
        protected override void DestroyWindowCore(HandleRef i_Hwnd)
        {
            // The hosted window is handed back to its previous parent rather than destroyed, so it
            // outlives this control.
            ReleaseControl();
        }

        /// <summary>
        /// Set visible of hosted window.
        /// </summary>
        public bool Visible
        {
            // Write-only property: there is no getter, so the current state has to be read from
            // Visibility.
            set => SetVisibility(value);
        }

        /// <summary>
        /// Set visibility.
        /// </summary>
        /// <param name="i_Value">The value.</param>
        private void SetVisibility(bool i_Value)
        {
            // False maps to Hidden, not Collapsed, so the host keeps its layout space while the
            // window is not shown.
            this.Visibility = i_Value ?
                Visibility.Visible :
                Visibility.Hidden;
        }

        /// <summary>
        /// Release call resource.
        /// </summary>
        public void ReleaseControl()
        {
            // A zero value means SetParent returned no previous parent, or BuildWindowCore has not
            // run yet, so the style and parent are left as they are.
            if (_originalParentHandle != IntPtr.Zero)
            {
                // Restores the saved style, which drops WS_CHILD. This undoes the build steps in
                // reverse order, style first and then parent.
                SetWindowLong(HwndTobeHosted, GwlStyle, ActualStyle);
                SetParent(HwndTobeHosted, _originalParentHandle);
                // Asks the original parent to repaint now that the window has been handed back to
                // it.
                UpdateWindow(_originalParentHandle);
            }
        }

        /// <summary>
        /// Valid or not.
        /// </summary>
        public bool IsValid => HwndTobeHosted != IntPtr.Zero;
    }
}
