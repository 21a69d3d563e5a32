using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CYLAVIO.ProgressBar
{
    /// <summary>Base of the progress view models: raises PropertyChanged when a value really changes.</summary>
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }
    }

    /// <summary>A job run by a progress window's background worker.</summary>
    public interface IProgressTask
    {
        void Execute(BackgroundWorker worker, DoWorkEventArgs e);
    }

    /// <summary>Completion percentage and message of a running job.</summary>
    public class ProgressInfo : ViewModelBase
    {
        private int _completion;
        private string _message;

        public int Completion { get => _completion; set => SetProperty(ref _completion, value); }
        public string Message { get => _message; set => SetProperty(ref _message, value); }
    }

    /// <summary>The bar of a progress dialog: its current value out of 100.</summary>
    public class ProgressBar : ViewModelBase
    {
        private int _value;

        public int Value { get => _value; set => SetProperty(ref _value, value); }
    }

    /// <summary>A command running an action, enabled while its condition (if any) holds.</summary>
    public class RelayCommand1 : ICommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public RelayCommand1(Action execute, Func<bool> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public bool CanExecute(object parameter) => _canExecute == null || _canExecute();

        public void Execute(object parameter) => _execute();
    }

    /// <summary>A small window showing the progress of its DataContext, with a cancel button.</summary>
    public class ProgressWindow : Window
    {
        public Button btnCancel;

        public ProgressWindow()
        {
            Width = 360;
            SizeToContent = SizeToContent.Height;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            var bar = new System.Windows.Controls.ProgressBar { Height = 18, Margin = new Thickness(10) };
            bar.SetBinding(System.Windows.Controls.Primitives.RangeBase.ValueProperty, "Progress.Completion");
            var text = new TextBlock { Margin = new Thickness(10, 0, 10, 0) };
            text.SetBinding(TextBlock.TextProperty, "Progress.Message");
            btnCancel = new Button { Content = "Cancel", Width = 75, Margin = new Thickness(10), HorizontalAlignment = HorizontalAlignment.Right };
            var panel = new StackPanel();
            panel.Children.Add(bar);
            panel.Children.Add(text);
            panel.Children.Add(btnCancel);
            Content = panel;
        }

        /// <summary>A progress window whose bar and message follow the reports of progress.</summary>
        public ProgressWindow(Progress<CYLAVIO.Helpers.ProgressModel> progress) : this()
        {
            var info = new ProgressInfo();
            DataContext = new { Progress = info };
            progress.ProgressChanged += (s, m) => { info.Completion = m.percentage; info.Message = m.name; };
        }
    }

    /// <summary>A background job of a drawing, by the drawing's name: its caller adds the work and progress handlers to worker and starts it.</summary>
    public class PBarRun
    {
        public readonly string name;
        public BackgroundWorker worker = new BackgroundWorker();

        public PBarRun(string name) { this.name = name; }
    }
}
