/*
 * Moves the game camera. By default it glides along z to keep a fixed z offset from the ball; on
 * request it runs scripted moves for a dunk close-up or the end-of-game result view. isFollow
 * switches between the two: each scripted coroutine turns it off, and the dunk move turns it back
 * on through Set_Trans when it ends. curUserTeamGoal from InPlayManager decides which side of the
 * ball the camera keeps to and which preset angle it uses.
 */
using UnityEngine;
using System.Collections;

public class CameraControl : MonoBehaviour {

    public Transform ball;
    public float damp = 3.0f;
    public float distance;
    public Vector3 northtAngle;
    public Vector3 southAngle;
    public InPlayManager inPlay;

    Vector3 position;
    Quaternion rotation;

    private float prevDunkMoveTime = 0f;

    Vector3 initPos = Vector3.zero;

    // Use this for initialization
    void Start () {
        initPos = transform.localPosition;

        // A distance of zero is taken from the scene instead: the z gap between ball and camera at
        // start.
        if (distance == 0) {
            distance = ball.transform.position.z - transform.position.z;
        }

        rotation = Quaternion.Euler(northtAngle);
    }

    // Update is called once per frame
    public bool isFollow = true;
    void FixedUpdate () {
        if (!isFollow)
            return;

        // x is pinned to 0 and only z tracks the ball; y stays as it is.
        position = transform.position;
        position.x = 0;
        if (inPlay.curUserTeamGoal == StateDictionary.TeamID.SOUTH_TEAM)
        {
            position.z = ball.transform.position.z + distance;
        }
        else
        {
            position.z = ball.transform.position.z - distance;
        }

        // Smoothing: each step closes damp * deltaTime of the remaining gap, e.g. 3 * 0.02 = 6%
        // per physics step at a 0.02 s step.
        transform.position = Vector3.Lerp(transform.position, position, damp * Time.deltaTime);
	}

    /// <summary>
    /// Same target as FixedUpdate, but applied at once together with the side's preset angle, and
    /// following is switched back on.
    /// </summary>
    public void Set_Trans() {
        isFollow = true;
        position = transform.position;
        position.x = 0;
        
        if (inPlay.curUserTeamGoal == StateDictionary.TeamID.SOUTH_TEAM)
        {
            position.z = ball.transform.position.z + distance;
            rotation = Quaternion.Euler(southAngle);
        }
        else
        {
            position.z = ball.transform.position.z - distance;
            rotation = Quaternion.Euler(northtAngle);
        }

        transform.position = position;
        transform.localRotation = rotation;
    }

    /// <summary>
    /// The tutorial and lobby views fix the camera at set z values, keep x and y, and stop
    /// following.
    /// </summary>
    public void Set_TutorialCam() {
        isFollow = false;
        position = transform.position;
        position.z = 0.5291395f;
        transform.position = position;
    }

    public void Set_LobbyCam() {
        isFollow = false;

        position = transform.position;
        position.z = 6.751768f;
        transform.position = position;
    }

    public bool Start_DunkMove()
    {
        // Skips the move if the last one finished less than 20 real seconds ago; the
        // prevDunkMoveTime > 0 test lets the first call through. Returns whether the move started.
        if (((Time.realtimeSinceStartup - prevDunkMoveTime) < 20f) && (prevDunkMoveTime > 0))
            return false;

        StartCoroutine(Co_DunkMove(0.7f));

        return true;
    }

    public void Start_ResultMove(bool win, bool draw)
    {
        // Stopping every coroutine first also ends a running dunk move, so only the result move
        // drives the camera.
        StopAllCoroutines();

        StartCoroutine(Co_ResultMove(0.5f, win, draw));
    }

    IEnumerator Co_ResultMove(float speed, bool win, bool draw)
    {
        isFollow = false;

        Vector3 moveStartPos = transform.position;
        Vector3 moveEndPos = new Vector3(7f, 1.5f, 0);
        Vector3 lookTarget = new Vector3(0f, 1.5f, 0);

        // For the north side the end point is mirrored to x = -7; either way the camera ends
        // looking at the court centre at height 1.5.
        if (inPlay.curUserTeamGoal == StateDictionary.TeamID.NORTH_TEAM)
        {
            moveEndPos.x = (moveEndPos.x * -1);
        }

        float moveRate = 0f;

        var toLook = Quaternion.LookRotation(lookTarget - moveEndPos);
        var fromLook = transform.rotation;

        while (true)
        {
            if (inPlay.isShowingExitPopUp || inPlay.isShowingPausePopUp)
            {
            }
            else
            {
                // At speed 0.5 the move takes about 2 s of RealTime; while a popup shows, the
                // camera holds still and keeps its progress.
                moveRate = Mathf.Clamp(moveRate + RealTime.deltaTime * speed, 0f, 1f);

                transform.position = Vector3.Slerp(moveStartPos, moveEndPos, moveRate);
                transform.rotation = Quaternion.Lerp(fromLook, toLook, moveRate);

                if (moveRate >= 1f)
                {
                    moveRate = 0;
                    break;
                }
            }

            yield return null;
        }

        inPlay.root_InGameUI.Show_Result(win, draw);
    }

    IEnumerator Co_DunkMove(float speed)
    {
        isFollow = false;
        inPlay.enableThrow = false;

        Vector3 moveStartPos = transform.position;
        Vector3 moveEndPos = ball.position;
        // The close-up point sits on the x side opposite the ball, at 7 or -7 and 1.5 high, and
        // keeps the ball's z.
        if (moveEndPos.x < 0)
            moveEndPos.x = 7f;
        else
            moveEndPos.x = -7f;
        moveEndPos.y = 1.5f;

        float moveRate = 0f;

        // The camera stays still until the ball rises to 3.
        while (true)
        {
            if (ball.position.y >= 3f)
                break;
            yield return null;
        }

        // Game time stops here; the loops that follow advance on RealTime.deltaTime instead.
        Time.timeScale = 0f;

        var toLook = Quaternion.LookRotation(ball.transform.position - transform.position);
        var fromLook = transform.rotation;

        while (true)
        {
            // Turns toward the ball over about 0.5 s (rate 2).
            moveRate = Mathf.Clamp(moveRate + RealTime.deltaTime * 2f, 0f, 1f);

            transform.rotation = Quaternion.Lerp(fromLook, toLook, moveRate);

            if (moveRate >= 1f)
            {
                moveRate = 0;
                break;
            }

            yield return null;
        }

        while (true)
        {
            if (inPlay.isShowingExitPopUp || inPlay.isShowingPausePopUp)
            {
            }
            else
            {
                // Slides to the close-up point over about 1.4 s (speed 0.7) and faces the ball on
                // each frame.
                moveRate = Mathf.Clamp(moveRate + RealTime.deltaTime * speed, 0f, 1f);

                transform.position = Vector3.Slerp(moveStartPos, moveEndPos, moveRate);
                transform.forward = (ball.transform.position - transform.position);

                if (moveRate >= 1f)
                {
                    moveRate = 0;
                    break;
                }
            }

            yield return null;
        }

        // Game time resumes and the close-up holds for 1.5 s, pausing while popups show. The
        // camera then snaps back to its start point and follows again through Set_Trans.
        Time.timeScale = 1f;
        moveRate = 0f;

        while (true)
        {
            if (inPlay.isShowingExitPopUp || inPlay.isShowingPausePopUp)
            {
            }
            else
            {
                moveRate += RealTime.deltaTime;

                if (moveRate >= 1.5f)
                {
                    moveRate = 0;
                    break;
                }
            }

            yield return null;
        }

        Time.timeScale = 1f;
        prevDunkMoveTime = Time.realtimeSinceStartup;

        transform.position = moveStartPos;
        inPlay.enableThrow = true;
        Set_Trans();
    }

    /// <summary>
    /// Restores only the starting local position; rotation and isFollow keep their values.
    /// </summary>
    public void GameRestart()
    {
        transform.localPosition = initPos;
    }
}
