// Part of the Android stand-in: the AttributeSet of one layout element, with the resolving the
// framework views do when they read their attributes (@string/..., @+id/..., true/false).
using System.Xml.Linq;
using Android.Content.Res;

namespace Android.Util
{
    internal sealed class XmlAttributeSet : IAttributeSet
    {
        private readonly XElement element;
        private readonly ResourceTable table;

        internal XmlAttributeSet(XElement element, ResourceTable table)
        {
            this.element = element;
            this.table = table;
        }

        public string GetAttributeValue(string namespaceUri, string name)
        {
            return (string)element.Attribute(XName.Get(name, namespaceUri ?? ""));
        }

        internal string Android(string name)
        {
            return GetAttributeValue(ResourceTable.AndroidNs.NamespaceName, name);
        }

        internal string App(string name)
        {
            return GetAttributeValue(ResourceTable.AppNs.NamespaceName, name);
        }

        internal string Text(string raw)
        {
            return raw == null ? null : (string)table.Resolve(raw, "string");
        }

        internal bool? Bool(string raw)
        {
            return raw == null ? (bool?)null : bool.Parse((string)table.Resolve(raw, "bool"));
        }

        internal int Id(string raw)
        {
            return table.ResolveId(raw);
        }
    }
}
