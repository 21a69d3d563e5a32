using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.IO;

/// <summary>
/// Manages application settings, storing them in an XML file.
/// </summary>
public static class SettingsManager
{
    /// <summary>
    /// Gets the full path to the XML file storing profile style settings.
    /// </summary>
    public static string ProfileStyleFilePath
    {
        get { return Path.Combine(HelperClass.GetCYLAVIOFolderInUsersDocuments(), "CADfileSettings.xml"); }
    }

    /// <summary>
    /// Gets the full path to the XML file storing HR profile style settings.
    /// </summary>
    public static string HRProfileStyleFilePath
    {
        get { return Path.Combine(HelperClass.GetCYLAVIOFolderInUsersDocuments(), "CADfileSettings_HR.xml"); }
    }

    /// <summary>
    /// Saves a setting key-value pair to the XML file.
    /// </summary>
    public static void SaveSetting(string key, string value)
    {
        // Every call reloads and rewrites the whole file, so nothing is cached between calls and
        // each save costs a full read and write.
        XDocument xdoc;

        if (File.Exists(ProfileStyleFilePath))
        {
            xdoc = XDocument.Load(ProfileStyleFilePath);
        }
        else
        {
            xdoc = new XDocument(new XElement("Settings"));
        }

        // A file without a "Settings" root gives null here and the next line throws; a missing
        // file is created with that root instead.
        var settingsElem = xdoc.Element("Settings");
        // The key becomes an XML element name, so it must be a valid XML name; a key with spaces
        // or a leading digit makes XElement throw.
        var existing = settingsElem.Element(key);

        if (existing == null)
        {
            settingsElem.Add(new XElement(key, value));
        }
        else
        {
            // Only the first element with this key is updated; any duplicates are kept as they
            // are.
            existing.SetValue(value);
        }

        xdoc.Save(ProfileStyleFilePath);
    }

    /// <summary>
    /// Retrieves the value for a given setting key from the XML file.
    /// </summary>
    public static string GetSetting(string key)
    {
        if (!File.Exists(ProfileStyleFilePath))
            return null;

        var xdoc = XDocument.Load(ProfileStyleFilePath);
        var settingsElem = xdoc.Element("Settings");
        // A missing root or key returns null, the same as a missing file.
        var setting = settingsElem?.Element(key);
        return setting?.Value;
    }

    /// <summary>
    /// Deletes an individual setting by its key.
    /// </summary>
    public static void DeleteSetting(string key)
    {
        if (!File.Exists(ProfileStyleFilePath))
            return;

        var xdoc = XDocument.Load(ProfileStyleFilePath);
        var settingsElem = xdoc.Element("Settings");
        var setting = settingsElem?.Element(key);
        // The file is only rewritten when a matching element was found.
        if (setting != null)
        {
            setting.Remove();
            xdoc.Save(ProfileStyleFilePath);
        }
    }

    /// <summary>
    /// Lists all settings in the XML file.
    /// </summary>
    public static void ListSettings()
    {
        if (!File.Exists(ProfileStyleFilePath))
        {
            Console.WriteLine("No settings file found.");
            return;
        }
        var xdoc = XDocument.Load(ProfileStyleFilePath);
        var settingsElem = xdoc.Element("Settings");
        // Only the root's direct children are listed, so nested elements are not printed on their
        // own.
        foreach (var setting in settingsElem.Elements())
        {
            Console.WriteLine($"{setting.Name}: {setting.Value}");
        }
    }
}
