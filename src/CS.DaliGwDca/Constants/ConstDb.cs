/*
 * Collects the ETS parameter IDs and byte sizes used to read and write gateway parameters,
 * arranged in numeric blocks. The blocks are 9xxxx for device-instance settings, single devices
 * and real devices, 97xxx for assignment containers, 100xxx for groups, 200xxx for global
 * parameters, 300000 for the project and 500xxx for scenes. Table sizes are given both per entry
 * and as totals, and each total must equal the per-device size times 64.
 */
namespace Dratalix.CS.DaliGwDca
{
    public static class DbConst
    {
        /// <summary>
        /// The limit counts bytes, so text stored with several bytes per character holds fewer than
        /// 40 characters.
        /// </summary>
        public const int nMAX_TEXT_BYTES_LENGTH = 40;                     // = 40

        /// <summary>
        /// Zero is reserved as the invalid parameter ID, so no real parameter may use 0.
        /// </summary>
        public const uint nPARA_ID_INVALID = 0;

        public const long lBitSize08 = 8;
        public const long lBitSize16 = 16;
        public const long lBitSize32 = 32;
        
        public const uint nPARA_ID_SYSTEM_OFFSET = 30000;

        public const uint nPARA_ID_OFFSET = 100;

        // Hardware types
        public const ulong lHARDWARE_TYPE_UNKNOWN = ulong.MaxValue;

        //////////////////////////////////////////////////////////////////////////
        // Global parameters
        //////////////////////////////////////////////////////////////////////////
        public const uint nPARA_ID_GLOBAL_DALI_SYSTEM_CONFIGURATION         = 200001;

        /// <summary>
        /// The global group error state uses one ID for the whole gateway and one each for DALI
        /// systems 1 and 2, at the consecutive IDs 200002 to 200004.
        /// </summary>
        public const uint nPARA_ID_GLOBAL_GROUP_ERROR_STATE_GLOBAL          = 200002;
        public const uint nPARA_ID_GLOBAL_GROUP_ERROR_STATE_DALI_SYSTEM_1   = 200003;
        public const uint nPARA_ID_GLOBAL_GROUP_ERROR_STATE_DALI_SYSTEM_2   = 200004;
        
        //////////////////////////////////////////////////////////////////////////
        // Project parameters
        //////////////////////////////////////////////////////////////////////////
        public const uint nPARA_ID_PROJECT_DEVICE_ID          = 300000;
        
        /// <summary>
        /// Six bytes hold values up to 0xFFFFFFFFFFFF, so a ulong holding a project device ID
        /// leaves its top two bytes unused. The default below is written with twelve hex digits to
        /// match.
        /// </summary>
        public const int nSIZEOF_PROJECT_DEVICE_ID            = 6;
        
        public const ulong lPROJECT_DEVICE_ID_DEFAULT         = 0x000000000000;

        //////////////////////////////////////////////////////////////////////////
        // Device instance: Group or Single device
        // Settings folder parameters
        //////////////////////////////////////////////////////////////////////////
        public const uint nPARA_ID_SETTING_FLAG_COMPATIBILITY_MODE           = 90021;
        /// <summary>
        /// The setting flags run consecutively from 90021 to 90025. A new flag here must not take
        /// an ID from the single-device block that starts at 90101.
        /// </summary>
        public const uint nPARA_ID_SETTING_FLAG_PARTIAL_COMMISSIONING        = 90022;
        public const uint nPARA_ID_SETTING_FLAG_BRIGHTNESS_DEVICE_SEARCH     = 90023;
        public const uint nPARA_ID_SETTING_FLAG_USE_PROJECTED_NAME           = 90024;
        public const uint nPARA_ID_SETTING_FLAG_ALLOW_MULTI_ASSIGN           = 90025;

        /// <summary>
        /// Single-device IDs 90101 to 90106 follow the same order as the single-device Add and
        /// Clear methods of the gateway parameter interface: short address, device type, sub type,
        /// name, assignment state and commissioning state.
        /// </summary>
        public const uint nPARA_ID_SINGLEDEVICE_SHORT_ADDRESS           = 90101;
        public const uint nPARA_ID_SINGLEDEVICE_DEVICE_TYPE             = 90102;
        public const uint nPARA_ID_SINGLEDEVICE_SUB_TYPE                = 90103;
        public const uint nPARA_ID_SINGLEDEVICE_NAME                    = 90104;
        public const uint nPARA_ID_SINGLEDEVICE_ASSIGNMENT_STATE        = 90105;
        public const uint nPARA_ID_SINGLEDEVICE_COMMISSIONING_STATE     = 90106;
        // CHANNEL_TYPE:  0 --> GROUP, 1 --> SINGLE_DEVICE
        public const uint nMODULE_PARA_ID_CHANNEL_TYPE                  = 90010;
        public const uint nMODULE_PARA_ID_NUMBER                        = 90011;

        ////////////////////////////////////////
        // Real device: New device found with the 'FindDaliRealDevices' process
        // Folder: 'Found real device(s)'
        ////////////////////////////////////////
        public const uint nPARA_ID_COMMISSIONIG_REALDEVICE_DEVICE_TYPES                 = 90070;    // DT0..DT9, Universal, Unused
        /// <summary>
        /// The 640 total is written as a literal rather than computed, so changing the per-device
        /// size also requires changing the total.
        /// </summary>
        public const uint nSIZEOF_COMMISSIONIG_REALDEVICE_DEVICE_TYPE                   = 10;
        public const uint nSIZEOF_COMMISSIONIG_REALDEVICE_DEVICE_TYPES                  = 640;    // 10 * 64 = 640

        public const uint nPARA_ID_COMMISSIONIG_REALDEVICE_SUB_INFOS                    = 90071;    // Sub type and color type for each 'Device type' above
        /// <summary>
        /// The sub-info table also totals 640 as a literal, giving the same ten bytes per device as
        /// the device-type table.
        /// </summary>
        public const uint nSIZEOF_COMMISSIONIG_REALDEVICE_SUB_INFO                      = 10;
        public const uint nSIZEOF_COMMISSIONIG_REALDEVICE_SUB_INFOS                     = 640;

        public const uint nPARA_ID_COMMISSIONIG_REALDEVICE_LONG_ADDRESSES               = 90072;
        /// <summary>
        /// Three bytes per long address hold 24 bits, at most 0xFFFFFF. Three bytes times 64
        /// devices gives the 192-byte total.
        /// </summary>
        public const uint nSIZEOF_COMMISSIONIG_REALDEVICE_LONG_ADDRESS                  = 3;
        public const uint nSIZEOF_COMMISSIONIG_REALDEVICE_LONG_ADDRESSES                = 192;

        public const uint nPARA_ID_COMMISSIONIG_REALDEVICE_GROUPASSIGNMENT              = 90073;    // Bytearray: nSIZEOF_GROUPASSIGNMENT_TABLES
        /// <summary>
        /// Typed int rather than uint, so it can size a byte array without a cast.
        /// </summary>
        public const int  nSIZEOF_GROUPASSIGNMENT_TABLES                                = 2 * 128;  // 2 tables * 2 words * 64 bit = 256 byte, Byte per Bit

        public const uint nPARA_ID_ADDRESSING                           = 90074;
        
        /// <summary>
        /// Count parameters sit at offset 80 within their block: 90080 for single devices, 100080
        /// for groups and 500080 for scenes.
        /// </summary>
        public const uint nPARA_ID_CONFIG_SINGLE_DEVICES_COUNT          = 90080;
        public const uint nPARA_ID_CONFIG_GROUPS_COUNT                  = 100080;        // Number of logical ETS groups

        //////////////////////////////////////////////////////////////////////////
        // Group & Single Device
        // Group or single device parameters
        //////////////////////////////////////////////////////////////////////////
        // Group parameters
        public const uint nPARA_ID_GROUP_GROUP_TYPE                     = 100101;
        /// <summary>
        /// The group IDs 100101 and 100102 correspond to AddGroupParameterGroupType and
        /// AddGroupParameterName.
        /// </summary>
        public const uint nPARA_ID_GROUP_NAME                           = 100102;

        // Single device
        public const uint nPARA_ID_REALDEVICE_SHORT_ADDRESS             = 90111;
        /// <summary>
        /// Real-device IDs 90111 to 90114 mirror single-device IDs 90101 to 90104, ten higher, for
        /// short address, device type, sub info and name. IDs 90115 to 90118 then add long address,
        /// commissioning state, assigned short address and assigned name.
        /// </summary>
        public const uint nPARA_ID_REALDEVICE_DEVICE_TYPES              = 90112;
        public const uint nPARA_ID_REALDEVICE_SUB_INFOS                 = 90113;
        public const uint nPARA_ID_REALDEVICE_NAME                      = 90114;
        public const uint nPARA_ID_REALDEVICE_LONG_ADDRESS              = 90115;
        public const uint nPARA_ID_REALDEVICE_COMMISSIONING_STATE       = 90116;
        public const uint nPARA_ID_REALDEVICE_ASSIGNED_SHORT_ADDRESS    = 90117;
        public const uint nPARA_ID_REALDEVICE_ASSIGNED_NAME             = 90118;

        //////////////////////////////////////////////////////////////////////////
        // Assignment containers
        //////////////////////////////////////////////////////////////////////////
        public const uint nPARA_ID_EMPTY_CONTAINER                      = 97010;
        public const uint nPARA_ID_GROUP_ASSIGNMENTS                    = 97011;

        //////////////////////////////////////////////////////////////////////////
        // Scene parameters
        //////////////////////////////////////////////////////////////////////////
        public const uint nPARA_ID_CONFIG_SCENE_FUNCTION_IS_ACTIVE      = 500000;
        /// <summary>
        /// The scene block follows the group pattern: activation flag at 500000, count at offset
        /// 80, then per-scene name and KNX scene number from 500101.
        /// </summary>
        public const uint nPARA_ID_CONFIG_SCENES_COUNT                  = 500080;
        public const uint nPARA_ID_SCENE_NAME                           = 500101;
        public const uint nPARA_ID_SCENE_KNX_SCENE_NUMBER               = 500102;
    }
}
