/*
 * Tests the command types against a view model whose setters raise nothing. Each test sets a value
 * and then calls Raise to announce the change, so it controls exactly which property names the
 * commands hear.
 */
using System.ComponentModel;
using Xunit;
using ZALNERO.Common.CommonWpfTools.Commands;

namespace ZALNERO.Common.CommonWpfTools.Tests {
	public class CommandTests {
		private class ViewModel : INotifyPropertyChanged {
			public event PropertyChangedEventHandler PropertyChanged;
			public string Name { get; set; }
			public int Count { get; set; }

			public void Raise(string propertyName) {
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// xUnit builds a new instance for each test, so this runs before every test; the flags are
		/// static and stay set.
		/// </summary>
		public CommandTests() {
			// Mono's Dispatcher.BeginInvoke(Delegate, object[]) is not implemented.
			DynamicCommand.UseDispatcher = false;
			ParameterCommand<string>.UseDispatcher = false;
		}

		[Fact]
		public void DynamicCommandFollowsItsExpressionAndRunsItsAction() {
			var viewModel = new ViewModel();
			var ran = false;
			var command = new DynamicCommand(viewModel, () => ran = true, () => viewModel.Name != null);
			var raised = 0;
			command.CanExecuteChanged += (sender, e) => raised++;
			Assert.False(command.CanExecute(null));

			viewModel.Name = "a";
			viewModel.Raise(nameof(ViewModel.Name));
			Assert.True(command.CanExecute(null));
			// Exactly one CanExecuteChanged is expected for the one watched change.
			Assert.Equal(1, raised);

			command.Execute(null);
			Assert.True(ran);
		}

		[Fact]
		public void ParameterCommandWatchesListedNamesAndHandsOnItsParameter() {
			var viewModel = new ViewModel();
			string received = null;
			// The expression reads Count, but only Name is listed. A Count change is therefore
			// expected to be ignored, and a later Name change brings in the Count > 0 result.
			var command = new ParameterCommand<string>(viewModel, parameter => received = parameter, () => viewModel.Count > 0, nameof(ViewModel.Name));
			Assert.False(command.CanExecute(null));

			viewModel.Count = 1;
			viewModel.Raise(nameof(ViewModel.Count));
			Assert.False(command.CanExecute(null));
			viewModel.Raise(nameof(ViewModel.Name));
			Assert.True(command.CanExecute(null));

			command.Execute("hello");
			Assert.Equal("hello", received);
		}

		[Fact]
		public void CloseCommandFollowsItsExpression() {
			// Count starts at 1, so the command is expected to be executable before any change is
			// raised.
			var viewModel = new ViewModel { Count = 1 };
			var command = new CloseCommand(viewModel, () => viewModel.Count > 0);
			Assert.True(command.CanExecute(null));

			viewModel.Count = 0;
			viewModel.Raise(nameof(ViewModel.Count));
			Assert.False(command.CanExecute(null));
		}

		[Fact]
		public void OnlyAReadPropertyOrAllPropertiesReevaluate() {
			var viewModel = new ViewModel();
			// Name is set here without a matching raise, so only the raises decide when the
			// command re-evaluates. A Count change is ignored because the expression doesn't read
			// Count, while a null name and an empty name each count as every property changing.
			var command = new DynamicCommand(viewModel, () => { }, () => viewModel.Name != null);

			viewModel.Name = "a";
			viewModel.Raise(nameof(ViewModel.Count));
			Assert.False(command.CanExecute(null));
			viewModel.Raise(null);
			Assert.True(command.CanExecute(null));

			viewModel.Name = null;
			viewModel.Raise("");
			Assert.False(command.CanExecute(null));
		}
	}
}
