/*
 * Reads a text file from StreamingAssets and turns its "name=value" lines into a list of Config
 * entries, skipping the first line.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.IO;

public class LoadConfig : MonoBehaviour {

	public static string ParseFile(string _file)
    {
        string path = Path.Combine(Application.streamingAssetsPath, _file);

        // A path containing "://" is a URL, which File.ReadAllText cannot read. The null returned
        // here becomes an empty list in ParseConfigurations.
        if (path.Contains("://"))
        {
            Debug.Log("This game does not currently support web-server assets");
            return null;
        }
        else
        {
            return File.ReadAllText(path);
        }
    }

    public static List<Config> ParseConfigurations(string _configFile)
    {
        List<Config> fileValues = new List<Config>();

        if (_configFile == null)
            return fileValues;

        string[] seperatedFileValues;

        //Get File Values
        seperatedFileValues = _configFile.Split('\n');

        //Remove the Object Identifier
        seperatedFileValues = seperatedFileValues.Skip(1).ToArray();

        //Parse the Rest of the File
        foreach (string _fileValue in seperatedFileValues)
        {
            // Lines of 0 or 1 characters, such as blank lines or a lone '\r', are ignored.
            if (_fileValue.Length <= 1)
                continue;

            // Trimming '\r' handles CRLF files. For example, "FieldOfView=90\r" gives
            // ["FieldOfView","90"]. Only the first two parts are kept, so "a=b=c" stores "b".
            string[] _seperatedValues = _fileValue.TrimEnd('\r').Split('=');
            if (_seperatedValues.Length < 2)
                continue;

            //Create a new Object
            Config _configuration = new Config { varName = _seperatedValues[0], value = _seperatedValues[1] };

            //Add to the List of Objects
            fileValues.Add(_configuration);
        }       

        return fileValues;
    }
}

[System.Serializable]
public class Config
{
    public string varName;
    public string value;
}
