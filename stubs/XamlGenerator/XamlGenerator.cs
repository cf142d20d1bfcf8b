// Stand-in for MAUI's XAML source generator: for each .xaml AdditionalFile whose root has x:Class,
// emits the partial class's fields for x:Name (not those inside a DataTemplate) and InitializeComponent(),
// which inflates the embedded XAML at run time (LoadFromXaml) and assigns the fields by FindByName.
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;

namespace XamlGenerator
{
    [Generator(LanguageNames.CSharp)]
    public sealed class XamlSourceGenerator : IIncrementalGenerator
    {
        const string XamlNs = "http://schemas.microsoft.com/winfx/2009/xaml";
        const string MauiNs = "http://schemas.microsoft.com/dotnet/2021/maui";
        static readonly string[] MauiClrNamespaces =
            { "Microsoft.Maui.Controls", "Microsoft.Maui.Controls.Shapes", "Microsoft.Maui.Controls.Xaml" };

        static readonly DiagnosticDescriptor BadXaml = new DiagnosticDescriptor("XG0001", "XAML not read",
            "{0}: {1}", "XamlGenerator", DiagnosticSeverity.Warning, true);
        static readonly DiagnosticDescriptor NoClass = new DiagnosticDescriptor("XG0002", "x:Class not found",
            "{0}: x:Class '{1}' has no code-behind class in the compilation; nothing generated", "XamlGenerator", DiagnosticSeverity.Warning, true);
        static readonly DiagnosticDescriptor Duplicate = new DiagnosticDescriptor("XG0003", "x:Class used twice",
            "{0}: x:Class '{1}' is already generated from another XAML file; skipped", "XamlGenerator", DiagnosticSeverity.Warning, true);

        // One parsed XAML file: the class, and each x:Name with its element's XML namespace and local name.
        sealed class XamlInfo : IEquatable<XamlInfo>
        {
            public string Path = "", ClassName = "", Error = "";
            public (string Name, string Ns, string Type)[] Names = new (string, string, string)[0];
            string Key => Path + "|" + ClassName + "|" + Error + "|" + string.Join(";", Names.Select(n => n.Name + "," + n.Ns + "," + n.Type));
            public bool Equals(XamlInfo other) => other != null && Key == other.Key;
            public override bool Equals(object obj) => Equals(obj as XamlInfo);
            public override int GetHashCode() => Key.GetHashCode();
        }

        public void Initialize(IncrementalGeneratorInitializationContext context)
        {
            var files = context.AdditionalTextsProvider
                .Where(t => t.Path.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase))
                .Select((t, ct) => Parse(t.Path, t.GetText(ct)?.ToString()))
                .Where(i => i != null)
                .Collect();
            context.RegisterSourceOutput(files.Combine(context.CompilationProvider), (spc, pair) => Emit(spc, pair.Left, pair.Right));
        }

        static XamlInfo Parse(string path, string text)
        {
            if (text == null) return null;
            XElement root;
            try { root = XDocument.Parse(text).Root; }
            catch (Exception e) { return new XamlInfo { Path = path, Error = e.Message }; }
            var cls = (string)root?.Attribute(XName.Get("Class", XamlNs));
            if (string.IsNullOrWhiteSpace(cls)) return null;
            var names = new List<(string, string, string)>();
            Walk(root, names);
            return new XamlInfo { Path = path, ClassName = cls.Trim(), Names = names.ToArray() };
        }

        static void Walk(XElement e, List<(string, string, string)> names)
        {
            var ln = e.Name.LocalName;
            if (ln == "DataTemplate" || ln == "ControlTemplate") return; // names there belong to each templated copy
            var name = (string)e.Attribute(XName.Get("Name", XamlNs));
            if (!string.IsNullOrWhiteSpace(name) && !ln.Contains(".") && !names.Any(n => n.Item1 == name.Trim()))
                names.Add((name.Trim(), e.Name.NamespaceName, ln));
            foreach (var c in e.Elements()) Walk(c, names);
        }

        static string ResolveType(Compilation comp, string ns, string type)
        {
            if (ns.StartsWith("clr-namespace:", StringComparison.Ordinal))
            {
                var clr = ns.Substring("clr-namespace:".Length).Split(';')[0].Trim();
                return "global::" + (clr.Length > 0 ? clr + "." : "") + type;
            }
            if (ns == XamlNs) return "global::System." + type; // x:String, x:Double …
            foreach (var clr in MauiClrNamespaces)
                if (comp.GetTypeByMetadataName(clr + "." + type) != null) return "global::" + clr + "." + type;
            return "global::Microsoft.Maui.Controls." + type;
        }

        static string Id(string name) => SyntaxFacts.GetKeywordKind(name) != SyntaxKind.None ? "@" + name : name;

        static void Emit(SourceProductionContext spc, ImmutableArray<XamlInfo> infos, Compilation comp)
        {
            var done = new HashSet<string>();
            foreach (var info in infos.OrderBy(i => i.Path, StringComparer.Ordinal))
            {
                if (info.Error.Length > 0) { spc.ReportDiagnostic(Diagnostic.Create(BadXaml, Location.None, info.Path, info.Error)); continue; }
                var type = comp.GetTypeByMetadataName(info.ClassName);
                if (type == null) { spc.ReportDiagnostic(Diagnostic.Create(NoClass, Location.None, info.Path, info.ClassName)); continue; }
                if (!done.Add(info.ClassName)) { spc.ReportDiagnostic(Diagnostic.Create(Duplicate, Location.None, info.Path, info.ClassName)); continue; }

                int dot = info.ClassName.LastIndexOf('.');
                string ns = dot < 0 ? null : info.ClassName.Substring(0, dot), name = info.ClassName.Substring(dot + 1);
                var names = info.Names.Where(n => type.GetMembers(n.Name).IsEmpty)
                    .Select(n => (Field: Id(n.Name), Raw: n.Name, Type: ResolveType(comp, n.Ns, n.Type))).ToList();
                bool init = type.GetMembers("InitializeComponent").IsEmpty;

                var sb = new StringBuilder("// <auto-generated/>\n");
                string ind = ns == null ? "" : "    ";
                if (ns != null) sb.Append("namespace ").Append(ns).Append("\n{\n");
                sb.Append(ind).Append("partial class ").Append(name).Append('\n').Append(ind).Append("{\n");
                foreach (var n in names)
                    sb.Append(ind).Append("    private ").Append(n.Type).Append(' ').Append(n.Field).Append(";\n");
                if (init)
                {
                    if (names.Count > 0) sb.Append('\n');
                    sb.Append(ind).Append("    private void InitializeComponent()\n").Append(ind).Append("    {\n");
                    sb.Append(ind).Append("        global::Microsoft.Maui.Controls.Xaml.Extensions.LoadFromXaml(this, typeof(").Append(name).Append("));\n");
                    foreach (var n in names)
                        sb.Append(ind).Append("        ").Append(n.Field).Append(" = global::Microsoft.Maui.Controls.NameScopeExtensions.FindByName<")
                          .Append(n.Type).Append(">(this, \"").Append(n.Raw).Append("\");\n");
                    sb.Append(ind).Append("    }\n");
                }
                sb.Append(ind).Append("}\n");
                if (ns != null) sb.Append("}\n");
                spc.AddSource(info.ClassName + ".g.cs", sb.ToString());
            }
        }
    }
}
