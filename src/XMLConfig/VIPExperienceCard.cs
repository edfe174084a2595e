/*
 * Builds a VIP experience card from an XML element, copying each recognized child into a property
 * and then setting the inherited type to 7. The parameterless constructor instead gives vipLevel
 * 99 and reads nothing.
 */
using System.Xml.Linq;
using System.Linq;
using System;
namespace XMLConfig
{
	public class VIPExperienceCard:Prop
	{
		public long firstGetMoney{ get; set;}
		public int dayMoney{ get; set;}//升级金币//服务器上的，客户端不用管
		public int days{ get; set;}
		public int sellGold{ get; set;}
		public int visible{ get; set;}
		public int vipLevel { get; set;}//vip卡的等级
		public string filePath {
			get;
			set;
		}
		public string file268x372 {
			get;
			set;
		}
		public string file280x408 {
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
		public VIPExperienceCard ()
		{
			vipLevel = 99;
		}

		/// <summary>
		/// This constructor does not chain to the parameterless one, so vipLevel keeps the int
		/// default 0 here instead of 99.
		/// </summary>
		public  VIPExperienceCard (XElement el)
		{
			var eles = from subEl in el.Elements () select subEl;
			foreach (XElement subEl in eles) {
				switch (subEl.Name.ToString ()) {
				case "id":
					id = int.Parse (subEl.Value);
					break;
				case "days":
					// int.Parse throws on empty or non-numeric text, so a bad days value stops the
					// whole card.
					days = int.Parse (subEl.Value);
					break;
				case "sellgold":
					sellGold = int.Parse (subEl.Value);
					break;
				case "visible":
					visible = int.Parse (subEl.Value);
					break;
				case "name":
					name = subEl.Value;
					break;
				case "desc":
					string desc = subEl.Value;
					// Each | becomes a newline.
					desc = desc.Replace ("|", "\n");
					this.desc = desc;
					break;
				case "filepath":
					filePath = subEl.Value;
					break;
				case "file268x372":
					file268x372 = subEl.Value;
					break;
				case "file280x408":
					file280x408 = subEl.Value;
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
			this.type = 7;
		}
	}
}
