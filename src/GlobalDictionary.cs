/*
 * Holds game-wide constants for timing, angles, scene numbers, Unity tags and layers, score and
 * fever tuning, character indices and notice texts. GetIndex and GetCharacterType translate
 * between the CharacterType enum and the zero-based character indices and undo each other for
 * every declared enum member. The attribute class defined first takes a Type in its constructor
 * and keeps nothing from it.
 */
using UnityEngine;
using System;


/// <summary>
/// Applying this attribute only marks a method; the constructor ignores its argument, so no type
/// information is stored on it.
/// </summary>
public sealed class MonoPInvokeCallbackAttribute : Attribute {
   public MonoPInvokeCallbackAttribute(Type type) { } 
} 


public class GlobalDictionary
{
	//Time intervals in second
	public const float frameInterval = 1.0f/60.0f;

	//Some math constants
	public const float TwoPI = Mathf.PI * 2.0f;
	public const float PI = Mathf.PI;
	public const float HalfPI = Mathf.PI * 0.5f;
	public const float QuarterPI = Mathf.PI * 0.25f;
	/// <summary>
	/// NearPI is three quarters of pi, about 2.356 radians, while HalfPI and QuarterPI are about
	/// 1.571 and 0.785.
	/// </summary>
	public const float NearPI = Mathf.PI * 0.75f;

	//unity3d scene names
	public const int GameTitleLoadLevel = 0;
	public const int LobbyLoadLevel = 1;
	public const int SinglePlayLoadLevel = 2;
	public const int MultiPlayMatchingLoadLevel = 3;
	public const int MultiPlayLoadLevel = 4;
	public const int SinglePlayResultLevel = 5;
	public const int MultiPlayResultLevel = 6;

	//Tags used for Unity components
	public const string PLAYER_TAG = "Player";
	/// <summary>
	/// Tag strings have to equal tags defined in the Unity project exactly, including case, for tag
	/// checks against them to match.
	/// </summary>
	public const string BALL_TAG = "Ball";
	public const string SPACE_SHIP_TAG = "SpaceShip";
	public const string GROUND_TAG = "Ground";
	
	//Unity render layers
	public const int ComboUILayer = 8;
	/// <summary>
	/// Unity reserves layers 0 to 7, so 8 and 9 are the first two user layers; these numbers refer
	/// to whatever layers the project defines in those slots.
	/// </summary>
	public const int GameGUILayer = 9;

	//Score and Combo
	public const int SCORE_COMBO_NORMAL = 10;
	public const int SCORE_COMBO_IMPACT = 100;
	public const int SCORE_COMBO_FACTOR = 5;
	public const int SCORE_COMBO_BONUS_7_UNDER = 100;
	public const int SCORE_COMBO_BONUS_7_OVER = 1000;

	//Fever
	public const int MAX_FEVER_GUAGE = 100;
	public const float FEVER_TIME = 15.0f;
	public const int FEVER_NORMAL = 2;
	public const int FEVER_IMPACT = 2;
	public const int FEVER_COUNT_ATTACK = 10;
	public const int FEVER_COMBO_BONUS_7_UNDER = 5;
	public const int FEVER_COMBO_BONUS_7_OVER = 10;

	//Character indicies
	public const int ALIEN_INDEX = 0;
	public const int CRISTIANO_RONALDO_INDEX = 1;
	public const int LIONEL_MESSI_INDEX = 2;
	public const int IKER_CASILLAS_INDEX = 3;
	public const int MARIO_GOTZE_INDEX = 4;
	public const int LEE_CHUNG_YONG_INDEX = 5;
	public const int VICTOR_MOSES_INDEX = 6;
	public const int RADAMEL_FALCAO_INDEX = 7;
	public const int WU_LEI_INDEX = 8;
	public const int STEPHAN_EL_SHAARAWY_INDEX = 9;
	public const int LANDON_DONOVAN_INDEX = 10;
	public const int ALEKANDR_KERZHAKOV_INDEX = 11;
	public const int OSCAR_DOS_SANTOS_INDEX = 12;
	public const int WAYNE_ROONEY_INDEX = 13;
	public const int UNKNOWN_FRIEND_INDEX = 14;
	/// <summary>
	/// The same -1 that GetIndex returns for NONE or any undeclared enum value, outside the valid
	/// range 0 to 14.
	/// </summary>
	public const int UNKNOWN_INDEX = -1;

	//Character types
	public enum CharacterType
	{
		/// <summary>
		/// Because NONE takes 0, each character's enum value is one higher than its index constant,
		/// for example LIONEL_MESSI is 3 while LIONEL_MESSI_INDEX is 2, so casting directly between
		/// them is off by one.
		/// </summary>
		NONE = 0,
		ALIEN = 1,
		CRISTIANO_RONALDO = 2,
		LIONEL_MESSI = 3,
		IKER_CASILLAS = 4,
		MARIO_GOTZE = 5,
		LEE_CHUNG_YONG = 6,
		VICTOR_MOSES = 7,
		RADAMEL_FALCAO = 8,
		WU_LEI = 9,
		STEPHAN_EL_SHAARAWY = 10,
		LANDON_DONOVAN = 11,
		ALEKANDR_KERZHAKOV = 12,
		OSCAR_DOS_SANTOS = 13,
		WAYNE_ROONEY = 14,
		UNKNWON_FRIEND = 15
		//Unknown player
	}

	//Character types to index
	public static int GetIndex(CharacterType type)
	{
		// Each named character returns its index constant, for example WU_LEI (9) gives 8; NONE
		// has no case and, like any undeclared integer cast to this enum, falls to default and
		// returns -1.
		switch(type)
		{
			case CharacterType.ALIEN:
				return ALIEN_INDEX;
			case CharacterType.CRISTIANO_RONALDO:
				return CRISTIANO_RONALDO_INDEX;
			case CharacterType.LIONEL_MESSI:
				return LIONEL_MESSI_INDEX;
			case CharacterType.IKER_CASILLAS:
				return IKER_CASILLAS_INDEX;
			case CharacterType.MARIO_GOTZE:
				return MARIO_GOTZE_INDEX;
			case CharacterType.LEE_CHUNG_YONG:
				return LEE_CHUNG_YONG_INDEX;
			case CharacterType.VICTOR_MOSES:
				return VICTOR_MOSES_INDEX;
			case CharacterType.RADAMEL_FALCAO:
				return RADAMEL_FALCAO_INDEX;
			case CharacterType.WU_LEI:
				return WU_LEI_INDEX;
			case CharacterType.STEPHAN_EL_SHAARAWY:
				return STEPHAN_EL_SHAARAWY_INDEX;
			case CharacterType.LANDON_DONOVAN:
				return LANDON_DONOVAN_INDEX;
			case CharacterType.ALEKANDR_KERZHAKOV:
				return ALEKANDR_KERZHAKOV_INDEX;
			case CharacterType.OSCAR_DOS_SANTOS:
				return OSCAR_DOS_SANTOS_INDEX;
			case CharacterType.WAYNE_ROONEY:
				return WAYNE_ROONEY_INDEX;
			case CharacterType.UNKNWON_FRIEND:
				return UNKNOWN_FRIEND_INDEX;
			default:
				return -1;
		}
	}

	//Character index to type
	public static CharacterType GetCharacterType(int index)
	{
		// Reverses GetIndex: 0 to 14 map back to their characters and any other number, including
		// -1, gives NONE, so GetCharacterType(GetIndex(t)) returns t for every declared member.
		// Adding a character means changing the index constant, the enum and both switches
		// together.
		switch(index)
		{
			case 0:
				return CharacterType.ALIEN;
			case 1:
				return CharacterType.CRISTIANO_RONALDO;
			case 2:
				return CharacterType.LIONEL_MESSI;
			case 3:
				return CharacterType.IKER_CASILLAS;
			case 4:
				return CharacterType.MARIO_GOTZE;
			case 5:
				return CharacterType.LEE_CHUNG_YONG;
			case 6:
				return CharacterType.VICTOR_MOSES;
			case 7:
				return CharacterType.RADAMEL_FALCAO;
			case 8:
				return CharacterType.WU_LEI;
			case 9:
				return CharacterType.STEPHAN_EL_SHAARAWY;
			case 10:
				return CharacterType.LANDON_DONOVAN;
			case 11:
				return CharacterType.ALEKANDR_KERZHAKOV;
			case 12:
				return CharacterType.OSCAR_DOS_SANTOS;
			case 13:
				return CharacterType.WAYNE_ROONEY;
			case 14:
				return CharacterType.UNKNWON_FRIEND;
			default:
				return CharacterType.NONE;
		}
	}

	//Notice Dialogs
	public const string NOTICE_GROUP_PLAY_NOT_SUPPORTED = "GroupPlay is not supported.\n Samsung mobile device with \nAndroid 4.3 required for Group Play.";
	public const string NOTICE_GROUP_PLAY_CONNECTING = "GroupPlay is connecting...";
	public const string NOTICE_GROUP_PLAY_DISCONNECTED = "GroupPlay Disconnected.";
	public const string NOTICE_EXIT = "Are you sure you want to exit?";
	public const string NOTICE_OPPONENT_LEFT = "GroupPlay Disconnected.\nThe opponent has left the match.";
	public const string NOTICE_REGISTRATION_NETWORK_PROBLEM = "There was a problem with the network.\n";
	/// <summary>
	/// The doubled line break leaves a blank line between the first word and the reason when shown.
	/// </summary>
	public const string NOTICE_BAD_NETWORKING = "Paused\n\nNetwork is unstable.";
}
