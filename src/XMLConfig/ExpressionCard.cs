/*
 * Builds an expression card from an XML element, copying each recognized child into an inherited
 * or own property and then setting the inherited type to 4. Missing children leave 0 or null, and
 * a duplicate child overwrites the first.
 */
using System.Xml.Linq;
using System.Linq;
using System;
namespace XMLConfig
{
	public class ExpressionCard:Prop
	{
		public int amout{ get; set;}

		public int sellMoney{ get; set;}
		public int sellGold{ get; set;}
		public int visible{ get; set;}

		public string filePath {
			get;
			set;
		}

		public string file268x372 {
			get;
			set;
		}
		public string file280x480 {
			get;
			set;
		}
		public string file460x544 {
			get;
			set;
		}
		public string file200x128 {
			get;
			set;
		}

		public ExpressionCard ()
		{
		}

		public ExpressionCard (XElement el)
		{
			var eles = from subEl in el.Elements () select subEl;
			foreach (XElement subEl in eles) {
				// XName.ToString() prefixes any namespace as {ns}name, so namespaced children
				// match no case.
				switch (subEl.Name.ToString ()) {
				case "id":
					id = int.Parse (subEl.Value);
					break;
				case "sellgold":
					sellGold = int.Parse (subEl.Value);
					break;
				case "sellmoney":
					sellMoney = int.Parse (subEl.Value);
					break;
				case "amount":
					// The amount element is stored in amout.
					amout = int.Parse (subEl.Value);
					break;
				case "visible":
					visible = int.Parse (subEl.Value);
					break;
				case "name":
					name = subEl.Value;
					break;
				case "desc":
					string desc = subEl.Value;
					desc = desc.Replace ("|", "\n");
					this.desc = desc;
					break;
				case "filepath":
					filePath = subEl.Value;
					break;
				case "file268x372":
					file268x372 = subEl.Value;
					break;
				case "file280x480":
					file280x480 = subEl.Value;
					break;
				case "file460x544":
					file460x544 = subEl.Value;
					break;
				case "file200x128":
					file200x128 = subEl.Value;
					break;
				default:
					break;
				}
			}
			// Set after the loop, so no child element can change the tag.
			this.type = 4;
		}
	}
}
