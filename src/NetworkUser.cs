using UnityEngine;

public class NetworkUser : ScriptableObject {
	/*контрольная сумма userMask = ( (friend*64 +top*32 +hideavatar*16 +tournament*8) 
	*(min(leavel,100)+ceil(string perc top)) +min(kill,100)+max(death,100)*2 +max(score,1000000)/1000 +10000000000 )
	*(nextEnemy+1000000) +( (max(tournamentKill,100)+tournamentScore/1000) *100000000 ) */
	public int mask = 0;
	public Texture2D photo;
	
	public string uid = string.Empty; //uid пользователя
	public string first_name = "first_name"; //имя пользователя
	public string last_name = "---"; //фамилия пользователя
	public string full_name = "full_name"; //полное имя пользователя
	public string photo_url = string.Empty; //адрес фотографии пользователя	
	
	public bool friend = false;
	public bool top = false;
	public bool tournament = false;
	public bool hideavatar = false;
	public int leavel;
	public string score = "0";
	public string kill = "0";
	public string death = "0";
	public string tournament_score = "0";
	public string tournamentKill = "0";
	public int nextEnemy = 0;
	
	//---------------------------------
	
	public Texture2D GetAvatar() {
		return photo;			
	}	
}
