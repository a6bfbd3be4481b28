// Stand-in written for LaborPAHs: replaces C1NumericEdit of ComponentOne C1Input (C1.Win.C1Input)
// with a TextBox that holds one number and checks it when the user leaves the box.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Win.C1Input
{
    public enum FormatTypeEnum { DefaultFormat, CustomFormat }

    /// <summary>Extra keys accepted while typing; any value is accepted and only stored.</summary>
    [Flags]
    public enum NumericInputKeyFlags { None = 0 }

    public enum DropDownControlButtonFlags { None }

    /// <summary>Range of allowed values.</summary>
    public class ValueInterval
    {
        public ValueInterval(object minValue, object maxValue, bool includeMin, bool includeMax)
        {
            MinValue = minValue;
            MaxValue = maxValue;
            IncludeMin = includeMin;
            IncludeMax = includeMax;
        }

        public object MinValue { get; }
        public object MaxValue { get; }
        public bool IncludeMin { get; }
        public bool IncludeMax { get; }

        internal bool Contains(decimal value)
        {
            decimal min = Convert.ToDecimal(MinValue), max = Convert.ToDecimal(MaxValue);
            return (IncludeMin ? value >= min : value > min) && (IncludeMax ? value <= max : value < max);
        }
    }

    /// <summary>Checks made when the user leaves the box.</summary>
    public class PostValidation
    {
        public bool AllowDbNull { get; set; } = true;

        /// <summary>The value must lie in one of these; no intervals allow any value.</summary>
        public List<ValueInterval> Intervals { get; } = new List<ValueInterval>();
    }

    /// <summary>Message shown when an entry is refused.</summary>
    public class ErrorInfo
    {
        public string ErrorMessage { get; set; } = "";
        public string ErrorMessageCaption { get; set; } = "";
    }

    public class C1NumericEdit : TextBox, ISupportInitialize
    {
        private object value;
        private string customFormat = "";
        private FormatTypeEnum formatType;

        /// <summary>Raised when Value changes, from code or from a valid entry.</summary>
        public event EventHandler ValueChanged;

        public PostValidation PostValidation { get; } = new PostValidation();
        public ErrorInfo ErrorInfo { get; } = new ErrorInfo();
        public Type DataType { get; set; } = typeof(decimal);

        /// <summary>Stored only.</summary>
        public NumericInputKeyFlags NumericInputKeys { get; set; }

        /// <summary>Stored only; no buttons are shown.</summary>
        public DropDownControlButtonFlags VisibleButtons { get; set; }

        /// <summary>.NET format string used when FormatType is CustomFormat.</summary>
        public string CustomFormat
        {
            get => customFormat;
            set { customFormat = value; ShowValue(); }
        }

        public FormatTypeEnum FormatType
        {
            get => formatType;
            set { formatType = value; ShowValue(); }
        }

        /// <summary>The number, converted to DataType; DBNull or null when empty.</summary>
        public object Value
        {
            get => value;
            set
            {
                object number = value == null || value is DBNull
                    ? value : Convert.ChangeType(value, DataType, CultureInfo.CurrentCulture);
                bool changed = !Equals(number, this.value);
                this.value = number;
                ShowValue();
                if (changed)
                    ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void BeginInit() { }

        public void EndInit() { }

        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);
            object entered;
            if (TryRead(Text.Trim(), out entered))
            {
                Value = entered;
            }
            else
            {
                ShowValue();
                // Shown once the focus has moved on: a modal box inside Validating leaves Mono's
                // focus tracking inconsistent, so a later click on this box would not focus it.
                // Skipped if the form has been closed meanwhile.
                BeginInvoke(new Action(() =>
                {
                    if (Visible)
                        MessageBox.Show(this, ErrorInfo.ErrorMessage, ErrorInfo.ErrorMessageCaption,
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }));
            }
        }

        private bool TryRead(string text, out object entered)
        {
            entered = DBNull.Value;
            if (text.Length == 0)
                return PostValidation.AllowDbNull;
            decimal number;
            if (!decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out number)
                || PostValidation.Intervals.Count > 0 && !PostValidation.Intervals.Exists(i => i.Contains(number)))
                return false;
            try
            {
                entered = Convert.ChangeType(number, DataType, CultureInfo.CurrentCulture);
                return true;
            }
            catch (OverflowException)
            {
                return false;
            }
        }

        private void ShowValue()
        {
            IFormattable number = value as IFormattable;
            Text = number != null && formatType == FormatTypeEnum.CustomFormat
                ? number.ToString(customFormat, CultureInfo.CurrentCulture)
                : Convert.ToString(value, CultureInfo.CurrentCulture);
        }
    }
}
