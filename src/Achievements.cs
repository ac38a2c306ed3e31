/*
 * Loads achievement definitions from a text resource into a static array, tracks their progress,
 * and records completions in PlayerPrefs and with GameCenterManagerCR. LoadsAll must run before
 * AEvent, because it sets achivs and achN. Types below 100 are counters: AEvent adds to their
 * progress and completes them at the goal. Type 101 completes when the passed amount reaches the
 * goal, and type 103 when the event string matches. Saved progress is keyed by type alone, so all
 * counters of one type share one stored value.
 */
using UnityEngine;

public class Achievements : MonoBehaviour {

	static int achN;
	public static ach[] achivs;

	public struct ach{
		public string ev;
		public bool complete;
		public int progress;
		public int goal;
		public int type;
		public string text;
	}

	/// <summary>
	/// Only entries of the given type that are not yet complete are touched, and the update flag is
	/// set even when no entry changed.
	/// </summary>
	public static void AEvent(string ev, int type, int amount = 1){
		if(Settings.achOn){
			for(int i=0; i<achN; i++){
				if(achivs[i].type == type && !achivs[i].complete){
					if(achivs[i].type<100){
						IncreaseProgress(i, amount);
					}else if(achivs[i].type==103 && achivs[i].ev==ev){ //GetLvlOnLoc
						Complete(i);
					}else if(achivs[i].type==101 && amount>=achivs[i].goal){//GetMaxScore
						Complete(i);
					}
				}
			}
			Settings.needUpdateAchievement=true;
		}
	}

	static void Complete(int number){
		Print.print("try to complete achievement _"+achivs[number].ev+" "+achivs[number].goal+"_ complete!!!!!");
		achivs[number].complete = true;
		// Types 101 and 103 keep no progress, so a completion reports at least the goal.
		GameCenterManagerCR.Instance.ReportAchievement(AchStringToReportGC(number), Mathf.Max(achivs[number].progress, achivs[number].goal));
		PlayerPrefs.SetInt("Achievement "+achivs[number].ev+" "+achivs[number].goal+" Complete", 1);
		Print.print("Achievement _"+achivs[number].ev+" "+achivs[number].goal+"_ complete!!!!!");
	}

	static void IncreaseProgress(int number, int amount){
		achivs[number].progress += amount;
		if(achivs[number].progress >= achivs[number].goal){
			Complete(number);
		}else if(achivs[number].type>1){
			SaveProgress(number);
			GameCenterManagerCR.Instance.ReportAchievement(AchStringToReportGC(number), achivs[number].progress);
		}
	}

	static string AchStringToReportGC(int number){
		// For example, event "kill enemies" with goal 10 gives "kill_enemies_10".
		return ( achivs[number].ev+" "+achivs[number].goal ).Replace(' ', '_');
	}

	public static void SaveProgress(int number){
		PlayerPrefs.SetInt("Achievement "+achivs[number].type+" Progress", achivs[number].progress);
	}

	public static void SaveOftenProgress(){
		// A completed entry's progress stops, so the shared counter is taken from the first one
		// still counting.
		bool one = false, two = false;
		for(int i=0; i<achN; i++){
			if(!one && achivs[i].type==1 && !achivs[i].complete){
				PlayerPrefs.SetInt("Achievement 1 Progress", achivs[i].progress);
				one = true;
			}else if(!two && achivs[i].type==2 && !achivs[i].complete){
				PlayerPrefs.SetInt("Achievement 2 Progress", achivs[i].progress);
				two = true;
			}
			if(one&&two){
				return;
			}
		}
	}

	public static void LoadsAll(){
		if(Settings.achOn){
			// Only the text before the first dashed separator is read, and each nonempty line of
			// it is one achievement.
			string[] aches = ((TextAsset)Resources.Load("Achievement", typeof(TextAsset) )).text.Split(new string[]{ "----------" }, System.StringSplitOptions.RemoveEmptyEntries);
			string[] achesString = aches[0].Split(new string[]{ "\n" }, System.StringSplitOptions.RemoveEmptyEntries);
			
			achN = achesString.Length;
			achivs = new ach[achN];
			for(int i=0; i<achN; i++){
				// For example, the line "1 kill enemies 10|Kill ten" gives type 1, ev "kill
				// enemies", goal 10 and text "Kill ten".
				string ach = achesString[i].Remove(achesString[i].IndexOf("|"));
				achivs[i].text = achesString[i].Substring(achesString[i].IndexOf("|")+1);
				achivs[i].ev = ach.Remove(ach.LastIndexOf(' ')).Substring(ach.IndexOf(' ')+1);
				achivs[i].goal = int.Parse(ach.Substring(ach.LastIndexOf(' ')+1));
				achivs[i].type = int.Parse(ach.Remove(ach.IndexOf(' ')));
			}
			for(int i=0; i<achN; i++){
				// Types 100 and above keep no stored progress, so theirs stays 0.
				if(achivs[i].type<100){
					achivs[i].progress=PlayerPrefs.GetInt("Achievement "+achivs[i].type+" Progress", 0);
				}
				achivs[i].complete = PlayerPrefs.GetInt("Achievement "+achivs[i].ev+" "+achivs[i].goal+" Complete", 0)==1;
			}
		}
	}
}
