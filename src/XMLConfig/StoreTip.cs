/*
 * Builds a store tip from an XML element, reading only id and desc and setting type to 3.
 */
using System.Xml.Linq;
using System.Linq;
namespace XMLConfig
{
	//店铺提示
	public class StoreTip:Prop
	{

		public int textId{ get; set;}
		public string textContent{ get; set;}
		
		public StoreTip ()
		{
		}

		public StoreTip (XElement el)
		{
			var eles =from subEl in el.Elements() select  subEl;
			foreach (XElement subEl in eles) {
				switch (subEl.Name.ToString()) {
				case "id":
					this.id = int.Parse(subEl.Value);
					break;
				case "desc":
					// Unlike the other records, | is kept as is here.
					this.desc = subEl.Value;
					break;
				default:
					break;
				}
			}
			this.type = 3;
		}
	}
}
