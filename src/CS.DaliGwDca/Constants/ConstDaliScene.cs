/*
 * Scene number limits for DALI and KNX, where 0 marks no valid or active scene.
 */
namespace Dratalix.CS.DaliGwDca
{
    public static class DaliSceneConst 
    {
        /// <summary>
        /// DALI scene numbers here run from 1 to 16, and KNX scene numbers from 1 to 64.
        /// </summary>
        public const uint nDALI_SCENES_MAX = 16;
        public const uint nKNX_SCENES_MAX = 64;
        public const byte bSCENE_NUMBER_INVALID = 0;
        public const byte bSCENE_NUMBER_MIN = 1;
        public const byte bSCENE_NUMBER_MAX = 16;
        public const byte bKNX_SCENE_NUMBER_SCENE_INACTIVE = 0x00;        // 0b00000000: Scene inactive
        public const byte bKNX_SCENE_NUMBER_MIN = 0x01;          // 0b00000001: Scene 1
        public const byte bKNX_SCENE_NUMBER_MAX = 64;
    }
}
