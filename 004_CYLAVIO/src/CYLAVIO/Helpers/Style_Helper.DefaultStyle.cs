using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using CYLAVIO.Models.Topography;
using CYLAVIO.Enums;

namespace CYLAVIO.Helpers
{
    public partial class Style_Helper
    {
        // ###############################################################################################################################
        // Creating XML file with default configurations (profile tab)
        // ###############################################################################################################################

        public static void EnsureXmlFileWithDefaultProfileStyle()
        {
			// If the file already exists, return
			if (File.Exists(CYLAVIO_App_Constant.FILE_PROFILE_STYLE)) return;

            // Runs only on first use: an existing file, even an outdated or damaged one, is never
            // rewritten, so user edits to the style survive restarts.
            try
            {
                ProfileStyle defaultProfileStyle = new ProfileStyle();

                // Text defaults come from the language settings, so the saved file holds whichever
                // language was active when it was first created and does not follow later language
                // changes.
                defaultProfileStyle.Config_TitleOn = Language_Helper.LanguageSetting("Языки");
                defaultProfileStyle.Config_TitleEnglishTranscription = Language_Helper.LanguageSetting("Английская_транскрипция");
                defaultProfileStyle.Config_EnglishTranscription = Language_Helper.LanguageSetting("Транскрибция_на_англ");
                defaultProfileStyle.Config_DescriptionOn = Language_Helper.LanguageSetting("Вкл_подпись");
                defaultProfileStyle.Config_TitleLocation = TitleLocation.Left;
                defaultProfileStyle.Config_Shadow = false;
                defaultProfileStyle.Config_BestFit = Language_Helper.LanguageSetting("По_размеру_окна");
                defaultProfileStyle.Config_TitleTxtStyle = Language_Helper.LanguageSetting("Стиль_текста");
                defaultProfileStyle.Config_GridColor_Selected = true;
                defaultProfileStyle.Config_GridColor = Language_Helper.LanguageSetting("Цвет");
                defaultProfileStyle.Config_VGridStyle = VGridStyle.Lines;
                defaultProfileStyle.Config_CalcStyle = Language_Helper.LanguageSetting("Стиль_расчетов");
                defaultProfileStyle.Config_BottomChart_Selected = true;
                defaultProfileStyle.Config_BottomChart = Language_Helper.LanguageSetting("Нижняя_шкала");
                defaultProfileStyle.Config_WidthBottomChart_Selected = false;
                defaultProfileStyle.Config_WidthBottomChart = Language_Helper.LanguageSetting("Ширина");
                defaultProfileStyle.Config_RepeatBottomChart_Selected = false;
                defaultProfileStyle.Config_RepeatBottomChart = Language_Helper.LanguageSetting("Повторяемость");
                defaultProfileStyle.Config_RightChart_Selected = true;
                defaultProfileStyle.Config_RightChart = Language_Helper.LanguageSetting("Правая_шкала");
                defaultProfileStyle.Config_WidthRightChart_Selected = false;
                defaultProfileStyle.Config_WidthRightChart = Language_Helper.LanguageSetting("Ширина");
                defaultProfileStyle.Config_RepeatRightChart_Selected = false;
                defaultProfileStyle.Config_RepeatRightChart = Language_Helper.LanguageSetting("Повторяемость");

                // The root element holds a list of styles; the default file starts with exactly
                // one entry so readers can treat it like a user-extended file.
                List<ProfileStyle> profileList = new List<ProfileStyle> { defaultProfileStyle };
    
                // Create XML file with default profile style 
                XDocument xmlDocument = new XDocument(
                                                new XElement(Language_Helper.LanguageSetting("Профильные_требования"),
                                                profileList.Select(ps => ps.ToXElement())));

                // Save overwrites the path without checking it again, so a file created by another
                // process between the existence check and here is replaced.
                xmlDocument.Save(CYLAVIO_App_Constant.FILE_PROFILE_STYLE);
            }
            catch (Teigha.Runtime.Exception ex)
            {
                // Only Teigha runtime exceptions are caught here; IO or XML errors from Save
                // propagate to the caller, and a failed save leaves the file missing so the next
                // call tries again.
                MessageBox.Show("Error creating profile style file: " + ex.Message, $"{Language_Helper.LanguageSetting("Ошибка")}", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
