// Stands in for Aspose.Words' node tree (Node, Paragraph, HeaderFooter, Section and their collections), holding only
// what ViewController.cs touches: paragraph text, watermark shapes and the headers they are put in.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Aspose.Words
{
	public enum HeaderFooterType { HeaderPrimary, HeaderFirst, HeaderEven }

	public abstract class Node
	{
		internal Node(Document doc) { Document = doc; }

		public Document Document { get; }

		/* Clone - a copy of this node, with copies of its children when isCloneChildren. */
		public abstract Node Clone(bool isCloneChildren);

		internal abstract string Text { get; }
	}

	public abstract class CompositeNode : Node
	{
		internal readonly List<Node> Children = new List<Node>();

		internal CompositeNode(Document doc) : base(doc) { }

		public Node AppendChild(Node newChild)
		{
			Children.Add(newChild);
			return newChild;
		}

		internal override string Text => string.Concat(Children.Select(c => c.Text));

		/* Descendants - every node below this one, depth first. */
		internal IEnumerable<Node> Descendants() =>
			Children.SelectMany(c => new[] { c }.Concat((c as CompositeNode)?.Descendants() ?? Enumerable.Empty<Node>()));

		protected Node CopyChildren(CompositeNode copy, bool deep)
		{
			if (deep)
				copy.Children.AddRange(Children.Select(c => c.Clone(true)));
			return copy;
		}
	}

	public sealed class Paragraph : CompositeNode
	{
		internal string OwnText = "";	// the text read from the file

		public Paragraph(Document doc) : base(doc) { }

		internal override string Text => OwnText + base.Text;

		public override Node Clone(bool isCloneChildren) => CopyChildren(new Paragraph(Document) { OwnText = OwnText }, isCloneChildren);
	}

	public sealed class HeaderFooter : CompositeNode
	{
		public HeaderFooter(Document doc, HeaderFooterType headerFooterType) : base(doc) { HeaderFooterType = headerFooterType; }

		internal HeaderFooterType HeaderFooterType { get; }

		public override Node Clone(bool isCloneChildren) => CopyChildren(new HeaderFooter(Document, HeaderFooterType), isCloneChildren);
	}

	public sealed class Section
	{
		internal readonly List<Paragraph> Body = new List<Paragraph>();

		internal Section(Document doc) { Document = doc; }

		public Document Document { get; }

		public HeaderFooterCollection HeadersFooters { get; } = new HeaderFooterCollection();
	}

	public sealed class SectionCollection : IEnumerable<Section>
	{
		readonly List<Section> sections = new List<Section>();

		internal void Add(Section section) => sections.Add(section);

		public IEnumerator<Section> GetEnumerator() => sections.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public sealed class HeaderFooterCollection
	{
		readonly List<HeaderFooter> items = new List<HeaderFooter>();

		/* Indexer - the header or footer of that type, or null when the section has none. */
		public HeaderFooter this[HeaderFooterType headerFooterType] => items.Find(h => h.HeaderFooterType == headerFooterType);

		public void Add(HeaderFooter node) => items.Add(node);
	}
}
