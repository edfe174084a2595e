/*
 * Gift record whose values all arrive through its public members, as it has no XML constructor.
 */
using XMLConfig;
namespace XMLConfig
{
	public class Gift : Prop
	{
		public long firstGetMoney{ get; set;}


		public byte subType { get; set;}


		public int days {
			get;
			set;
		}

		//回收的价值
		public int sellGold{ get; set;}

		public int sellMoney{ get; set;}

		//1显示，0不显示
		public int visible{ get; set;}

		//0不显示，1显示
		public int mobleVisible{ get; set;}

		public string filePath {
			get;
			set;
		}
		public string filePath2 {
			get;
			set;
		}
		public string filePath3 {
			get;
			set;
		}
		public PropertyBool IsSelected = new PropertyBool ();

		public Gift ()
		{
		}

		/// <summary>
		/// Equal when ids match, so two gifts with id 3 match despite other fields; null gives
		/// false.
		/// </summary>
		public bool Equals (Gift obj)
		{
			bool isEqul = false;
			if (obj != null && obj.id == this.id) {
				isEqul = true;
			}
			return isEqul;
		}
	}
}
