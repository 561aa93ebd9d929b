/*
 * Returns the text of a [Description] attribute on an enum member, found by reflecting on the
 * field named after the value, or null when the member has no such attribute.
 */
using System;
using System.ComponentModel;
using System.Reflection;

public static class DescriptionExtensions
{
    public static string GetDescriptionValue(this Enum value)
    {
        Type type = value.GetType();

        FieldInfo fieldInfo = type.GetField(value.ToString());

        DescriptionAttribute[] attributes = (DescriptionAttribute[])fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), false);

        return attributes.Length > 0 ? attributes[0].Description : null;
    }
}
