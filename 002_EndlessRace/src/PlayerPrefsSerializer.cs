/*
 * Stores simple objects by reflection as one PlayerPrefs string per key. Save writes every public
 * instance field declared on the object's own type, each value followed by the "||" delimiter.
 * Load splits that string and parses each piece back into the matching field of the object it is
 * given. It handles enums, bool, the numeric types and char, and assigns anything else as a
 * string, so the field list must be identical between save and load.
 */
using UnityEngine;
using System.Collections;
using System.Reflection;
using System.Collections.Generic;

public class PlayerPrefsSerializer  
{
    /// <summary>
    /// Only the first entry is written, while the whole array is used for splitting.
    /// </summary>
    public static string[] delimiters = new string[] {"||"};
    public static void Save<T>(string prefKey, T obj)
    {
        var t = obj.GetType();
        // DeclaredOnly leaves out inherited fields, and properties and non-public fields are never
        // stored.
        IList<FieldInfo> fields = new List<FieldInfo>(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly));
        string saveValue = string.Empty;
        foreach (FieldInfo field in fields)
        {
            var val = field.GetValue(obj);
            // Each value uses its default string conversion, so fields holding 3 and true become
            // "3||True||".
            saveValue += val;
            saveValue += delimiters[0];
        }
        PlayerPrefs.SetString(prefKey, saveValue);
    }

    public static T Load<T>(string prefKey, T obj)
    {
        // A missing key or an empty value returns default(T) without touching obj.
        if(!PlayerPrefs.HasKey(prefKey) || string.IsNullOrEmpty(PlayerPrefs.GetString(prefKey)))
        {
            return default(T);
        }

        // obj must be a non-null instance, because its runtime type supplies the field list and it
        // receives the parsed values.
        var t = obj.GetType();
        IList<FieldInfo> fields = new List<FieldInfo>(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly));
        string autoSaveString = PlayerPrefs.GetString(prefKey);
        if (!string.IsNullOrEmpty(autoSaveString))
        {
            string[] splittedValues = autoSaveString.Split(delimiters, System.StringSplitOptions.None);
            // The trailing delimiter yields one more piece than there are fields: "3||True||"
            // splits into "3", "True" and "". Any other count, for example after a field is added,
            // returns default(T).
            if(splittedValues.Length != fields.Count + 1)
                return default(T);
            for (int i = 0; i < fields.Count; i++)
            {
                
                DebugNeutralizeOutput.Log(string.Format("Load field: {0} Value: {1} Type: {2}", fields[i], splittedValues[i], fields[i].FieldType));
                string strVal = splittedValues[i];
                // Enum fields have System.Enum as their base type and are parsed from the member
                // name that Save wrote.
                if (fields[i].FieldType.BaseType == typeof (System.Enum))
                {
                    var val = System.Enum.Parse(fields[i].FieldType, strVal);
                    fields[i].SetValue(obj, val);
                }
                else if (fields[i].FieldType == typeof (bool))
                {
                    fields[i].SetValue(obj, bool.Parse(strVal));
                }
                else if (fields[i].FieldType == typeof(float))
                {
                    fields[i].SetValue(obj, float.Parse(strVal));
                }
                else if (fields[i].FieldType == typeof(short))
                {
                    fields[i].SetValue(obj, short.Parse(strVal));
                }
                else if (fields[i].FieldType == typeof(int))
                {
                    fields[i].SetValue(obj, int.Parse(strVal));
                }
                else if (fields[i].FieldType == typeof(long))
                {
                    fields[i].SetValue(obj, long.Parse(strVal));
                }
                else if (fields[i].FieldType == typeof(char))
                {
                    fields[i].SetValue(obj, char.Parse(strVal));
                }
                else if (fields[i].FieldType == typeof(System.Decimal))
                {
                    fields[i].SetValue(obj, System.Decimal.Parse(strVal));
                }
                else if (fields[i].FieldType == typeof(double))
                {
                    fields[i].SetValue(obj, double.Parse(strVal));
                }
                else if (fields[i].FieldType == typeof(byte))
                {
                    fields[i].SetValue(obj, byte.Parse(strVal));
                }
                else if (fields[i].FieldType == typeof(ushort))
                {
                    fields[i].SetValue(obj, ushort.Parse(strVal));
                }
                else if (fields[i].FieldType == typeof(uint))
                {
                    fields[i].SetValue(obj, uint.Parse(strVal));
                }
                else if (fields[i].FieldType == typeof(ulong))
                {
                    fields[i].SetValue(obj, ulong.Parse(strVal));
                }
                else if (fields[i].FieldType == typeof(sbyte))
                {
                    fields[i].SetValue(obj, sbyte.Parse(strVal));
                }
                else
                {
                    // Fields of any other type receive the raw text, so string fields load
                    // unchanged.
                    fields[i].SetValue(obj, strVal);
                }
            }
        }
        // Returns the same obj that was passed in, now populated.
        return obj;
    }

}
