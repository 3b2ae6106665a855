/*
 * Models a block of parameters as nine typed lists plus an optional list of nested ParameterBlock
 * children, serialized with XmlSerializer. It also owns a lookup cache that is kept out of the
 * XML. No constructor builds the cache; callers must run InitParameterEntrysCache, which builds it
 * from the current lists and then walks down into every child block. Until then
 * ParameterEntrysCache returns null and IsParameterEntrysCacheInitialized is false. The
 * module-parameter flag passed into the cache depends only on the id being non-empty.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Dratalix.CS.DaliGwDca
{
    public class ParameterBlock
    {
        /// <summary>
        /// Default id for new blocks. Because it is non-empty, a block built with the parameterless
        /// constructor reports IsModuleParameter as true.
        /// </summary>
        public const String sDEFAULT_APPLICATION_ID = "M-000A_A-0000-01-0000";

        private String m_sParameterBlockId;
        private List<ParameterEntryColor> m_liParametersColor;
        private List<ParameterEntryDate> m_liParametersDate;
        private List<ParameterEntryFloat> m_liParametersFloat;
        private List<ParameterEntryIPAddress> m_liParametersIPAddress;
        private List<ParameterEntryNumber> m_liParametersNumber;
        private List<ParameterEntryRaw> m_liParametersRaw;
        private List<ParameterEntryRestriction> m_liParametersRestriction;
        private List<ParameterEntryText> m_liParametersText;
        private List<ParameterEntryTime> m_liParametersTime;
        private List<ParameterBlock> m_liParameterBlocks;
        /// <summary>
        /// Stays null until InitParameterEntrysCache runs.
        /// </summary>
        private ParameterEntrysCache m_parameterEntrysCache;

        /// <summary>
        /// XmlIgnore keeps the cache and the three derived flags out of serialization, so they are
        /// never read from or written to XML.
        /// </summary>
        [XmlIgnore]
        public ParameterEntrysCache ParameterEntrysCache
        {
            get
            {
                return m_parameterEntrysCache;
            }
        }
        [XmlIgnore]
        public bool HasParameterBlocks
        {
            get
            {
                // Treats a null child list, which the parameterless constructor sets, the same as
                // an empty one.
                return (m_liParameterBlocks != null) && (m_liParameterBlocks.Count > 0);
            }
        }
        [XmlIgnore]
        public bool IsParameterEntrysCacheInitialized
        {
            get
            {
                return m_parameterEntrysCache != null;
            }
        }
        [XmlIgnore]
        public Boolean IsModuleParameter
        {
            get
            {
                // Any non-empty id counts. A null id throws NullReferenceException here and
                // therefore also in InitParameterEntrysCache.
                return m_sParameterBlockId.Length > 0;
            }
        }
        [XmlAttribute]
        public string ParameterBlockId
        {
            get
            {
                return m_sParameterBlockId;
            }
            set
            {
                m_sParameterBlockId = value;
            }
        }
        public List<ParameterEntryColor> ParametersColor
        {
            get
            {
                return m_liParametersColor;
            }
            set
            {
                m_liParametersColor = value;
            }
        }
        public List<ParameterEntryDate> ParametersDate
        {
            get
            {
                return m_liParametersDate;
            }
            set
            {
                m_liParametersDate = value;
            }
        }
        public List<ParameterEntryFloat> ParametersFloat
        {
            get
            {
                return m_liParametersFloat;
            }
            set
            {
                m_liParametersFloat = value;
            }
        }
        public List<ParameterEntryIPAddress> ParametersIPAddress
        {
            get
            {
                return m_liParametersIPAddress;
            }
            set
            {
                m_liParametersIPAddress = value;
            }
        }
        public List<ParameterEntryNumber> ParametersNumber
        {
            get
            {
                return m_liParametersNumber;
            }
            set
            {
                m_liParametersNumber = value;
            }
        }
        public List<ParameterEntryRaw> ParametersRaw
        {
            get
            {
                return m_liParametersRaw;
            }
            set
            {
                m_liParametersRaw = value;
            }
        }
        public List<ParameterEntryRestriction> ParametersRestriction
        {
            get
            {
                return m_liParametersRestriction;
            }
            set
            {
                m_liParametersRestriction = value;
            }
        }
        public List<ParameterEntryText> ParametersText
        {
            get
            {
                return m_liParametersText;
            }
            set
            {
                m_liParametersText = value;
            }
        }
        public List<ParameterEntryTime> ParametersTime
        {
            get
            {
                return m_liParametersTime;
            }
            set
            {
                m_liParametersTime = value;
            }
        }
        /// <summary>
        /// This list may be null, so readers should check HasParameterBlocks before iterating.
        /// </summary>
        public List<ParameterBlock> ParameterBlocks
        {
            get
            {
                return m_liParameterBlocks;
            }
            set
            {
                m_liParameterBlocks = value;
            }
        }
        /// <summary>
        /// Parameterless constructor for XmlSerializer: the default id, nine empty lists and no
        /// child list.
        /// </summary>
        public ParameterBlock()
            :this(sDEFAULT_APPLICATION_ID,
                  new List<ParameterEntryColor>(), 
                  new List<ParameterEntryDate>(), 
                  new List<ParameterEntryFloat>(), 
                  new List<ParameterEntryIPAddress>(), 
                  new List<ParameterEntryNumber>(), 
                  new List<ParameterEntryRaw>(), 
                  new List<ParameterEntryRestriction>(), 
                  new List<ParameterEntryText>(), 
                  new List<ParameterEntryTime>(),
                  null)
        {
        }
        /// <summary>
        /// Stores every list reference as given; the optional child list defaults to null.
        /// </summary>
        public ParameterBlock(String _sParameterBlockId,
                              List<ParameterEntryColor> _liParametersColor,
                              List<ParameterEntryDate> _liParametersDate,
                              List<ParameterEntryFloat> _liParametersFloat,
                              List<ParameterEntryIPAddress> _liParametersIPAddress,
                              List<ParameterEntryNumber> _liParametersNumber,
                              List<ParameterEntryRaw> _liParametersRaw,
                              List<ParameterEntryRestriction> _liParametersRestriction,
                              List<ParameterEntryText> _liParametersText,
                              List<ParameterEntryTime> _liParametersTime,
                              List<ParameterBlock> _parameterBlocks = null)
        {
            m_sParameterBlockId = _sParameterBlockId;
            m_liParametersColor = _liParametersColor;
            m_liParametersDate = _liParametersDate;
            m_liParametersFloat = _liParametersFloat;
            m_liParametersIPAddress = _liParametersIPAddress;
            m_liParametersNumber = _liParametersNumber;
            m_liParametersRaw = _liParametersRaw;
            m_liParametersRestriction = _liParametersRestriction;
            m_liParametersText = _liParametersText;
            m_liParametersTime = _liParametersTime;
            m_liParameterBlocks = _parameterBlocks;
            // Every constructor passes through here, so each new instance, copies included, must
            // build its own cache with InitParameterEntrysCache.
            m_parameterEntrysCache = null;
        }
        /// <summary>
        /// Shares all nine lists and the child list with the source, so edits to them show in both
        /// blocks. The cache is not copied and must be initialized again on the copy.
        /// </summary>
        public ParameterBlock(ParameterBlock _parameterBlock)
        :this (_parameterBlock.m_sParameterBlockId,
               _parameterBlock.m_liParametersColor,
               _parameterBlock.m_liParametersDate,
               _parameterBlock.m_liParametersFloat,
               _parameterBlock.m_liParametersIPAddress,
               _parameterBlock.m_liParametersNumber,
               _parameterBlock.m_liParametersRaw,
               _parameterBlock.m_liParametersRestriction,
               _parameterBlock.m_liParametersText,
               _parameterBlock.m_liParametersTime,
               _parameterBlock.ParameterBlocks)
        {
        }

        public void InitParameterEntrysCache()
        {
            // Returning early makes repeat calls cheap, but it also means children added after the
            // first call are not reached from here and need their own InitParameterEntrysCache
            // call.
            if (IsParameterEntrysCacheInitialized)
            {
                return;
            }
            // The cache receives the lists as they are at this moment, together with the module
            // flag derived from the id.
            m_parameterEntrysCache = new ParameterEntrysCache(IsModuleParameter,
                                                              m_liParametersColor,
                                                              m_liParametersDate,
                                                              m_liParametersFloat,
                                                              m_liParametersIPAddress,
                                                              m_liParametersNumber,
                                                              m_liParametersRaw,
                                                              m_liParametersRestriction,
                                                              m_liParametersText,
                                                              m_liParametersTime
                                                              );
            // The cache is assigned before recursing, so a block that appears again below itself
            // finds its cache already set and returns, which stops the recursion. For example, a
            // root with two children, one of which has its own child, builds four caches in
            // depth-first order, starting with the root.
            if (HasParameterBlocks)
            {
                foreach(ParameterBlock parameterBlock in m_liParameterBlocks)
                {
                    parameterBlock.InitParameterEntrysCache();
                }
            }
        }
    }
}
