/*
 * Drives the stub editor through prompts with QuaviVan hooked in, and checks the window
 * UserControl1 shows and the answers it sends. Ask answers each prompt through a WinForms timer
 * that fires while Prompt pumps messages. Item and Enter reach into the window's panel to read
 * buttons and simulate typing. Failures are counted and make the exit code 1.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.AutoCAD.EditorInput;
using Jalvimex.AcadApp;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;

class Tests
{
    static int passed, failed;

    static void Check(bool ok, string what)
    {
        if (ok) passed++; else { failed++; Console.WriteLine("FAIL: " + what); }
    }

    // Runs act 0.2 s into the prompt, then answers "\n"; with no act "1" answers at once.
    static string Ask(string kind, PromptOptions options, Action act)
    {
        var doc = Application.DocumentManager.MdiActiveDocument;
        Action<string> send = text => doc.SendStringToExecute(text, true, false, false);
        // With no act the answer is queued before prompting, so Prompt returns "1" without pumping
        // messages and the timer never ticks.
        if (act == null) send("1\n");
        using (var timer = new Timer { Interval = 200, Enabled = true })
        {
            // After the first tick, act becomes a bare newline. A prompt that act leaves
            // unanswered therefore ends 200 ms later with an empty answer.
            timer.Tick += (s, e) => { act(); act = () => send("\n"); };
            return doc.Editor.Prompt(kind, options);
        }
    }

    /// <summary>
    /// Controls[0] is the panel. In numeric prompts, child 0 is the text box.
    /// </summary>
    static Control Item(int i) => UserControl1.frm.Controls[0].Controls[i];

    static void Enter(string expression)
    {
        Item(0).Text = expression;
        // OnKeyDown is protected, so reflection calls it to raise KeyDown as a real Enter key
        // would.
        typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Item(0), new[] { new KeyEventArgs(Keys.Enter) });
    }

    static int Main()
    {
        var number = new PromptNumericalOptions { Message = "Distance:" };
        // The first drawing is hooked by Initialize, the second through DocumentCreated.
        for (int i = 0; i < 2; i++)
        {
            Application.DocumentManager.Add();
            if (i == 0) ((Autodesk.AutoCAD.Runtime.IExtensionApplication)new QuaviVan()).Initialize();
            Check(Ask("Keyword", new PromptOptions { Message = "Erase? [Yes(Y)/No(N)]" }, () =>
            {
                Check(Item(0).Text + Item(1).Text == "Yes(Y)No(N)", "keyword buttons");
                ((Button)Item(1)).PerformClick();
            }) == "N", "No(N) answers N");
        }

        // "2+" fails to compute and sends nothing, so only "2*3.5" answers the prompt.
        Check(Ask("Distance", number, () => { Enter("2+"); Enter("2*3.5"); }) == "7" && UserControl1.frm == null, "7 answers, closes");

        Ask("Angle", new PromptAngleOptions { Message = "Angle:" }, null);
        UserControl1 w = UserControl1.frm;
        Check(Item(0) is TextBox, "angle box");
        Ask("Distance", number, () => Check(UserControl1.frm == w && !w.timer1.Enabled, "reused, timer1 off"));
        Ask("Distance", number, null);
        Ask("String", new PromptOptions { Message = "Name:" }, () => Check(UserControl1.frm == null, "timer1 closes"));

        Console.WriteLine(passed + " passed, " + failed + " failed");
        return failed == 0 ? 0 : 1;
    }
}
