/*
 * Builds a championship ticket from an XML element: each child is matched by name and copied into
 * an inherited or own property, then the inherited type is set to 8. Missing children keep their
 * defaults, unknown ones are ignored, and a repeated child overwrites the earlier value.
 */
using System.Xml.Linq;
using System.Linq;
using System;
namespace XMLConfig
{
	public class ChampionshipTicks:Prop
	{
		public int championshipType {
			get;
			set;
		}

		public int days {
			get;
			set;
		}

		public int sellmoney {
			get;
			set;
		}
		public int visible {
			get;
			set;
		}

		public string file1 {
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
		public ChampionshipTicks()
		{
		}

		public ChampionshipTicks (XElement el)
		{
			var eles = from subEl in el.Elements() select subEl;
			foreach (XElement subEl in eles) {
				switch (subEl.Name.ToString()) {
				case "id":
					id = int.Parse (subEl.Value);
					break;
				case "type":
					// The XML type goes into championshipType, so the byte type keeps the tag
					// written after the loop.
					championshipType = int.Parse (subEl.Value);
					break;
				case "days":
					days = int.Parse (subEl.Value);
					break;
				case "sellmoney":
					sellmoney = int.Parse (subEl.Value);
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
				case "file1":
					file1 = subEl.Value;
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
			this.type = 8;
		}
	}
}
