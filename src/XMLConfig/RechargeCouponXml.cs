/*
 * Builds a recharge coupon from an XML element, copying each recognized child into a property, and
 * after the loop sets the inherited type to 9. Missing children keep 0 or null and unknown ones
 * are ignored.
 */
using System.Xml.Linq;
using System.Linq;
using System;
namespace XMLConfig
{
	public class RechargeCouponXml:Prop
	{
		public int value{ get; set;}
		public int additional_value{ get; set;}
		public int sellgold{ get; set;}
		public int days{ get; set;}
		public int visible { get; set; }
		public string file1{ get; set;}
		public string file460x544{ get; set;}
		public string file200x128{ get; set;}

		public RechargeCouponXml ()
		{
		}

		public RechargeCouponXml (XElement el)
		{
			var eles = from subEl in el.Elements () select subEl;
			foreach (XElement subEl in eles) {
				switch (subEl.Name.ToString ()) {
				case "id":
					id = int.Parse (subEl.Value);
					break;
				case "type":
					// byte.Parse accepts only 0 to 255 and throws otherwise; the assignment after
					// the loop then replaces this value with 9.
					type = byte.Parse (subEl.Value);
					break;
				case "value":
					value = int.Parse (subEl.Value);
					break;
				case "additional_value":
					additional_value = int.Parse (subEl.Value);
					break;
				case "sellgold":
					sellgold = int.Parse (subEl.Value);
					break;
				case "days":
					days = int.Parse (subEl.Value);
					break;
				case "visible":
					visible = int.Parse (subEl.Value);
					break;
				case "name":
					name = subEl.Value;
					break;
				case "desc":
					string desc = subEl.Value;
					// A | becomes a newline, so a|b is stored as two lines.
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
			this.type = 9;
		}
	}
}
