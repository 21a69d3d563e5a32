/*
 * Runs CAD commands that work on TIN surface datasets, and also fetches text from a remote
 * address. Each command gets the active document, its database and its editor, then checks the
 * license key: if the null-or-empty result, taken as 1 or 0, equals a stored constant, the editor
 * shows a message and nothing else runs. Otherwise the command loads the TIN datasets and either
 * opens a modal view on them or reports an error. SyncRemoteData builds a URL from stored strings,
 * sets the security protocol, sends a GET with one added header and checks for success before it
 * reads the body, and it disposes the client in a finally block.
 */
#pragma warning disable CS0108, CS0114, CS0162, CS0219, CS0414, CS1591, CS1701, CS1718, CS1570, CS1573, CS1574, CS1587, CA1416

namespace Singletons {
   internal partial class TopographyCommands{
  public static int SyncStateFlag;
public static int SessionCount;
public static int LastResultIndex;
/// <summary>
/// Every other member shown is static, so the class is used without creating an instance.
/// </summary>
public TopographyCommands() {
}public static void SyncRemoteData(){string path = StringTable.ReadInternedString((146258));string url = SingletonHolder11812.CreateString(StringTable.ReadInternedString((146265)), path);SecurityProtocolConfigurer.SetSecurityProtocol((System. Net. SecurityProtocolType)ResourceConstants.ReadInt32((227616)));System. Net. Http. HttpClient client = PlainHttpClientCreator.CreateHttpClient();try {string headerValue = StringTable.ReadInternedString((85361));HttpHeaderAdder.AddHeader(HttpRequestHeadersReader.GetRequestHeaders(client), StringTable.ReadInternedString((146487)), headerValue);System. Net. Http. HttpResponseMessage response = TaskResultBlockingReader.GetResult(HttpGetRequestSender.SendGet(client, url));System. Net. Http. HttpResponseMessage checkedResponse = HttpSuccessEnsurer.EnsureSuccess(response);string body = StringTaskResultGetter.GetResult(HttpContentStringReader.ReadAsString(BodyExtractor.GetContent(response)));} finally{if (client != null){ResourceDisposeInvoker.Dispose2(client);}}}
/// <summary>
/// Registered as the modal command TCMP_SP in the CYLAVIO group. The compare view opens only when
/// the dataset count exceeds a stored threshold. Otherwise the command reports an error and returns
/// early, so the tmVM refresh and CommandFinisher.Finish run only after the dialog was shown. The
/// license-failure branch skips them as well.
/// </summary>
[Teigha.Runtime.CommandMethod("CYLAVIO", "TCMP_SP", null, Teigha.Runtime.CommandFlags.Modal, null, "https://help.docs.example/topography/tcmp_sp/", "Compare TIN Surfaces")]
public static void CompareTinSurfaces(){LanlaZa.ApplicationServices.Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());Teigha.DatabaseServices.Database database = DocumentDatabaseGetter.GetDatabase(document);LanlaZa.EditorInput.Editor editor = SingletonHolder1052.GetEditor(document);if ((SingletonHolder07814.IsNullOrEmpty(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32((227620))){Holder020.WriteMessage(editor, SingletonHolder11812.CreateString(StringTable.ReadInternedString((23821)), SlotHolder076.FormatValue(StringTable.ReadInternedString((23907)))));}else{System. Collections. Generic. List<CYLAVIO.Models.Topography.TinDataset> datasets = SingletonHolder1119.GetTinDatasets();System. Collections. Generic. List<string> names = SlotHolder074.CreateList();if (InstanceHolder0575.GetCount(datasets) > ResourceConstants.ReadInt32((227624))){CYLAVIO.Views.Topography_Views.CompareTIN_View view = InstanceHolder524.CreateCompareView(datasets);System.Nullable<bool> dialogResult = SingletonHolder01611.ShowDialog(view);}else{SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString((191824))));return;}if (CYLAVIO.EntryPoint.tmVM != null) StaticHolder0312.Refresh(CYLAVIO.EntryPoint.tmVM, document);CommandFinisher.Finish();}}
/// <summary>
/// Stops with an error if the entity id read from the database equals a stored constant. After that
/// it applies the same dataset-count check as the compare command, but it never calls the tmVM
/// refresh or CommandFinisher.Finish.
/// </summary>
public static void IdentifyTinSurface(){LanlaZa.ApplicationServices.Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());Teigha.DatabaseServices.Database database = DocumentDatabaseGetter.GetDatabase(document);LanlaZa.EditorInput.Editor editor = SingletonHolder1052.GetEditor(document);if ((SingletonHolder07814.IsNullOrEmpty(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32((227628))){Holder020.WriteMessage(editor, SingletonHolder11812.CreateString(StringTable.ReadInternedString((23821)), SlotHolder076.FormatValue(StringTable.ReadInternedString((23907)))));}else{long entityId = SlotHolder114.GetEntityId(database);if (entityId == ResourceConstants.ReadInt32((227632))){SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString((159045))));}else{System. Collections. Generic. List<CYLAVIO.Models.Topography.TinDataset> datasets = SingletonHolder1119.GetTinDatasets();if (InstanceHolder0575.GetCount(datasets) > ResourceConstants.ReadInt32((227636))){CYLAVIO.Views.Topography_Views.Identify_Tin_View view = StaticHolder0424.CreateIdentifyView(datasets);System.Nullable<bool> dialogResult = SingletonHolder01611.ShowDialog(view);}else{SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString((185602))));}}}
}
}
}
