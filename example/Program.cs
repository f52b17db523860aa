/*
 * Reads lines from standard input until it ends. Each line becomes the view model's Name, and the
 * program prints whether the save and greet commands may run. It then runs each command that may.
 * The Name setter raises PropertyChanged, the event the commands are handed through this.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using ZALNERO.Common.CommonWpfTools.Commands;

namespace ZALNERO.Common.CommonWpfTools.Example {
	public class ViewModel : INotifyPropertyChanged {
		private string name;
		public event PropertyChangedEventHandler PropertyChanged;

		public ViewModel() {
			// Save is enabled only for a non-empty Name, so an empty input line prints false twice
			// and runs neither command.
			SaveCommand = new DynamicCommand(this, () => Console.WriteLine($"saved {Name}"), () => !string.IsNullOrEmpty(Name));
			// Greet watches Name by its listed name, and its action receives the greeting passed
			// to Execute.
			GreetCommand = new ParameterCommand<string>(this, greeting => Console.WriteLine($"{greeting}, {Name}"), () => !string.IsNullOrEmpty(Name), nameof(Name));
		}

		public ICommand SaveCommand { get; }
		public ICommand GreetCommand { get; }

		public string Name {
			get { return name; }
			set {
				name = value;
				// The event is raised after the field is stored, so listeners read the new Name.
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Name)));
			}
		}
	}

	public static class Program {
		public static void Main() {
			// A console program runs no dispatcher loop, so the commands act inline.
			DynamicCommand.UseDispatcher = false;
			ParameterCommand<string>.UseDispatcher = false;

			var viewModel = new ViewModel();
			string line;
			// ReadLine returns null at end of input, which ends the loop.
			while ((line = Console.ReadLine()) != null) {
				viewModel.Name = line;
				Console.WriteLine($"save: {viewModel.SaveCommand.CanExecute(null)}, greet: {viewModel.GreetCommand.CanExecute("Hello")}");
				if (viewModel.SaveCommand.CanExecute(null)) {
					viewModel.SaveCommand.Execute(null);
				}
				if (viewModel.GreetCommand.CanExecute("Hello")) {
					viewModel.GreetCommand.Execute("Hello");
				}
			}
		}
	}
}
