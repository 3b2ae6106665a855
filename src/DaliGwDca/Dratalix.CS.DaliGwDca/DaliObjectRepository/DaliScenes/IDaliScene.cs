using System;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// interface of a dali scene.
    /// a scene is an assignment of dali device, an instance number and a dimming level.
    /// an cached device can appear in many scenes. scenes are combine with coupling objects.
    /// </summary>
    public interface IDaliScene
    {
        /// <summary>
        /// uniqueid
        /// </summary>
        Guid ID { get; }

        /// <summary>
        /// a scene name by user or name specified in sceneTable
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// a assignment number by user or number specified in sceneTable
        /// </summary>
        byte Number { get; set; }

        /// <summary>
        /// a knx scene assignment number by user or number specified in sceneTable
        /// </summary>
        byte KnxSceneNumber { get; set; }

        /// <summary>
        /// returns true if scene is assigned at least to a coupling table in used to a group address
        /// </summary>
        bool IsActive { get; }
    }
}
