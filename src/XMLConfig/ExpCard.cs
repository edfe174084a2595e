/*
 * Builds an experience card from an XML element by copying each recognized child into a property,
 * then sets the inherited type to 2. int.Parse throws on empty, non-numeric or out-of-range text,
 * so one bad number aborts construction.
 */
using System.Xml.Linq;
using System.Linq;
using System;
namespace XMLConfig
{
	public class ExpCard:Prop
	{
		public int days {
			get;
			set;
		}

		public int sellGold{ get; set;}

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
		public ExpCard ()
		{
		}

		public ExpCard (XElement el)
		{
			var eles = from subEl in el.Elements () select subEl;
			// Children with no matching case fall to default and are skipped.
			foreach (XElement subEl in eles) {
				switch (subEl.Name.ToString ()) {
				case "id":
					id = int.Parse (subEl.Value);
					break;
				case "days":
					days = int.Parse (subEl.Value);
					break;
				case "sellgold":
					sellGold = int.Parse (subEl.Value);
					break;
				case "name":
					name = subEl.Value;
					break;
				case "desc":
					string desc = subEl.Value;
					// Each | in the text becomes a newline, so line1|line2 displays as two lines.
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
			this.type = 2;
		}
	}
}
