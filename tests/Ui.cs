using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace ncid.Net.Tests
{
    /// <summary>
    /// One thread with a message loop for every form of the tests, as the program has, and the
    /// answers that a user gives to the modal dialogs.
    /// </summary>
    static class Ui
    {
        static readonly Control host = Start();

        /// <summary>
        /// The thread writes only locals: it must not wait for this class's initializer, which
        /// waits for it.
        /// </summary>
        static Control Start()
        {
            Control control = null;
            ManualResetEvent ready = new ManualResetEvent(false);
            Thread thread = new Thread(() =>
            {
                // Mono may still paint a window of a test that has ended after its form is
                // disposed; that is reported, not fatal.
                Application.ThreadException += (sender, e) => Console.WriteLine(e.Exception);
                control = new Control();
                IntPtr handle = control.Handle;
                ready.Set();
                Application.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.WaitOne();
            return control;
        }

        public static T Run<T>(Func<T> function)
        {
            return (T)host.Invoke(function);
        }

        public static void Run(Action action)
        {
            host.Invoke(action);
        }

        /// <summary>
        /// Runs the action on the UI thread and gives the answers, in turn, to the modal dialogs
        /// that it opens. An answer acts on the first open form that it takes.
        /// </summary>
        public static void Run(Action action, params Func<Form, bool>[] answers)
        {
            IAsyncResult done = host.BeginInvoke(action);
            foreach (Func<Form, bool> answer in answers)
                Until(() => Run(() => Application.OpenForms.Cast<Form>().ToList().Any(f => f.Visible && answer(f))));
            if (!done.AsyncWaitHandle.WaitOne(30000))
                throw new TimeoutException("a dialog was left open");
            host.EndInvoke(done);
        }

        public static void Until(Func<bool> condition, int milliseconds = 20000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                    throw new TimeoutException();
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Clicks the message box's button of that result; the text shown goes to shown.
        /// </summary>
        public static Func<Form, bool> MessageBox(DialogResult result, Action<string> shown = null)
        {
            return form =>
            {
                if (form.GetType().Name != "MessageBoxForm")
                    return false;
                if (shown != null)
                    shown(Field<string>(form, "msgbox_text"));
                Field<Button[]>(form, "buttons").First(b => b != null && b.Text == result.ToString()).PerformClick();
                return true;
            };
        }

        /// <summary>
        /// Types the file name into an open or save dialog, picks the filter and confirms.
        /// </summary>
        public static Func<Form, bool> FileDialog(string fileName, int filterIndex = 0)
        {
            return form =>
            {
                FieldInfo owner = form.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance);
                FileDialog dialog = owner == null ? null : owner.GetValue(form) as FileDialog;
                if (dialog == null)
                    return false;
                if (filterIndex > 0)
                    Field<ComboBox>(dialog, "fileTypeComboBox").SelectedIndex = filterIndex - 1;
                Field<ComboBox>(dialog, "fileNameComboBox").Text = fileName;
                Field<Button>(dialog, "openSaveButton").PerformClick();
                return true;
            };
        }

        /// <summary>
        /// Acts on the open form of that type.
        /// </summary>
        public static Func<Form, bool> Form<T>(Action<T> act) where T : Form
        {
            return form =>
            {
                if (!(form is T))
                    return false;
                act((T)form);
                return true;
            };
        }

        public static T Field<T>(object target, string name)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
                if (field != null)
                    return (T)field.GetValue(field.IsStatic ? null : target);
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }

        public static void SetField(object target, string name, object value)
        {
            target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
        }

        /// <summary>
        /// Calls a method of the program's own, private ones included, on the UI thread.
        /// </summary>
        public static object Call(object target, string name, params object[] args)
        {
            MethodInfo method = target.GetType().GetMethods(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)
                .First(m => m.Name == name && m.GetParameters().Length == args.Length);
            try
            {
                return Run(() => method.Invoke(target, args));
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        /// <summary>
        /// Calls an event handler of a form, such as a menu item's Click, on the UI thread and
        /// answers the dialogs that it opens.
        /// </summary>
        public static void Click(object target, string handler, params Func<Form, bool>[] answers)
        {
            MethodInfo method = target.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance);
            Run(() => method.Invoke(target, new object[] { target, EventArgs.Empty }), answers);
        }
    }
}
