/*
 * Plugs into the CAD host as its extension application and holds the state shared by its commands.
 * Initialize sets the thread culture, loads the saved language and translation table, map servers
 * and tile limit, then hooks document and double-click events and asks the update server for a new
 * version. The static fields carry the license key, translation rows, open views and the pending
 * double-click pair (caughtDoubleClick, caughtObjId) between event handlers. Update commands query
 * the server, download a setup file and start it with this process id and product data. Terminate
 * disposes open views and then waits for the license key to shut down.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using Teigha.DatabaseServices;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Teigha.Runtime;

using Newtonsoft.Json;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using CYLAVIO.BRIVOBEX;
using CYLAVIO.DoubleClickHandler;
using Singletons;
using CadCommand = Teigha.Runtime.CommandMethodAttribute;
using Application = LanlaZa.ApplicationServices.Application;
using Exception = System.Exception;

namespace CYLAVIO {
    public partial class EntryPoint : IExtensionApplication {
        /// <summary>
        /// In this class only RunLicenseFlow assigns it, so UpdateProduct, AssignLicense and
        /// UnAssignLicense need that command to have run first; otherwise reading its members
        /// throws NullReferenceException.
        /// </summary>
        public static SCLKEY LicenseKey;
        public static string prodID = "CYLAVIO";
        /// <summary>
        /// Assigned in Initialize; updateCRSFooter, isUpdateAvailable and UpdateProduct dereference
        /// it, so they must not run before Initialize.
        /// </summary>
        private static DocumentCollection docs;
        /// <summary>
        /// Rows from readTextTranslations; null until Initialize, which readLangValue tolerates
        /// through the null-conditional Find and then returns the id unchanged.
        /// </summary>
        public static List<ComponentText> langs;
        /// <summary>
        /// Overwritten in Initialize from the saved settings; readLangValue compares it against
        /// exact names, and any other value falls back to the English column.
        /// </summary>
        public static string Language = StringTable.ReadInternedString(30788);
        //---------------------------------------------------------------------------------
        //  Adding Ribbon
        //---------------------------------------------------------------------------------
        LanlaZa.Internal.Windows.RibbonPanel ribbonPanel = null;
        /// <summary>
        /// OnDocCreated and OnDocClose touch it only when it is not null, and Terminate disposes
        /// it.
        /// </summary>
        public static Views.FormPallette palette;
        public static Views.Cadaster_Views.LSM_Form lsm_view = null;

        public static ViewModels.Topography_VMs.TinManager_VM tmVM = null;
        public static Views.Topography_Views.TinManager_View tmView = null;

        public static Views.PG_Views.PGM_View pgmView = null;
        public static ViewModels.PG_VMs.PGM_VM pgmVM = null;

        public static List<CYLAVIO.Models.Bing.MapServer> servers = new List<CYLAVIO.Models.Bing.MapServer>();
        /// <summary>
        /// Replaced in Initialize by MapImporter.FindRecordValue, so the initial value only holds
        /// until the extension loads.
        /// </summary>
        public static int TileLimit = ResourceConstants.ReadInt32(26712);
        // The zoom levels offered for a tile download; nothing in the project sets them.
        public static int TileZoomLevel, TileZoomLevel2, TileZoomLevel3, TileZoomLevel4, TileZoomLevel5;
        /// <summary>
        /// Read from the assembly on every access; Version.ToString gives all four parts, such as
        /// 1.3.0.0.
        /// </summary>
        public static string AppVersion => Convert.ToString(Assembly.GetExecutingAssembly().GetName().Version);
        /// <summary>
        /// Calls TinCommands2.LoadTinDatasets on every call; no result is cached here.
        /// </summary>
        public static List<Models.Topography.TinDataset> CompleteTerrainDataSetLIST() => TinCommands2.LoadTinDatasets();

        //---------------------------------------------------------------------------------
        private static MessageBubbles.IMyMessageBubble updateBubble = null;
        //---------------------------------------------------------------------------------

        private static bool CommandDoubleClickHandled = false;
        //---------------------------------------------------------------------------------
        //  Added 26/11/2021 Handling double click events
        //---------------------------------------------------------------------------------
        private static string caughtDoubleClick = null;
        /// <summary>
        /// Pairs with caughtDoubleClick: OnBeginDoubleClick fills both when one mapped entity is
        /// picked, and CommandDoubleClickHandler reads and clears both.
        /// </summary>
        private static ObjectId caughtObjId = ObjectId.Null;
        private static CustomCommandMappers customCommandMappers = null;
        /// <summary>
        /// Guards against subscribing the double-click and lock-mode handlers twice;
        /// deInitializeDoubleClickHandling resets it.
        /// </summary>
        private static bool dblClkHandlingAssigned = false;
        //---------------------------------------------------------------------------------
        private void SubscribeDocumentEvents() {
            // The handlers are instance methods of this extension object, so Initialize subscribes
            // them once for the object the host created.
            docs.DocumentCreated += OnDocCreated;
            docs.DocumentToBeDestroyed += OnDocClose;
        }
        /// <summary>
        /// Refreshes the CRS footer and shows the palette according to the saved IsOpen setting,
        /// but only when an active document exists, because updateCRSFooter dereferences it.
        /// </summary>
        private void OnDocCreated(object senderObj, DocumentCollectionEventArgs e) {
            if ((docs.MdiActiveDocument is Document)) {
                updateCRSFooter();
                if (!(palette is null)) {
                    palette.Visible = (Properties.Settings.Default.IsOpen != 0);
                    palette.activateCRSTab(palette.ContentForm);
                }
            }
        }
        public void enterModeleEvent(object senderObj, EventArgs e) {
            //This module is called when we go from paperspace to modelspace
            //However, the properties of the event are not available like
            // with docs.DocumentCreated events. That's why we don't need
            // this event.
        }
        /// <summary>
        /// Same steps as OnDocCreated, except that palette visibility follows the IsWasOpen setting
        /// instead of IsOpen.
        /// </summary>
        private void OnDocClose(object senderObj, DocumentCollectionEventArgs e) {
            if ((docs.MdiActiveDocument is Document)) {
                updateCRSFooter();
                if (!(palette is null)) {
                    palette.Visible = (Properties.Settings.Default.IsWasOpen != 0);
                    palette.activateCRSTab(palette.ContentForm);
                }
            }
        }
        //---------------------------------------------------------------------------------  
        //Used for Manually INITializing the programme to display CRS on the Footer
        //---------------------------------------------------------------------------------
        public static void updateCRSFooter() {
            // Requires an active document, since MdiActiveDocument is dereferenced before the
            // Database check; the event handlers check for one first.
            if (docs.MdiActiveDocument.Database != null) {
                // The returned buffer is read positionally: index 1 holds the horizontal system
                // and index 2 the vertical one, so it must carry at least three values.
                ResultBuffer rb = docs.GetDocument(HostApplicationServices.WorkingDatabase).GetProjCSFromX12(StringTable.ReadInternedString(23940), StringTable.ReadInternedString(23959));
                if (rb != null) {
                    TypedValue[] targetCs = rb.AsArray();
                    string Horz = Conversions.ToString(targetCs[1].Value);
                    // Only the part before the first '|' is kept; for example "A|x" and "B|y"
                    // produce "A, B" followed by the fixed suffix.
                    string[] Horzs = Horz.Split(new char[] { '|' });
                    string HorzCS = Conversions.ToString(Horzs[0]);
                    string Vert = Conversions.ToString(targetCs[2].Value);
                    string[] Verts = Vert.Split(new char[] { '|' });
                    string VertCS = Conversions.ToString(Verts[0]);
                    // With no buffer returned, the else branch clears CRS to an empty string, so a
                    // drawing without a system never keeps the previous drawing's text.
                    Application.SetSystemVariable("CRS", HorzCS + ", " + VertCS + StringTable.ReadInternedString(30767));
                } else Application.SetSystemVariable("CRS", "");
            }
        }
        //---------------------------------------------------------------------------------
        public void Initialize() {
            // Sets the default culture for threads that have not chosen their own, so later number
            // formatting and parsing on those threads uses it.
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo(StringTable.ReadInternedString(30772));
            CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo(StringTable.ReadInternedString(30772));
            docs = Application.DocumentManager;

            // switchLanguage then writes the same value back and saves, leaving the field and the
            // settings in agreement.
            Language = Convert.ToString(Properties.Settings.Default.Language);
            langs = readTextTranslations();
            // The translation table must already be loaded, because readLangValue picks its column
            // from Language alone.
            switchLanguage(Language);
            servers = MapImporter.FetchMapServers();
            TileLimit = MapImporter.FindRecordValue();
            SubscribeDocumentEvents();
            initializeDoubleClickHandling();
            // The returned pair is discarded here; the call still needs an active document and
            // writes any non-network error to the command line.
            isUpdateAvailable();
        }
        /// <summary>
        /// Stores the name, saves the settings, and reads it back into the field; langs is not
        /// reloaded because readLangValue only switches columns.
        /// </summary>
        public static void switchLanguage(string Language) {
            Properties.Settings.Default.Language = Language;
            Properties.Settings.Default.Save();
            EntryPoint.Language = Convert.ToString(Properties.Settings.Default.Language);
        }
        public static void showLanguage() {
            // Prompts for a language; two accepted answers map to two stored language names, and
            // any other answer leaves the setting as it was.
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            object currentLanguage = Application.GetSystemVariable(StringTable.ReadInternedString(30917));
            PromptResult res = ed.GetString(new PromptStringOptions(StringTable.ReadInternedString(30930)));
            if (res.Status == PromptStatus.OK) {
                string answer = res.StringResult;
                if (answer == StringTable.ReadInternedString(31025))
                    Properties.Settings.Default.Language = StringTable.ReadInternedString(30783);
                else if (answer == StringTable.ReadInternedString(31028))
                    Properties.Settings.Default.Language = StringTable.ReadInternedString(30803);
                // Runs even when the answer matched neither choice, so the settings are saved and
                // langs reloaded unchanged.
                Properties.Settings.Default.Save();
                Language = Convert.ToString(Properties.Settings.Default.Language);
                langs = readTextTranslations();
            }
        }
        /// <summary>
        /// Reads the embedded translation resource, splits it into lines and fields by configured
        /// separator characters, and builds a ComponentText from the first nine fields of each row
        /// that is long enough. A missing resource yields an empty list.
        /// </summary>
        public static List<ComponentText> readTextTranslations() {
            List<ComponentText> texts = new List<ComponentText>();
            Assembly assembly = Assembly.GetExecutingAssembly();
            using (Stream stream = assembly.GetManifestResourceStream(StringTable.ReadInternedString(31050))) {
                if (stream != null) {
                    using (StreamReader reader = new StreamReader(stream)) {
                        string content = reader.ReadToEnd();
                        string[] lines = content.Split(new char[] { (char)ResourceConstants.ReadInt32(26028) });
                        foreach (string line in lines) {
                            try {
                                string[] parts = line.Split(new char[] { (char)ResourceConstants.ReadInt32(26044) });
                                // Rows with too few fields are skipped; if a row passes this check
                                // but has fewer than nine fields, indexing throws and the empty
                                // catch drops that row only.
                                if (parts.Length > ResourceConstants.ReadInt32(26048)) {
                                    ComponentText text = new ComponentText(parts[0], parts[1], parts[2], parts[3], parts[4], parts[5], parts[6], parts[7], parts[8]);
                                    texts.Add(text);
                                }
                            } catch (Exception) {
                            }
                        }
                    }
                }
            }
            return texts;
        }
        /// <summary>The text of the given id in the current language; the id itself when it has none.</summary>
        public static string readLangValue(string id) {
            // Find returns the first row with a matching ID, so with duplicate ids the earlier row
            // wins; for example readLangValue("X") with no row "X" returns "X".
            ComponentText text = langs?.Find(t => t.ID == id);
            if (text == null)
                return id;
            // The comparisons are exact and case-sensitive, so a stored name must be spelled
            // exactly as in these cases to select its column.
            switch (Language) {
                case "Spanish": return text.SpanishText;
                case "Greek": return text.GreekText;
                case "Polish": return text.PolishText;
                case "Portugese": return text.PortugeseText;
                case "Czech": return text.CzechText;
                case "Turkish": return text.TurkishText;
                case "French": return text.FrenchText;
                default: return text.EnglishText;
            }
        }
        /// <summary>
        /// Compiles only because SCLKEY defines an implicit conversion to bool, which decides the
        /// result.
        /// </summary>
        public static bool CheckLic(SCLKEY key) => key;
        //---------------------------------------------------------------------------------
        [CadCommand("UPD_SP")]
        public static void UpdateProduct() {
            // Checks the server first; a reply other than 200 shows a message, and a set
            // LicenseKey.mode shows an upgrade request instead of downloading.
            Document doc = docs.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            (bool updateAvailable, bool mustupdate) = isUpdateAvailable();
            if (updateAvailable == false) {
                MessageBox.Show("Update already previously downloaded. Setup file will download on restarting AutoCAD.");
            } else if (LicenseKey.mode == true) {
                MessageBox.Show("Please upgrade the software to the latest version.");
            } else {
                Version vr = Assembly.GetExecutingAssembly().GetName().Version;
                string productID = "CYLAVIO";
                // Built as prefix + product id + middle part + four-part assembly version, the
                // same link isUpdateAvailable queries.
                string updlink = StringTable.ReadInternedString(31240) + productID + StringTable.ReadInternedString(31329) + Convert.ToString(vr);
                // ServicePointManager settings are process-wide, so TLS 1.2 and the disabled
                // Expect: 100-continue apply to every later WebClient request in the process.
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                try {
                    WebClient wc = new WebClient();
                    string jsona0 = wc.DownloadString(updlink);
                    dynamic jsonaObj = JsonConvert.DeserializeObject(jsona0);
                    int stat = jsonaObj.stat;
                    // Any status other than 200 shows the server's info text and stops before
                    // downloading.
                    if (stat != 200) {
                        string infostr = jsonaObj.info;
                        MessageBox.Show(infostr);
                        return;
                    }
                    object loggedprod = jsonaObj.info;
                    int ProcessID = Process.GetCurrentProcess().Id;
                    // If the environment variable is unset, Path.Combine throws
                    // ArgumentNullException, which the general catch writes to the command line.
                    string setupFolder = Environment.GetEnvironmentVariable(StringTable.ReadInternedString(31354));
                    WebClient client = new WebClient();
                    try {
                        // DownloadFile overwrites an existing file of that name; the finally
                        // disposes the client whether or not the download succeeds.
                        client.DownloadFile(new Uri(StringTable.ReadInternedString(31363)), Path.Combine(setupFolder, StringTable.ReadInternedString(31525)));
                    } finally {
                        if (client != null)
                            ((IDisposable)client).Dispose();
                    }
                    (string productName, string productVersion) = getProductFromRegistry("");
                    // Strips the byte-order-mark character from both ends of the version text
                    // before it goes into the arguments.
                    productVersion = productVersion?.Trim('\uFEFF');
                    Process proc = new Process();
                    proc.StartInfo.FileName = Path.Combine(setupFolder, StringTable.ReadInternedString(31525));
                    // Double quotes are removed from name and version before joining, so a name
                    // like My "Pro" becomes My Pro; the parts are joined by configured separator
                    // strings around the process id, name, id and version.
                    proc.StartInfo.Arguments = string.Concat(new string[] {
                        StringTable.ReadInternedString(31558),
                        ProcessID.ToString(),
                        StringTable.ReadInternedString(31561),
                        (productName ?? string.Empty).Replace("\"", string.Empty),
                        StringTable.ReadInternedString(31561),
                        productID,
                        StringTable.ReadInternedString(31561),
                        (productVersion ?? string.Empty).Replace("\"", string.Empty),
                        StringTable.ReadInternedString(31558)
                    });
                    bool processStarted = proc.Start();
                } catch (WebException) {
                } catch (Exception ex) {
                    // The leading line feed starts the message on a fresh command-line row.
                    Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(Conversions.ToString(ControlChars.Lf + ex.Message));
                }
            }
        }
        //---------------------------------------------------------------------------------
        private static (string, string) getProductFromRegistry(string ProductID = "") {
            // Downloads product data from a fixed link and returns info.product and info.version;
            // stat is read but does not change the result.
            string productUrl = StringTable.ReadInternedString(31811);
            ServicePointManager.Expect100Continue = true;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            WebClient wc = new WebClient();
            string jsonr = wc.DownloadString(productUrl);
            dynamic jsonrObj = JsonConvert.DeserializeObject(jsonr);
            int stat = jsonrObj.stat;
            dynamic info = jsonrObj.info;
            string productName = info.product;
            string productVersion = info.version;
            return (productName, productVersion);
        }
        //---------------------------------------------------------------------------------
        [CadCommand("FGH")]
        public static void RunLicenseFlow() {
            // Each run builds a new SCLKEY and replaces the previous one, then branches on its
            // status.
            LicenseKey = new SCLKEY();
            UserStatus status = LicenseKey.Status;
            switch (status) {
                // Not yet activated: the registration form gets the stored user data; the
                // not-registered case below passes null instead.
                case UserStatus.NotActivated: {
                    Registration_form registration_form = new Registration_form(LicenseKey.webResponsed, LicenseKey.userData, ResourceConstants.ReadInt32(26332) != 0);
                    var dr = registration_form.ShowDialog();
                    return;
                }
                case UserStatus.NotRegistered: {
                    Registration_form registration_form = new Registration_form(LicenseKey.webResponsed, null, ResourceConstants.ReadInt32(26328) != 0);
                    var dr = registration_form.ShowDialog();
                    return;
                }
                case UserStatus.Expired: {
                    TrialExpired_View expiredView = new TrialExpired_View(ResourceConstants.ReadInt32(26344), StringTable.ReadInternedString(32158));
                    var dr = expiredView.ShowDialog();
                    return;
                }
                // Only the Trial and Licensed branches set mode and loggedIn and check for
                // updates; a mandatory update then opens the update prompt.
                case UserStatus.Trial: {
                    TrialExpired_View trialView = new TrialExpired_View(LicenseKey.DaysLeft, "");
                    var dr = trialView.ShowDialog();
                    Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(StringTable.ReadInternedString(32101));
                    LicenseKey.mode = ResourceConstants.ReadInt32(26336) != 0;
                    LicenseKey.loggedIn = ResourceConstants.ReadInt32(26340) != 0;
                    (bool updateAvailable, bool mustupdate) = isUpdateAvailable();
                    if (mustupdate) {
                        ShowUpdateSystemTrayBubble();
                    }
                    return;
                }
                // Same as the Trial branch but without a dialog and with its own configured mode
                // and loggedIn flags.
                case UserStatus.Licensed: {
                    LicenseKey.mode = ResourceConstants.ReadInt32(26348) != 0;
                    LicenseKey.loggedIn = ResourceConstants.ReadInt32(26352) != 0;
                    Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(StringTable.ReadInternedString(32101));
                    (bool updateAvailable, bool mustupdate) = isUpdateAvailable();
                    if (mustupdate) {
                        ShowUpdateSystemTrayBubble();
                    }
                    return;
                }
                default:
                    return;
            }
        }
        //---------------------------------------------------------------------------------
        public static void ShowUpdateSystemTrayBubble() {
            // Despite the name, shows a yes/no message box; No returns before any network call.
            DialogResult answer = MessageBox.Show(StringTable.ReadInternedString(32185) + Environment.NewLine, StringTable.ReadInternedString(32278), MessageBoxButtons.YesNo);
            if (answer == DialogResult.No)
                return;
            Version vr = Assembly.GetExecutingAssembly().GetName().Version;
            // Uses the public prodID field where UpdateProduct uses a local literal; both hold the
            // same text unless prodID is reassigned.
            string updlink = StringTable.ReadInternedString(31240) + prodID + StringTable.ReadInternedString(31329) + Convert.ToString(vr);
            ServicePointManager.Expect100Continue = true;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            try {
                WebClient wc = new WebClient();
                string response = wc.DownloadString(updlink);
                dynamic responseObj = JsonConvert.DeserializeObject(response);
                int stat = responseObj.stat;
                if (stat != 200) {
                    string infostr = responseObj.info;
                    MessageBox.Show(infostr);
                    return;
                }
                // From here the download-and-launch steps match UpdateProduct, but without its
                // availability and mode checks.
                int processID = Process.GetCurrentProcess().Id;
                string setupFolder = Environment.GetEnvironmentVariable(StringTable.ReadInternedString(31354));
                WebClient client = new WebClient();
                try {
                    client.DownloadFile(new Uri(StringTable.ReadInternedString(31363)), Path.Combine(setupFolder, StringTable.ReadInternedString(31525)));
                } finally {
                    if (client != null)
                        ((IDisposable)client).Dispose();
                }
                (string productName, string productVersion) = getProductFromRegistry("");
                object info = responseObj.info;
                productVersion = productVersion?.Trim('\uFEFF');
                Process setup = new Process();
                setup.StartInfo.FileName = Path.Combine(setupFolder, StringTable.ReadInternedString(31525));
                setup.StartInfo.Arguments = string.Concat(new string[] {
                    StringTable.ReadInternedString(31558),
                    processID.ToString(),
                    StringTable.ReadInternedString(31561),
                    (productName ?? string.Empty).Replace("\"", string.Empty),
                    StringTable.ReadInternedString(31561),
                    prodID,
                    StringTable.ReadInternedString(31561),
                    (productVersion ?? string.Empty).Replace("\"", string.Empty),
                    StringTable.ReadInternedString(31558)
                });
                bool started = setup.Start();
            } catch (WebException) {
            } catch (Exception ex) {
                Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(Conversions.ToString(ControlChars.Lf + ex.Message));
            }
        }
        //---------------------------------------------------------------------------------
        //  UPDATE  [ Check for updates at startup ]
        //---------------------------------------------------------------------------------
        public static (bool, bool) isUpdateAvailable() {
            // Returns (available, mandatory): a reply with stat 200 means available, and
            // info.mustupdate equal to 1 makes it mandatory. For example stat 200 with mustupdate
            // 1 gives (true, true), and stat 404 gives (false, false).
            bool updateAvailable = false;
            bool mustupdate = false;
            // These dereferences sit outside the try, so calling without an active document throws
            // to the caller.
            Document doc = docs.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            string productID = "CYLAVIO";
            Version vr = Assembly.GetExecutingAssembly().GetName().Version;
            string updlink = StringTable.ReadInternedString(31240) + productID + StringTable.ReadInternedString(31329) + Convert.ToString(vr);
            ServicePointManager.Expect100Continue = true;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            try {
                WebClient wc = new WebClient();
                string jsona0 = wc.DownloadString(updlink);
                dynamic jsonaObj = JsonConvert.DeserializeObject(jsona0);
                int stat = jsonaObj.stat;
                updateAvailable = stat == 200;
                if (updateAvailable) {
                    mustupdate = jsonaObj.info.mustupdate == 1;
                } else mustupdate = false;
            } catch (WebException) {
                mustupdate = false;
                updateAvailable = false;
            } catch (Exception ex) {
                Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(Conversions.ToString(ControlChars.Lf + ex.Message));
                updateAvailable = false;
                mustupdate = false;
            }
            return (updateAvailable, mustupdate);
        }
        //---------------------------------------------------------------------------------
        [CadCommand("LICMAN_SP")]
        public static void AssignLicense() {
            // Reuses the last server response held by LicenseKey, so RunLicenseFlow must have run
            // first.
            var registration_form = new Registration_form(LicenseKey.webResponsed);
            var dr = registration_form.ShowDialog();
        }

        [CadCommand("XLIC_SP")]
        public static void UnAssignLicense() {
            DialogResult unassignit = MessageBox.Show(
            "Only makes sense if you are about to send the Computer away, and you want to assign this license to another one.", "UnAssign", MessageBoxButtons.YesNo);
            if (unassignit == System.Windows.Forms.DialogResult.Yes) {
                // Shows whatever text SCLKEY.UnAssignLicense returns.
                MessageBox.Show(LicenseKey.UnAssignLicense());
            }
        }
        [CommandMethod("HELP_SP")]
        public void help() {
            // On .NET Framework, Process.Start with a web address opens it through the shell's
            // default handler.
            Process _proc = Process.Start(@"https://reg.vendor.example/help-CYLAVIO");
        }
        /// <summary>
        /// View disposal failures are ignored so that the license shutdown below still runs.
        /// </summary>
        public void Terminate() {
            try {
                if (palette is not null)
                    UnLoad(palette);
                if (lsm_view is not null) {
                    UnLoad(lsm_view);
                }
            } catch (Exception) {
            }
            // Task.Run keeps the await off the host's UI context, so the blocking Wait does not
            // deadlock; the empty continuation absorbs a faulted task, including a
            // NullReferenceException when LicenseKey was never set.
            Task.Run(async () => await LicenseKey.Terminate()).ContinueWith(task => { }).Wait();
        }
        /// <summary>
        /// Objects that do not implement IDisposable are left alone.
        /// </summary>
        private static void UnLoad(object window) => (window as IDisposable)?.Dispose();
        /// <summary>
        /// Subscribes the double-click and both lock-mode events once and creates the command
        /// mappers only if none exist yet.
        /// </summary>
        private static void initializeDoubleClickHandling() {
            if (!dblClkHandlingAssigned) {
                Application.BeginDoubleClick += OnBeginDoubleClick;
                //---------------------------------------------------------------------------------
                //  Added 27/11/2021 Handling DCL Dialog in the commandmappers
                //---------------------------------------------------------------------------------
                Application.DocumentManager.DocumentLockModeChanged += OnLockModeChanged;
                Application.DocumentManager.DocumentLockModeChangeVetoed += OnLockModeChangeVetoed;
                dblClkHandlingAssigned = true;
                if (customCommandMappers is null) {
                    customCommandMappers = CustomCommandsFactory.CreateDefaultCustomCommandMappers();
                }
            }
        }
        /// <summary>
        /// Reverses initializeDoubleClickHandling and drops the mappers, so a later initialize
        /// creates new ones.
        /// </summary>
        private static void deInitializeDoubleClickHandling() {
            if (dblClkHandlingAssigned == false)
                return;
            Application.BeginDoubleClick -= OnBeginDoubleClick;
            //---------------------------------------------------------------------------------
            //  Added 27/11/2021 Handling DCL Dialog in the commandmappers
            //---------------------------------------------------------------------------------
            Application.DocumentManager.DocumentLockModeChanged -= OnLockModeChanged;
            Application.DocumentManager.DocumentLockModeChangeVetoed -= OnLockModeChangeVetoed;
            customCommandMappers = null;
            dblClkHandlingAssigned = false;
        }
        //---------------------------------------------------------------------------------
        //  Added 26/11/2021 Handling double click events
        //---------------------------------------------------------------------------------
        private static void OnBeginDoubleClick(object sender, BeginDoubleClickEventArgs e) {
            // Clears any earlier pending pair so a stale object is never sent.
            caughtDoubleClick = null;
            caughtObjId = ObjectId.Null;
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            // Reads the pickfirst set; only a set of exactly one entity whose class maps to a
            // command is recorded.
            PromptSelectionResult res = ed.SelectImplied();
            if ((res.Status == PromptStatus.OK)) {
                ObjectId[] idArray = res.Value.GetObjectIds();
                if (idArray.Length == 1) {
                    // The returned string is later sent as the command text, so an empty result
                    // means the entity is not handled here.
                    string _class = customCommandMappers.getclass(idArray[0]);
                    if (!string.IsNullOrEmpty(_class)) {
                        caughtObjId = idArray[0];
                        caughtDoubleClick = _class;
                        // When the system variable matches the configured value, the command runs
                        // at once; otherwise the pair stays pending for the lock-mode handlers.
                        if (Convert.ToInt32(Application.GetSystemVariable(StringTable.ReadInternedString(32614))) == ResourceConstants.ReadInt32(26648))
                            CommandDoubleClickHandler(ed);
                        else
                            return;
                    }
                }
            }
        }
        /// <summary>
        /// Recomputed on every lock change, so once the handler clears the pair the next lock
        /// change sets the flag back to false.
        /// </summary>
        private static void OnLockModeChanged(object sender, DocumentLockModeChangedEventArgs e) {
            // A lock change while a double click on a mapped entity waits hands it to the mapped command.
            CommandDoubleClickHandled = caughtDoubleClick != null;
        }
        /// <summary>
        /// When the host vetoes a lock change while a mapped double click is pending, the mapped
        /// command is sent instead.
        /// </summary>
        private static void OnLockModeChangeVetoed(object sender, DocumentLockModeChangeVetoedEventArgs e) {
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            if (CommandDoubleClickHandled)
                CommandDoubleClickHandler(ed);
        }
        /// <summary>
        /// Restores the caught entity as the implied selection so the sent command picks it up,
        /// then clears the pair before queuing the command, so a later event finds nothing pending.
        /// </summary>
        private static void CommandDoubleClickHandler(Editor ed) {
            Editor ed1 = ed;
            ObjectId[] objIDs = new ObjectId[] { caughtObjId };
            ed1.SetImpliedSelection(objIDs);
            string _cmdname = caughtDoubleClick;
            caughtDoubleClick = null;
            caughtObjId = ObjectId.Null;
            // Sends the command name plus two spaces and a newline without activating the document
            // or echoing the command.
            Application.DocumentManager.MdiActiveDocument.SendStringToExecute(_cmdname + "  " + Environment.NewLine, activate: false, wrapUpInactiveDoc: false, echoCommand: false);
        }
        [CommandMethod("ABOUT_SP")]
        public static void about() {
            string Version = "1.3.0";
            string BIndVersion = StringTable.ReadInternedString(32672);
            string Copyright = "CYLAVIO-FG-COGO ver " + Convert.ToString(Assembly.GetExecutingAssembly().GetName().Version);
            var view = new About_View(Version, BIndVersion, Copyright);
            var dr = view.ShowDialog();
        }

        /// <summary>
        /// Returns null when no manifest resource has that exact, case-sensitive,
        /// namespace-qualified name.
        /// </summary>
        public static System.Windows.Media.ImageSource ImageSourceFromEmbeddedResourceStream(string resName) {
            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            System.IO.Stream stream = assembly.GetManifestResourceStream(resName);
            if (stream != null) {
                System.Windows.Media.Imaging.BitmapImage image = new System.Windows.Media.Imaging.BitmapImage();
                image.BeginInit();
                image.StreamSource = stream;
                image.EndInit();
                return image;
            }
            else
                return null;
        }
        /// <summary>
        /// Same lookup as above but returns a GDI+ image; Image.FromStream needs the stream to stay
        /// open while the image is used, and it is left open here.
        /// </summary>
        public static System.Drawing.Image DrawingImageSourceFromEmbeddedResourceStream(string resName) {
            // Get the executing assembly
            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            // A stream is how the image file is read
            System.IO.Stream stream = assembly.GetManifestResourceStream(resName);
            if (stream != null) {
                System.Drawing.Image _image = System.Drawing.Image.FromStream(stream);

                return _image;
            }
            // Otherwise return a null if the image doesn't exist
            else
                return null;
        }

        /// <summary>
        /// Shows a host progress meter; the loop runs from 0 through its bound inclusive, so a
        /// bound of 10 gives 11 ticks.
        /// </summary>
        [CommandMethod("PB")]
        public void ProgressBarManaged() {
            // Create a new progress meter with a descriptive title and start it.
            ProgressMeter oProgressMeter = new ProgressMeter();
            oProgressMeter.Start(@"Scanning...");
            oProgressMeter.SetLimit(ResourceConstants.ReadInt32(26688));
            // Loop, advancing the progress meter and doing something to consume time.
            for (int i = 0; i <= ResourceConstants.ReadInt32(26704); i++) {
                Thread.Sleep(ResourceConstants.ReadInt32(26696));
                oProgressMeter.MeterProgress();
                // The loop runs on the UI thread, so DoEvents and UpdateScreen let the meter
                // repaint between sleeps.
                System.Windows.Forms.Application.DoEvents();
                Application.UpdateScreen();
            }
            // Call the Stop method to stop the progress meter.
            oProgressMeter.Stop();
        }

    }
}
