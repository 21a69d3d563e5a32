/*
 * Holds one area value as a double and raises PropertyChanged with the name "Area" each time the
 * value is assigned, so a view bound to Area refreshes.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace CYLAVIO.Models.Cadaster {
    public class AreaUnit : INotifyPropertyChanged {
        public event PropertyChangedEventHandler PropertyChanged;

        // Method to raise the PropertyChanged event
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        // Constructor
        public AreaUnit(double d) {
            // Goes through the Area setter, so the event is raised here, though no handler can be
            // attached yet.
            this.Area = d;
        }

        public AreaUnit() {
        }

        // Property that raises PropertyChanged when Area changes
        private double _au;
        public double Area {
            get { return _au; }
            set
            {
                _au = value;
                // Fires on every assignment, even when the new value equals the old one.
                OnPropertyChanged("Area");
            }
        }
    }
}
