// Stand-in for the MvvmCross package, which is not served here: only the members ZenleFen calls.
using System;
using System.Threading.Tasks;

namespace MvvmCross.Commands
{
    public class MvxCommand : IMvxCommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public MvxCommand(Action execute, Func<bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        // Whether it can run is asked again at each Execute; nothing announces a change.
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute() => _canExecute == null || _canExecute();
        public bool CanExecute(object parameter) => CanExecute();

        public void Execute()
        {
            if (CanExecute())
                _execute();
        }
        public void Execute(object parameter) => Execute();
    }

    // Runs its action with the parameter as T (default(T) when it is null or of another type).
    public class MvxCommand<T> : IMvxCommand<T>
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;

        public MvxCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        /// <summary>
        /// Handlers are dropped in this stub, unlike MvvmCross, whose commands can notify them
        /// through RaiseCanExecuteChanged.
        /// </summary>
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(T parameter) => _canExecute == null || _canExecute(parameter);
        public bool CanExecute(object parameter) => CanExecute(parameter is T value ? value : default(T));
        public bool CanExecute() => CanExecute(default(T));

        public void Execute(T parameter)
        {
            if (CanExecute(parameter))
                _execute(parameter);
        }
        public void Execute(object parameter) => Execute(parameter is T value ? value : default(T));
        public void Execute() => Execute(default(T));
    }

    // Starts the task on Execute; while it runs, CanExecute is false unless concurrent runs are allowed.
    public class MvxAsyncCommandBase
    {
        private readonly bool _allowConcurrentExecutions;
        private int _running;

        protected MvxAsyncCommandBase(bool allowConcurrentExecutions)
        {
            _allowConcurrentExecutions = allowConcurrentExecutions;
        }

        public event EventHandler CanExecuteChanged;

        protected bool IsFree => _allowConcurrentExecutions || _running == 0;

        // async void like an event handler: an exception from the task surfaces as an unhandled one.
        protected async void Run(Func<Task> run)
        {
            _running++;
            RaiseCanExecuteChanged();
            try
            {
                await run();
            }
            finally
            {
                _running--;
                RaiseCanExecuteChanged();
            }
        }

        private void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// This stub has no ExecuteAsync or Cancel, unlike the async command of MvvmCross, so a caller
    /// can neither await a run nor cancel it.
    /// </summary>
    public class MvxAsyncCommand : MvxAsyncCommandBase, IMvxAsyncCommand
    {
        private readonly Func<Task> _execute;
        private readonly Func<bool> _canExecute;

        public MvxAsyncCommand(Func<Task> execute, Func<bool> canExecute = null, bool allowConcurrentExecutions = false)
            : base(allowConcurrentExecutions)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute() => IsFree && (_canExecute == null || _canExecute());
        public bool CanExecute(object parameter) => CanExecute();

        public void Execute()
        {
            if (CanExecute())
                Run(_execute);
        }
        public void Execute(object parameter) => Execute();
    }

    public class MvxAsyncCommand<T> : MvxAsyncCommandBase, IMvxAsyncCommand<T>
    {
        private readonly Func<T, Task> _execute;
        private readonly Func<T, bool> _canExecute;

        public MvxAsyncCommand(Func<T, Task> execute, Func<T, bool> canExecute = null, bool allowConcurrentExecutions = false)
            : base(allowConcurrentExecutions)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(T parameter) => IsFree && (_canExecute == null || _canExecute(parameter));
        public bool CanExecute(object parameter) => CanExecute(parameter is T value ? value : default(T));
        public bool CanExecute() => CanExecute(default(T));

        public void Execute(T parameter)
        {
            if (CanExecute(parameter))
                Run(() => _execute(parameter));
        }
        public void Execute(object parameter) => Execute(parameter is T value ? value : default(T));
        public void Execute() => Execute(default(T));
    }
}
