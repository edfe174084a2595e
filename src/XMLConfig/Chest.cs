/*
 * Two XML-backed records: Chest reads a chest's prices, texts and image path and tags itself with
 * type 5, while ChestTreasure reads one content row tied to a chest through chestid. Both walk the
 * element's children, match names exactly, skip unknown ones and let a later duplicate win.
 */
using System.Xml.Linq;
using System.Linq;

namespace XMLConfig
{
	public class Chest : Prop
	{
		public int sellGold {
			get;
			set;
		}
		public int visible {
			get;
			set;
		}

		public string filePath{ get; set; }

		public Chest ()
		{
		}

		public Chest (XElement el)
		{
			var eles = from subEl in el.Elements () select subEl;
			foreach (XElement subEl in eles) {
				switch (subEl.Name.ToString ()) {
				case "id":
					id = int.Parse (subEl.Value);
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
					desc = desc.Replace ("|", "\n");
					this.desc = desc;
					break;
				case "filepath":
					filePath = subEl.Value;
					break;
				}
			}
			this.type = 5;
		}
	}




	public class ChestTreasure : Prop
	{
		/// <summary>
		/// The XML type lands in objectType, leaving the inherited type untouched by this
		/// constructor.
		/// </summary>
		public int chestId, objectType, tId, amount;



		public ChestTreasure ()
		{
		}

		public ChestTreasure (XElement el)
		{
			var eles = from subEl in el.Elements () select subEl;
			foreach (XElement subEl in eles) {
				switch (subEl.Name.ToString ()) {
				case "id":
					id = int.Parse (subEl.Value);
					break;
				case "chestid":
					chestId = int.Parse (subEl.Value);
					break;
				case "type":
					objectType = int.Parse (subEl.Value);
					break;
				case "tid":
					tId = int.Parse (subEl.Value);
					break;
				case "amount":
					amount = int.Parse (subEl.Value);
					break;
				}
			}
		}

		public override string ToString ()
		{
			// With chestId 3, objectType 1, tId 20 and amount 5 this gives
			// [ChestTreasure][chestid:3][type:1][tid:20][amount:5].
			return string.Format ("[ChestTreasure][chestid:{0}][type:{1}][tid:{2}][amount:{3}]", chestId, objectType, tId, amount);
		}
	}
}
