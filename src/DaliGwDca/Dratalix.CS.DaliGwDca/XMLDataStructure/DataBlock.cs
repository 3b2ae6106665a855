/*
 * Holds one XML data block: five identifying values written as XML attributes, plus a
 * ParameterBlock and a GroupAddressBlock that XmlSerializer writes as child elements. The other
 * constructors all delegate to the seven-argument one, so defaults and copies are set in one
 * place. The parameterless constructor gives an empty id, zero numbers, the fingerprint "0000" and
 * new empty blocks, so a deserialized object starts with non-null blocks.
 */
using System;
using System.Xml.Serialization;

namespace Dratalix.CS.DaliGwDca
{
    public class DataBlock
    {
        private string m_sBlockId;
        private ushort m_nManufacturerId;
        private ushort m_nApplicationNo;
        private byte m_bApplicationVersion;
        private string m_sApplicationFingerprint;
        private ParameterBlock m_ParameterBlock;
        private GroupAddressBlock m_GroupAddresseBlock;
        [XmlAttribute]
        public string BlockId
        {
            get
            {
                return m_sBlockId;
            }
            set
            {
                m_sBlockId = value;
            }
        }
        [XmlAttribute]
        public ushort ManufacturerId
        {
            get
            {
                return m_nManufacturerId;
            }
            set
            {
                m_nManufacturerId = value;
            }
        }
        [XmlAttribute]
        public ushort ApplicationNo
        {
            get
            {
                return m_nApplicationNo;
            }
            set
            {
                m_nApplicationNo = value;
            }
        }
        [XmlAttribute]
        public byte ApplicationVersion
        {
            get
            {
                return m_bApplicationVersion;
            }
            set
            {
                m_bApplicationVersion = value;
            }
        }
        [XmlAttribute]
        public string ApplicationFingerprint
        {
            get
            {
                return m_sApplicationFingerprint;
            }
            set
            {
                m_sApplicationFingerprint = value;
            }
        }
        public ParameterBlock ParameterBlock
        {
            get
            {
                return m_ParameterBlock;
            }
            set
            {
                m_ParameterBlock = value;
            }
        }
        /// <summary>
        /// XmlSerializer uses the property name GroupAddresseBlock as the element name, so renaming
        /// the property changes the XML format.
        /// </summary>
        public GroupAddressBlock GroupAddresseBlock
        {
            get
            {
                return m_GroupAddresseBlock;
            }
            set
            {
                m_GroupAddresseBlock = value;
            }
        }
        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create instances while
        /// reading.
        /// </summary>
        public DataBlock()
            : this(String.Empty,
                   0,
                   0,
                   0,
                   "0000",
                   new ParameterBlock(),
                   new GroupAddressBlock())
        {
        }
        /// <summary>
        /// Stores every argument as given, without null checks or copying, so the two block objects
        /// stay shared with the caller.
        /// </summary>
        public DataBlock(String _sBlockId, 
                         UInt16 _nManufacturerId, 
                         UInt16 _nApplicationNo, 
                         Byte _bApplicationVersion, 
                         String _sApplicationFingerprint,
                         ParameterBlock _parameterBlock,
                         GroupAddressBlock _groupAddressBlock)
        {
            m_sBlockId = _sBlockId;
            m_nManufacturerId = _nManufacturerId;
            m_nApplicationNo = _nApplicationNo ;
            m_bApplicationVersion = _bApplicationVersion; 
            m_sApplicationFingerprint = _sApplicationFingerprint;
            m_ParameterBlock = _parameterBlock;
            m_GroupAddresseBlock = _groupAddressBlock;
        }
        /// <summary>
        /// Copies the scalar values but passes on the same ParameterBlock and GroupAddressBlock
        /// references, so changes made through a copy's blocks also show in the source. A null
        /// argument throws NullReferenceException.
        /// </summary>
        public DataBlock(DataBlock _dataBlock)
            : this(_dataBlock.m_sBlockId,
                   _dataBlock.m_nManufacturerId,
                   _dataBlock.m_nApplicationNo,
                   _dataBlock.m_bApplicationVersion,
                   _dataBlock.m_sApplicationFingerprint,
                   _dataBlock.m_ParameterBlock,
                   _dataBlock.m_GroupAddresseBlock)
        {
        }
    }
}
