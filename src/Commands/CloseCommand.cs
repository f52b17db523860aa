/*
 * Provides a WPF command that closes the application's main window, with an availability flag that
 * is either fixed or kept in step with a watched boolean expression.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using ZALNERO.Common.CommonTools.MvvmTools;

namespace ZALNERO.Common.CommonWpfTools.Commands {
	public class CloseCommand : ICommand {
		private bool canExecute;
		public CloseCommand(bool canExecute = true) {
			this.canExecute = canExecute;
		}

		/// <summary>
		/// canExecute is not assigned here, so it keeps its default of false until the subscription
		/// calls NotifyCanExecuteChanged.
		/// </summary>
		public CloseCommand(INotifyPropertyChanged notifyPropertyChanged, Expression<Func<bool>> canExecuteExpression) {
			notifyPropertyChanged.Subscribe(canExecuteExpression, NotifyCanExecuteChanged, nowToo: true);
		}

		#region ICommand Members

		public event EventHandler CanExecuteChanged = delegate { };

		public bool CanExecute(object parameter) {
			return canExecute;
		}

		public void Execute(object parameter) {
			// The main window is looked up at execution time, and nothing happens if there is
			// none.
			Application.Current.MainWindow?.Close();
		}

		public void NotifyCanExecuteChanged(bool canExecuteNow) {
			canExecute = canExecuteNow;
			CanExecuteChanged(this, new EventArgs());
		}

		#endregion
	}
}
