/*
 * Loading tip that only uses the inherited type, id, name and desc.
 */
namespace XMLConfig
{
	public class LoadingTip:Prop
	{
		public LoadingTip ()
		{
		}
	}
}
