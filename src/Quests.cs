/*
 * Keeps three active quest slots in static state, reads the quest lists from the "Quest" text
 * resource and stores the slots with PlayerPrefs. LoadsAll must run first: it fills allQuests and
 * rebuilds each slot from its saved type, number and progress. Game code reports events through
 * QEvent, and matching slots gain progress. When a slot reaches its goal, Complete pays the award
 * and refills the slot, first from the scripted list in order and then with random regular quests.
 * Completion can re-enter itself, because paying coins raises an "earn coin" event and a refilled
 * upgrade quest may already be met.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Quests : MonoBehaviour {

	/// <summary>
	/// Save and LoadsAll use keys built from the slot index, so a slot's position decides which
	/// saved values belong to it.
	/// </summary>
	public static quest[] quests = new quest[3]; //тут будут храниться квесты игрока
	
	/// <summary>
	/// Index 0 holds scripted quests given in order and index 1 holds regular quests drawn at
	/// random, matching the slot type values 0 and 1. Each line is machine text, then "|", then the
	/// text shown to the player.
	/// </summary>
	private static string[][] allQuests = new string[2][]; //это массив текстовых строк со всеми возможными квестами (загружаевые из ресурсов)
	private static int lastGivenSingleQuestNumber; //последний квест, который мы взяли
	private static bool questsAlreadyReaded=false; //вычитаны ли квесты уже? нужно, чтобы при заходе в любую сцену дважды ни читались
	
	/// <summary>
	/// Does nothing while Settings.questOn is false. A matching slot that reaches its goal is
	/// refilled inside the loop, before later slots are checked.
	/// </summary>
	public static void QEvent(string ev, int amount=1){
		if (Settings.questOn){
			bool completed=false;
			for (int i=0;i<quests.Length;i++){
				if (quests[i].qEvent==ev){
					IncreaseProgress(i,amount);
				}
			}
			// This reset runs after the progress loop, so a "skipbonus" slot that also matched ev
			// loses the gain it just got.
			if (ev.Contains(" bonusinrow")){ //bonusinrow для квестов "skip bonusinrow #"
				for (int i=0;i<quests.Length;i++){
					if (quests[i].text.Contains("skipbonus")){
						quests[i].progress=0;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Because the test is &gt;=, an amount that overshoots the goal still completes the quest, and
	/// the excess is dropped when Complete sets progress to 0.
	/// </summary>
	private static void IncreaseProgress(int numb, int amount){
		quests[numb].progress+=amount;
		if (quests[numb].progress>=quests[numb].goal)
			Complete(numb);
	}
	
	public static void Save(){
		for (int i = 0; i<quests.Length;i++){
			// Only keys whose value changed are written. A number is compared with the default that
			// LoadsAll reads for its slot.
			if (PlayerPrefs.GetInt("Quest"+i+"Progress",0)!=quests[i].progress) PlayerPrefs.SetInt("Quest"+i+"Progress",quests[i].progress);
			if (PlayerPrefs.GetInt("Quest"+i+"Number",i)!=quests[i].number) PlayerPrefs.SetInt("Quest"+i+"Number",quests[i].number);
			if (PlayerPrefs.GetInt("Quest"+i+"Type",0)!=quests[i].type) PlayerPrefs.SetInt("Quest"+i+"Type",quests[i].type);
		}
	}
	
	/// <summary>
	/// Only type, number and progress are cleared, and only in memory. Text, event, goal and awards
	/// keep their values, and nothing is written until Save runs.
	/// </summary>
	public static void DeleteQuests(){
		for (int i = 0; i<quests.Length;i++){
			quests[i].progress=0;
			quests[i].number=0;
			quests[i].type=0;
		}
	}

	public static void ClearInonerunProgress(){
		for (int i=0;i<quests.Length;i++){
			if (quests[i].text.Contains("inonerun")){
				quests[i].progress=0;
			}
		}
	}

	public static void Complete(int numb, bool skip=false){
		int crystals=-1;
		int coins=-1;
		if (!skip){
			NewMenu.Instance.InformCompletedQuest(quests[numb].humanText);
			Settings.QuestComplete();
			crystals=quests[numb].goldQuestAward;
			coins=quests[numb].goldAward;
		}

		if (lastGivenSingleQuestNumber<(allQuests[0].Length-1)){
			SetNextSingleQuest(numb);
		}
		else{
			SetNextRegularQuest(numb);
		}

		quests[numb].progress=0;
		quests[numb].goal=int.Parse(quests[numb].text.Split(' ')[2]); 
		
		// This can call Complete again at once for the new quest, so completions can chain.
		VerifyIfQuestAlreadyCompleted(numb);
		Save();

		// The award is paid after the slot is refilled, so the "earn coin" event it raises can
		// count toward the new quest.
		if (!skip) PayAward(crystals,coins);
		
		NewMenu.Instance.UpdateCashLabels();
	}

	/// <summary>
	/// Pays an animal unlock award taken from PlanetSettings and leaves every quest slot unchanged.
	/// </summary>
	public static void CompleteAnimalQuest(int planetNumber, int animalNumber){
		int crystals=-1;
		int coins=-1;
		NewMenu.Instance.InformCompletedQuest("Unlock " + PlanetSettings.GetAnimalName(planetNumber, animalNumber));

		crystals = PlanetSettings.GetValue(planetNumber, animalNumber, "animal award crystals");
			
		coins = PlanetSettings.GetValue(planetNumber, animalNumber, "animal award coins");

		PayAward(crystals,coins);
		Save();
		NewMenu.Instance.UpdateCashLabels();
	}
	
	private static void VerifyIfQuestAlreadyCompleted(int number){ //проверяет, может ли квест быть завершён сразу после взятия 
		string qevent=quests[number].qEvent;
		// Only events containing "upgrade" are checked, and the word after the first space names
		// the bonus. Example: event "upgrade magnet" with goal 3 completes when that bonus is at
		// level 3 or higher. "allbonuses" needs every entry of Settings.BonusLevels to reach the
		// goal.
		if (qevent.Contains("upgrade")){
			int s=qevent.IndexOf(" ");
			string str = qevent.Substring(s+1) ;
			if (str!="allbonuses"){
				if (Settings.GetBonusLevel(str)>=quests[number].goal)
					Complete(number);
			}
			else{
				for (int i=0;i<Settings.BonusLevels.Length;i++){
					if (Settings.BonusLevels[i]<quests[number].goal) return;
				}
				Complete(number);
			}
		}
	}
	
	private static void PayAward(int crystals, int coins){
		if (crystals>0) Settings.ChangeCrystals(crystals);
		// Only positive values are paid, so -1 means no award of that kind. Coins also raise "earn
		// coin", which can complete other slots.
		if (coins>0) {Settings.ChangeCoins(coins); QEvent("earn coin",coins); Settings.IncreaseTotalRecordsProgress("TotalGolds",coins); }
	}

	private static void SetNextRegularQuest(int numIn3){
		int numberInQuests=0;
		string oldQEvent=quests[numIn3].qEvent;
		string nextQEvent=string.Empty;
		string nextQuestText=string.Empty;
		bool qAlreadyTaken=false;
		
		// Draws again while any slot, including the one being replaced, already tracks the same
		// event. The inner loop clears the flag on each pass that finds no match.
		do{
			// The regular list must contain an event that no slot holds, or this draw repeats
			// without end.
			numberInQuests=UnityEngine.Random.Range(0,allQuests[1].Length);
			nextQuestText=GetTextForQuest(1,numberInQuests);
			nextQEvent=GetQEvent(nextQuestText);
			for (int i = 0; i< quests.Length; i++){
				if (quests[i].qEvent==nextQEvent){
					qAlreadyTaken=true;
					break;
				}
				qAlreadyTaken=false;
			}
			
		}while (qAlreadyTaken);
		
		
		quests[numIn3].type=1;
		quests[numIn3].number=numberInQuests;
		quests[numIn3].text=nextQuestText;
		quests[numIn3].humanText=GetHumanTextForQuest(1,numberInQuests);
		quests[numIn3].qEvent=nextQEvent;
		
		SetQuestGoalAwardAndSkipPrice(nextQuestText,numIn3);
	}

	private static void SetNextSingleQuest(int numIn3){
		quests[numIn3].type=0;
		// The counter goes straight to PlayerPrefs below, not through Save.
		lastGivenSingleQuestNumber+=1;
		quests[numIn3].number=lastGivenSingleQuestNumber;
		
		quests[numIn3].text=GetTextForQuest(0,lastGivenSingleQuestNumber);
		quests[numIn3].humanText=GetHumanTextForQuest(0,lastGivenSingleQuestNumber);
		quests[numIn3].qEvent=GetQEvent(quests[numIn3].text);
		SetQuestGoalAwardAndSkipPrice(quests[numIn3].text,numIn3);
		PlayerPrefs.SetInt("LastGivenSingleQuestNumber",lastGivenSingleQuestNumber);
	}

	/// <summary>
	/// Example text "collect star 10 [5,100] skip gold 50": the third word gives goal 10, and the
	/// text after " skip " is "gold 50", so goldSkip is 50 and goldQuestSkip is -1. The bracket
	/// gives goldQuestAward 5, which is paid as crystals, and goldAward 100, which is paid as
	/// coins. "[5,]" makes goldAward -1. The skip part must come last, because everything after its
	/// first space is parsed as one number.
	/// </summary>
	private static void SetQuestGoalAwardAndSkipPrice(string text, int questNumIn3){
		quests[questNumIn3].goal= int.Parse( text.Split(' ')[2]); 
		
		string skipText = text.Substring(text.IndexOf(" skip ")+6);
		if (skipText.Contains("goldquest")){
			quests[questNumIn3].goldQuestSkip= int.Parse(skipText.Substring(skipText.IndexOf(" ")+1)); 
			quests[questNumIn3].goldSkip=-1;
		}
		else{
			quests[questNumIn3].goldSkip= int.Parse(skipText.Substring(skipText.IndexOf(" ")+1));
			quests[questNumIn3].goldQuestSkip=-1;
		}
		
		int startAwardInd = text.IndexOf("[");
		int endAwardInd = text.IndexOf(",");
		
		quests[questNumIn3].goldQuestAward= int.Parse(text.Substring(startAwardInd+1,endAwardInd-startAwardInd-1));
		
		int endAwardIndEnd=text.IndexOf("]");
		if ( endAwardIndEnd-endAwardInd>1)
			quests[questNumIn3].goldAward= int.Parse(text.Substring(endAwardInd+1, endAwardIndEnd-endAwardInd-1));
		else quests[questNumIn3].goldAward=-1;
	}
	
	private static float GetFProgress(int planet){
		// The cast happens before the division, so this is not integer division: a saved progress
		// of 3 with 12 lines gives 0.25.
		return (float)PlayerPrefs.GetInt("QuestLinePlanet"+planet+"Progress",0)/allQuests[planet].Length;

	}
	
	public static string GetQuestTextWithLeft(int number) //взять квест и сказать, сколько осталось
	{
		// Example: goal 10 with progress 4 ends in "6 left."
		return quests[number].humanText +" "+ (quests[number].goal - quests[number].progress) + " left.";
	}
	
	/// <summary>
	/// Moves the slot to the front and shifts the earlier slots down by one: with slots [A,B,C] and
	/// number 2, the result is [C,A,B]. Save then writes each quest under its new index.
	/// </summary>
	public static void ChangeOrder(int number)
	{
		quest whatMove = quests[number];
		for (int i=number;i>0;i--)
		{
			quests[i]=quests[i-1];
		}
		quests[0]=whatMove;
		Save();
	}
	
	private static string GetTextForQuest(int type, int number)
	{string text = allQuests[type][number];
		// Each line must contain "|"; the part before it is the machine text.
		return text.Remove(text.IndexOf("|"));
	}
	
	private static string GetHumanTextForQuest(int type, int number)
	{string text = allQuests[type][number];
		return text.Substring(text.IndexOf("|")+1);
	}
	
	private static string GetQEvent(string text)
	{
		// Keeps the first two words: "collect star 10 ..." gives "collect star". The text needs at
		// least two spaces.
		return text.Remove(text.IndexOf(" ",text.IndexOf(" ")+1));
	}

	public static void LoadsAll(){ //функция только загружает и вычитывает квесты, чтобы нам было отображать в меню
		// The lists live in static fields, so reading happens once per process, no matter how many
		// scenes call this.
		if (questsAlreadyReaded) return;
		// The "----------" divider separates the scripted section from the regular section; only
		// the first two sections are used.
		string[] lineByLine=((TextAsset)Resources.Load("Quest", typeof(TextAsset))).text.Split(new string[] {"----------"},  StringSplitOptions.RemoveEmptyEntries); //загрузили текст
		allQuests[0]=lineByLine[0].Split(new string[] {"\n"},  StringSplitOptions.RemoveEmptyEntries);
		allQuests[1]=lineByLine[1].Split(new string[] {"\n"},  StringSplitOptions.RemoveEmptyEntries); //разделили его на строки

		// Without a save, the three slots start as scripted quests 0, 1 and 2, and the last given
		// scripted quest defaults to 2 at the end, so the next one is 3.
		quests[0].number=PlayerPrefs.GetInt("Quest0Number",0); //ищем номер квеста и добавляем его в структуру 
		quests[1].number=PlayerPrefs.GetInt("Quest1Number",1);
		quests[2].number=PlayerPrefs.GetInt("Quest2Number",2);

		quests[0].progress=PlayerPrefs.GetInt("Quest0Progress",0);
		quests[1].progress=PlayerPrefs.GetInt("Quest1Progress",0);
		quests[2].progress=PlayerPrefs.GetInt("Quest2Progress",0);
			
		quests[0].type=PlayerPrefs.GetInt("Quest0Type",0);
		quests[1].type=PlayerPrefs.GetInt("Quest1Type",0);
		quests[2].type=PlayerPrefs.GetInt("Quest2Type",0);

		for (int i=0;i<quests.Length;i++) quests[i].text = GetTextForQuest(quests[i].type, quests[i].number);
		for (int i=0;i<quests.Length;i++) quests[i].humanText = GetHumanTextForQuest(quests[i].type, quests[i].number);
		for (int i=0;i<quests.Length;i++) quests[i].qEvent = GetQEvent(quests[i].text);

		for (int i=0;i<quests.Length;i++){
			string qtext=quests[i].text;
			
			quests[i].goal= int.Parse(qtext.Split(' ')[2]); //goal
			
			string skipText = qtext.Substring(qtext.IndexOf(" skip ")+6);
			if (skipText.Contains("goldquest")){
				quests[i].goldQuestSkip= int.Parse(skipText.Substring(skipText.IndexOf(" ")+1)); 
				quests[i].goldSkip=-1;
			}
			else{
				quests[i].goldSkip= int.Parse(skipText.Substring(skipText.IndexOf(" ")+1));
				quests[i].goldQuestSkip=-1;
			}
				
			
			int startAwardInd = qtext.IndexOf("[");
			int endAwardInd = qtext.IndexOf(",");
				
			quests[i].goldQuestAward= int.Parse(qtext.Substring(startAwardInd+1,endAwardInd-startAwardInd-1));
				
			int endAwardIndEnd=qtext.IndexOf("]");
			if (endAwardIndEnd-endAwardInd>1)
				quests[i].goldAward= int.Parse(qtext.Substring(endAwardInd+1, endAwardIndEnd-endAwardInd-1));
			else quests[i].goldAward=-1;
				

			// After this, text holds only the part before " [". Goal parsing in Complete still
			// works, because the goal is the third word.
			quests[i].text=qtext.Remove(qtext.IndexOf(" [")); //ищем текст самого квеста и добавляем его в структуру
		}

		lastGivenSingleQuestNumber=PlayerPrefs.GetInt("LastGivenSingleQuestNumber",2);
		questsAlreadyReaded=true;
	}
	
}
