using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using CYLAVIO.ViewModels.PG_VMs;

namespace CYLAVIO.Views.PG_Views
{
    public partial class CogoPointFilterWindow : Window
    {
        /// <summary>
        /// Describes what kind of item is being inserted into the Query RichTextBox.
        /// </summary>
        private enum InsertKind
        {
            /// <summary>
            /// A field name picked from the field list.
            /// </summary>
            Field = 0,
            
            /// <summary>
            /// A value picked from the unique value list.
            /// </summary>
            UniqueValue = 1,
            
            /// <summary>
            /// An operator taken from an operator button.
            /// </summary>
            Operator = 2,
            
            /// <summary>
            /// A unique value of the text field, which may need to be enclosed in quotes.
            /// </summary>
            Text = 3,
        }

        private InsertKind _lastInsertKind = InsertKind.Field;

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CogoPointFilterWindow"/> class,
        /// and hooks the ViewModel's <c>ClearQueryTextBox</c> action once the window is loaded.
        /// </summary>
        public CogoPointFilterWindow()
        {
            InitializeComponent();
            ApplyLocalizedTexts();
            
            // DataContext is read right after InitializeComponent, so the Loaded hook is added
            // only if a CogoPointFilterViewModel is already set at construction; a DataContext
            // assigned later never gets ClearQueryTextBox wired here.
            if (DataContext is CogoPointFilterViewModel viewModel)
            {
                this.Loaded += (s, e) =>
                {
                    if (DataContext is CogoPointFilterViewModel loadedViewModel)
                    {
                        loadedViewModel.ClearQueryTextBox = () =>
                        {
                            QueryRichTextBox.Document.Blocks.Clear();
                        };
                        // Together with Window_Loaded, this loads Query a second time on the same
                        // Loaded event.
                        LoadQueryText(loadedViewModel.Query);
                    }
                };
            }
        }

        /// <summary>
        /// Sets the localized captions of the window and its controls.
        /// </summary>
        private void ApplyLocalizedTexts()
        {
            FieldsLabel.Content = LanguageManager.GetString("CogoPointFilter_Fields");
            OperatorsLabel.Content = LanguageManager.GetString("CogoPointFilter_Operators");
            UniqueValuesLabel.Content = LanguageManager.GetString("CogoPointFilter_UniqueValues");
            StatusTextBlock.Text = LanguageManager.GetString("CogoPointFilter_Status");
            UniqueValuesButton.Content = LanguageManager.GetString("CogoPointFilter_GetUniqueValues");
            ApplyButton.Content = LanguageManager.GetString("CogoPointFilter_Apply");
            ClearButton.Content = LanguageManager.GetString("CogoPointFilter_Clear");
            Title = LanguageManager.GetString("CogoPointFilter_Title");
            CloseButton.Content = LanguageManager.GetString("Common_Close");
        }

        #endregion

        #region Event Handlers for Button Clicks

        /// <summary>
        /// Clears the content of the QueryRichTextBox.
        /// </summary>
        private void ClearButton_Click(object sender, RoutedEventArgs e)
        {
            QueryRichTextBox.Document.Blocks.Clear();
            if (this.DataContext is CogoPointFilterViewModel viewModel)
            {
                // The box and Query are cleared together so a later Apply or reload does not bring
                // the old filter back.
                viewModel.Query = string.Empty;
            }
        }

        /// <summary>
        /// Loads the content of <c>Query</c> into <c>QueryRichTextBox</c> on window load.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (DataContext is CogoPointFilterViewModel viewModel)
            {
                LoadQueryText(viewModel.Query);
            }
        }

        /// <summary>
        /// Collects the text from <c>QueryRichTextBox</c> and assigns it to <c>Query</c>.
        /// </summary>
        private void ApplyButton_Click(object sender, RoutedEventArgs e)
        {
            if (!(this.DataContext is CogoPointFilterViewModel viewModel)) return;

            // TextRange text ends with a paragraph break, so trimming is needed to keep the
            // trailing newline out of Query.
            var text = new TextRange(QueryRichTextBox.Document.ContentStart, QueryRichTextBox.Document.ContentEnd).Text;
            var cleanQuery = text.Trim();
            viewModel.Query = cleanQuery;
        }

        /// <summary>
        /// Inserts the selected field name from the ListBox into <c>QueryRichTextBox</c>.
        /// </summary>
        private void FieldListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if(FieldListBox.SelectedItem is string fieldName)
            {
                InsertFinalSuggestionIntoTextboxWrapper(fieldName, InsertKind.Field);
            }
        }

        #endregion

        #region TextBox Suggestion Handling

        private void InsertOperator_Click(object sender, RoutedEventArgs e)
        {
            if(sender is Button btn && btn.Content is string operatorText)
            {
                InsertFinalSuggestionIntoTextboxWrapper(operatorText, InsertKind.Operator);
            }
        }

        /// <summary>
        /// Inserts the selected unique value from the ListBox into <c>QueryRichTextBox</c>.
        /// </summary>
        private void UniqueValueListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (UniqueValueListBox.SelectedItem is string suggestion)
            {
                var selectedFieldName = FieldListBox.SelectedItem as string;
                // Quoting depends on which field is selected in the field list at the moment of
                // the double-click, not on the field already written into the query.
                bool isText = selectedFieldName == "Text";
                
                if (isText)
                {
                    InsertFinalSuggestionIntoTextboxWrapper(suggestion ?? "", InsertKind.Text);
                }
                else
                {
                    InsertFinalSuggestionIntoTextboxWrapper(suggestion, InsertKind.UniqueValue);
                }
            }
        }

        /// <summary>
        /// Handles the PreviewMouseLeftButtonDown event for the Query RichTextBox.
        /// While the Query RichTextBox is empty, the mouse click is marked as handled.
        /// </summary>
        private void QueryRichTextBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicks are swallowed only while the box is empty, so the user starts a query through
            // the lists and buttons and can edit freely once text exists.
            if (QueryRichTextBox.IsEmpty() == true)
            {
                e.Handled = true;
                bool isEmpty = QueryRichTextBox.IsEmpty();
            }
        }

        /// <summary>
        /// Handles the <see cref="RichTextBox.GotFocus"/> event and ensures the caret is positioned at the end of the text.
        /// </summary>
        private void QueryRichTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Moving the caret to ContentEnd on focus keeps typed text at the end, in line with
            // how inserted items are appended.
            var caretPosition = QueryRichTextBox.Document.ContentEnd;
            QueryRichTextBox.CaretPosition = caretPosition; // Move caret to end
        }

        #endregion

        #region Helper Functions for UI Updates

        /// <summary>
        /// Appends an item to the query text, considering its kind and the current content.
        /// </summary>
        private void InsertFinalSuggestionIntoTextboxWrapper(string inputText, InsertKind insertKind)
        {
            // Null or empty input is ignored, so no stray quote is added and the box is not
            // rebuilt.
            if (string.IsNullOrEmpty(inputText)) return;
            
            var originalText = new TextRange(QueryRichTextBox.Document.ContentStart, QueryRichTextBox.Document.ContentEnd).Text;
            string cleanedText = originalText.Trim();
            // A leading quote is added only while the trimmed text is empty or holds no quote yet.
            // Example: empty box plus field POINT gives "'POINT"; once a quote exists, later items
            // are appended bare.
            if (string.IsNullOrEmpty(cleanedText) || !cleanedText.Contains("'"))
                inputText = "'" + inputText;
            if (insertKind == InsertKind.Text)
            {
                // Text values are wrapped in quotes only when the field name that occurs last in
                // the query is "Text", so the value follows the field it belongs to.
                string fieldName = DetermineFieldName(cleanedText);
                if (fieldName == "Text")
                {
                    inputText = "'" + inputText.Trim() + "'";
                }
                else
                {
                    inputText = inputText.Trim();
                }
            }
            // The whole document is rebuilt from trimmed text plus the new item, so any formatting
            // and caret position in the box are replaced. No separator is added here; operator
            // buttons carry their own surrounding spaces, such as " AND ".
            var finalQueryString = cleanedText + inputText;
            QueryRichTextBox.Document.Blocks.Clear();
            LoadQueryText(finalQueryString);
            // Records the kind of the latest insertion; it is set after the box is rebuilt so it
            // reflects only items that were actually added.
            _lastInsertKind = insertKind;
        }

        /// <summary>
        /// Shows the given query as the only paragraph of <c>QueryRichTextBox</c>.
        /// </summary>
        private void LoadQueryText(string query)
        {
            QueryRichTextBox.Document.Blocks.Clear();
            QueryRichTextBox.Document.Blocks.Add(new Paragraph(new Run(query ?? "")));
        }

        /// <summary>
        /// Returns the known field name that occurs last in the query string, or null if none does.
        /// </summary>
        /// <param name="queryString"></param>
        /// <returns></returns>
        private string DetermineFieldName(string queryString)
        {
            string[] possibleFieldNames = { "POINT", "AREA", "Text" };
            string lastFieldName = null;
            int lastIndex = -1;
            foreach (var fieldName in possibleFieldNames)
            {
                // A match is a plain case-sensitive substring test, so a field name inside a value
                // or another word also counts; "Text" does not match "TEXT".
                if (queryString.Contains(fieldName))
                {
                    var fieldNameLastIndex = queryString.LastIndexOf(fieldName);
                    if (fieldNameLastIndex > lastIndex)
                    {
                        lastIndex = fieldNameLastIndex;
                        lastFieldName = fieldName;
                    }
                }
            }
            return lastFieldName;
        }

        /// <summary>
        /// Appends the given text to the <c>Query</c> of the given ViewModel.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="queryString"></param>
        private void UpdateQueryProperty(CogoPointFilterViewModel context, string queryString)
        {
            if (context != null)
            {
                // The text is appended to the existing Query, not substituted; a null context
                // leaves everything unchanged.
                context.Query = context.Query + queryString;
            }
        }
        #endregion
    }

}
