using Dratalix.Knx.Ets.Sdk.eXtensions;
using Knx.Ets.Sdk;


namespace Dratalix.Knx.Ets.Sdk.Project
{
    /// <summary> eXtensions Project API Adapter for a <c>ChannelInstance</c> instance.
    /// </summary>
    /// <remarks>
    /// Use this type if you need backward compatibility with the earlier API version.
    /// </remarks>
    public class ChannelInstanceAdapter :
        ProjectRelatedObjectAdapter,
        IChannelInstance
    {
        /// <summary>The underlying instance which gets exposed by the extensible API.</summary>
        private global::Knx.Ets.Sdk.Project.ChannelInstance m_channelInstance;

        /// <summary> Initializes a new instance of the <see cref="ChannelInstanceAdapter"/> class.
        /// </summary>
        /// <param name="_channelInstance">The raw <c>global::Knx.Ets.Sdk.Project.ChannelInstance</c> object.</param>
        public ChannelInstanceAdapter(global::Knx.Ets.Sdk.Project.ChannelInstance _channelInstance)
            : base(_channelInstance)
        {
            m_channelInstance = _channelInstance;
        }

        /// <summary> Gets the raw <c>ChannelInstance</c> object instance.
        /// </summary>
        public global::Knx.Ets.Sdk.Project.ChannelInstance RawObject { get { return m_channelInstance; } }
    }
}
