/*
 * Ad sizes; each member's Description attribute holds its size as text.
 */
using System.ComponentModel;

public enum TapjoyDisplayAdSize
{
        [Description("320x50")]
    SIZE_320X50,
        [Description("640x100")]
    SIZE_640X100,
        [Description("768x90")]
    SIZE_768X90
}
