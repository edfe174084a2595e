/*
 * Base of each record here: a byte type tag, id, name and desc.
 */
namespace XMLConfig
{
	public class Prop{
		public byte type {
			get;
			set;
		}
		public int id {
			get;
			set;
		}

		public string name {
			get;
			set;
		}

		public string desc {
			get;
			set;
		}
		public Prop ()
		{
		}
		
	}
}
