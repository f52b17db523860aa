/*
 * Wraps a typed action as a WPF command that receives the command parameter cast to T. Execution
 * and CanExecuteChanged notifications are queued on the creating thread's dispatcher unless
 * UseDispatcher is off. Availability is a fixed flag or follows a watched boolean expression,
 * optionally tied to given property names.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Input;
using System.Windows.Threading;
using ZALNERO.Common.CommonTools.MvvmTools;

namespace ZALNERO.Common.CommonWpfTools.Commands {
    public class ParameterCommand<T> : ICommand {
        private readonly Action<T> executeAction;
        private bool canExecute;
	    private readonly Dispatcher dispatcher;

		static ParameterCommand()
			=> UseDispatcher = true;
		/// <summary>
		/// Because this is a static member of a generic class, each closed type such as
		/// ParameterCommand&lt;int&gt; has its own UseDispatcher, all starting true.
		/// </summary>
		public static bool UseDispatcher { private get; set; }

		public ParameterCommand(Action<T> executeAction, bool canExecute = true) {
            this.executeAction = executeAction;
            this.canExecute = canExecute;
	        dispatcher = Dispatcher.CurrentDispatcher;
        }

		public ParameterCommand(INotifyPropertyChanged notifyPropertyChanged, Action<T> executeAction, Expression<Func<bool>> canExecuteExpression, params string[] propertyNames) {
            this.executeAction = executeAction;
	        dispatcher = Dispatcher.CurrentDispatcher;

            // With no property names the expression tree itself is handed over; otherwise it is
            // compiled to a delegate and paired with the names.
            if (propertyNames.Length == 0) {
                notifyPropertyChanged.Subscribe(canExecuteExpression, NotifyCanExecuteChanged, nowToo: true);
            }
            else {
                notifyPropertyChanged.SubscribeNamedProperties(canExecuteExpression.Compile(), NotifyCanExecuteChanged, nowToo: true, propertyNames: propertyNames);
            }   
        }

        #region ICommand Members

        // ReSharper disable once RedundantAssignment
        public event EventHandler CanExecuteChanged = delegate { };

        public bool CanExecute(object parameter) {
            return canExecute;
        }

        public void Execute(object parameter) {
	        if (UseDispatcher) {
		        // The cast runs on the caller's thread before queuing, so a parameter of the wrong
		        // type, or null when T is a value type, throws here.
		        dispatcher.BeginInvoke(executeAction, (T)parameter);
	        }
	        else {
		        executeAction((T)parameter);
	        }
        }

        public void NotifyCanExecuteChanged(bool canExecute) {
            this.canExecute = canExecute;
	        if (UseDispatcher) {
		        // Listeners learn of the new flag only once the dispatcher reaches this queued
		        // call.
		        dispatcher.BeginInvoke(new Action(() => CanExecuteChanged(this, new EventArgs())));
	        }
	        else {
		        CanExecuteChanged(this, new EventArgs());
	        }
        }

        #endregion
    }
}
