using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests;

/// <summary>
/// Runs every test body on one UI thread, as the programs do, and reaches the forms' private
/// controls and handlers.
/// </summary>
internal static class Ui
{
    private static readonly BlockingCollection<Action> Work = new();

    static Ui()
    {
        var thread = new Thread(() => { foreach (var action in Work.GetConsumingEnumerable()) action(); });
        thread.IsBackground = true;
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
    }

    public static void Run(Action body)
    {
        ExceptionDispatchInfo error = null;
        using var done = new ManualResetEventSlim();
        Work.Add(() =>
        {
            try { body(); }
            catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
            finally { done.Set(); }
        });
        done.Wait();
        error?.Throw();
    }

    private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

    public static T Get<T>(object target, string name) =>
        (T)(target as Type ?? target.GetType()).GetField(name, Any).GetValue(target is Type ? null : target);

    public static object Call(object target, string name, params object[] args)
    {
        var type = target as Type ?? target.GetType();
        var method = type.GetMethods(Any).First(m => m.Name == name && m.GetParameters().Length == args.Length);
        try { return method.Invoke(target is Type ? null : target, args); }
        catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
    }

    /// <summary>Raises a handler such as menuItemGo_Click on the form.</summary>
    public static void Click(object form, string handler) => Call(form, handler, form, EventArgs.Empty);
}

/// <summary>
/// Answers the modal dialogs that open while it lives, in order: each answer gets the topmost
/// open dialog. The texts of the message boxes it saw are kept in Messages.
/// </summary>
internal sealed class Dialogs : IDisposable
{
    private readonly Queue<Action<Form>> _answers;
    private readonly HashSet<Form> _busy = new();
    private readonly HashSet<Form> _watched = new();
    private readonly System.Windows.Forms.Timer _timer = new() { Interval = 40 };
    public readonly List<string> Messages = new();
    public int Unanswered;
    private ExceptionDispatchInfo _error;

    public Dialogs(params Action<Form>[] answers)
    {
        _answers = new Queue<Action<Form>>(answers);
        _timer.Tick += (s, e) => Answer();
        _timer.Start();
    }

    public static readonly Action<Form> Ok = f => f.DialogResult = DialogResult.OK;
    public static readonly Action<Form> Cancel = f => f.DialogResult = DialogResult.Cancel;

    private void Answer()
    {
        var form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal && !_busy.Contains(f));
        if (form == null) return;
        if (form.GetType().Name == "MessageBoxForm")
            Messages.Add(form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form).ToString());
        if (_answers.Count == 0) { Unanswered++; form.DialogResult = DialogResult.Cancel; return; }
        // Posted rather than run here: the timer does not tick again until this returns, and the
        // answer may open a dialog of its own. A dialog that the answer leaves open (its result
        // still None, as ShowDialog leaves it on .NET) is answered again by the next answer.
        Action<Form> answer = _answers.Dequeue();
        _busy.Add(form);
        form.DialogResult = DialogResult.None;
        form.BeginInvoke((Action)(() =>
        {
            try { answer(form); }
            catch (Exception e) { _error ??= ExceptionDispatchInfo.Capture(e); }
            finally { if (form.DialogResult == DialogResult.None) _busy.Remove(form); }
        }));
        if (!_watched.Add(form)) return;
        form.VisibleChanged += (s, e) => { if (!form.Visible) _busy.Remove(form); };
    }

    public void Dispose()
    {
        _timer.Dispose();
        _error?.Throw();
        Assert.Equal(0, Unanswered);
        Assert.Empty(_answers);
    }
}
