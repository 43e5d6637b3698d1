/*
 * Builds slash-separated analytics paths and sends each one through PluginScript.Instance.track.
 * The paths cover rating prompts, new and resumed games, pause and good-job menus, and hint
 * requests. Level-scoped methods append the text returned by the level's analystring(). The rating
 * prompt keeps a show counter in PlayerPrefs and remembers which screen showed it, so a later Yes,
 * No or Close answer is tagged with that screen and that count.
 */
using UnityEngine;

public class CommonAnalytics
{
	/// <summary>
	/// Implemented by anything that describes a level; analystring() supplies the trailing segment
	/// of each level-scoped event path.
	/// </summary>
	public interface LevelIdentifier{
		string analystring();
	}

	/// <summary>
	/// Screen of the most recent prompt, either "Home" or "Ingame"; it is static and not persisted,
	/// so an answer tracked before any prompt in this session produces an empty segment, as in
	/// "Ask4Rate//YES/...".
	/// </summary>
	private static string ask4rate_status;

	public static string ask4RatePref = "CommonAnalytics_ASK4RATE_COUNTER";
	private static void ask4rate(string s){
		ask4rate_status = s;
		// The counter is incremented and saved before tracking, so the first prompt is tracked as
		// 001 and the count survives restarts; for example, the 7th prompt on the home screen
		// sends "Ask4Rate/Home/007".
		int localcouter = PlayerPrefs.GetInt(ask4RatePref, 0) + 1;
		PlayerPrefs.SetInt(ask4RatePref, localcouter);
		PlayerPrefs.Save();
		PluginScript.Instance.track("Ask4Rate/"+s+"/"+localcouter.ToString("D3"));
	}
	public static void ShowAsk4RateHome(){
		ask4rate("Home");
	}
	public static void ShowAsk4RateIngame(){
		ask4rate("Ingame");
	}
	public static void Ask4RateYes(bool never){
		// Reads the counter without incrementing it, so the answer carries the same number as the
		// prompt it replies to; the default of 1 applies only if no prompt was ever counted.
		int localcouter = PlayerPrefs.GetInt(ask4RatePref, 1);
		// The bool is written with its ToString, which gives "never_True" or "never_False".
		PluginScript.Instance.track("Ask4Rate/"+ask4rate_status+"/YES/"+localcouter.ToString("D3")+"/never_"+never);
	}
	public static void Ask4RateNo(bool never){
		int localcouter = PlayerPrefs.GetInt(ask4RatePref, 1);
		PluginScript.Instance.track("Ask4Rate/"+ask4rate_status+"/NO/"+localcouter.ToString("D3")+"/never_"+never);
	}
	public static void Ask4RateClose(bool never){
		int localcouter = PlayerPrefs.GetInt(ask4RatePref, 1);
		PluginScript.Instance.track("Ask4Rate/"+ask4rate_status+"/CLOSE/"+localcouter.ToString("D3")+"/never_"+never);
	}
	public static void LevelToHome(LevelIdentifier level){
		PluginScript.Instance.track("IngameToHome/"+level.analystring());
	}
	
	public static void TrackNewGame(LevelIdentifier level){
		PluginScript.Instance.track("NewGame/"+level.analystring());
	}
	public static void TrackResumeGame(LevelIdentifier level){
		PluginScript.Instance.track("ResumeGame/"+level.analystring());
	}
	
	public static void TrackGoodJob(LevelIdentifier level){
		PluginScript.Instance.track("GoodJob/" + level.analystring());
	}
	
	public static void TrackGoodJob(LevelIdentifier level, int score){
		// The score is zero-padded to eight digits, so 1234 becomes "score_00001234"; a negative
		// score keeps its minus sign ahead of the digits.
		PluginScript.Instance.track("GoodJob/" + level.analystring() + "/score_"+score.ToString("D8"));
	}
	public static void TrackGameOver(LevelIdentifier level, int score){
		PluginScript.Instance.track("GameOver/" + level.analystring() + "/score_"+score.ToString("D8"));
	}
	public static void TrackGameOver(LevelIdentifier level){
		PluginScript.Instance.track("GameOver/" + level.analystring());
	}
	
	public static void TrackPause(LevelIdentifier level){
		PluginScript.Instance.track("Pause/" + level.analystring());
	}
	
	public static void TrackPauseRetry(LevelIdentifier level){
		PluginScript.Instance.track("Pause/Retry/" + level.analystring());
	}
	public static void TrackPauseLevelSelector(LevelIdentifier level){
		PluginScript.Instance.track("Pause/LevelSelector/" + level.analystring());
	}
	
	public static void TrackGoodJobToHome(LevelIdentifier level){
		PluginScript.Instance.track("GoodJob/Home/"+level.analystring());
	}
	public static void TrackGoodJobRetry(LevelIdentifier level){
		PluginScript.Instance.track("GoodJob/Retry/"+level.analystring());
	}
	public static void TrackGoodJobNext(LevelIdentifier level){
		PluginScript.Instance.track("GoodJob/Next/"+level.analystring());
	}
	
	public static void HintAlready(LevelIdentifier level){
		PluginScript.Instance.track("HintAlready/" + level.analystring());
	}
	public static void HintRequestInapp(LevelIdentifier level){
		PluginScript.Instance.track("HintRequestInapp/" + level.analystring());
	}
	public static void HintPaid(LevelIdentifier level){
		PluginScript.Instance.track("HintPaid/" + level.analystring());
	}

	public static void HintRequest24(LevelIdentifier level){
		PluginScript.Instance.track("HintRequest24/" + level.analystring());
	}
	public static void HintOK24h(LevelIdentifier level){
		PluginScript.Instance.track("HintOK24h/" + level.analystring());
	}
	
	public static void HintRequestVideo(LevelIdentifier level){
		PluginScript.Instance.track("HintRequestVideo/" + level.analystring());
	}
	public static void HintPlayVideo(LevelIdentifier level){
		PluginScript.Instance.track("HintPlayVideo/" + level.analystring());
	}
	public static void HintOKVideo(LevelIdentifier level){
		PluginScript.Instance.track("HintOKVideo/" + level.analystring());
	}
	
	
	/// <summary>
	/// These overloads take no level and send only the prefix with a trailing slash.
	/// </summary>
	public static void HintRequestVideo(){
		PluginScript.Instance.track("HintRequestVideo/");
	}
	public static void HintPlayVideo(){
		PluginScript.Instance.track("HintPlayVideo/");
	}
	public static void HintOKVideo(){
		PluginScript.Instance.track("HintOKVideo/");
	}

}
