/*
 * Registers host commands that add and remove a custom ribbon tab with two panels, and a quick
 * access toolbar button, in the current CUI profile. The creation commands look up fixed element
 * IDs in the profile first and return early if any are found, so running them again does not add
 * duplicates. Each tab, panel and toolbar item they create is also recorded in a private singleton
 * registry. The deletion commands look the IDs up again and pass them to the registry, which
 * removes them from the active workspace and from the profile. Every command ends with UpdateCUI
 * so the interface shows the change.
 */
using System;
using System.Collections.Generic;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using LanlaZa.Internal.Windows;
using Teigha.Runtime;

namespace DotNetExamples {
    /// <summary>
    ///     Commands being used to add a new tab to the ribbon and a button to the quick access toolbar.
    /// </summary>
    public static class ExCUI {
        /// <summary>
        /// Builds a tab holding two panels. The first panel has one row with a command button, a
        /// line separator and a second command button, whose IDs end in 1, 2 and 3. The second
        /// panel has one row with one large button. Each panel is added to the tab, then to the
        /// profile keyed by the tab's ElementID, and the tab is added to the profile. All three are
        /// then added to the active workspace before UpdateCUI runs.
        /// </summary>
        [CommandMethod("ExCuiCreateRibbonTab")]
        public static void ExCuiCreateRibbonTab() {
            CuiProfile profile = null;
            RibbonCommandItem buttonitem = null;
            RibbonRow panelrow1 = null;
            RibbonSeparator seperator1 = null;
            Workspace ws = null;
            try {
                profile = CuiProfile.GetCurrent();
                // Only The_Panel and The_Tab are checked, so a profile that already has either one
                // is left unchanged.
                if (profile.Elements.Find("The_Panel") != null || profile.Elements.Find("The_Tab") != null) {
                    return;
                }

                // Create button 1
                buttonitem = RibbonCommandItem.Create();
                buttonitem.Name = "TheCommandName1";
                // The name is placed between the prefix and a trailing space, so Name
                // TheCommandName1 gives the command line "^C^CTheCommandName1 ".
                buttonitem.CommandLine = string.Format("^C^C{0} ", buttonitem.Name);
                buttonitem.Style = CuiRibbonButtonStyle.LargeText;
                buttonitem.MacroDescription = "A_description";
                // GetType().Name supplies the runtime class name, so the ID reads ID_<class
                // name>_1. The trailing numbers 1, 2 and 3 keep the three row items apart even
                // where two share a class.
                buttonitem.ElementID = string.Format("ID_{0}_{1}", buttonitem.GetType().Name, 1);
                // Create a row in the panel (can hold more rows).
                panelrow1 = RibbonRow.Create();
                panelrow1.Items.Add(buttonitem);
                // The variable is reused for the second button below, so this wrapper is disposed
                // once the row has been given it.
                buttonitem.Dispose();

                // Create spacer 1
                seperator1 = RibbonSeparator.Create();
                seperator1.Style = CuiRibbonSeparatorStyle.Line;
                seperator1.ElementID = string.Format("ID_{0}_{1}", seperator1.GetType().Name, 2);
                panelrow1.Items.Add(seperator1);
                seperator1.Dispose();

                // Create button 2
                buttonitem = RibbonCommandItem.Create();
                buttonitem.Name = "TheCommand2";
                buttonitem.CommandLine = string.Format("^C^C{0} ", buttonitem.Name);
                buttonitem.Style = CuiRibbonButtonStyle.LargeText;
                buttonitem.MacroDescription = "A_description";
                buttonitem.ElementID = string.Format("ID_{0}_{1}", buttonitem.GetType().Name, 3);
                panelrow1.Items.Add(buttonitem);
                buttonitem.Dispose();

                // Create a tab.
                var tab = RibbonTab.Create();
                tab.ElementID = "The_Tab";
                // Registering the tab by ElementID lets ExCuiDeleteRibbonTab and ExCuiCleanup
                // remove it later. A second Add with the same ID is ignored by the registry.
                CuiMacroRegistry.Instance().Add(tab);
                tab.KeyTip = "TAB";
                tab.Text = "The Tab";
                tab.Name = tab.Text;
                tab.CommandLine = string.Format("^C^C{0} ", tab.Name);
                tab.Visible = true;

                // Create a panel and add the panel row to it.
                var panel = RibbonPanel.Create();
                panel.ElementID = "The_Panel";
                CuiMacroRegistry.Instance().Add(panel);
                panel.Name = "The Tab";
                panel.CommandLine = string.Format("^C^C{0} ", panel.Name);
                panel.Visible = true;
                panel.Rows.Add(panelrow1, null);
                tab.Panels.Add(panel, "");

                // Create a second panel with a row holding one button.
                var panel2 = RibbonPanel.Create();
                panel2.ElementID = "The_Panel2";
                CuiMacroRegistry.Instance().Add(panel2);
                panel2.Name = "The_Panel2";
                panel2.CommandLine = string.Format("^C^C{0} ", panel2.Name);
                panel2.Visible = true;
                var btn11 = RibbonButton.Create();
                btn11.Style = CuiRibbonButtonStyle.Large;
                btn11.Name = "Button";
                btn11.ElementID = "ID_The_Button";
                RibbonRow panelrow2 = RibbonRow.Create();
                panelrow2.Items.Add(btn11);
                panel2.Rows.Add(panelrow2, null);
                tab.Panels.Add(panel2, "");

                // The panels are keyed to the tab's ElementID, so that ID must already be set when
                // these calls run.
                profile.RibbonPanels.Add(panel, tab.ElementID);
                profile.RibbonPanels.Add(panel2, tab.ElementID);
                profile.RibbonTabs.Add(tab, "");

                // The same tab and panels also go into the active workspace, which RemoveFromCui
                // later edits through CuiItems.Tabs and CuiItems.Panels.
                ws = profile.ActiveWorkspace;
                ws.Panels.Add(panel, profile);
                ws.Panels.Add(panel2, profile);
                ws.Tabs.Add(tab, profile);

                // Update GUI
                profile.UpdateCUI(true, true, true, true);
            } finally {
                // This runs on the early return as well as on normal completion. Each variable is
                // null-checked because the guard or an exception can leave the later ones unset.
                profile?.Dispose();
                buttonitem?.Dispose();
                panelrow1?.Dispose();
                seperator1?.Dispose();
                ws?.Dispose();
            }
        }



        /// <summary>
        /// Each of the three IDs is looked up, and any element found is passed to the registry.
        /// Remove still works after the registry has been emptied, because an element that is not
        /// in its list is removed from the CUI directly. IDs that are not found are skipped, so a
        /// second run only calls UpdateCUI.
        /// </summary>
        [CommandMethod("ExCuiDeleteRibbonTab")]
        public static void ExCuiDeleteRibbonTab() {
            using (var profile = CuiProfile.GetCurrent()) {
                MenuMacroBase oElPanel = profile.Elements.Find("The_Panel");
                if (oElPanel != null) {
                    ExCUI.CuiMacroRegistry.Instance().Remove(oElPanel);
                }

                MenuMacroBase oElPanel2 = profile.Elements.Find("The_Panel2");
                if (oElPanel2 != null) {
                    ExCUI.CuiMacroRegistry.Instance().Remove(oElPanel2);
                }

                MenuMacroBase oElTab = profile.Elements.Find("The_Tab");
                if (oElTab != null) {
                    ExCUI.CuiMacroRegistry.Instance().Remove(oElTab);
                }
                profile.UpdateCUI(true, true, true, true);
            }
        }


        /// <summary>
        /// Adds one command item to the profile's first quick access toolbar, returning early if an
        /// element with ID TheQatCommand already exists. ItemAt(0) requires the profile to have at
        /// least one toolbar.
        /// </summary>
        [CommandMethod("ExCuiCreateQatButton")]
        public static void ExCuiCreateQatButton() {
            CuiProfile profile = null;
            QuickAccessToolbar Qat = null;
            Workspace prfWs = null;
            try {
                profile = CuiProfile.GetCurrent();
                if (profile.Elements.Find("TheQatCommand") != null) {
                    return;
                }

                Qat = profile.QuickAccessToolbars.ItemAt(0);
                var ElNewTab = QatCommandItem.Create();
                ElNewTab.ElementID = "TheQatCommand";
                ExCUI.CuiMacroRegistry.Instance().Add(ElNewTab);
                ElNewTab.Name = "ThaQatCommandName";
                // For Name ThaQatCommandName the command line becomes "^C^CThaQatCommandName ".
                ElNewTab.CommandLine = string.Format("^C^C{0} ", ElNewTab.Name);
                ElNewTab.MacroDescription = "A_description";

                Qat.Buttons.Add(ElNewTab);

                prfWs = profile.ActiveWorkspace;
                // RemoveFromCui later removes this button's ID from the workspace Qats and from
                // the buttons of toolbar 0.
                prfWs.Qats.Add(Qat);
                profile.UpdateCUI(true, true, true, true);
            } finally {
                profile?.Dispose();
                Qat?.Dispose();
                prfWs?.Dispose();
            }
        }

        /// <summary>
        /// When the registry still holds the registered QatCommandItem, Remove passes that object
        /// on, so the QAT branch of RemoveFromCui runs.
        /// </summary>
        [CommandMethod("ExCuiDeleteQatButton")]
        public static void ExCuiDeleteQatButton() {
            using (var profile = CuiProfile.GetCurrent()) {
                MenuMacroBase el_TheButton = profile.Elements.Find("TheQatCommand");
                if (el_TheButton != null) {
                    ExCUI.CuiMacroRegistry.Instance().Remove(el_TheButton);
                }

                profile.UpdateCUI(true, true, true, true);
            }
        }


        [CommandMethod("ExCuiToggleRibbonTab")]
        public static void ExCuiToggleRibbonTab() {
            CuiProfile profile = null;
            Editor ed = null;
            try {
                profile = CuiProfile.GetCurrent();
                // Needs an active document, since the editor is taken from MdiActiveDocument.
                ed = Application.DocumentManager.MdiActiveDocument.Editor;
                // Only The_Tab is checked here; the panels are not looked up.
                if (profile.Elements.Find("The_Tab") == null) {
                    // Writes the message text to the command line; this method only reports
                    // state, it does not toggle anything.
                    ed.WriteMessage("\nTo create The_Tab, use Command-ExCuiCreateRibbonTab");
                } else {
                    ed.WriteMessage("\nTo remove The_Tab, use Command-ExCuiDeleteRibbonTab");
                }
                profile.UpdateCUI(true, true, true, true);
            } finally {
                profile?.Dispose();
                ed?.Dispose();
            }
        }


        /// <summary>
        /// Instance() creates a registry if none exists, so Dispose always has an object to act on.
        /// Disposing it removes every registered element from the workspace and profile, disposes
        /// each one, and resets the singleton, so the next Instance() call builds a new registry.
        /// </summary>
        [CommandMethod("ExCuiCleanup")]
        public static void ExCuiCleanup() {
            ExCUI.CuiMacroRegistry.Instance().Dispose();

            using (var profile = CuiProfile.GetCurrent()) {
                profile.UpdateCUI(true, true, true, true);
            }
        }

        /// <summary>
        ///     A private Helperclass used for cleanupnow action.
        /// </summary>
        private sealed class CuiMacroRegistry : IDisposable {
            /// <summary>
            /// The shared registry, created lazily by Instance() and set back to null by Dispose.
            /// </summary>
            private static CuiMacroRegistry _instance;
            /// <summary>
            /// Set by the QuitWillStart handler and never cleared in this class. OnDrawingClose
            /// disposes the registry only while it is true.
            /// </summary>
            private static bool isShuttingDown;
            /// <summary>
            /// Registered elements, kept unique by ElementID in Add.
            /// </summary>
            private List<MenuMacroBase> _mmbList = new List<MenuMacroBase>();

            /// <summary>
            /// Each time a registry is constructed, it subscribes to the application quit event and
            /// the document-destroyed event.
            /// </summary>
            public CuiMacroRegistry() {
                Application.QuitWillStart += new EventHandler(OnQuitWillStart);
                Application.DocumentManager.DocumentDestroyed += new DocumentCollectionEventHandler(OnDrawingClose);
            }

#region Dispose pattern
            /// <summary>
            /// Acts only while a singleton exists. Each registered element is removed from the CUI
            /// and disposed before the list is cleared and the singleton reset.
            /// </summary>
            public void Dispose() {
                if (_instance != null) {
                    foreach (var item in _mmbList) {
                        RemoveFromCui(item);
                        item.Dispose();
                    }
                    _mmbList.Clear();
                    _instance = null;
                }
                GC.SuppressFinalize(this);
            }
#endregion

            /// <summary>
            /// Returns the same object on every call until Dispose sets the singleton back to null.
            /// </summary>
            public static CuiMacroRegistry Instance() {
                if (_instance == null) {
                    _instance = new CuiMacroRegistry();
                }
                return _instance;
            }

            public MenuMacroBase Add(MenuMacroBase item) {
                if (item == null) {
                    throw new ArgumentNullException("item");
                }

                // A duplicate ID is ignored, but the item passed in is still returned. For
                // example, adding The_Tab twice leaves only the first object in the list.
                if (_mmbList.Exists(delegate (MenuMacroBase i) { return i.ElementID == item.ElementID; }) == false) {
                    _mmbList.Add(item);
                }

                return item;
            }

            /// <summary>
            /// To remove a CUi element
            /// </summary>
            /// <param name="item">the element</param>
            public void Remove(MenuMacroBase item) {
                if (item == null) {
                    throw new ArgumentNullException("item");
                }

                // Matching is by ElementID rather than by reference, because callers pass elements
                // from profile.Elements.Find instead of the registered objects.
                MenuMacroBase tmpItem = _mmbList.Find(delegate (MenuMacroBase i) { return i.ElementID == item.ElementID; });
                if (tmpItem != null) {
                    this.RemoveFromCui(tmpItem);
                    _mmbList.Remove(tmpItem);
                    tmpItem.Dispose();
                } else {
                    // An unregistered item, such as one left over after cleanup, is still removed
                    // from the CUI but is not disposed here.
                    this.RemoveFromCui(item);
                }
            }

            /// <summary>
            /// Remove Reference of the Macro in the cui file
            /// </summary>
            /// <param name="mmb">the item</param>
            private void RemoveFromCui(MenuMacroBase mmb) {
                // Opens its own profile and active workspace for each call and disposes both
                // through the using blocks. A tab or panel is removed from its workspace
                // collection and then every reference in the profile is removed. A QAT command
                // item is also removed from the buttons of toolbar 0. Any other element type is
                // left as it is.
                using (var profile = CuiProfile.GetCurrent()) {
                    using (var workspace = profile.ActiveWorkspace) {
                        if (mmb is RibbonTab) {
                            workspace.Remove(CuiItems.Tabs, mmb.ElementID);
                            profile.RemoveAll(mmb.ElementID);
                        } else if (mmb is RibbonPanel) {
                            workspace.Remove(CuiItems.Panels, mmb.ElementID);
                            profile.RemoveAll(mmb.ElementID);
                        } else if (mmb is QatCommandItem) {
                            workspace.Remove(CuiItems.Qats, mmb.ElementID);
                            profile.QuickAccessToolbars.ItemAt(0).Buttons.Remove(mmb.ElementID);
                            profile.RemoveAll(mmb.ElementID);
                        }
                    }
                }
            }

            /// <summary>
            /// To remove the items if a drawing is closed, and if no other file uses any of the items, before removing he check if the reactor is fired by LanlaZa shutdown event.
            /// </summary>
            private static void OnQuitWillStart(object sender, EventArgs e) {
                isShuttingDown = true;
            }
            private static void OnDrawingClose(object sender, DocumentCollectionEventArgs e) {
                // During shutdown, when a drawing is destroyed and the document count is one, the
                // registry removes and disposes all registered elements. Ordinary drawing closes
                // leave them in place.
                if (isShuttingDown && (Application.DocumentManager.Count == 1)) {
                    _instance?.Dispose();
                }
            }

            public static class NameTable {
                public static string Key01;
                public static string Key02;
                public static string Key03;
                public static string Key04;
                public static string Key05;
                public static string Key06;
                public static string Key07;
                public static string Key08;
                public static string Key09;
                public static string Key10;
            }
        }
    }
}
