/*
 * Attached properties that link a WPF element's focus to bindable bool values. Turning on
 * IsFocusDetectionEnabled subscribes the element's GotFocus and LostFocus events, whose handlers
 * write true or false into IsInFocus so the focus state can be read or bound. IsFocused works the
 * other way: changing it to true asks a visible element to take focus. The two mechanisms share no
 * state.
 */
namespace ZALNERO.Common.CommonWpfTools.Behaviors
{
    using System.Windows;

    public class FocusHelper
    {
        public static readonly DependencyProperty IsInFocusProperty =
           DependencyProperty.RegisterAttached(
               "IsInFocus", typeof(bool),
               typeof(FocusHelper), new PropertyMetadata(false));

        /// <summary>
        /// The change callback adds or removes the focus handlers, so only changes made through
        /// this property hook an element up.
        /// </summary>
        public static readonly DependencyProperty IsFocusDetectionEnabledProperty =
            DependencyProperty.RegisterAttached(
                "IsFocusDetectionEnabled", typeof(bool),
                typeof(FocusHelper), new PropertyMetadata(false, PropertyChangedCallback));

        private static void PropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var element = dependencyObject as UIElement;
            if (element == null)
            {
                return;
            }

            // Detaching on the old value first keeps handlers from being added twice; false to
            // true runs only the second block, true to false only the first.
            if ((bool)dependencyPropertyChangedEventArgs.OldValue)
            {
                element.GotFocus -= UiElementOnGotFocus;
                element.LostFocus -= UiElementOnLostFocus;
            }

            if ((bool)dependencyPropertyChangedEventArgs.NewValue)
            {
                element.GotFocus += UiElementOnGotFocus;
                element.LostFocus += UiElementOnLostFocus;
            }
        }

        /// <summary>
        /// GotFocus and LostFocus bubble, so these handlers also run when a descendant gains or
        /// loses focus, with sender still the element that holds the handlers.
        /// </summary>
        private static void UiElementOnLostFocus(object sender, RoutedEventArgs routedEventArgs)
        {
            SetIsInFocus((UIElement)sender, false);
        }

        private static void UiElementOnGotFocus(object sender, RoutedEventArgs routedEventArgs)
        {
            SetIsInFocus((UIElement)sender, true);
        }

        public static void SetIsInFocus(UIElement element, bool value)
        {
            element.SetValue(IsInFocusProperty, value);
        }

        public static bool GetIsInFocus(UIElement element)
        {
            return (bool)element.GetValue(IsInFocusProperty);
        }

        public static void SetIsFocusDetectionEnabled(UIElement element, bool value)
        {
            element.SetValue(IsFocusDetectionEnabledProperty, value);
        }

        public static bool GetIsFocusDetectionEnabled(UIElement element)
        {
            return (bool)element.GetValue(IsFocusDetectionEnabledProperty);
        }

        public static readonly DependencyProperty IsFocusedProperty =
            DependencyProperty.RegisterAttached(
                "IsFocused", typeof(bool), typeof(FocusHelper),
                new UIPropertyMetadata(false, OnIsFocusedPropertyChanged));

        public static bool GetIsFocused(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsFocusedProperty);
        }

        public static void SetIsFocused(DependencyObject obj, bool value)
        {
            obj.SetValue(IsFocusedProperty, value);
        }

        /// <summary>
        /// Focus is taken only on a change to true. Setting true again raises no change, so the
        /// value must go back to false before it can refocus. A non-UIElement target makes the cast
        /// throw.
        /// </summary>
        private static void OnIsFocusedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var uie = (UIElement)d;
            if ((bool)e.NewValue && uie.Visibility == Visibility.Visible)
            {
                uie.Focus();
            }
        }
    }
}
