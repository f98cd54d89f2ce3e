
/*
 * Declares two dialog modes as a plain enum of integer values.
 */
namespace NativeDialogModes
{
    public enum eModes
    {
        WEBVIEW_DIALOG_MODE = 0,
        /// <summary>
        /// Implicitly takes the value 1, following the explicit 0 above.
        /// </summary>
        FAST_APP_SWITCH_SHARE_DIALOG
    }
}
