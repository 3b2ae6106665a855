using System;
using System.Windows.Media;

namespace Dratalix.CS.Controls
{
    //! An item of an image combo box: id, image (and image when selected), text and the object it stands for.
    public class ComboBoxImageItemObject : IComboBoxImageItemObject
    {
        public Int32 Id { get; }

        public ImageSource ImageSelected { get; set; }

        public ImageSource Image { get; set; }

        public String Text { get; set; }

        public Object Content { get; set; }

        /// <summary>
        /// Id is fixed once constructed; the other members stay settable. The optional _tag becomes
        /// Content and is null when omitted.
        /// </summary>
        public ComboBoxImageItemObject(int _nId, ImageSource _imageSelected, ImageSource _image, string _sText, object _tag = null)
        {
            Id = _nId;
            ImageSelected = _imageSelected;
            Image = _image;
            Text = _sText;
            Content = _tag;
        }
    }
}
