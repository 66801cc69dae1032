namespace com.brirevio.ad
{
	/// <summary>
	/// Ad state shared by the scripts. displayStatus 0 means no ads; the counts and the return
	/// flag pace the interstitials and are static, so they carry across scene loads.
	/// </summary>
	public class AdManager
	{
		public static int displayStatus;
		public static int loadMainCount;
		public static int selcetLevelCount;
		public static bool isReturn;
	}
}
