/*
 * Adds a pop-up form to AutoCAD command prompts. Handlers are attached to the editor of each
 * document open at load time and of each document created later. When a prompt starts, its message
 * is scanned for keyword options and the start time is stored in a static field. Numeric and angle
 * prompts, and prompts that contain keywords, open the form with its timer off. When the prompt
 * ends, the form is closed if the prompt lasted over 100 ms; otherwise its timer is re-enabled.
 */
using System;
using System.Text.RegularExpressions;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using System.Reflection;
using Autodesk.AutoCAD.Runtime;

namespace Jalvimex.AcadApp
{
    public class QuaviVan : IExtensionApplication
    {
        private Document doc { get { return Application.DocumentManager.MdiActiveDocument; } }
        private Editor ed { get { return doc.Editor; } }
        private static long time;

        /// <summary>
        /// Matches an opening bracket or a slash, then text with no slash, bracket or closing
        /// parenthesis, then a closing parenthesis; for "[Copy(C)/Exit(E)]" it yields "[Copy(C)"
        /// and "/Exit(E)".
        /// </summary>
        static MatchCollection GetKwds(string msg)
        {
            return Regex.Matches(msg, @"\[[^/\[\)]+\)|/[^/\[\)]+\)");
        }

        /// <summary>
        /// Every prompt kind feeds the same two handlers; calling this twice on one editor would
        /// attach each handler twice.
        /// </summary>
        private void AddEvent(Editor ed)
        {
            ed.PromptingForDistance += ed_Prompting;
            ed.PromptedForDistance += ed_Prompted;
            ed.PromptingForDouble += ed_Prompting;
            ed.PromptedForDouble += ed_Prompted;
            ed.PromptingForInteger += ed_Prompting;
            ed.PromptedForInteger += ed_Prompted;
            ed.PromptingForAngle += ed_Prompting;
            ed.PromptedForAngle += ed_Prompted;
            ed.PromptedForCorner += ed_Prompted;
            ed.PromptedForEntity += ed_Prompted;
            ed.PromptedForKeyword += ed_Prompted;
            ed.PromptedForNestedEntity += ed_Prompted;
            ed.PromptedForPoint += ed_Prompted;
            ed.PromptedForString += ed_Prompted;
            ed.PromptingForCorner += ed_Prompting;
            ed.PromptingForEntity += ed_Prompting;
            ed.PromptingForKeyword += ed_Prompting;
            ed.PromptingForNestedEntity += ed_Prompting;
            ed.PromptingForPoint += ed_Prompting;
            ed.PromptingForString += ed_Prompting;
        }



        void IExtensionApplication.Initialize()
        {
            foreach (Document doc2 in Application.DocumentManager)
            {
                AddEvent(doc2.Editor);
            }
            Application.DocumentManager.DocumentCreated += DocumentManager_DocumentCreated;
        }

        void IExtensionApplication.Terminate()
        {
        }

        private void DocumentManager_DocumentCreated(object sender, DocumentCollectionEventArgs e)
        {
            AddEvent(e.Document.Editor);
        }


        private void ed_Prompting(object sender, object e)
        {
            try
            {
                // Shared by all documents, so only the start time of the latest prompt is kept.
                time = DateTime.Now.Ticks;
                // Event-args types differ per prompt kind and share no base exposing Options, so
                // the property is read by reflection. If options comes back null, the exception is
                // swallowed and no window opens.
                PromptOptions options = e.GetType().InvokeMember(
                "Options", BindingFlags.GetProperty, null, e, null) as PromptOptions;
                MatchCollection m = GetKwds(options.Message);
                bool numeric = options is PromptNumericalOptions || options is PromptAngleOptions;
                if (!numeric && (m.Count == 0)) return;
                UserControl1.ShowCalcFrm(m, numeric);
                UserControl1.frm.timer1.Enabled = false;
            }
            catch { }
        }
        private void ed_Prompted(object sender, object e)
        {
            try
            {
                // A tick is 100 ns, so 1,000,000 ticks is 100 ms; prompts that end sooner keep the
                // form open and re-enable its timer.
                if (DateTime.Now.Ticks - time > 1000000)
                {
                    if (UserControl1.frm != null) UserControl1.CloseCalcFrm();
                }
                else
                {
                    UserControl1.frm.timer1.Enabled = true;
                }
            }
            catch { }
        }
    }
}
