/// <summary>
/// One quest slot: its place in the quest file (type is the section, number the line), the progress
/// towards goal, the skip prices and awards (-1 where none), and its texts; qEvent is the event that
/// advances it.
/// </summary>
public struct quest {
	public int number;
	public int progress;
	public int type;
	public int goal;
	public int goldSkip;
	public int goldQuestSkip;
	public int goldAward;
	public int goldQuestAward;
	public string text;
	public string humanText;
	public string qEvent;
}
