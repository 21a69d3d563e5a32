using LanlaZa.ApplicationServices;
using System;

namespace CYLAVIO.Commands
{
    /// <summary>
    /// Captures a system variable's value at construction and restores it once on Dispose, so use
    /// it in a using block around the temporary change.
    /// </summary>
    public class ManagedSystemVariable : IDisposable
    {
        // zapisz oryginalną wartość systemową i przywróć ją dopiero przy dispose.
        public ManagedSystemVariable(string name, object value) : this(name)
        {
            Application.SetSystemVariable(name, value);
        }

        private string _name = null;
        private object _oldValue = null;

        public ManagedSystemVariable(string name)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("Name of the system variable not defined!");

            _name = name;
            _oldValue = Application.GetSystemVariable(name);
        }

        public void Dispose()
        {
            // A null captured value means already disposed or nothing was read, so the restore
            // runs at most once.
            if (_oldValue != null)
            {
                // Załóżmy, że nie wiesz dokładnie, co zwraca GetSystemVariable, więc
                // nie rób obliczeń na oldValue, po prostu przywróć to, co było.
                object oldvalue = _oldValue;

                // nie pozwól nigdy na "double dispose" na tym samym obiekcie
                _oldValue = null;
                // Field is cleared before restoring, so a throwing SetSystemVariable still
                // prevents a retry.
                Application.SetSystemVariable(_name, oldvalue);
            }
        }
    }
}
