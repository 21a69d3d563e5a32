/*
 * Registers drawing-editor commands that work with table data stored in the active document. The
 * table commands share one pattern: take the active document, check the license with
 * EntryPoint.CheckLic, write a message and stop if it fails, then load the table list with
 * RetrieveTablesFromXRecord. The attach, detach and define commands pass that list to a modal
 * view, which does the rest of the work. ReadOdTables works on its own, walking model space in a
 * transaction and echoing one Xrecord's values to the command line.
 */
using System;
using System.Windows.Forms;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using CYLAVIO;
using CYLAVIO.Models.DataModel;
using CYLAVIO.Extensions;
using CYLAVIO.Views.DataModel_Views;
using Teigha.DatabaseServices;
using Teigha.Runtime;
using Application = LanlaZa.ApplicationServices.Application;

namespace Singletons
{
	internal class TableCommands
	{
		[CommandMethod("PrintTableData")]
		public void PrintTableData()
		{
			var document = Application.DocumentManager.MdiActiveDocument;
			var editor = document.Editor;

			try
			{
				string mightyStr = "separator";
				// Only Teigha runtime exceptions are caught and written to the command line; any
				// other exception type leaves the command.
				DrawingTableStore.PrintTable(mightyStr);
			}
			catch (Teigha.Runtime.Exception exception)
			{
				editor.WriteMessage("\nException: " + exception.Message);
			}
		}
		/// <summary>
		/// Carries no CommandMethod attribute, so the editor does not register it as a command.
		/// </summary>
		public static void ProcessTables()
		{
			// 分析接口代码
			var document = Application.DocumentManager.MdiActiveDocument;
			var acaddatabase = document.Database;
			var editor = Application.DocumentManager.MdiActiveDocument.Editor;

			// 判断许可证
			if (!EntryPoint.CheckLic(EntryPoint.LicenseKey)) { editor.WriteMessage("separator"); return; }

			// 读取数据
			var table_list = document.RetrieveTablesFromXRecord();
		}
		[CommandMethod("DGS_SP")]
		public static void ProcessDgsTables()
		{
			// 分析接口代码
			var document = Application.DocumentManager.MdiActiveDocument;
			var acaddatabase = document.Database;
			var editor = Application.DocumentManager.MdiActiveDocument.Editor;

			// 判断许可证
			if (!EntryPoint.CheckLic(EntryPoint.LicenseKey)) { editor.WriteMessage("separator"); return; }

			// 读取数据
			var table_list = document.RetrieveTablesFromXRecord();

		}
		[CommandMethod("ATTBL_SP")]
		public static void AttachTableData()
		{
			// 分析接口代码
			var document = Application.DocumentManager.MdiActiveDocument;
			var acaddatabase = document.Database;
			var editor = Application.DocumentManager.MdiActiveDocument.Editor;

			// 判断许可证
			if (!EntryPoint.CheckLic(EntryPoint.LicenseKey)) { editor.WriteMessage("separator"); return; }

			// 读取数据
			var table_list = document.RetrieveTablesFromXRecord();
			// An empty list ends the command with a message box before any view is built.
			if (table_list.Count == 0)
			{
				MessageBox.Show("separator");
				return;
			}

			// 选择数据表
			var data_view = new AttachData_View(table_list, "separator", true);
			Application.ShowModalWindow(data_view);
		}
		[CommandMethod("DeATTBL_SP")]
		public static void DetachTableData()
		{
			// 分析接口代码
			var document = Application.DocumentManager.MdiActiveDocument;
			var acaddatabase = document.Database;
			var editor = Application.DocumentManager.MdiActiveDocument.Editor;

			// 判断许可证
			if (!EntryPoint.CheckLic(EntryPoint.LicenseKey)) { editor.WriteMessage("separator"); return; }

			// 读取数据
			var table_list = document.RetrieveTablesFromXRecord();
			// Same empty-list guard as attach, so the view never opens without tables.
			if (table_list.Count == 0)
			{
				MessageBox.Show("separator");
				return;
			}

			// 选择数据表
			var data_view = new AttachData_View(table_list, "separator", false);
			Application.ShowModalWindow(data_view);
		}
		[CommandMethod("DFTBL_SP")]
		public static void DefineTable()
		{
			// 分析接口代码
			var document = Application.DocumentManager.MdiActiveDocument;
			var acaddatabase = document.Database;
			var editor = Application.DocumentManager.MdiActiveDocument.Editor;

			// 判断许可证
			if (!EntryPoint.CheckLic(EntryPoint.LicenseKey)) { editor.WriteMessage("separator"); return; }

			// 读取数据
			var table_list = document.RetrieveTablesFromXRecord();
			// 设置数据
			var file_view = new DefineTable_View(table_list);
			Application.ShowModalWindow(file_view);
		}
		[CommandMethod("ReadODTables")]
		public static void ReadOdTables()
		{
			var document = Application.DocumentManager.MdiActiveDocument;
			var ed = document.Editor;
			var db = document.Database;
			// The transaction is disposed in the outer finally; if an exception skips Commit,
			// disposing it ends the transaction without committing.
			var tr = db.TransactionManager.StartTransaction();
			try
			{
				var bt = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
				var ms = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForRead) as BlockTableRecord;
				var enumerator = ms.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						var id = enumerator.Current;
						var ent = tr.GetObject(id, OpenMode.ForRead) as Entity;
						// Entities without an extension dictionary are skipped.
						if (ent.ExtensionDictionary != ObjectId.Null)
						{
							var extDict = tr.GetObject(ent.ExtensionDictionary, OpenMode.ForRead) as DBDictionary;
							// Only the entry under the key "test_xrecord" is read; other
							// dictionary entries are ignored.
							if (extDict.Contains("test_xrecord"))
							{
								var xRecord = tr.GetObject(extDict.GetAt("test_xrecord"), OpenMode.ForRead) as Xrecord;
								var resultBuffer = xRecord.Data;
								var rbEnumerator = resultBuffer.GetEnumerator();
								while (rbEnumerator.MoveNext())
								{
									var tv = rbEnumerator.Current;
									// Each typed value prints on its own line as its DXF type code
									// and value.
									ed.WriteMessage($"\nXRecord Data: {tv.TypeCode} - {tv.Value}");
								}
							}
						}
					}
				}
				finally
				{
					// Disposing here runs even when GetObject throws mid-walk, before the
					// transaction is disposed.
					enumerator?.Dispose();
				}
				tr.Commit();
			}
			finally
			{
				tr?.Dispose();
			}
		}
	}
}
