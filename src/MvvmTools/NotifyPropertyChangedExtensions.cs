using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;

namespace ZALNERO.Common.CommonTools.MvvmTools {
	/// <summary>
	/// Hands a bool to an action whenever a watched property of the object changes. A change with a
	/// null or empty property name means that all properties changed, so it re-evaluates too.
	/// </summary>
	public static class NotifyPropertyChangedExtensions {
		/// <summary>
		/// Watches the properties that the expression reads and evaluates the compiled expression.
		/// </summary>
		public static void Subscribe(this INotifyPropertyChanged notifyPropertyChanged, Expression<Func<bool>> expression, Action<bool> action, bool nowToo) {
			var propertyNames = new List<string>();
			new PropertyNameCollector(propertyNames).Visit(expression.Body);
			notifyPropertyChanged.SubscribeNamedProperties(expression.Compile(), action, nowToo, propertyNames.ToArray());
		}

		/// <summary>
		/// Watches the listed property names. With nowToo, the current value is handed on at once.
		/// </summary>
		public static void SubscribeNamedProperties(this INotifyPropertyChanged notifyPropertyChanged, Func<bool> func, Action<bool> action, bool nowToo, params string[] propertyNames) {
			notifyPropertyChanged.PropertyChanged += (sender, e) => {
				if (string.IsNullOrEmpty(e.PropertyName) || Array.IndexOf(propertyNames, e.PropertyName) >= 0) {
					action(func());
				}
			};

			if (nowToo) {
				action(func());
			}
		}

		private class PropertyNameCollector : ExpressionVisitor {
			private readonly List<string> propertyNames;
			public PropertyNameCollector(List<string> propertyNames) {
				this.propertyNames = propertyNames;
			}

			protected override Expression VisitMember(MemberExpression node) {
				if (node.Member is PropertyInfo) {
					propertyNames.Add(node.Member.Name);
				}

				return base.VisitMember(node);
			}
		}
	}
}
