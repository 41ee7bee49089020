using System;
using System.Windows.Input;

namespace Magazyn.ModelWidoku
{
    /// <summary>
    /// Command of a view model: runs its action, enabled while its rule allows; WPF asks the rule
    /// again whenever CommandManager suggests it.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _wykonaj;
        private readonly Predicate<object> _moznaWykonac;

        public RelayCommand(Action<object> wykonaj, Predicate<object> moznaWykonac)
        {
            _wykonaj = wykonaj;
            _moznaWykonac = moznaWykonac;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parametr)
        {
            return _moznaWykonac == null || _moznaWykonac(parametr);
        }

        public void Execute(object parametr)
        {
            _wykonaj(parametr);
        }
    }
}
