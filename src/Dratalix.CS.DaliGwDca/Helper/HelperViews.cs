/*
 * Supplies the images and state icons shown for DALI devices, groups and scenes in the views.
 * Bitmap getters load image files through CSHelper by relative path. The device-specific getters
 * pick one of these images from the device type and, for colour control gear (DT8), from its
 * colour capabilities. The real-device and container getters build on the type-list getter, which
 * uses the single-type getter for non-DT8 entries. Device and commissioning states are turned into
 * a Viewbox taken from the element's resources, with a localized tooltip.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;


namespace Dratalix.CS.DaliGwDca.Helper
{
    public static class HelperViews
    {
        #region Images
        public static ImageSource GetImageForSelectedElement()
        {
            // Every getter asks CSHelper for the image at call time; this class keeps no cache.
            return (CreateBitmapImage("Images/CheckMark.png"));
        }

        public static ImageSource GetImageForFolder()
        {
            return (CreateBitmapImage("Images/Folder.png"));
        }

        public static ImageSource GetImageForDaliDevicesAndGroups()
        {
            return (CreateBitmapImage("Images/GruppeEinzelgeraet.png"));
        }

        public static ImageSource GetImageForDaliGroup()
        {
            return (CreateBitmapImage("Images/Gruppe.png"));
        }

        public static ImageSource GetImageForDaliSingleDevice()
        {
            return (CreateBitmapImage("Images/Einzelgeraet.png"));
        }

        public static ImageSource GetImageForScenes()
        {
            return (CreateBitmapImage("Images/Szenen.png"));
        }

        public static ImageSource GetImageForEffects()
        {
            return (CreateBitmapImage("Images/Effekte.png"));
        }

        public static ImageSource GetImageForDaliDeviceStandard()
        {
            return (CreateBitmapImage("Images/EVG_std.png"));
        }

        public static ImageSource GetImageForDaliDeviceStandardGray()
        {
            return (CreateBitmapImage("Images/EVG_std_gray.png"));
        }

        public static ImageSource GetImageForDaliDeviceTW()
        {
            return (CreateBitmapImage("Images/EVG_TW.png"));
        }

        public static ImageSource GetImageForDaliDeviceRGB()
        {
            return (CreateBitmapImage("Images/EVG_RGB.png"));
        }

        public static ImageSource GetImageForDaliDeviceRGBW()
        {
            return (CreateBitmapImage("Images/EVG_RGBW.png"));
        }

        /// <summary>
        /// XY colour gear reuses the RGB image.
        /// </summary>
        public static ImageSource GetImageForDaliDeviceXY()
        {
            return (GetImageForDaliDeviceRGB());
        }

        /// <summary>
        /// A null group gets the plain group image; otherwise the group type decides, and unlisted
        /// types throw.
        /// </summary>
        public static ImageSource GetImageForDaliGroup(IDaliGroup _daliGroup)
        {
            ImageSource imgSource = GetImageForDaliGroup();
            if (_daliGroup == null) { return (imgSource); }

            return (GetImageForDaliGroupType(_daliGroup.GroupType));
        }

        public static ImageSource GetImageForDaliScene()
        {
            return (CreateBitmapImage("Images/Scene_small.png"));
        }

        /// <summary>
        /// A null device falls back to the standard device image before any type lookup.
        /// </summary>
        public static ImageSource GetImageForDaliSingleDevice(IDaliSingleDevice _daliSingleDevice)
        {
            ImageSource imgSource = GetImageForDaliDeviceStandard();
            if (_daliSingleDevice == null) { return (imgSource); }

            return (GetImageForDaliDeviceType(_daliSingleDevice.DaliDeviceType, _daliSingleDevice.DaliSubType));
        }

        /// <summary>
        /// Uses the first type entry by default. For a multitype device that contains DT8, the DT8
        /// entry decides instead, so colour capability wins over the other types. Example: entries
        /// DT6 then DT8 with colour temperature support give the TW image rather than the standard
        /// one.
        /// </summary>
        public static ImageSource GetImageForDaliRealDevice(IDaliRealDevice _daliRealDevice)
        {
            ImageSource imgSource = GetImageForDaliDeviceStandard();
            if (_daliRealDevice == null) { return (imgSource); }

            imgSource = GetImageForDaliDeviceTypes(_daliRealDevice.DaliDeviceTypeAndSubInfos);
            if (_daliRealDevice.IsMultitype)
            {
                Int32 nFindIndex = _daliRealDevice.GetIndexOfDaliDeviceType(EnumDaliDeviceType.DT8_ColourControlGear);
                if (nFindIndex > -1)
                {
                    imgSource = GetImageForDaliDeviceTypes(_daliRealDevice.DaliDeviceTypeAndSubInfos, nFindIndex);
                }
            }

            return (imgSource);
        }

        /// <summary>
        /// An unassigned container shows the gray standard image. An assigned one shows its real
        /// device's image, which is the standard image if that device is null.
        /// </summary>
        public static ImageSource GetImageForDaliRealDeviceContainer(IDaliRealDeviceContainer _daliRealDeviceContainer)
        {
            ImageSource imgSource = GetImageForDaliDeviceStandard();
            if (_daliRealDeviceContainer == null) { return (imgSource); }

            if (_daliRealDeviceContainer.IsAssigned == false)
            {
                imgSource = GetImageForDaliDeviceStandardGray();
            }
            else
            {
                imgSource = GetImageForDaliRealDevice(_daliRealDeviceContainer.DaliRealDevice);
            }

            return (imgSource);
        }

        /// <summary>
        /// Each listed group type maps to the same group image; any other value raises
        /// InvalidEnumArgumentException.
        /// </summary>
        public static ImageSource GetImageForDaliGroupType(EnumDaliGroupType _eDaliGroupType)
        {
            ImageSource imgSource = GetImageForDaliGroup();

            switch (_eDaliGroupType)
            {
                case EnumDaliGroupType.Brightness:
                case EnumDaliGroupType.BrightnessAndColourTemperature:
                case EnumDaliGroupType.BrightnessAndRgb:
                case EnumDaliGroupType.BrightnessAndRgbw:
                case EnumDaliGroupType.BrightnessAndXyCoordinates:
                    return (imgSource);

                default:
                    throw new InvalidEnumArgumentException("_eDaliGroupType", (Int32)_eDaliGroupType, typeof(EnumDaliGroupType));
            }
        }

        /// <summary>
        /// All non-colour device types, multitype and unknown get the standard image. For DT8 the
        /// subtype byte is mapped by DaliHelper.ToEnumDaliColourType to colour temperature (TW),
        /// RGB, RGBW or XY. A colour type outside these four, or a device type not listed, raises
        /// InvalidEnumArgumentException.
        /// </summary>
        public static ImageSource GetImageForDaliDeviceType(EnumDaliDeviceType _eDaliDeviceType, Byte _bDaliSubType)
        {
            ImageSource imgSource = GetImageForDaliDeviceStandard();

            switch (_eDaliDeviceType)
            {
                case EnumDaliDeviceType.DT0_FluorescentlampControlGear:
                case EnumDaliDeviceType.DT1_SelfContainedEmergencyControlGear:
                case EnumDaliDeviceType.DT2_DischargeLlampControlGear:
                case EnumDaliDeviceType.DT3_LowVoltageHalogenLampControlGear:
                case EnumDaliDeviceType.DT4_IncandescentLampDimmer:
                case EnumDaliDeviceType.DT5_10V_DC_Converter:
                case EnumDaliDeviceType.DT6_LED_LampControlGear:
                case EnumDaliDeviceType.DT7_SwitchingControlGear:
                case EnumDaliDeviceType.DT9_Sequenzer:
                case EnumDaliDeviceType.DT_Mehrfachtyp:
                case EnumDaliDeviceType.DT_Unbekannt:
                    {
                        imgSource = GetImageForDaliDeviceStandard();
                    }
                    break;

                case EnumDaliDeviceType.DT8_ColourControlGear:
                    {
                        EnumDaliColourType eDaliColourType = DaliHelper.ToEnumDaliColourType(_bDaliSubType);

                        switch (eDaliColourType)
                        {
                            case EnumDaliColourType.ColourTemperature:
                                imgSource = GetImageForDaliDeviceTW();
                                break;

                            case EnumDaliColourType.Rgb:
                                imgSource = GetImageForDaliDeviceRGB();
                                break;

                            case EnumDaliColourType.Rgbw:
                                imgSource = GetImageForDaliDeviceRGBW();
                                break;

                            case EnumDaliColourType.XyCoordinates:
                                imgSource = GetImageForDaliDeviceXY();
                                break;

                            default:
                                throw new InvalidEnumArgumentException("eDaliColourType", (Int32)eDaliColourType, typeof(EnumDaliColourType));
                        }
                    }
                    break;

                default:
                    throw new InvalidEnumArgumentException("_eDaliDeviceType", (Int32)_eDaliDeviceType, typeof(EnumDaliDeviceType));
            }

            return (imgSource);
        }

        /// <summary>
        /// Uses the entry at the given index, defaulting to the first. A null list throws
        /// ArgumentNullException, and an index at or beyond Count returns the standard image.
        /// </summary>
        public static ImageSource GetImageForDaliDeviceTypes(System.Collections.Generic.List<IDaliDeviceTypeAndSubInfo> _liDaliDeviceTypeAndSubInfos, Int32 _nElementIndex = 0)
        {
            if (_liDaliDeviceTypeAndSubInfos == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_liDaliDeviceTypeAndSubInfos"));
            }

            ImageSource imgSource = GetImageForDaliDeviceStandard();
            if (_liDaliDeviceTypeAndSubInfos.Count > _nElementIndex)
            {
                IDaliDeviceTypeAndSubInfo daliDeviceTypeAndSubInfo = _liDaliDeviceTypeAndSubInfos.ElementAt(_nElementIndex);
                EnumDaliDeviceType eDaliDeviceType = daliDeviceTypeAndSubInfo.DaliDeviceType;
                // Non-DT8 entries go through GetImageForDaliDeviceType; the subtype passed there
                // is read only in its DT8 branch, which this path never reaches.
                if (eDaliDeviceType != EnumDaliDeviceType.DT8_ColourControlGear)
                {
                    imgSource = GetImageForDaliDeviceType(eDaliDeviceType, 255);
                }
                else
                {
                    // RGB is the result when the sub-information reports none of the four
                    // capabilities.
                    imgSource = GetImageForDaliDeviceRGB();

                    // The capability checks run in priority order: colour temperature, then RGBW,
                    // then RGB, then XY. A device reporting both colour temperature and RGB
                    // therefore gets the TW image.
                    SubInformationOfDaliDeviceType8 subInfoDaliDeviceType8 = new SubInformationOfDaliDeviceType8(daliDeviceTypeAndSubInfo.SubInfo.RawValue);
                    if (subInfoDaliDeviceType8 != null) 
                    {
                        if (subInfoDaliDeviceType8.Supports_ColourTemperature)
                        {
                            imgSource = GetImageForDaliDeviceTW();
                        }
                        else if (subInfoDaliDeviceType8.Supports_RGBW)
                        {
                            imgSource = GetImageForDaliDeviceRGBW();
                        }
                        else if (subInfoDaliDeviceType8.Supports_RGB)
                        {
                            imgSource = GetImageForDaliDeviceRGB();
                        }
                        else if (subInfoDaliDeviceType8.Supports_XY_Coordinates)
                        {
                            imgSource = GetImageForDaliDeviceXY();
                        }
                    }
                }
            }

            return (imgSource);
        }
        #endregion

        #region Viewbox
        /// <summary>
        /// Maps assignment and commissioning state to an icon. Commissioned takes precedence over
        /// both assigned and not-assigned, each branch sets a matching resource tooltip, and any
        /// other device state throws InvalidEnumArgumentException. The out flag is set to false and
        /// is not changed on any path.
        /// </summary>
        public static Viewbox GetViewboxFromDeviceStates(FrameworkElement _element, EnumDaliDeviceState _eDeviceState, EnumDaliDeviceCommissioningState _eCommissioningState, out Boolean _fDoRotate)
        {
            Viewbox vwBoxReturn = null;
            _fDoRotate = false;

            switch (_eDeviceState)
            {
                case EnumDaliDeviceState.dsNotAssigned:
                    {
                        if (_eCommissioningState == EnumDaliDeviceCommissioningState.dcsCommissioned)
                        {
                            vwBoxReturn = GetViewboxFromImageResources(_element, "ImgCommissioningStateCommissioned");
                            vwBoxReturn.ToolTip = Dratalix.CS.DaliGwDca.Properties.Resources.sToolTipCommissioned;
                        }
                        else
                        {
                            vwBoxReturn = GetViewboxFromImageResources(_element, "ImgNotAssigned");
                            vwBoxReturn.ToolTip = Dratalix.CS.DaliGwDca.Properties.Resources.sToolTipNotAssigned;
                        }
                    }
                    break;

                case EnumDaliDeviceState.dsAssigned:
                    {
                        if (_eCommissioningState == EnumDaliDeviceCommissioningState.dcsCommissioned)
                        {
                            vwBoxReturn = GetViewboxFromImageResources(_element, "ImgCommissioningStateCommissioned");
                            vwBoxReturn.ToolTip = Dratalix.CS.DaliGwDca.Properties.Resources.sToolTipCommissioned;
                        }
                        else
                        {
                            vwBoxReturn = GetViewboxFromImageResources(_element, "ImgAssigned");
                            vwBoxReturn.ToolTip = Dratalix.CS.DaliGwDca.Properties.Resources.sToolTipAssigned;
                        }
                    }
                    break;

                default:
                    throw new InvalidEnumArgumentException("_eDeviceState", (Int32)_eDeviceState, typeof(EnumDaliDeviceState));
            }

            return (vwBoxReturn);
        }

        #region Hilfsmethoden
        /// <summary>
        /// Combines a fixed assembly name with the given relative path for CSHelper.
        /// </summary>
        private static BitmapImage CreateBitmapImage(String _sPathImageResource)
        {
            return (CSHelper.CreateBitmapImage("Dalnorio.CS.DaliGwDca", _sPathImageResource));
        }

        /// <summary>
        /// FindResource searches the element's resource tree and then the application resources,
        /// and throws if the key is missing; the as cast yields null when the resource is not a
        /// Viewbox.
        /// </summary>
        private static Viewbox GetViewboxFromImageResources(FrameworkElement _element, String _sImageResourceKey)
        {
            return (_element.FindResource(_sImageResourceKey) as Viewbox);
        }
        #endregion

        #endregion
    }
}
