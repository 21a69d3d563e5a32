using System;
using System.IO;

/// <summary>
/// Where SettingsManager keeps its files: a CYLAVIO folder in the user's Documents.
/// </summary>
public static class HelperClass
{
    /// <summary>The folder is created when it is missing, so a file can be saved there.</summary>
    public static string GetCYLAVIOFolderInUsersDocuments()
    {
        string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "CYLAVIO");
        return Directory.CreateDirectory(folder).FullName;
    }
}
