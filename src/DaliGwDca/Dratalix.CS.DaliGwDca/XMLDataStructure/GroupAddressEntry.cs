/*
 * Describes one group address entry: an id, a name and a numeric value written as XML attributes,
 * plus two optional byte values. Every field is a string, a number or a nullable byte, so the copy
 * constructor yields an object that shares nothing mutable with its source.
 */
using System;
using System.Xml.Serialization;

namespace Dratalix.CS.DaliGwDca
{
    public class GroupAddressEntry
    {
        /// <summary>
        /// The parameterless constructor, which XmlSerializer calls when reading entries, assigns
        /// these defaults.
        /// </summary>
        public const String sDEFAULT_GROUP_ADDRESS_ID = "P-0000-0_GA-1";
        public const UInt16 nDEFAULT_GROUP_ADDRESS_VALUE = 1;

        private String m_sGroupAddressId;
        private String m_sName;
        private UInt16 m_nValue;
        private Nullable<byte> m_nObjectSizeInBit;
        private Nullable<byte> m_DPTDummy;
        [XmlAttribute]
        public String GroupAddressId
        {
            get
            {
                return m_sGroupAddressId;
            }
            set
            {
                m_sGroupAddressId = value;
            }
        }
        [XmlAttribute]
        public String Name
        {
            get
            {
                return m_sName;
            }
            set
            {
                m_sName = value;
            }
        }
        [XmlAttribute]
        public UInt16 Value
        {
            get
            {
                return m_nValue;
            }
            set
            {
                m_nValue = value;
            }
        }
        /// <summary>
        /// These two properties have no XmlAttribute, so XmlSerializer treats the nullable values
        /// as elements rather than attributes.
        /// </summary>
        public Nullable<byte> ObjectSizeInBit
        {
            get
            {
                return m_nObjectSizeInBit;
            }
            set
            {
                m_nObjectSizeInBit = value;
            }
        }
        public Nullable<byte> DPTDummy
        {
            get
            {
                return m_DPTDummy;
            }
            set
            {
                m_DPTDummy = value;
            }
        }
        public GroupAddressEntry()
        {
            m_sGroupAddressId = sDEFAULT_GROUP_ADDRESS_ID;
            m_sName = String.Empty;
            m_nValue = nDEFAULT_GROUP_ADDRESS_VALUE;
            // new Nullable<byte>() has HasValue false, the same as null.
            m_nObjectSizeInBit = new Nullable<byte>();
            m_DPTDummy = new Nullable<byte>();
        }
        /// <summary>
        /// Chains to the parameterless constructor first so both optional values start without a
        /// value, then overwrites the three given fields.
        /// </summary>
        public GroupAddressEntry(String _sGroupAddressId, String _sName, UInt16 _nValue)
            :this()
        {
            m_sGroupAddressId = _sGroupAddressId;
            m_sName = _sName;
            m_nValue = _nValue;
        }
        /// <summary>
        /// Does not chain, so every field comes from the arguments, including null for either
        /// optional value.
        /// </summary>
        public GroupAddressEntry(String _sGroupAddressId, 
                                 String _sName, 
                                 UInt16 _nValue, 
                                 Nullable<byte> _nObjectSizeInBit,
                                 Nullable<byte> _DPTDummy)
        {
            m_sGroupAddressId = _sGroupAddressId;
            m_sName = _sName;
            m_nValue = _nValue;
            m_nObjectSizeInBit = _nObjectSizeInBit;
            m_DPTDummy = _DPTDummy;
        }
        public GroupAddressEntry(GroupAddressEntry _groupAddressEntry)
        {
            m_sGroupAddressId = _groupAddressEntry.m_sGroupAddressId;
            m_sName = _groupAddressEntry.m_sName;
            m_nValue = _groupAddressEntry.m_nValue;
            m_nObjectSizeInBit = _groupAddressEntry.m_nObjectSizeInBit;
            // Reads DPTDummy through its property, which returns the same field, so the result
            // matches a direct field copy.
            m_DPTDummy = _groupAddressEntry.DPTDummy;
        }
    }
}
