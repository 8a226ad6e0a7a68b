// Stand-in for the Xceed WPF toolkit's up/down boxes: a text box that holds a number.
// Typed digits set Value as soon as they make a number within Minimum..Maximum; on Enter or when
// the box loses focus the text is read again (empty gives null, a number out of range is held at
// the nearer limit, anything else is undone). Up and Down step by Increment.
using System;
using System.Globalization;
using System.Linq;
using System.Numerics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Xceed.Wpf.Toolkit.Primitives
{
    /// <summary>
    /// Unlike the Xceed toolkit, where UpDownBase derives through InputBase from Control and keeps
    /// its text in a templated text box part, this stub is itself a TextBox, so its Text property
    /// and text events are the box's own.
    /// </summary>
    public abstract class UpDownBase<T> : TextBox where T : struct, INumber<T>, IMinMaxValue<T>
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            nameof(Value), typeof(T?), typeof(UpDownBase<T>),
            new PropertyMetadata(null, OnValueChanged, CoerceToLimits));

        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
            nameof(Minimum), typeof(T), typeof(UpDownBase<T>), new PropertyMetadata(T.MinValue, OnLimitChanged));

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(
            nameof(Maximum), typeof(T), typeof(UpDownBase<T>), new PropertyMetadata(T.MaxValue, OnLimitChanged));

        public static readonly DependencyProperty IncrementProperty = DependencyProperty.Register(
            nameof(Increment), typeof(T), typeof(UpDownBase<T>), new PropertyMetadata(T.One));

        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent(
            nameof(ValueChanged), RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<object>), typeof(UpDownBase<T>));

        private bool _valueFromText;

        public T? Value
        {
            get { return (T?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public T Minimum
        {
            get { return (T)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public T Maximum
        {
            get { return (T)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public T Increment
        {
            get { return (T)GetValue(IncrementProperty); }
            set { SetValue(IncrementProperty, value); }
        }

        public event RoutedPropertyChangedEventHandler<object> ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        private static object CoerceToLimits(DependencyObject d, object baseValue)
        {
            UpDownBase<T> box = (UpDownBase<T>)d;
            if (baseValue == null)
                return null;
            return T.Clamp((T)baseValue, box.Minimum, T.Max(box.Minimum, box.Maximum));
        }

        private static void OnLimitChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(ValueProperty);
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UpDownBase<T> box = (UpDownBase<T>)d;
            if (!box._valueFromText)
                box.Text = box.Value?.ToString(null, CultureInfo.InvariantCulture) ?? "";
            box.RaiseEvent(new RoutedPropertyChangedEventArgs<object>(e.OldValue, e.NewValue, ValueChangedEvent));
        }

        private static bool TryParse(string text, out T number)
        {
            return T.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number);
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (TryParse(Text, out T number) && number >= Minimum && number <= Maximum && number != Value)
            {
                _valueFromText = true;
                try { Value = number; }
                finally { _valueFromText = false; }
            }
        }

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            e.Handled = !e.Text.All(char.IsDigit);
            base.OnPreviewTextInput(e);
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Up || e.Key == Key.Down)
            {
                // A step past the limits is held at them by CoerceToLimits; one past the type's
                // own range stops at the limit.
                T start = Value ?? Minimum;
                try { Value = checked(e.Key == Key.Up ? start + Increment : start - Increment); }
                catch (OverflowException) { Value = e.Key == Key.Up ? Maximum : Minimum; }
                e.Handled = true;
            }
            else if (e.Key == Key.Enter)
                Commit();
            base.OnPreviewKeyDown(e);
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            Commit();
            base.OnLostFocus(e);
        }

        private void Commit()
        {
            if (string.IsNullOrEmpty(Text))
                Value = null;
            else if (TryParse(Text, out T number))
                Value = number;
            Text = Value?.ToString(null, CultureInfo.InvariantCulture) ?? "";
        }
    }
}
