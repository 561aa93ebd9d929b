/*
 * Splits the text of an assigned text asset into lines, and each line into fields on any of the
 * separator characters; an optional first line is kept as the heading.
 */
using UnityEngine;
using System.Collections.Generic;

using System.IO;

public class CSVParser : MonoBehaviour
{
    public bool ok {get; private set;}
    public string[] head {get; private set;}
    public List<string[]> data {get; private set;}
	
	public TextAsset file;
    public bool readHeading = false;
    public string separators = ";";

    public void Parse()
    {
        // Results are cleared first, so ok stays false and head and data stay null when no file is
        // set, or when a heading is requested but the text has no lines.
        ok = false;
        this.head = null;
        this.data = null;

        if (file == null)
            return;

        string[] head = null;
        List<string[]> data = new List<string[]>();

        using (StringReader reader = new StringReader(file.text))
        {
            string line;
            // Each character of the string is its own delimiter, and String.Split keeps empty
            // fields, so "a;;b" gives three fields with an empty middle one.
            char[] _separators = separators.ToCharArray();

            if (readHeading)
            {
                line = reader.ReadLine();
                if (line != null)
                    head = line.Split(_separators);
                else
                    return;
            }

            while ((line = reader.ReadLine()) != null)
            {
                data.Add(line.Split(_separators));
            }
        }

        this.head = head;
        this.data = data;
        ok = true;
    }
}
