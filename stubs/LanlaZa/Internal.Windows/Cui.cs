// Stand-in for the CAD host's API (LanlaZa.Internal.Windows): the user-interface customisation
// (ribbon tabs, panels, rows, buttons, quick access toolbars and workspaces) kept in memory. The
// stand-in host has no ribbon to draw, so UpdateCUI changes nothing on screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LanlaZa.Internal.Windows
{
    public enum CuiRibbonButtonStyle { Large, LargeText }

    public enum CuiRibbonSeparatorStyle { Line }

    public enum CuiItems { Tabs, Panels, Qats }

    public abstract class MenuMacroBase : CuiObject
    {
        /// <summary>Until set, a new element has an id of its own.</summary>
        public string ElementID { get; set; } = "ID_" + Guid.NewGuid().ToString("N");
        public string Name { get; set; }
        public string CommandLine { get; set; }
        public string MacroDescription { get; set; }

        internal virtual IEnumerable<MenuMacroBase> Children => Enumerable.Empty<MenuMacroBase>();
    }

    /// <summary>Elements in order; Add with an id puts the element after the one with that id
    /// (at the end when there is none).</summary>
    public class CuiCollection<T> : IEnumerable<T> where T : MenuMacroBase
    {
        private readonly List<T> items = new List<T>();

        internal CuiCollection() { }

        public void Add(T item) => items.Add(item);

        public void Add(T item, string after)
        {
            int i = items.FindIndex(x => x.ElementID == after);
            items.Insert(i < 0 ? items.Count : i + 1, item);
        }

        public T ItemAt(int index) => items[index];

        public T Find(string elementId) => items.FirstOrDefault(x => x.ElementID == elementId);

        public bool Remove(string elementId) => items.RemoveAll(x => x.ElementID == elementId) > 0;

        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    /// <summary>A workspace's list of elements of a profile.</summary>
    public class WorkspaceCollection<T> : CuiCollection<T> where T : MenuMacroBase
    {
        internal WorkspaceCollection() { }
        public void Add(T item, CuiProfile profile) => Add(item);
    }

    public class RibbonCommandItem : MenuMacroBase
    {
        public static RibbonCommandItem Create() => new RibbonCommandItem();
        public CuiRibbonButtonStyle Style { get; set; }
    }

    public class RibbonButton : RibbonCommandItem
    {
        public static new RibbonButton Create() => new RibbonButton();
    }

    public class RibbonSeparator : MenuMacroBase
    {
        public static RibbonSeparator Create() => new RibbonSeparator();
        public CuiRibbonSeparatorStyle Style { get; set; }
    }

    public class RibbonRow : MenuMacroBase
    {
        public static RibbonRow Create() => new RibbonRow();
        public CuiCollection<MenuMacroBase> Items { get; } = new CuiCollection<MenuMacroBase>();
        internal override IEnumerable<MenuMacroBase> Children => Items;
    }

    public class RibbonPanel : MenuMacroBase
    {
        public static RibbonPanel Create() => new RibbonPanel();
        public bool Visible { get; set; }
        public CuiCollection<RibbonRow> Rows { get; } = new CuiCollection<RibbonRow>();
        internal override IEnumerable<MenuMacroBase> Children => Rows;
    }

    public class RibbonTab : MenuMacroBase
    {
        public static RibbonTab Create() => new RibbonTab();
        public string KeyTip { get; set; }
        public string Text { get; set; }
        public bool Visible { get; set; }
        public CuiCollection<RibbonPanel> Panels { get; } = new CuiCollection<RibbonPanel>();
        internal override IEnumerable<MenuMacroBase> Children => Panels;
    }

    public class QatCommandItem : MenuMacroBase
    {
        public static QatCommandItem Create() => new QatCommandItem();
    }

    public class QuickAccessToolbar : MenuMacroBase
    {
        public CuiCollection<MenuMacroBase> Buttons { get; } = new CuiCollection<MenuMacroBase>();
        internal override IEnumerable<MenuMacroBase> Children => Buttons;
    }

    /// <summary>Which of the profile's tabs, panels and toolbars the host shows.</summary>
    public class Workspace : CuiObject
    {
        public WorkspaceCollection<RibbonTab> Tabs { get; } = new WorkspaceCollection<RibbonTab>();
        public WorkspaceCollection<RibbonPanel> Panels { get; } = new WorkspaceCollection<RibbonPanel>();
        public WorkspaceCollection<QuickAccessToolbar> Qats { get; } = new WorkspaceCollection<QuickAccessToolbar>();

        public void Remove(CuiItems kind, string elementId)
        {
            if (kind == CuiItems.Tabs) Tabs.Remove(elementId);
            else if (kind == CuiItems.Panels) Panels.Remove(elementId);
            else Qats.Remove(elementId);
        }
    }

    /// <summary>The host's customisation profile: one current profile, holding a quick access
    /// toolbar from the start as the host's own does.</summary>
    public class CuiProfile : CuiObject
    {
        private static CuiProfile current;

        private CuiProfile() { QuickAccessToolbars.Add(new QuickAccessToolbar()); }

        public static CuiProfile GetCurrent() => current ?? (current = new CuiProfile());

        public CuiCollection<RibbonTab> RibbonTabs { get; } = new CuiCollection<RibbonTab>();
        public CuiCollection<RibbonPanel> RibbonPanels { get; } = new CuiCollection<RibbonPanel>();
        public CuiCollection<QuickAccessToolbar> QuickAccessToolbars { get; } = new CuiCollection<QuickAccessToolbar>();
        public Workspace ActiveWorkspace { get; } = new Workspace();

        /// <summary>Every element of the profile, those inside others included.</summary>
        public CuiCollection<MenuMacroBase> Elements
        {
            get
            {
                var all = new CuiCollection<MenuMacroBase>();
                var stack = new Stack<MenuMacroBase>(RibbonTabs.Cast<MenuMacroBase>().Concat(RibbonPanels).Concat(QuickAccessToolbars));
                while (stack.Count > 0)
                {
                    MenuMacroBase e = stack.Pop();
                    all.Add(e);
                    foreach (MenuMacroBase c in e.Children) stack.Push(c);
                }
                return all;
            }
        }

        /// <summary>Takes the element out of every list of the profile.</summary>
        public void RemoveAll(string elementId)
        {
            RibbonTabs.Remove(elementId);
            RibbonPanels.Remove(elementId);
            foreach (RibbonTab t in RibbonTabs) t.Panels.Remove(elementId);
            foreach (QuickAccessToolbar q in QuickAccessToolbars) q.Buttons.Remove(elementId);
        }

        public void UpdateCUI(bool updateRibbon, bool updateQat, bool updateMenus, bool updateToolbars) { }
    }
}
