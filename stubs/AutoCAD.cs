// Stand-in for AutoCAD's .NET API: only what QuaviVan and the example call.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using Autodesk.AutoCAD.EditorInput;

namespace Autodesk.AutoCAD.Runtime
{
    public interface IExtensionApplication { void Initialize(); void Terminate(); }
}

namespace Autodesk.AutoCAD.ApplicationServices
{
    public class Document
    {
        public Editor Editor = new Editor();
        /// <summary>
        /// AutoCAD runs the string on the command line and uses the three flags. This stub ignores
        /// the flags and only appends the text to the editor's pending input.
        /// </summary>
        public void SendStringToExecute(string command, bool activate, bool wrapUp, bool echo) { Editor.input += command; }
    }

    public class DocumentCollectionEventArgs { public Document Document; }

    public class DocumentCollection : List<Document>
    {
        public event EventHandler<DocumentCollectionEventArgs> DocumentCreated = delegate { };
        /// <summary>
        /// Here it is always the last document added, unlike AutoCAD, where it is the drawing the
        /// user has activated.
        /// </summary>
        public Document MdiActiveDocument => this[Count - 1];

        public void Add()
        {
            Add(new Document());
            DocumentCreated(this, new DocumentCollectionEventArgs { Document = MdiActiveDocument });
        }
    }

    public static class Application { public static DocumentCollection DocumentManager = new DocumentCollection(); }
}

namespace Autodesk.AutoCAD.EditorInput
{
    public class PromptOptions { public string Message; }
    public class PromptNumericalOptions : PromptOptions { }
    public class PromptAngleOptions : PromptOptions { }
    public class PromptEventArgs : EventArgs { public PromptOptions Options { get; set; } }

    public class Editor
    {
        internal string input = "";
        static Task<string> line;

        public event EventHandler PromptingForDistance, PromptedForDistance,
            PromptingForDouble, PromptedForDouble, PromptingForInteger, PromptedForInteger,
            PromptingForAngle, PromptedForAngle, PromptingForCorner, PromptedForCorner,
            PromptingForEntity, PromptedForEntity, PromptingForKeyword, PromptedForKeyword,
            PromptingForNestedEntity, PromptedForNestedEntity, PromptingForPoint, PromptedForPoint,
            PromptingForString, PromptedForString;

        // Answered by SendStringToExecute or a console line.
        public string Prompt(string kind, PromptOptions options)
        {
            Action<string> raise = name => ((EventHandler)GetType().GetField(name + kind, BindingFlags.Instance | BindingFlags.NonPublic)
                .GetValue(this))?.Invoke(this, new PromptEventArgs { Options = options });
            raise("PromptingFor");
            Console.WriteLine(options.Message);
            while (!input.EndsWith("\n"))
            {
                line = line ?? Task.Run(Console.ReadLine);
                if (line.IsCompleted && line.Result != null) { input = line.Result + "\n"; line = null; }
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            string answer = input.Remove(input.Length - 1);
            input = "";
            raise("PromptedFor");
            return answer;
        }
    }
}
