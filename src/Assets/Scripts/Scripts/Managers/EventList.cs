/*
 * Shows a scrolling log of game events in a fixed set of EventRegister slots. Public methods build
 * a message string, usually starting with the player name from GetPlayerName, with values wrapped
 * in bracketed hex colour tags closed by [-], and pass it to AddEvent. AddEvent breaks long text
 * into lines with Split, and EntryEvent pushes each line in at the top while older lines move one
 * slot down. The player name is cached in pName after the saved current profile is first looked
 * up. All slots are cleared on start, on reset and on return to the main menu.
 */
using UnityEngine;
using System.Collections.Generic;
using TelriTor;
using System.Xml;
public class EventList : OgreBehaviour {

	/// <summary>
	/// Per-line budget of word characters; the spaces between words are not counted.
	/// </summary>
	private const int maxLength = 50;
	public static EventList eventList;
	[SerializeField]
	private List<EventRegister> 		events;
	/// <summary>
	/// Never assigned in this class, so it stays 0 and each new line goes to the first slot.
	/// </summary>
	private int							index;
	
	//init with load profile event
	private string 						pName = string.Empty;
	
	
	public void Awake() {
		eventList = this;
	}
	
	public override void MainMenuBehaviour() {
		ResetEvent();
	}
	
	public override void ResetBehaviour() {
		ResetEvent();
	}
	
	public override void Start() {
		ResetEvent();
	}
	
	public void ResetEvent() {
		foreach(EventRegister e in events) {
			e.ResetEvent();
		}
	}
	
	private int GetLength(string str) {
		
		char[] arr = str.ToCharArray();
		return arr.Length;
	}
	
	private List<string> Split(string str) {
	
		List<string> splitedString = new List<string>();
		
		// Sums word lengths and closes a line once the sum passes maxLength; the closed line keeps
		// its trailing space, and a sum that passes the limit on the final word does not split.
		// Example: if the running total reaches 51 at the fourth of seven words, words one to four
		// form the first line and words five to seven the second. An empty string yields one empty
		// line.
		string[] arr = str.Split(' ');
		
		int count = 0;
		string tempStr = string.Empty;
		for(int i = 0; i < arr.Length; i++) {
			tempStr += arr[i];
			if(i != arr.Length - 1) {
				tempStr += " ";
			}
			count+= arr[i].Length;
			if(count > maxLength) {
				if(i != arr.Length - 1) {
					splitedString.Add(tempStr);
					tempStr = string.Empty;
				}
				count = 0;
			}
		}
		
		
		splitedString.Add(tempStr);		
		return splitedString;
	}
	
	private void AddEvent(string e, Color c) {
		int len = GetLength(e);
		
		List<string> splitedString = Split(e);
		
		for(int i = 0; i < splitedString.Count; i++) {
			EntryEvent(splitedString[i], c);
		}
	}
	
	private void EntryEvent(string e, Color c) {
		
		//Shift
		for(int i = events.Count - 1; i > 0; i--) {
			events[i].Trigger(events[i - 1].GetText(), c);				
		}
		
		//Set at first entry
		events[index].Trigger(e, c);
	}
	
	public void PushMessage(string str, Color c) {
		//If the string comes from an XML node, we need to read the "*" char
		//as the player name
		if(str.Contains("*")) {
			
			// Every "*" in the string is replaced, not only the first one.
			str = str.Replace("*", GetPlayerName());
		}
		

		AddEvent(str, c);
	}
	
	public void LoadProfileName() {
		pName = string.Empty;
		GetPlayerName();
	}
	
	public string GetPlayerName() {
		
		// Only the five profile slots are recognised. If the current profile matches none of them,
		// pName stays empty, an empty name is returned, and the save data is read again on the
		// next call.
		if(pName == string.Empty) {
			string apname = GameSave.LoadStrGameData(GameSave.DataType.CurrentProfile);
			if(apname.Equals(GameSave.DataType.Profile1.ToString())) {
				pName = GameSave.LoadStrGameData(GameSave.DataType.Profile1);
			}
			else if(apname.Equals(GameSave.DataType.Profile2.ToString())) {
				pName = GameSave.LoadStrGameData(GameSave.DataType.Profile2);
			}
			else if(apname.Equals(GameSave.DataType.Profile3.ToString())) {
				pName = GameSave.LoadStrGameData(GameSave.DataType.Profile3);
			}
			else if(apname.Equals(GameSave.DataType.Profile4.ToString())) {
				pName = GameSave.LoadStrGameData(GameSave.DataType.Profile4);
			}
			else if(apname.Equals(GameSave.DataType.Profile5.ToString())) {
				pName = GameSave.LoadStrGameData(GameSave.DataType.Profile5);
			}
		}

		return pName;
	}
	
	public void AddDropEvent(string item) {
		Color color = Color.white;
		string text = GetPlayerName() + " has dropped [00FF00]" + item +"[-]";
		AddEvent(text, color);
	}
	
	public void AddPurchaseEvent(string item) {
		Color color = Color.white;
		string text = GetPlayerName() + " has bought [00FF00]" + item + "[-]";
		AddEvent(text, color);
	}
	
	public void AddPlayerEvent(string dmg, Enemy e, bool optimal) {
		//Enemy name
		string enemyName = GetEnemyName(e);
		
		Color color = Color.white;
		string text = string.Empty;
		// optimal chooses between the green "heavy" wording and the red "reduced" wording.
		if(optimal) {
			text = GetPlayerName() + " dealt heavy [00FF00]" + dmg + "[-] damage to " + enemyName;
		}
		else {
			text = GetPlayerName() + " dealt reduced [FF0000]" + dmg + "[-] damage to " + enemyName;
		}

		AddEvent(text, color);
	}
	
	public void AddPlayerSpellEvent(string dmg, Enemy e, bool optimal) {
		//Enemy name
		string enemyName = GetEnemyName(e);
		
		Color color = Color.white;
		string text = string.Empty;
		if(optimal) {
			text = GetPlayerName() + " dealt heavy [00FF00]" + dmg + "[-] damage to " + enemyName;
		}
		else {
			text = GetPlayerName() + " dealt reduced [FF0000]" + dmg + "[-] damage to " + enemyName;
		}

		AddEvent(text, color);
	}
	
	public void AddCritEvent(string dmg, Enemy e, bool optimal) {
		//Enemy name
		Color color = Color.white;
		
		string enemyName = GetEnemyName(e);
		
		string text = string.Empty;
		text = GetPlayerName() + " dealt [FF0000] Critical Damage[-] of [FF0000]" + dmg + "[-] to " + enemyName;

		AddEvent(text, color);
	}

	public void AddPlayerPoisonEvent(float dmg) {
		Color color = Color.white;
		string text = string.Empty;

		text = GetPlayerName() + " was inflicted with [33F90E]" + dmg +" Poison Damage[-]";
		
		AddEvent(text, color);
	} 
	
	public void AddEnemyEvent(string dmg, Enemy e) {
		// Unlike the other enemy messages, a null enemy drops this message instead of showing
		// "Unknown".
		if(e == null) {
			return;
		}
		
		Color color = Color.white;
		string text = string.Empty;
		string enemyName = GetEnemyName(e);
		text = enemyName + " dealt [FF0000]" + dmg + "[-] damage to " + GetPlayerName();
		
		AddEvent(text, color);
	}
	
	public void ItemRoll(string str) {
		Color color = Color.white;
	
		string text = GetPlayerName() + " has rolled [0000FF]" + str + "[-]";
		
		AddEvent(text, color);	
	}
	
	public void ItemDestroyed(string str) {
		Color color = Color.white;
	
		string text = str + " has been destoyed by [F9F20E]Burn[-]";
		
		AddEvent(text, color);		
	}
	
	public void BurnDamage(Enemy e, float dmg) {
		
		string enemyName = GetEnemyName(e);
		Color color = Color.white;
	
		string text = enemyName + " was burnt for [F9F20E]" + dmg.ToString() + " damage[-]";
		
		AddEvent(text, color);
	}
	
	public void PoisonDamage(Enemy e, float dmg) {
		
		string enemyName = GetEnemyName(e);
		Color color = Color.white;
	
		string text = enemyName + " was poisonned for [33F90E]" + dmg.ToString() + " damage[-]";
		
		AddEvent(text, color);
	}
	
	public void Picked(string str, string from) {
		Color color = Color.white;
	
		string text = GetPlayerName() + " has picked [00FF00]" + str +"[-]";
		
		// The source is appended only when from is non-empty.
		if(from != string.Empty) {
			text = text + "from " + from;
		}
		
		AddEvent(text, color);
	}
	
	public void EnemyLooted(Enemy e) {
		string enemyName = GetEnemyName(e);

		Color color = Color.white;
	
		string text = GetPlayerName() + " has looted [00FF00]" + enemyName +"[-]";		
		
		AddEvent(text, color);
	}
	
	public void XpGained(string str, Enemy e) {
		
		string enemyName = GetEnemyName(e);

		Color color = Color.white;
	
		string text = GetPlayerName() + " has gained [00FF00]" + str +" xp [-] from " + enemyName;
		
		AddEvent(text, color);
	}
	
	public void XpGained(string str) {
		Color color = Color.white;
	
		string text = GetPlayerName() + " has gained [00FF00]" + str +" xp [-]";		
		
		AddEvent(text, color);
	}
	
	public void Consumed(string str, string from) {
		Color color = Color.white;
	
		string text = GetPlayerName() + " has [00FF00]" + str + "[-] from " + from;
		
		AddEvent(text, color);	
	}
	
	public void ChestOpen() {
		Color color = Color.white;
	
		string text = GetPlayerName() + " has opened a chest!";
		
		AddEvent(text, color);	
	}
	
	public void LeveledUp() {
		Color color = Color.white;
	
		string text = GetPlayerName() + " has ascended to [00FF00] Level "+PlayerProgression.progress.GetAsuraLevel().ToString()+" [-].";
		
		AddEvent(text, color);	
	}
	
	public void Spell(string str) {
		Color color = Color.white;
	
		string text = GetPlayerName() + " has casted [00FF00]" + str +"[-].";
		
		AddEvent(text, color);
	}
	
	public void ItemEquipped(string str) {
		Color color = Color.white;
	
		string text = GetPlayerName() + " has equipped [00FF00]" + str +"[-]";
		
		AddEvent(text, color);
	}
	
	public void ItemUsed(string str) {
		Color color = Color.white;
	
		string text = GetPlayerName() + " has used a [00FF00]" + str +"[-]";
		
		AddEvent(text, color);
	}
	
	public void RunePicked(string str, string hexColor) {
		Color color = Color.white;
		
		string text = GetPlayerName() + " has picked [" + hexColor + "]" + str  + "[-].";
		
		AddEvent(text, color);
		
	}
	
	public void Heal(int value) {
		string text = string.Empty;
			
		// Values of 100 or more are reported as a full restore.
		if(value >= 100) {
			text = GetPlayerName() + " has [00FF00] restored full health [-].";
		}
		else {
			text = GetPlayerName() + " has healed by [00FF00]" + value.ToString() + " hp[-].";
		}
		
		Color color = Color.white;
		AddEvent(text, color);
	}
	
	public void QuiverUse(string str) {
		Color color = Color.white;
		
		string text = string.Empty;
		// The string "1000" is reported as a full refill; any other value is printed as it is.
		if(str == "1000") {
			text = GetPlayerName() + " has restored [00FF00] all arrows[-].";
		}
		else {
			text = GetPlayerName() + " has restored [00FF00]" + str + " arrows[-].";
		}
		
		AddEvent(text, color);
	}
	
	public void AddPlayerEvasionEvent(Enemy e) {
		//Enemy name
		string enemyName = GetEnemyName(e);
		
		Color color = Color.white;
		string text = string.Empty;
		// A null enemy gives a message without a source, rather than the "Unknown" name that
		// GetEnemyName would supply.
		if(e != null) {
			text = GetPlayerName() + " has [00FF00] evaded damage from[-] " + enemyName;
		}
		else {
			text = GetPlayerName() + " has [00FF00] evaded damage[-]. ";
		}

		AddEvent(text, color);
	}
	
	//Unified add rune event
	public void AddRuneEvent(RuneManager.RuneType r, string moreText = "") {
		// The rune type is first passed through the upgrade check, and the type it returns selects
		// the XML node.
		r = RuneManager.rManager.GetUpgrade().UpgradeStatusCheck(r);
		
		Color color = Color.white;		
		XmlNode node = XMLManager.xmlManager.FetchStatusData(r.ToString());		
		string text = node.Attributes["eventText"].Value.ToString();
		//If additions are needed in the rune event, like a name, replace "*" char 
		//with the desired string
		if(text.Contains("*")) {
			text = text.Replace("*", moreText);
		}
		
		//Is needed for !!!Champ Spell
		if(text.Contains("#")) {
			text = text.Replace("#", GetPlayerName());
		}
		
		// A text that is empty or "-1" produces no log line.
		if(text != string.Empty && text != "-1") {
			AddEvent(text, color);
		}
	}
	
	
	// <Event Description>
	public void AddText(Statuses.Status status) {
		
		Color color = Color.white;
		XmlNode node = XMLManager.xmlManager.FetchStatusData(status.ToString());
		// Same XML lookup as AddRuneEvent, but "*" is filled with the player name and "#" is not
		// handled.
		string text = node.Attributes["eventText"].Value.ToString();
		
		if(text.Contains("*")) {
			text = text.Replace("*", GetPlayerName());
		}
		
		if(text != string.Empty && text != "-1") {
			AddEvent(text, color);
		}

	}
	
	
	private string GetEnemyName(Enemy e) {
		if(e == null) {
			return "Unknown";
		}
		
		
		// Bosses and champions show only their nickname; other enemies show "nickname (name)".
		if(e.IsBoss() || e.IsChamp()) {
			return e.GetNickName();
		}
		else {
			string enemyName = e.GetNickName() + " (" + e.GetName() + ")";
			return enemyName;
		}
	}
}
