/*
 * VIP card record with no XML constructor, filled through its setters.
 */
namespace XMLConfig
{
	public class VIPCard:Prop
	{
		public long firstGetMoney{ get; set;}
		public int dayMoney{ get; set;}	//升级金币//服务器上的，客户端不用管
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
		public VIPCard ()
		{
			// vipLevel starts at 99 and keeps it until a setter changes it.
			vipLevel = 99;
		}
	}
}
