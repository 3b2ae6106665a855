using System;
using Dratalix.CS.KnxEtsAppLibrary.MessageBoxes;

namespace Dratalix.CS.KnxEtsAppLibrary
{
    //! Message box of the DCA: a WPF message box with the caption in the title bar and the sub caption (if any) above the message.
    public static class EtsMessageBox
    {
        public static MessageBoxResult Show(string _sMessage, string _sCaption, string _sSubCaption, MessageBoxButton _eButton, MessageBoxImage _eImage)
        {
            string sText = string.IsNullOrEmpty(_sSubCaption) ? _sMessage : _sSubCaption + Environment.NewLine + Environment.NewLine + _sMessage;

            //! The button and image names are the WPF ones; images WPF does not have (Secure, Lock, Progress, Import) show none.
            var eButton = (System.Windows.MessageBoxButton)Enum.Parse(typeof(System.Windows.MessageBoxButton), _eButton.ToString());
            System.Windows.MessageBoxImage eImage;
            if (!Enum.TryParse(_eImage.ToString(), out eImage))
            {
                eImage = System.Windows.MessageBoxImage.None;
            }

            switch (System.Windows.MessageBox.Show(sText, _sCaption, eButton, eImage))
            {
                case System.Windows.MessageBoxResult.Yes:
                    return MessageBoxResult.Yes;
                case System.Windows.MessageBoxResult.No:
                    return MessageBoxResult.No;
                case System.Windows.MessageBoxResult.OK:
                    return MessageBoxResult.Ok;
                default:
                    return MessageBoxResult.Cancel;
            }
        }
    }
}
