/*
 * Enumerations for GUI button actions, buddy sex, the slots a buddy item fills, and the buddy's
 * viewing angle.
 */
using Ionic.Zlib;
using UnityEngine;
using GlobalEnums;
namespace GlobalEnums
{
    public enum enumGUIButtonType
    {
        None = 0, 
        SwitchBuddyAngle = 1,
        ChangeBuddy = 2, 
    }

    /// <summary>
    /// UniSex, Male and Female use separate bits (1, 2, 4), so they can be OR-ed into a mask, and
    /// None is zero.
    /// </summary>
    public enum enumBuddySexType
    {
        None = 0,
        UniSex = 1,
        Male = 2,
        Female = 4,
    }

    public enum enumBuddyItemType
    {
        None = 0,
        Body,
        Head,
        Mouth,
        Nose,
        Eyes,
        Eyebrows,
        Glasses,
        Hair,
        Piercings,
        Skin,
        Beard,
        Accessories,
    }

    public enum enumBuddyAngle
    {
        Front = 0,
        Inclined,
    }
}
