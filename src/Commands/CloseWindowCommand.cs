/*
 * Provides a WPF command that closes one window fixed at construction, falling back to the main
 * window, and starts enabled unless a watched expression says otherwise.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using ZALNERO.Common.CommonTools.MvvmTools;

namespace ZALNERO.Common.CommonWpfTools.Commands {
	public class CloseWindowCommand : ICommand {
		private bool canExecute;
		private readonly Window window;
		/// <summary>
		/// Passing no observed object means no subscription is made, so the command stays enabled.
		/// </summary>
		public CloseWindowCommand(Window window) : this(null, null, window) { }

		public CloseWindowCommand(INotifyPropertyChanged notifyPropertyChanged = null, Expression<Func<bool>> canExecuteExpression = null, Window window = null) {
			canExecute = true;
			if (notifyPropertyChanged != null) {
				notifyPropertyChanged.Subscribe(canExecuteExpression, NotifyCanExecuteChanged, nowToo: true);
			}

			// The fallback is read once here, so a main window assigned later is not picked up; if
			// both are null, Execute does nothing.
			this.window = window ?? Application.Current.MainWindow;
		}

		#region ICommand Members

		public event EventHandler CanExecuteChanged = delegate { };

		public bool CanExecute(object parameter) {
			return canExecute;
		}

		public void Execute(object parameter) {
			window?.Close();
		}

		public void NotifyCanExecuteChanged(bool canExecuteNow) {
			canExecute = canExecuteNow;
			CanExecuteChanged(this, new EventArgs());
		}

		#endregion
	}
}
