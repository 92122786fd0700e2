/*
 * Scales each player's skill values by one of three difficulty presets set in the inspector.
 * Set_Difficult picks the preset by mode, and Set_TableInfo applies it to the team's guard,
 * forward and center, then adds a fixed bonus or penalty per mode on steals and blocks.
 */
using UnityEngine;

[System.Serializable]
public class DifficultTableInfo {

    public float blockProbability    = 1f; // block success table
    public float stealInterval       = 1f; // player steal time reduction
    public float stealSuccess        = 1f; // player steal success
    public float speed               = 1f; // com speed
    public float shootSuccess        = 1f; // player shootsuccess

    public float userStealSuccess    = 1f; // user steal success
    public float userStealAngle      = 1f; // user steal success angle
    public float userShootSuccess    = 1f; // user shootsuccess
}

[System.Serializable]
public class DifficultTableSet {
    public DifficultTableInfo guard = new DifficultTableInfo();
    public DifficultTableInfo forward = new DifficultTableInfo();
    public DifficultTableInfo center = new DifficultTableInfo();
}

public class DifficultTable : MonoBehaviour {

    public DifficultTableInfo easy;
    public DifficultTableInfo normal;
    public DifficultTableInfo hard;

    /// <summary>
    /// Modes other than Easy, Normal and Hard leave the team unchanged.
    /// </summary>
    public void Set_Difficult(Team team, StateDictionary.DifficultMode mode) {
        DifficultTableInfo info = null;

        if (mode == StateDictionary.DifficultMode.Easy) {
            info = easy;
        } else if (mode == StateDictionary.DifficultMode.Normal){
            info = normal;
        } else if (mode == StateDictionary.DifficultMode.Hard){
            info = hard;
        }

        if ( info != null ) {
            Set_TableInfo(info, team.guard, mode);
            Set_TableInfo(info, team.forward, mode);
            Set_TableInfo(info, team.center, mode);
        }
    }
    
    /// <summary>
    /// Most values are multiplied into the player's current ones, so applying a table twice
    /// compounds it.
    /// </summary>
    void Set_TableInfo(DifficultTableInfo info, PlayerInfo player, StateDictionary.DifficultMode mode) {
        player.blockProbability                *= info.blockProbability;
        // The interval factor is 2 minus the table value: 0.8 makes the steal interval 20% longer,
        // and 1.2 makes it 20% shorter.
        player.stealTryIntervalTime            *= (1f + (1f - info.stealInterval));
        player.stealSuccessProbability         *= info.stealSuccess;       
        player.movingControl.forwardSpeed      *= info.speed;
        player.movingControl.dribbleSpeed      *= info.speed;
        player.shootProbability                *= info.shootSuccess;

        player.stealUserSuccessProbability     *= info.userStealSuccess;
        // The steal angle is kept between 0 and 179.
        player.stealUserSuccessAngle = Mathf.Clamp(player.stealUserSuccessAngle * info.userStealAngle, 0f, 179f);
        // The user shot value is mirrored around 1 and assigned rather than multiplied: 1.2 gives
        // 0.8 and 0.7 gives 1.3.
        if (info.userShootSuccess > 1f) {
            player.shootUserProbability = 1f - (info.userShootSuccess - 1f);
        } else if (info.userShootSuccess < 1f){
            player.shootUserProbability = 1f + (1f - info.userShootSuccess);
        } else {
            player.shootUserProbability = 1f;
        }


        // 공격 수비 성공률 난이도 추가
        float stealValue = 1f;
        float blockValue = 1f;
        if (mode == StateDictionary.DifficultMode.Easy) {
            stealValue = 1.4f;
            blockValue = 0.6f;
        } else if(mode == StateDictionary.DifficultMode.Hard){
            stealValue = 0.6f;
            blockValue = 1.4f;
        }

        // Easy makes the steal interval 40% longer and cuts steal success and block chance to 60%;
        // Hard does the reverse; Normal leaves them. E.g. Easy with a table block value of 0.8
        // leaves 0.8 * 0.6 = 0.48 of the original block chance.
        player.stealTryIntervalTime        *= stealValue;
        player.stealSuccessProbability     *= blockValue;
        player.blockProbability            *= blockValue;
    }
}
