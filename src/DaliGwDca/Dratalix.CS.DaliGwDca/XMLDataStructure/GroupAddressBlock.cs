/*
 * Names a list of GroupAddressEntry items; the id is written as an XML attribute and the list as
 * child elements.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Dratalix.CS.DaliGwDca
{
    public class GroupAddressBlock
    {
        private String m_sGroupAddressBlockId;
        private List<GroupAddressEntry> m_liGroupAddresses;
        [XmlAttribute]
        public String GroupAddressBlockId
        {
            get
            {
                return m_sGroupAddressBlockId;
            }
            set
            {
                m_sGroupAddressBlockId = value;
            }
        }
        public List<GroupAddressEntry> GroupAddresses
        {
            get
            {
                return m_liGroupAddresses;
            }
            set
            {
                m_liGroupAddresses = value;
            }
        }
        public GroupAddressBlock()
        {
            m_sGroupAddressBlockId = String.Empty;
            // Starting with an empty list rather than null lets callers add entries straight away.
            m_liGroupAddresses = new List<GroupAddressEntry>();
        }
        public GroupAddressBlock(String _sGroupAddressBlockId, List<GroupAddressEntry> liGroupAddresses)
        {
            m_sGroupAddressBlockId = _sGroupAddressBlockId;
            // Keeps the caller's list reference, which may be null.
            m_liGroupAddresses = liGroupAddresses;
        }
        public GroupAddressBlock(GroupAddressBlock _GroupAddressBlock)
        {
            m_sGroupAddressBlockId = _GroupAddressBlock.m_sGroupAddressBlockId;
            // Shares the source's list instead of copying it, so adding or removing entries
            // through either block affects both.
            m_liGroupAddresses = _GroupAddressBlock.m_liGroupAddresses;
        }
    }
}
