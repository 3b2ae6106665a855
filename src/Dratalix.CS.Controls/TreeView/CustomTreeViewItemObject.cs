/*
 * Holds the display state of one tree node for WPF bindings. Every settable property goes through
 * SetValue, which stores the value and raises PropertyChanged with that property's name only when
 * the value really differs, so bindings refresh only on real changes. The constructor writes the
 * backing fields directly, so building the object raises no notifications. Edit mode always starts
 * inactive. Tag is fixed at construction and links the node to the object it shows.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Media;

namespace Dratalix.CS.Controls
{
    //! The header object of a tree view item: node image and text plus optional number, texts and viewbox.
    public class CustomTreeViewItemObject : ICustomTreeViewItemObject, INotifyPropertyChanged
    {
        #region private members
        private String m_sOptionalNumber;
        private ImageSource m_imgNodeImage;
        private Boolean m_fNodeImageDoBlink;
        private String m_sNodeText;
        private String m_sOptionalNodeText;
        private String m_sOptionalText1;
        private String m_sOptionalText2;
        private String m_sOptionalText2ToolTip;
        private Viewbox m_vbOptionalViewbox;
        private Boolean m_fOptionalViewboxDoRotate;
        private Boolean m_fIsEditableNodeText;
        /// <summary>
        /// Not set by the constructor, so it starts as false; every NodeText assignment clears it
        /// again.
        /// </summary>
        private Boolean m_fIsEditModeActiveNodeText;
        #endregion

        #region public properties
        public String OptionalNumber
        {
            get { return m_sOptionalNumber; }
            set { SetValue(ref m_sOptionalNumber, value, nameof(OptionalNumber)); }
        }

        public ImageSource NodeImage
        {
            get { return m_imgNodeImage; }
            set { SetValue(ref m_imgNodeImage, value, nameof(NodeImage)); }
        }

        public Boolean NodeImageDoBlink
        {
            get { return m_fNodeImageDoBlink; }
            set { SetValue(ref m_fNodeImageDoBlink, value, nameof(NodeImageDoBlink)); }
        }

        public String NodeText
        {
            get { return m_sNodeText; }
            set
            {
                //! A new node text (also the unchanged one written back by the edit box) ends the edit mode.
                SetValue(ref m_sNodeText, value, nameof(NodeText));
                IsEditModeActiveNodeText = false;
            }
        }

        public String OptionalNodeText
        {
            get { return m_sOptionalNodeText; }
            set { SetValue(ref m_sOptionalNodeText, value, nameof(OptionalNodeText)); }
        }

        public String OptionalText1
        {
            get { return m_sOptionalText1; }
            set { SetValue(ref m_sOptionalText1, value, nameof(OptionalText1)); }
        }

        public String OptionalText2
        {
            get { return m_sOptionalText2; }
            set { SetValue(ref m_sOptionalText2, value, nameof(OptionalText2)); }
        }

        public String OptionalText2ToolTip
        {
            get { return m_sOptionalText2ToolTip; }
            set { SetValue(ref m_sOptionalText2ToolTip, value, nameof(OptionalText2ToolTip)); }
        }

        public Viewbox OptionalViewbox
        {
            get { return m_vbOptionalViewbox; }
            set { SetValue(ref m_vbOptionalViewbox, value, nameof(OptionalViewbox)); }
        }

        public Boolean OptionalViewboxDoRotate
        {
            get { return m_fOptionalViewboxDoRotate; }
            set { SetValue(ref m_fOptionalViewboxDoRotate, value, nameof(OptionalViewboxDoRotate)); }
        }

        public Boolean IsEditableNodeText
        {
            get { return m_fIsEditableNodeText; }
            set { SetValue(ref m_fIsEditableNodeText, value, nameof(IsEditableNodeText)); }
        }

        /// <summary>
        /// The setter does not consult IsEditableNodeText, so edit mode can be switched on even for
        /// a node whose text is marked as not editable.
        /// </summary>
        public Boolean IsEditModeActiveNodeText
        {
            get { return m_fIsEditModeActiveNodeText; }
            set { SetValue(ref m_fIsEditModeActiveNodeText, value, nameof(IsEditModeActiveNodeText)); }
        }

        /// <summary>
        /// Tag has no setter, so it keeps the object passed to the constructor and never raises
        /// PropertyChanged.
        /// </summary>
        public Object Tag { get; }
        #endregion

        /// <summary>
        /// SetValue raises this with the name of the changed property. It is null while nobody is
        /// subscribed, which the null-conditional call allows for.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #region constructors
        /// <summary>
        /// The fields are assigned directly rather than through the properties, so no
        /// PropertyChanged fires while the object is built. IsEditModeActiveNodeText is left at its
        /// default of false.
        /// </summary>
        public CustomTreeViewItemObject(string _sOptionalNumber, ImageSource _imgNodeImage, bool _fNodeImageDoBlink, string _sNodeText, bool _fIsEditableNodeText, string _sOptionalNodeText, string _sOptionalText1, string _sOptionalText2, string _sOptionalText2ToolTip, Viewbox _vbOptionalViewbox, bool _fOptionalViewboxDoRotate, object _oTag)
        {
            m_sOptionalNumber = _sOptionalNumber;
            m_imgNodeImage = _imgNodeImage;
            m_fNodeImageDoBlink = _fNodeImageDoBlink;
            m_sNodeText = _sNodeText;
            m_fIsEditableNodeText = _fIsEditableNodeText;
            m_sOptionalNodeText = _sOptionalNodeText;
            m_sOptionalText1 = _sOptionalText1;
            m_sOptionalText2 = _sOptionalText2;
            m_sOptionalText2ToolTip = _sOptionalText2ToolTip;
            m_vbOptionalViewbox = _vbOptionalViewbox;
            m_fOptionalViewboxDoRotate = _fOptionalViewboxDoRotate;
            Tag = _oTag;
        }
        #endregion

        private void SetValue<T>(ref T _field, T _value, string _sPropertyName)
        {
            // The static object.Equals copes with null on either side. For example, setting
            // OptionalNumber from null to "3" stores it and raises one PropertyChanged for
            // OptionalNumber, while setting "3" again raises nothing.
            if (!Equals(_field, _value))
            {
                _field = _value;
                // The event is raised only after the field is written, so a handler that reads the
                // property already sees the new value.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(_sPropertyName));
            }
        }
    }
}
