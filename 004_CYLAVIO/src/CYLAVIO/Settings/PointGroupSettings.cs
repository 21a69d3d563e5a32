/*
 * Supplies point group entry names, suffixes, a block file name and three lists of style names,
 * all read from Singletons.StringTable when the class is initialized. BuildList turns a set of
 * string ids into the list of their strings.
 */
using System.Collections.Generic;

namespace CYLAVIO.Settings;

public static class PointGroupSettings
{
    public static string PointGroupEntryName = Singletons.StringTable.ReadInternedString(71348);

    public static string PointGroupSuffix = Singletons.StringTable.ReadInternedString(71375);

    public static string PointGroupPointStyleSuffix = Singletons.StringTable.ReadInternedString(71396);

    public static string PointGroupLableStyleSuffix = Singletons.StringTable.ReadInternedString(71417);

    public static string PointGroupScaleSuffix = Singletons.StringTable.ReadInternedString(71438);

    public static string PointGroupPointBlocksFileName = Singletons.StringTable.ReadInternedString(71449);

    public static List<string> PointStyles = BuildList(71482, 71489, 71502, 71515, 71530);

    /// <summary>
    /// Both this list and LabelStyles hold eleven entries, while PointStyles holds five.
    /// </summary>
    public static List<string> LabelStylesBlockSuffix = BuildList(71547, 71556, 71561, 71564, 30783, 71567, 71572, 71579, 71584, 71591, 71600);

    public static List<string> LabelStyles = BuildList(71609, 71618, 71647, 71682, 71715, 71756, 71797, 71848, 71905, 71958, 72035);

    /// <summary>
    /// Adds one string per id in the order given, so five ids yield five strings; with no ids
    /// nothing is added to the list that CreateList returned.
    /// </summary>
    private static List<string> BuildList(params int[] ids)
    {
        List<string> list = Singletons.SlotHolder074.CreateList();
        foreach (int id in ids)
        {
            Singletons.StringListAdder.AddItem(list, Singletons.StringTable.ReadInternedString(id));
        }
        return list;
    }
}
