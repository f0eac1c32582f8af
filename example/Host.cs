// The start: AutoCAD's part, through the stand-in in stubs/.
using System;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;

class Host
{
    static void Main()
    {
        Application.DocumentManager.Add();
        Autodesk.AutoCAD.Runtime.IExtensionApplication app = new Jalvimex.AcadApp.QuaviVan();
        app.Initialize();
        // Added after Initialize, this document becomes MdiActiveDocument, so the prompts below
        // run on it.
        Application.DocumentManager.Add();
        Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
        // Each kind raises the matching PromptingFor event. Prompt then waits for a console line
        // or a string sent via SendStringToExecute and returns it for printing.
        Console.WriteLine(ed.Prompt("Distance", new PromptNumericalOptions { Message = "Specify distance or [Undo(U)]:" }));
        Console.WriteLine(ed.Prompt("Keyword", new PromptOptions { Message = "Erase all? [Yes(Y)/No(N)]" }));
        Console.WriteLine(ed.Prompt("String", new PromptOptions { Message = "Enter name:" }));
        app.Terminate();
    }
}
