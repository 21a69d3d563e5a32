/*
 * Command that closes a point symbol view through its close action. It copies the view model's
 * code when constructed, and on execution wraps the parameter as a point symbol message carrying
 * that code.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using CYLAVIO.Models.Carto;

namespace CYLAVIO.ViewModels.Cartography_VMs
{
    public class RelayCommand : ICommand
    {
        private PointSymbolVM controlAViewModel;
        private string code { get; set; }
        public RelayCommand(PointSymbolVM controlAViewModel)
        {
            this.controlAViewModel = controlAViewModel;
            this.code = controlAViewModel.code;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter)
        {
            // A null parameter returns before closing, so the view stays open.
            if (parameter == null)
                return;
            psMessage message = new psMessage
            {
                PointSymbol = parameter as PointSymbol,
                code = this.code
            };
            
            controlAViewModel.CloseAction();
        }
    }
}
