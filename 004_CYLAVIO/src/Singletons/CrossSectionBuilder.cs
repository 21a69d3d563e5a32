/*
 * Asks the user of the active drawing document for a point, then passes that point, the view
 * model's sections, direction, gaps and grid flag to BuildProfile.
 */
using CYLAVIO.Views.Topography_Views;
using System;
using System.Collections.Generic;
using System.IO;

namespace Singletons;

internal partial class CrossSectionBuilder
{
	public static void PlaceSectionsAtPick(XSectionViewModel viewModel)
	{
		LanlaZa.ApplicationServices.Document document = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
		LanlaZa.EditorInput.Editor editor = document.Editor;
		LanlaZa.EditorInput.PromptPointOptions promptPointOptions = new LanlaZa.EditorInput.PromptPointOptions(SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(161528))));
		LanlaZa.EditorInput.PromptPointResult promptPointResult = editor.GetPoint(promptPointOptions);
		// The status becomes a 1 or 0 flag by comparison with one stored constant; when that flag
		// equals a second constant, nothing is built.
		if (((int)promptPointResult.Status == ResourceConstants.ReadInt32(138568) ? 1 : 0) == ResourceConstants.ReadInt32(138572))
		{
			return;
		}
		Teigha.Geometry.Point3d pickedMinPoint = promptPointResult.Value;
		BuildProfile(viewModel.XSections, pickedMinPoint, viewModel.Direction, viewModel.HorizontalGap, viewModel.VerticalGap, viewModel.IncludeGrid, "");
	}
}
