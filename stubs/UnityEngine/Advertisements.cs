// Stand-in for Unity Ads' result enum (UnityEngine.Advertisements).
namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }
}
