/*
 * Builds a text filter expression from a list of column, operator and value conditions joined by
 * one logic operator, and raises change notifications so bound views can refresh. FilterString is
 * recomputed on every read. AddCondition and RemoveCondition raise a FilterString change after
 * editing the list, while the Conditions and LogicOperator setters notify only their own property.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;

namespace CYLAVIO.ViewModels.PG_VMs
{
    public class FilterViewModel : INotifyPropertyChanged
    {
        private ObservableCollection<FilterCondition> _conditions = new ObservableCollection<FilterCondition>();
        /// <summary>
        /// The operator is inserted verbatim between conditions, padded with one space on each
        /// side.
        /// </summary>
        private string _logicOperator = "AND";

        public FilterViewModel()
        {
        }

        public ObservableCollection<FilterCondition> Conditions
        {
            get => _conditions;
            set
            {
                _conditions = value;
                OnPropertyChanged(nameof(Conditions));
            }
        }

        public string LogicOperator
        {
            get => _logicOperator;
            set
            {
                _logicOperator = value;
                OnPropertyChanged(nameof(LogicOperator));
            }
        }

        public string FilterString
        {
            get
            {
                // With no conditions the result is empty instead of a lone operator.
                if (!Conditions.Any())
                    return string.Empty;

                // For example, "Age > 30" and "Name = O'Neil" joined by OR give "Age > 30 OR Name
                // = 'O''Neil'".
                return string.Join($" {LogicOperator} ",
                    Conditions.Select(c =>
                        $"{c.Column} {c.Operator} {FormatValue(c.Value)}"));
            }
        }
        private string FormatValue(string value)
        {
            // Uses the invariant culture, so only a finite number with a '.' decimal mark is
            // emitted unquoted.
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double number)
                && !double.IsNaN(number) && !double.IsInfinity(number))
                return value;
            // Non-numeric text, such as "1,5", is quoted with each embedded quote doubled, and a
            // null value becomes ''.
            return $"'{value?.Replace("'", "''")}'";
        }
        public void AddCondition()
        {
            Conditions.Add(new FilterCondition());
            // FilterString has no setter, so its change is raised by hand here.
            OnPropertyChanged(nameof(FilterString));
        }

        public void RemoveCondition(FilterCondition condition)
        {
            // Nothing is raised when the condition is not in the list.
            if (Conditions.Contains(condition))
            {
                bool removed = Conditions.Remove(condition);
                OnPropertyChanged(nameof(FilterString));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName supplies the caller's name only when no name is passed.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
