/*
 * Wraps a parameterless action as a WPF command whose execution and CanExecuteChanged
 * notifications are, by default, queued on the dispatcher of the thread that built the command
 * instead of running inline. Availability is either a fixed flag or pushed in by a subscription to
 * a watched boolean expression.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Input;
using System.Windows.Threading;
using ZALNERO.Common.CommonTools.MvvmTools;

namespace ZALNERO.Common.CommonWpfTools.Commands {
    public class DynamicCommand : ICommand {
        private readonly Action executeAction;
        private bool canExecute;
	    private readonly Dispatcher dispatcher;

		/// <summary>
		/// UseDispatcher is static, so changing it affects every DynamicCommand at once; it starts
		/// true.
		/// </summary>
		static DynamicCommand()
			=> UseDispatcher = true;
		public static bool UseDispatcher { internal get; set; }

		public DynamicCommand(Action executeAction, bool canExecute = true) {
            this.executeAction = executeAction;
            this.canExecute = canExecute;
	        // Queued work therefore runs on the thread that created the command.
	        dispatcher = Dispatcher.CurrentDispatcher;
        }

		public DynamicCommand(INotifyPropertyChanged notifyPropertyChanged, Action executeAction, Expression<Func<bool>> canExecuteExpression) {
            this.executeAction = executeAction;
	        dispatcher = Dispatcher.CurrentDispatcher;

            notifyPropertyChanged.Subscribe(canExecuteExpression, NotifyCanExecuteChanged, nowToo: true);
        }

        #region ICommand Members

        // ReSharper disable once RedundantAssignment
        public event EventHandler CanExecuteChanged = delegate { };

        public bool CanExecute(object parameter) {
            return canExecute;
        }

        public void Execute(object parameter) {
	        if (UseDispatcher) {
		        // BeginInvoke is asynchronous, so Execute returns before the action has run.
		        dispatcher.BeginInvoke(executeAction);
	        }
	        else {
				executeAction();
	        }
        }

        public void NotifyCanExecuteChanged(bool canExecute) {
            this.canExecute = canExecute;
	        if (UseDispatcher) {
		        // The flag changes at once, but listeners are told only when the dispatcher
		        // processes the queued raise.
		        dispatcher.BeginInvoke(new Action(() => CanExecuteChanged(this, new EventArgs())));
	        }
	        else {
				CanExecuteChanged(this, new EventArgs());
	        }
        }

        #endregion
    }
}
