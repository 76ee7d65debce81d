// Stand-ins for the Vexe framework's inspector attributes and its Seq display options: they only
// told the editor how to draw and serialize members, and do nothing here.
using System;

namespace Vexe.Runtime.Types
{
	public enum Seq { ten = 10, eleven = 11, Eleven = 11, FourColumns, Vertical }

	public class SerializeAttribute : Attribute { }
	public class DontSerializeAttribute : Attribute { }
	public class ShowAttribute : Attribute { }
	public class HideAttribute : Attribute { }
	public class ParagraphAttribute : Attribute { }
	public class BetterV2Attribute : Attribute { }

	public class CommentAttribute : Attribute
	{
		/// <summary>
		/// This constructor drops its arguments, as every constructor in this file does; Vexe's own
		/// attributes keep them in fields for the editor's drawers to read, so nothing here can
		/// read them back.
		/// </summary>
		public CommentAttribute(string comment, bool applyGui = false) { }
	}

	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class ButtonAttribute : Attribute
	{
		public ButtonAttribute(string method) { }
		public ButtonAttribute(string method, string label) { }
		public ButtonAttribute(int order, string method, string label) { }
	}

	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class DefineCategoryAttribute : Attribute
	{
		public DefineCategoryAttribute(string name, params string[] members) { }
		public DefineCategoryAttribute(string name, float order, params string[] members) { }
	}

	public class CategoryAttribute : Attribute
	{
		public CategoryAttribute(string name) { }
	}

	public class VisibleWhenAttribute : Attribute
	{
		public VisibleWhenAttribute(params string[] conditions) { }
		public VisibleWhenAttribute(char op, params string[] conditions) { }
	}

	public class fSliderAttribute : Attribute
	{
		public fSliderAttribute(float min, float max) { }
	}

	public class DisplayAttribute : Attribute
	{
		public DisplayAttribute(Seq seq) { }
		public DisplayAttribute(string name) { }
	}

	public class OnChangedAttribute : Attribute
	{
		public string Call;
	}

	public class PerItemAttribute : Attribute
	{
		public PerItemAttribute(string attribute) { }
	}

	public class PerKeyAttribute : Attribute
	{
		public PerKeyAttribute(string attribute) { }
	}
}
