/*
 * Carries what a tree view node stands for: its element type and, optionally, the DALI device
 * behind it. Both values are fixed at construction and are read-only afterwards. The static
 * helpers classify element types as virtual or real device nodes.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Helper
{
    /// <summary>
    /// Class <see cref="TreeElementTag"/> holds the information for the tag of the TreeView element.
    /// </summary>
    public class TreeElementTag
    {
        /// <summary>
        /// With these defaults, the parameterless constructor produces an unknown tag with no
        /// device.
        /// </summary>
        private EnumTreeElementType m_eTreeElementType = EnumTreeElementType.tetUnknown;
        private IDaliBaseDevice m_daliBaseDevice = null;

        public EnumTreeElementType TreeElementType
        {
            get { return m_eTreeElementType; }
        }

        public IDaliBaseDevice Device
        {
            get { return m_daliBaseDevice; }
        }

        public TreeElementTag()
            : this(EnumTreeElementType.tetUnknown, null)
        {
        }

        public TreeElementTag(EnumTreeElementType _eTreeElementType)
            : this(_eTreeElementType, null)
        {
        }

        public TreeElementTag(EnumTreeElementType _eTreeElementType, IDaliBaseDevice _daliBaseDevice)
        {
            m_eTreeElementType = _eTreeElementType;
            m_daliBaseDevice = _daliBaseDevice;
        }

        /// <summary>
        /// True for the virtual devices-and-groups folder, group and single-device nodes; every
        /// other type, including tetUnknown, gives false.
        /// </summary>
        public static Boolean IsVirtualDaliDeviceType(EnumTreeElementType _teType)
        {
            Boolean flagIs = false;

            switch (_teType)
            {
                case EnumTreeElementType.tetProjectFolderVirtualDaliDevicesAndGroups:
                case EnumTreeElementType.tetDaliGroup:
                case EnumTreeElementType.tetDaliSingleDevice:
                    flagIs = true;
                    break;
            }

            return (flagIs);
        }

        /// <summary>
        /// True only for tetDaliRealDevice; every other value gives false.
        /// </summary>
        public static Boolean IsReallDaliDeviceType(EnumTreeElementType _teType)
        {
            Boolean flagIs = false;

            switch (_teType)
            {
                case EnumTreeElementType.tetDaliRealDevice:
                    flagIs = true;
                    break;
            }

            return (flagIs);
        }
    }
}
