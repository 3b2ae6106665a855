using System;
using System.Windows.Media;
using System.Windows.Controls;
using Dratalix.CS.Controls;

namespace Dratalix.CS.DaliGwDca.Helper
{
    public class ComparableCustomTreeViewItemObject : CustomTreeViewItemObject, IComparableCustomTreeViewItemObject
    {
        private IComparable m_objectToCompare;

        public IComparable ObjectToCompare
        {
            get
            {
                return m_objectToCompare;
            }
            set
            {
                m_objectToCompare = value;
            }
        }

        public ComparableCustomTreeViewItemObject(string _sOptionalNumber, ImageSource _imgNodeImage, bool _fNodeImageDoBlink, string _sNodeText, bool _fIsEditableNodeText, string _sOptionalNodeText, string _sOptionalText1, string _sOptionalText2, string _sOptionalText2ToolTip, Viewbox _vbOptionalViewbox, bool _fOptionalViewboxDoRotate, IComparable _objectToCompare, object _oTag)
            : base(_sOptionalNumber, _imgNodeImage, _fNodeImageDoBlink, _sNodeText, _fIsEditableNodeText, _sOptionalNodeText, _sOptionalText1, _sOptionalText2, _sOptionalText2ToolTip, _vbOptionalViewbox, _fOptionalViewboxDoRotate, _oTag)
        {
            m_objectToCompare = _objectToCompare;
        }

        /// <summary>
        /// Compares the current instance with another object of the same type and returns an integer that indicates whether the current instance precedes, follows, or occurs in the same position in the sort order as the other object.
        /// </summary>
        /// <param name="_obj">An object to compare with this instance.</param>
        /// <returns>Value Condition Less than zero This instance precedes _obj in the sort order. Zero This instance occurs in the same position in the sort order as _obj. Greater than zero This instance follows _obj in the sort order.</returns>
        public int CompareTo(object _obj)
        {
            if (_obj == null)
            {
                return -1;
            }

            IComparableCustomTreeViewItemObject compObj = _obj as IComparableCustomTreeViewItemObject;

            if (compObj != null)
            {
                int iResult = -1;

                if (m_objectToCompare != null)
                {
                    // Compare only to objects with the same type
                    if ((m_objectToCompare is ComparableDaliGroup     && compObj.ObjectToCompare is ComparableDaliGroup)     ||
                        (m_objectToCompare is ComparableDaliSingleDevice  && compObj.ObjectToCompare is ComparableDaliSingleDevice)  ||
                        (m_objectToCompare is ComparableDaliRealDevice    && compObj.ObjectToCompare is ComparableDaliRealDevice) ||
                        (m_objectToCompare is ComparableDaliRealDeviceContainer && compObj.ObjectToCompare is ComparableDaliRealDeviceContainer))
                    {
                        iResult = m_objectToCompare.CompareTo(compObj.ObjectToCompare);
                    }
                }

                return iResult;
            }
            throw new ArgumentNullException("_obj", @"Object is not a ComparableCustomTreeViewItemObject");
        }
    }
}
