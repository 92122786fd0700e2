/*
 * Runs the match clock. GameStart turns on the camera and UI, places the players, waits 2 s, hands
 * over control, starts a jump ball and then counts each quarter down one second at a time. When a
 * quarter ends it waits for any shot to finish, then either ends the game or runs the quarter
 * break, which resets the ball, switches courts and launches a new jump ball.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameLogic : MonoBehaviour {

    public InPlayManager inPlay;
    public UI_InGame inGameUI;

    int initGameTime = 60;
    int initQuaterCount = 4;

    // Use this for initialization
    void Start () {
        inGameUI = inPlay.root_InGameUI;
    }

    public void GameStart() {
        StartCoroutine(Co_GameStart());
    }

    IEnumerator Co_GameStart() {
        inPlay.gameViewCamera.gameObject.SetActive(true);
        inPlay.remainedGameTime = this.initGameTime;



        inGameUI.gameObject.SetActive(true);
        inGameUI.GameInfo_Init(this.initGameTime);
        inGameUI.GameInfo_Quater(0);
        inGameUI.Show_QuaterText(true, 0);

        inGameUI.PlayerText_SetUserTeamPosition(inPlay.userTeam, inPlay.gameViewCamera.camera);

        inPlay.GameStart_SetPlayerPosition();
        AndroidManager.instnace.StartText_ToAndroid();

        Input_Manager.Instance.GameStart();
        Sound_Manager.PlaySound_InGameBGM();

        yield return new WaitForSeconds(2f);
        inGameUI.DontShow_QuaterText(true);

        inPlay.GameStart_SetUserControll();

        // 점프볼 시작
        yield return StartCoroutine(Co_DelayJumpBall());

        StartCoroutine(Co_GameTimer());
    }

    IEnumerator Co_DelayJumpBall()
    {
        // After 0.5 s the state moves from READY to JUMP_BALL only if nothing else changed it in
        // the meantime, but the ball is launched either way.
        inPlay.playState = StateDictionary.PlayState.READY;
        yield return new WaitForSeconds(0.5f);
        if (inPlay.playState == StateDictionary.PlayState.READY)
        {
            inPlay.playState = StateDictionary.PlayState.JUMP_BALL;
        }

        Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_Start);
        inPlay.LaunchJumpBall(inPlay.ball.transform.position);
    }

    IEnumerator Co_GameTimer() {
        // The quarter count is read from InPlayManager each time the timer starts.
        initQuaterCount = InPlayManager.quaterCount;

        int timeSecond = this.initGameTime;
        int quaterCount = this.initQuaterCount;

        while (true) {
            // 하나씩 줄어들도록 함
            inGameUI.GameInfo_Time(timeSecond);
            inPlay.remainedGameTime = timeSecond;

            if (timeSecond <= 0) {
                quaterCount--;
                // Set one above the full quarter time so that the decrement at the bottom of the
                // loop shows a full initGameTime (60) for the next quarter.
                timeSecond = this.initGameTime + 1;
                inPlay.remainedGameTime = timeSecond;
                // 종료 시간이 되면 종료 처리. 먼저 슛 진행 중이면 기다린다.
                while(inPlay.ball.state == StateDictionary.BallState.SHOOTING_BALL || inPlay.isPlayingSpecialShootAni)
                {
                    yield return null;
                }

                // With 4 quarters, the first quarter's end leaves 3 and runs break 1; the fourth
                // quarter's end reaches 0 and finishes the game.
                if (quaterCount <= 0) {
                    break;
                }

                // 쿼터 타임 처리
                yield return StartCoroutine(Co_QuaterChange(initQuaterCount - quaterCount));
            } else if(timeSecond <= 5)
            {
                // The alarm sounds on each of the last five seconds, 5 down to 1.
                Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_AlarmCount);
            }

            float oneSecondTime = 0f;
            while (true) // 1초 지연
            {
                // A second only passes while enableGameTimer is set. Time.deltaTime is scaled, so
                // a time scale of 0 also stalls the clock.
                if (inPlay.enableGameTimer) {
                    oneSecondTime += Time.deltaTime;
                }
                if (oneSecondTime >= 1f)
                {
                    break;
                }

                yield return null;
            }
            timeSecond--;
        }
        Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_AlaramFinish);
        inPlay.GameFinish();
        inPlay.gameRule.GameRule_OffenseSecondClear();
    }

    IEnumerator Co_QuaterChange(int toQuater) {
        // The UI marks the end of the quarter just played (index toQuater - 1); after 3 s it
        // switches courts and announces quarter toQuater.
        inGameUI.Show_QuaterText(false, toQuater - 1);
        // The clock and UI game events are held for the break.
        inPlay.enableGameTimer = false;
        inPlay.gameRule.Quater_End();
        inPlay.ball.Set_QuaterEnd();
        UI_GameEvent.Instance.enableEvent = false;
        Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_Change);

        AndroidManager.instnace.QuaterEndText_ToAndroid();

        yield return new WaitForSeconds(3f);
        inPlay.Court_Change();

        inPlay.gameRule.Quater_Start();

        inGameUI.DontShow_QuaterText(false);
        inGameUI.Show_QuaterText(true, toQuater);
        inGameUI.GameInfo_Time(this.initGameTime);
        inGameUI.GameInfo_Quater(toQuater);
        inPlay.gameViewCamera.Set_Trans();
        AndroidManager.instnace.QuaterStartText_ToAndroid();

        yield return new WaitForSeconds(2f);
        inGameUI.DontShow_QuaterText(true);
        UI_GameEvent.Instance.enableEvent = true;

        // The new quarter opens with a jump ball, and the caller's one-second wait starts only
        // after it returns.
        yield return StartCoroutine(Co_DelayJumpBall());
    }
}
