/*
 * Starts the main form on a separate STA thread with its own message loop, and shares that one
 * instance with every test class in the "form" collection; test parallelization is off for the
 * whole assembly. Tests hand work to the form's thread through Run, which clears the recorded
 * messages, invokes the action synchronously and returns a copy of what was recorded meanwhile. A
 * 200 ms WinForms timer on the same thread closes open message boxes and records their text, and
 * answers the next file dialog with the path held in Answer. Get, Set and Call reach the form's
 * non-public instance members by reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NikoshConverter;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NikoshConverter.Tests
{
    /// <summary>
    /// The main form, built as Program builds it, on a thread of its own that runs its message loop;
    /// the tests work on it through Run. Message boxes that the form shows are closed and recorded.
    /// </summary>
    public class FormFixture : IDisposable
    {
        /// <summary>
        /// Assigned on the UI thread before the ready event is set, so it is non-null once the
        /// constructor returns.
        /// </summary>
        public frm_main Form;
        /// <summary>
        /// Guarded by lock because the timer adds to it on the UI thread while Run reads and clears
        /// it from the test thread.
        /// </summary>
        public readonly List<string> Messages = new List<string>();
        // The file that the next open or save dialog picks.
        public string Answer;

        public FormFixture()
        {
            // Relative paths then resolve against the folder that holds the test assembly, not
            // wherever the runner started.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            // Blocks the constructor until the form exists with a handle; without it Form could
            // still be null when the first test calls Run.
            ManualResetEvent ready = new ManualResetEvent(false);
            Thread ui = new Thread(() =>
            {
                Form = new frm_main(new SplashScreen());
                // Reading Handle creates the window handle on this thread, which Invoke needs;
                // calls posted before Application.Run starts wait in the queue.
                IntPtr handle = Form.Handle;
                // The timer ticks inside any message loop on this thread, including a modal box's
                // own loop, so it can close a box that is blocking an action inside Run.
                System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 200 };
                closer.Tick += (s, e) => CloseMessageBoxes();
                closer.Start();
                ready.Set();
                Application.Run(Form);
            });
            // WinForms controls and the common file dialogs need a single-threaded apartment.
            ui.SetApartmentState(ApartmentState.STA);
            // As a background thread it cannot keep the test process alive if the form never
            // closes.
            ui.IsBackground = true;
            ui.Start();
            ready.WaitOne();
        }

        private void CloseMessageBoxes()
        {
            // OpenForms is copied first because closing a form inside the loop would change the
            // collection being enumerated.
            foreach (Form f in new List<Form>(System.Linq.Enumerable.Cast<Form>(Application.OpenForms)))
            {
                // Matched on the type name; the text comes from a non-public msgbox_text field
                // when the type has one, otherwise from the window title.
                if (f.GetType().Name.Contains("MessageBox"))
                {
                    FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    lock (Messages)
                        Messages.Add(text == null ? f.Text : (string)text.GetValue(f));
                    f.Close();
                }
                else if (f.GetType().Name == "DialogForm" && Answer != null)
                {
                    List<Control> controls = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Cast<Control>(f.Controls));
                    // Types the path into the first combo box that is not DropDownList style;
                    // First throws if there is none.
                    System.Linq.Enumerable.First(System.Linq.Enumerable.OfType<ComboBox>(controls), c => c.DropDownStyle != ComboBoxStyle.DropDownList).Text = Answer;
                    // Cleared before the click so one Answer is used for one dialog only.
                    Answer = null;
                    System.Linq.Enumerable.First(System.Linq.Enumerable.OfType<Button>(controls), b => b.Text == "Open" || b.Text == "Save").PerformClick();
                }
            }
        }

        /// <summary>
        /// Runs action on the form's thread and returns the messages shown meanwhile.
        /// </summary>
        public List<string> Run(Action action)
        {
            lock (Messages)
                Messages.Clear();
            // Invoke waits until the action finishes on the form's thread and rethrows any
            // exception here, so a failed Assert inside the action fails the test.
            Form.Invoke((MethodInvoker)(() => action()));
            // A copy is returned because the timer may keep adding to the list after Run returns.
            lock (Messages)
                return new List<string>(Messages);
        }

        public T Get<T>(string field)
        {
            // GetField gives null for an unknown name, so a misspelt field ends in a
            // NullReferenceException, and a wrong T in an InvalidCastException.
            return (T)typeof(frm_main).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        public void Set(string field, object value)
        {
            typeof(frm_main).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Form, value);
        }

        public object Call(string method, params object[] args)
        {
            // Takes the first non-public method whose name and argument count match; handlers
            // called with (null, null) match their two parameters.
            foreach (MethodInfo m in typeof(frm_main).GetMethods(BindingFlags.NonPublic | BindingFlags.Instance))
                if (m.Name == method && m.GetParameters().Length == args.Length)
                    return m.Invoke(Form, args);
            throw new MissingMethodException(method);
        }

        /// <summary>
        /// Ticks the named columns of a database tree and unticks the others.
        /// </summary>
        public static void Tick(TreeView tree, string[] columns)
        {
            // Only second-level nodes change; table nodes keep their checked state.
            foreach (TreeNode table in tree.Nodes)
                foreach (TreeNode column in table.Nodes)
                    column.Checked = System.Array.IndexOf(columns, column.Text) >= 0;
        }

        /// <summary>
        /// Each table of a database tree as "table: column column".
        /// </summary>
        public static IEnumerable<string> Listing(TreeView tree)
        {
            // Yields lazily, so it must be enumerated inside Run because it reads the tree.
            foreach (TreeNode table in tree.Nodes)
                yield return table.Text + ": " + string.Join(" ", System.Linq.Enumerable.Select(System.Linq.Enumerable.Cast<TreeNode>(table.Nodes), c => c.Text));
        }

        public void Dispose()
        {
            // Closing the main form ends Application.Run, which lets the UI thread finish.
            Form.Invoke((MethodInvoker)(() => Form.Close()));
        }
    }

    /// <summary>
    /// Every class marked Collection("form") gets this one FormFixture, created before the first of
    /// them and disposed after the last.
    /// </summary>
    [CollectionDefinition("form")]
    public class FormCollection : ICollectionFixture<FormFixture>
    {
    }
}
