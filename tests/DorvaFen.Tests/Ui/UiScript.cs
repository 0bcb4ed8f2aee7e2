using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DorvaFen.Tests.Ui
{
    /// <summary>
    /// Drives modal windows: each step waits until the newest visible window is of its exact type, then
    /// acts on it. Steps run on the UI thread from a timer, so a step may open the next dialog.
    /// </summary>
    internal sealed class UiScript
    {
        private readonly Queue<(Type Form, Action<Form> Act)> _steps = new Queue<(Type, Action<Form>)>();
        private Exception _failure;

        public UiScript On<T>(Action<T> act) where T : Form
        {
            _steps.Enqueue((typeof(T), form => act((T)form)));
            return this;
        }

        /// <summary>
        /// Shows the window modally and runs the steps; fails if a step fails or is never reached.
        /// </summary>
        public void Run(Form form)
        {
            var started = DateTime.Now;
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    if (DateTime.Now - started > TestSupport.Timeout)
                        CloseAll(new TimeoutException($"Step for {(_steps.Count > 0 ? _steps.Peek().Form.Name : "?")} never ran; open: {Newest()?.GetType().Name}"));
                    if (_steps.Count == 0 || !(Newest() is Form top) || _steps.Peek().Form != top.GetType())
                        return;
                    var step = _steps.Dequeue();
                    // Run after the tick: a step that opens a dialog blocks, and the timer does not
                    // fire while its own handler runs.
                    top.BeginInvoke((Action)(() =>
                    {
                        try
                        {
                            step.Act(top);
                        }
                        catch (Exception ex)
                        {
                            CloseAll(ex);
                        }
                    }));
                };
                timer.Start();
                form.ShowDialog();
            }

            if (_failure != null)
                throw new Exception("UI step failed", _failure);
            Assert.Empty(_steps);
        }

        /// <summary>
        /// Answers the next open or save dialog with the given file.
        /// </summary>
        public UiScript OnFileDialog(string path)
        {
            _steps.Enqueue((typeof(CommonDialog).GetNestedType("DialogForm", System.Reflection.BindingFlags.NonPublic), form =>
            {
                All<ComboBox>(form).First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                All<Button>(form).First(b => b.Text == "Save" || b.Text == "Open").PerformClick();
            }));
            return this;
        }

        /// <summary>
        /// Accepts the next folder dialog with the folder it starts in.
        /// </summary>
        public UiScript OnFolderDialog()
        {
            _steps.Enqueue((typeof(CommonDialog).GetNestedType("DialogForm", System.Reflection.BindingFlags.NonPublic), form =>
                All<Button>(form).First(b => b.Text == "OK").PerformClick()));
            return this;
        }

        /// <summary>
        /// Answers the next message box with the button whose text holds <paramref name="answer"/>.
        /// </summary>
        public UiScript OnMessageBox(string answer)
        {
            _steps.Enqueue((typeof(MessageBox).GetNestedType("MessageBoxForm", System.Reflection.BindingFlags.NonPublic), form =>
                All<Button>(form).First(b => b.Text.Replace("&", "").Contains(answer)).PerformClick()));
            return this;
        }

        private static Form Newest() => Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);

        private void CloseAll(Exception ex)
        {
            _failure = _failure ?? ex;
            _steps.Clear();
            foreach (var form in Application.OpenForms.Cast<Form>().Reverse().ToList())
                form.Close();
        }

        /// <summary>
        /// The control of the given name or text inside <paramref name="root"/>.
        /// </summary>
        public static T Find<T>(Control root, string nameOrText) where T : Control =>
            All<T>(root).FirstOrDefault(c => c.Name == nameOrText || c.Text == nameOrText)
            ?? throw new InvalidOperationException($"No {typeof(T).Name} '{nameOrText}' in {root.GetType().Name}");

        public static IEnumerable<T> All<T>(Control root) where T : Control =>
            root.Controls.Cast<Control>().SelectMany(c => (c is T t ? new[] { t } : new T[0]).Concat(All<T>(c)));

        public static void Click(Control root, string nameOrText) => Find<Button>(root, nameOrText).PerformClick();

        /// <summary>
        /// A private field of a window, such as a menu that is not among its controls.
        /// </summary>
        public static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(owner);

        /// <summary>
        /// Raises a control's event as input would, through its protected On... method.
        /// </summary>
        public static void Raise(Control control, string onEvent, EventArgs args) =>
            control.GetType().GetMethod(onEvent, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new[] { args.GetType() }, null).Invoke(control, new object[] { args });

        /// <summary>
        /// Lets the windows work until the condition holds; fails after the timeout.
        /// </summary>
        public static void Until(Func<bool> condition)
        {
            var started = DateTime.Now;
            while (!condition())
            {
                if (DateTime.Now - started > TestSupport.Timeout)
                    throw new TimeoutException("The windows never reached the expected state");
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        /// <summary>
        /// A window that shows one panel.
        /// </summary>
        public static HostForm Host(Control panel, int width = 800, int height = 600)
        {
            var form = new HostForm { Width = width, Height = height };
            panel.Dock = DockStyle.Fill;
            form.Controls.Add(panel);
            return form;
        }
    }

    /// <summary>
    /// The window a test shows a panel in.
    /// </summary>
    internal class HostForm : Form
    {
    }
}
