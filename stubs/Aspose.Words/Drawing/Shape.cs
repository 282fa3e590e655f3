// Stands in for Aspose.Words.Drawing.Shape and the enums ViewController.cs sets on it: only a text (WordArt) shape
// used as a watermark, whose TextPath.Text, Rotation and Fill.Color the writers use.
namespace Aspose.Words.Drawing
{
	public enum ShapeType { TextPlainText }
	public enum RelativeHorizontalPosition { Page }
	public enum RelativeVerticalPosition { Page }
	public enum WrapType { None }
	public enum VerticalAlignment { Center }
	public enum HorizontalAlignment { Center }

	public sealed class TextPath
	{
		public string Text { get; set; } = "";
		public string FontFamily { get; set; } = "Arial";
	}

	public sealed class Fill
	{
		public System.Drawing.Color Color { get; set; } = System.Drawing.Color.Gray;
	}

	public sealed class Shape : Node
	{
		public Shape(Document doc, ShapeType shapeType) : base(doc) { ShapeType = shapeType; }

		internal ShapeType ShapeType { get; }
		public string Name { get; set; } = "";
		public TextPath TextPath { get; private set; } = new TextPath();
		public double Width { get; set; }
		public double Height { get; set; }
		public double Rotation { get; set; }
		public Fill Fill { get; private set; } = new Fill();
		public System.Drawing.Color StrokeColor { get; set; }
		public RelativeHorizontalPosition RelativeHorizontalPosition { get; set; }
		public RelativeVerticalPosition RelativeVerticalPosition { get; set; }
		public WrapType WrapType { get; set; }
		public VerticalAlignment VerticalAlignment { get; set; }
		public HorizontalAlignment HorizontalAlignment { get; set; }

		internal override string Text => TextPath.Text;

		/// <summary>
		/// isCloneChildren is ignored here because this Shape holds no child nodes, unlike
		/// Aspose.Words, where a Shape is a composite node and Clone(false) leaves its children
		/// out.
		/// </summary>
		public override Node Clone(bool isCloneChildren)
		{
			Shape copy = (Shape)MemberwiseClone();
			copy.TextPath = new TextPath { Text = TextPath.Text, FontFamily = TextPath.FontFamily };
			copy.Fill = new Fill { Color = Fill.Color };
			return copy;
		}
	}
}
