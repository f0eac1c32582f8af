/*
 * Shows an always-on-top window holding an optional expression box and one button per keyword
 * match, and submits the user's pick to the active document as a command-line answer ending in a
 * newline. ShowCalcFrm builds the single shared window in frm on first use and refills it for each
 * prompt. CloseCalcFrm, called directly or by timer1's tick, closes the window and clears frm.
 */
using System;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;

namespace Jalvimex.AcadApp
{
    // The prompt window: a calculator box for a number or an angle, a button per keyword.
    public class UserControl1 : UserControl
    {
        public static UserControl1 frm;
        public Timer timer1 = new Timer();
        TextBox textBox1 = new TextBox();
        FlowLayoutPanel panel1 = new FlowLayoutPanel { Dock = DockStyle.Fill };

        public UserControl1()
        {
            Dock = DockStyle.Fill;
            Controls.Add(panel1);
            new Form { TopMost = true, ControlBox = false, Width = 300, Height = 90 }.Controls.Add(this);
            timer1.Tick += (s, e) => CloseCalcFrm();
            textBox1.KeyDown += (s, e) =>
            {
                // On Enter the text is evaluated as a DataTable expression, so "2*3.5" sends "7".
                // An invalid expression such as "2+" throws and is swallowed, so nothing is sent.
                try { if (e.KeyCode == Keys.Enter) Send(Convert.ToDouble(new DataTable().Compute(textBox1.Text, null)).ToString(CultureInfo.InvariantCulture)); }
                catch { }
            };
        }

        public static void ShowCalcFrm(MatchCollection m, bool numeric)
        {
            if (frm == null) frm = new UserControl1();
            frm.ParentForm.Show();
            // Clearing first keeps the buttons of an earlier prompt from staying when the window
            // is reused.
            frm.panel1.Controls.Clear();
            if (numeric) frm.panel1.Controls.Add(frm.textBox1);
            foreach (Match k in m)
            {
                Button b = new Button { Text = k.Value.Substring(1), AutoSize = true };
                // Sends only the text between the parentheses: "No(N)" becomes "N)" after the '('
                // and then "N".
                b.Click += (s, e) => Send(b.Text.Substring(b.Text.IndexOf('(') + 1).TrimEnd(')'));
                frm.panel1.Controls.Add(b);
            }
        }

        static void Send(string text)
        {
            Application.DocumentManager.MdiActiveDocument.SendStringToExecute(text + "\n", true, false, false);
        }

        public static void CloseCalcFrm()
        {
            // The timer is stopped before closing so it cannot tick again on a closed window.
            frm.timer1.Enabled = false;
            frm.ParentForm.Close();
            frm = null;
        }
    }
}
