/*
 * Shows a composite format pattern and its argument values as text in a TextBlock placed inside a
 * DockPanel, both built lazily. Every change goes through UpdateMessage, which first checks that
 * the pattern formats with the new values, then stores the pattern and a copy of the values, and
 * queues the text update on the TextBlock's dispatcher. Each public setter then reports the change
 * through OnActionStateChanged without asking the dialog to close.
 */
using PrilaDex.Common.Controls.DynamicDialogs.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace PrilaDex.Common.Controls.DynamicDialogs.Definitions.Messages
{
    public class AdditionalMessageDefinition : ActionElementDefinition<DockPanel>
    {
        private readonly LazyElement<TextBlock> messageElement;
        private readonly LazyElement<DockPanel> panelElement;

        /// <summary>
        /// Initial pattern and value, kept only until a constructor or setter replaces them;
        /// ParameterCount is 1 in that state.
        /// </summary>
        private string messageStringFormatPattern = "{0}";
        private object[] patternParameterValues = new object[] { "EMPTY" };

        private int ParameterCount => patternParameterValues.Length;

        public override DockPanel Element => panelElement.Instance;

        protected AdditionalMessageDefinition()
        {
            messageElement = LazyElement.Create(CreateDefaultTextMessageInstance);
            // The panel factory reads messageElement.Instance, so the panel always holds the same
            // TextBlock that UpdateMessage writes to.
            panelElement = LazyElement.Create(() => CreateDefaultPanelInstnace(messageElement.Instance));
        }

        public AdditionalMessageDefinition(string initStringFormatPattern, params object[] initParameterValues) : this()
        {
            SetMessage(initStringFormatPattern, initParameterValues);
        }

        public AdditionalMessageDefinition SetMessage(string messageStringFormatPattern, params object[] parameterValues)
        {
            UpdateMessage(messageStringFormatPattern, parameterValues);
            OnActionStateChanged((messageStringFormatPattern, parameterValues), false, "SetMessage");
            return this;
        }

        public AdditionalMessageDefinition SetParameterValues(params object[] parameterValues)
        {
            // The pattern stays, but the new array may be longer or shorter than the old one;
            // string.Format ignores surplus values, so "{0}" with (3, 10) shows 3.
            UpdateMessage(messageStringFormatPattern, parameterValues);
            OnActionStateChanged(parameterValues, false, "SetParameterValues");
            return this;
        }

        public AdditionalMessageDefinition SetParameterValue(int parameterIndex, object parameterValue)
        {
            // The index must fall within the current values: with two values, index 2 or -1 throws
            // ArgumentException.
            if (parameterIndex < 0 || parameterIndex >= ParameterCount)
                throw new ArgumentException("Indeks parameteru jest spoza dozwolonego zakresu", nameof(parameterIndex));

            // Builds a changed copy through a list, so the stored array itself is never written in
            // place.
            var parameters = new List<object>(patternParameterValues) { [parameterIndex] = parameterValue }.ToArray();
            UpdateMessage(messageStringFormatPattern, parameters);
            OnActionStateChanged((parameterIndex, parameterIndex), false, "SetParameterValue");
            return this;
        }

        public object GetParameterValue(int parameterIndex)
        {
            if (parameterIndex < 0 || parameterIndex >= ParameterCount)
                throw new ArgumentException("Indeks parameteru jest spoza dozwolonego zakresu", nameof(parameterIndex));

            return patternParameterValues[parameterIndex];
        }

        protected virtual void CheckParametersValues(string currentMessagePattern, object[] newParameters)
        {
            try
            {
                // Formats once and discards the result only to raise a FormatException before any
                // state changes; with this default check a null pattern already throws
                // ArgumentNullException from string.Format.
                BuildMessage(currentMessagePattern, newParameters);
            }
            catch (FormatException ex)
            {
                throw new FormatException($"Nieprawidłowa lista lub wartości parameterów dla wzorca '{currentMessagePattern}'. Wartości: {Environment.NewLine}{string.Join(Environment.NewLine, newParameters)}", ex);
            }
        }

        private static string BuildMessage(string paterrn, object[] values)
        {
            return string.Format(paterrn, values);
        }

        private void UpdateMessage(string messageStringFormatPattern, object[] parameterValues)
        {
            CheckParametersValues(messageStringFormatPattern, parameterValues);

            this.messageStringFormatPattern = messageStringFormatPattern ?? throw new ArgumentNullException(nameof(messageStringFormatPattern));

            // Copying detaches the stored values from the caller's array, so later edits to that
            // array do not change the message.
            var parameters = new object[parameterValues.Length];
            Array.ConstrainedCopy(parameterValues, 0, parameters, 0, parameterValues.Length);
            this.patternParameterValues = parameters;

            // The queued action reads the fields when it runs, so if several updates are queued
            // each one shows the latest stored pattern and values.
            messageElement.Dispatch(x => x.Text = BuildMessage(this.messageStringFormatPattern, patternParameterValues));
        }

        protected virtual TextBlock CreateDefaultTextMessageInstance()
        {
            return new TextBlock
            {
                Text = "EMPTY",
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Left,
                TextWrapping = TextWrapping.Wrap,
            };
        }

        protected virtual DockPanel CreateDefaultPanelInstnace(TextBlock text)
        {
            DockPanel panel = new DockPanel
            {
                LastChildFill = true
            };

            text.SetValue(DockPanel.DockProperty, Dock.Left);

            panel.Children.Add(text);

            return panel;
        }
    }
}
