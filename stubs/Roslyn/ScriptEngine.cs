// Stand-in for the old Roslyn scripting API (Roslyn.Scripting, Roslyn.Scripting.CSharp), handing on to Microsoft.CodeAnalysis.CSharp.Scripting.
using System.Linq;
using Microsoft.CodeAnalysis.CSharp.Scripting;
using Microsoft.CodeAnalysis.Scripting;

namespace Roslyn.Scripting
{
    public class Session
    {
        public object HostObject { get; private set; }
        internal ScriptState<object> State;

        public static Session Create(object hostObject) => new Session { HostObject = hostObject };
    }
}

namespace Roslyn.Scripting.CSharp
{
    public class ScriptEngine
    {
        private readonly string[] references, importedNamespaces;

        public ScriptEngine(string[] references, string[] importedNamespaces)
        {
            this.references = (references ?? new string[0]).Where(r => !string.IsNullOrEmpty(r)).ToArray();
            this.importedNamespaces = importedNamespaces ?? new string[0];
        }

        // Runs the code as the next step of the session; returns the value of its last expression.
        public object Execute(string code, Session session)
        {
            if (session.State == null)
            {
                var host = session.HostObject;
                var options = ScriptOptions.Default.AddReferences(references).AddImports(importedNamespaces);
                if (host != null) options = options.AddReferences(host.GetType().Assembly);
                session.State = CSharpScript.RunAsync(code, options, host, host?.GetType()).GetAwaiter().GetResult();
            }
            else
                session.State = session.State.ContinueWithAsync(code).GetAwaiter().GetResult();
            return session.State.ReturnValue;
        }
    }
}
