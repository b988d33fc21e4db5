namespace Performance
{
    /// <summary>
    /// iOS device models that settings can be given for, named as the engine names the device
    /// generations (UnityEngine.iOS.DeviceGeneration).
    /// </summary>
    public enum iOSDeviceType
    {
        iPhone,
        iPhone3G,
        iPhone3GS,
        iPodTouch1Gen,
        iPodTouch2Gen,
        iPodTouch3Gen,
        iPad1Gen,
        iPhone4,
        iPodTouch4Gen,
        iPad2Gen,
        iPhone4S,
        iPad3Gen,
        iPhone5,
        iPodTouch5Gen,
        iPadMini1Gen,
        iPad4Gen,
        iPhone5C,
        iPhone5S,
        iPadAir1,
        iPadMini2Gen,
        iPhone6,
        iPhone6Plus,
        iPadMini3Gen,
        iPadAir2,
        iPhone6S,
        iPhone6SPlus,
        iPadPro1Gen,
        iPadMini4Gen,
        iPhoneSE1Gen,
        iPadPro10Inch1Gen,
        iPhone7,
        iPhone7Plus,
        iPodTouch6Gen,
        iPad5Gen,
        iPadPro2Gen,
        iPadPro10Inch2Gen,
        iPhone8,
        iPhone8Plus,
        iPhoneX,
        iPhoneUnknown,
        iPadUnknown,
        iPodTouchUnknown
    }
}
