/*
 * Drives the player character: it swims toward the touch point along one axis, follows a fixed
 * order of scripted moves at the start and end, and can trigger extra letters when it lingers near
 * the outer edge. Update checks the outer edge zone, then runs the _playerState step. The order is
 * START (move to startPos), MOVE (follow touch), FINISH after FinishLevel (move to
 * neededPosition), an animation, MOVETOFINAL (leave the screen), then NOTHING and a delayed end
 * event. Start must call InitializeParams before GetScreenBorders, which needs the camera sizes,
 * and both before EnableCameraFollowing, which needs _screenBorderX. Touch input also keeps
 * SwimCatchLogic.isPlayerActive set for six seconds after each press.
 */
namespace SuperABC.MiniGames.SwimCatch {
using UnityEngine;
using System.Collections;

using HutongGames.PlayMaker;

public class SwinCatchPlayerControl : MonoBehaviour
{
    public bool freezeX;
    public bool freezeY;
    public float freezeZPos;

    public float spd;
    public float minDistanceToPoint;

    /// <summary>
    /// Target for the FINISH move. It is set from outside this class.
    /// </summary>
    public Vector3 neededPosition;
    public Vector3 instantiatePos;
    public Vector3 startPos;

    [HideInInspector]
    public float playerBorderX;

    [HideInInspector]
    public float playerBorderY;

    private PlayerControlState _playerState;

    private Vector3 _finalPos;
    private Vector3 _deltaPos;
    private Vector3 _newPos;
    private Vector3 _oldPos;

    private Vector2 _screenWidth;
    private Vector2 _screenHeight;

    private float _cameraWidth;
    private float _cameraHeight;

    private float _screenBorderX;
    private float _screenBorderY;

    private bool _camMoveToOrigin = false;
    private bool _isVertical = false;

    private Transform _mainCameraTransform;

    /// <summary>
    /// Cleared while a LazyInstantiater delay is pending, and set again when that coroutine
    /// completes or is stopped.
    /// </summary>
    private bool _isReadyToInstantiate = true;

    #region Consts
    /// <summary>
    /// Divisor that widens or narrows a border by 5%.
    /// </summary>
    private const float _screenPercent = 20f;

    private const string endGameEvent = "Minies/EndGame";
    #endregion

    #region Coroutines
    private Coroutine lazySetterCoroutine;
    private Coroutine instantiaterCoroutine;
    #endregion

    void Awake()
    {
        // The letter spawner's axis is the opposite of this component's freezeY.
        SwimCatchLogic.Instance.freezeX = !freezeY;

        // The component removes itself in any scene other than these two.
        if (Application.loadedLevelName != "_MiniGames#SwimCatchCopy" &&
            Application.loadedLevelName != "_MiniGames#SwimCatch")
            Destroy(this);
    }

    void Start()
    {
        InitializeParams();
        GetScreenBorders();

        EnableCameraFollowing();

         PlayMakerFSM.BroadcastEvent("LastGame/CharacterCreated");
    }

    void Update()
    {
        // The flag is cleared while a delayed spawn is pending, so the border check cannot start a
        // second spawn coroutine meanwhile, but still cancels the pending one.
        OnPlayerOutsideBorder();

        switch (_playerState)
        {
            case PlayerControlState.START: MoveToStart(); break;
            case PlayerControlState.MOVE: FollowMouse(); break;
            case PlayerControlState.FINISH: MoveToFinish(); break;
            case PlayerControlState.MOVETOFINAL: MoveToFinal(); break;
            case PlayerControlState.NOTHING: break;
        }

        if (_camMoveToOrigin)
            ResetCam();
    }

    private void InitializeParams()
    {
        var backgroundMover = FindObjectOfType<MoverUVCoords>();

        // The character prefab's name with "(Clone)" stripped selects its parameters. The same
        // stripped name is used again in GetScreenBorders and FinishLevel.
        transform.localScale = SwimCatchCharacterParams.GetScale(name.Replace("(Clone)", string.Empty), transform);

        // This runs once per instance. The same threshold then governs arrival checks and the
        // smallest touch offset that moves the character.
        minDistanceToPoint += 18;

        _oldPos = transform.position;
        _newPos = _oldPos;

        _cameraHeight = Camera.main.orthographicSize;
        _cameraWidth = Camera.main.aspect * _cameraHeight;
        _mainCameraTransform = Camera.main.transform;

        // A frozen x means the character moves vertically. The background scroll arguments swap
        // accordingly.
        if (freezeX)
        {
            _isVertical = true;
            backgroundMover.StartMove(300, 0);
        }
        else
        {
            _isVertical = false;
            backgroundMover.StartMove(0, 300);
        }

        transform.position = instantiatePos;

        _playerState = PlayerControlState.START;

        // Tells HandHelper the movement axis.
        HandHelper.Instance.IsVerticalMove = _isVertical;
    }

    private void EnableCameraFollowing()
    {
        var cameraFollower = Camera.main.gameObject.GetComponent<CameraFollowerController>();

        // Reuses a follower already on the camera or adds one.
        if (!cameraFollower)
            cameraFollower = Camera.main.gameObject.AddComponent<CameraFollowerController>();

        cameraFollower.target = gameObject.transform;
        // Depends on GetScreenBorders having run. For example, _screenBorderX 1950 gives a left
        // limit of −1750 and a right limit of 1650.
        cameraFollower.xLeftPosition = -(int)_screenBorderX + 200;
        cameraFollower.xRightPosition = (int)_screenBorderX - 300;
        cameraFollower.enabled = true;

        // The camera follows only along the axis the character can move on.
        cameraFollower.xMove = freezeY;
        cameraFollower.yMove = freezeX;
    }

    public void FinishLevel()
    {
        _playerState = PlayerControlState.FINISH;

        // The sound key combines the current language string and the character's stripped name.
        var pathToLocKey = string.Format("Words/{0}/{1}", GlobalSingletonBehaviour<AppState>.instance.currentLangStr, name.Replace("(Clone)", string.Empty));

        Beldero.Utils.Audio.PlaySound(pathToLocKey);
    }

    public void OnFinishFinalAnimation()
    {
        _playerState = PlayerControlState.MOVETOFINAL;

        // The exit point mirrors the spawn point along the movement axis and pushes it further
        // out. For a vertical mover spawned at x −1500, the exit x is 1500 + 1000 = 2500.
        if (_isVertical)
            _finalPos = new Vector3(instantiatePos.x * -1 + 1000, instantiatePos.y, instantiatePos.z);
        else
            _finalPos = new Vector3(instantiatePos.x, instantiatePos.y * -1 + 300, instantiatePos.z);
    }

    private void MoveToFinal()
    {
        // Moves at three times the base speed. On arrival the state becomes NOTHING before the
        // one-second LazyFinish starts, so the coroutine starts only once.
        transform.position = Vector3.MoveTowards(transform.position, _finalPos, spd * 3f * Time.deltaTime);

        var distance = (transform.position - _finalPos).magnitude;

        if (distance < minDistanceToPoint)
        {
            _playerState = PlayerControlState.NOTHING;

            StartCoroutine(LazyFinish());
        }
    }

    private void MoveToStart()
    {
        // Half speed for the entry swim. Touch following begins only once the character is within
        // minDistanceToPoint of startPos.
        transform.position = Vector3.MoveTowards(transform.position, startPos, (spd * 0.5f) * Time.deltaTime);

        var distance = (transform.position - startPos).magnitude;

        if (distance < minDistanceToPoint)
            _playerState = PlayerControlState.MOVE;
    }

    private void MoveToFinish()
    {
        transform.position = Vector3.MoveTowards(transform.position, neededPosition, (spd * 1.5f) * Time.deltaTime);

        var distance = (transform.position - neededPosition).magnitude;

        if (distance < minDistanceToPoint)
        {
            // Setting the state before the animation keeps MoveToFinish from re-triggering it on
            // later frames; the animation's end starts MOVETOFINAL once the exit point is set.
            _playerState = PlayerControlState.NOTHING;

            GetComponent<SwinCatchPlayerAnimation>().CorrectAnimationPlayWithAction(OnFinishFinalAnimation);
        }
    }

    private void FollowMouse()
    {
        GetTouchPosition();

        _oldPos = transform.position;
        // _newPos equals the current position unless the screen is pressed, so without input the
        // offset is zero and nothing moves.
        _deltaPos = _newPos - _oldPos;

        if (freezeX)
            _deltaPos.x = 0;

        if (freezeY)
            _deltaPos.y = 0;

        // The depth of the touch point from ScreenToWorldPoint is discarded, so only the movement
        // axis drives the step.
        _deltaPos.z = 0;

        // Touch targets in the two top corners, 300 units inside each edge, are ignored. For
        // example, half-height 1000 and half-width 1500 reject targets with |x| > 1200 and y >
        // 700.
        var newCameraWidth = _cameraWidth - (300);
        var newCameraHeight = _cameraHeight - (300);

        if ((_newPos.x < -newCameraWidth && _newPos.y > newCameraHeight) || 
            (_newPos.x > newCameraWidth && _newPos.y > newCameraHeight))
        {
            return;
        }

        MoveToNewPos();
    }

    private void GetTouchPosition()
    {
        _newPos = transform.position;

        if (InputMT.GetMouseButton(0) || InputMT.GetMouseButtonDown(0))
        {
            // Each press restarts the six-second timer. isPlayerActive stays true until six
            // seconds pass without touching.
            if (lazySetterCoroutine != null)
                StopCoroutine(lazySetterCoroutine);

            _newPos = Camera.main.ScreenToWorldPoint(InputMT.mousePosition);

            HandHelper.Instance.RestartCoroutine();

            lazySetterCoroutine = StartCoroutine(LazySetter(6f));
        }
    }

    private void ResetCam()
    {
        var vector3Center = new Vector3(0, 1, -10000);

        // Moves the camera back toward the origin view at 450 units per second and clears the flag
        // on arrival.
        _mainCameraTransform.position = Vector3.MoveTowards(_mainCameraTransform.position, vector3Center, 450f * Time.deltaTime);

        var distance = (_mainCameraTransform.position - vector3Center).magnitude;

        if (distance < minDistanceToPoint)
            _camMoveToOrigin = false;
    }

    private void ScreenPercentDistance()
    {
        var screenPoint = Camera.main.WorldToScreenPoint(transform.position);

        if (_isVertical)
        {
            if (screenPoint.y < _screenHeight.x - 50 && screenPoint.y > _screenHeight.y + 50)
                _camMoveToOrigin = true;

            else if (screenPoint.y > _screenHeight.x)
            {
                _camMoveToOrigin = false; //запрещаем возвращать камеру назад

                var camPos = _mainCameraTransform.position;

                if (camPos.y <= _screenBorderY)
                    _mainCameraTransform.position += new Vector3(0, 9, 0); //двигаем камеру в сторону предельного края экрана
            }
            else if (screenPoint.y < _screenHeight.y)
            {
                _camMoveToOrigin = false; //запрещаем возвращать камеру назад

                var camPos = _mainCameraTransform.position;

                if (camPos.y >= -_screenBorderY)
                    _mainCameraTransform.position -= new Vector3(0, 9, 0); //двигаем камеру в сторону предельного края экрана
            }
        }
        else
        {
            if (screenPoint.x < _screenWidth.x + 50 && screenPoint.x > _screenWidth.y - 50)
                _camMoveToOrigin = true;

            else if (screenPoint.x > _screenWidth.x)
            {
                _camMoveToOrigin = false; //запрещаем возвращать камеру назад

                var camPos = _mainCameraTransform.position;

                if (camPos.x <= _screenBorderX)
                    _mainCameraTransform.position += new Vector3(9, 0, 0); //двигаем камеру в сторону предельного края экрана
            }
            else if (screenPoint.x < _screenWidth.y)
            {
                _camMoveToOrigin = false; //запрещаем возвращать камеру назад

                var camPos = _mainCameraTransform.position;

                if (camPos.x >= -_screenBorderX)
                    _mainCameraTransform.position -= new Vector3(9, 0, 0); //двигаем камеру в сторону предельного края экрана
            }
        }
    }

    private void MoveToNewPos()
    {
        // Offsets no larger than minDistanceToPoint are ignored, which keeps the character from
        // jittering around the finger.
        if (Mathf.Abs(_deltaPos.magnitude) > minDistanceToPoint)
        {
            // The offset is normalized and scaled to a fixed speed. For example, spd 500 and a
            // 0.02 s frame give 500 × 0.7 × 0.02 = 7 units per frame toward the touch.
            _deltaPos = _deltaPos / (Mathf.Abs(_deltaPos.magnitude)) * spd * 0.7f * Time.deltaTime;

            var currentPos = transform.position + _deltaPos;

            // A non-zero freezeZPos pins depth. Zero keeps the current z.
            currentPos.z = (System.Math.Abs(freezeZPos) > 0) ? freezeZPos : transform.position.z;

            CharacterMaxPosLimitation(currentPos);
        }
    }

    private void CharacterMaxPosLimitation(Vector3 currentPos)
    {
        // The whole step is rejected rather than clamped, so the character stops just inside the
        // limit.
        if (_isVertical)
        {
            if (currentPos.y < playerBorderY && currentPos.y > -playerBorderY)
                transform.position = currentPos;
        }
        else
        {
            if (currentPos.x < playerBorderX && currentPos.x > -playerBorderX)
                transform.position = currentPos;
        }
    }

    private void GetScreenBorders()
    {
        var charMeshSizeBounds = Assets.Scripts.Lornetra.GetBoundsSize.Instance.GetBounds(transform);
        var charName = name.Replace("(Clone)", string.Empty);

        Vector2 maxStarPos = Vector2.zero;

        // SetCorrectBordersForCharacter fills maxStarPos.
        SwimCatchCharacterParams.SetCorrectBordersForCharacter(charName, out maxStarPos, _cameraHeight, _cameraWidth, charMeshSizeBounds);

        // Example with maxStarPos.x 2000 and half-width 1500: newCameraWidth = 2000 − 100 = 1900,
        // _screenBorderX = 2000 + 100 − 150 = 1950, and playerBorderX = 750 + 1900 + 100 = 2750.
        var newCameraHeight = maxStarPos.y - (maxStarPos.y / _screenPercent);
        var newCameraWidth = maxStarPos.x - (maxStarPos.x / _screenPercent);

        _screenBorderX = maxStarPos.x + (maxStarPos.x / _screenPercent) - 150;
        _screenBorderY = maxStarPos.y + (maxStarPos.y / _screenPercent) - 150;

        playerBorderX = (_cameraWidth / 2f) + (newCameraWidth) + 100;
        playerBorderY = (_cameraHeight / 2f) + (newCameraHeight) + 100;

        _screenHeight = new Vector2((Screen.height + 200) / 2, (Screen.height - 200) / 2);
        _screenWidth = new Vector2((Screen.width + 200) / 2, (Screen.width - 200) / 2);
    }

    private void OnPlayerOutsideBorder()
    {
        // A horizontal mover uses a spawn zone from _screenBorderX + 300 out to playerBorderX on
        // each side. In the example that is 2250 < |x| < 2750. A vertical mover uses
        // _screenBorderY + 200 instead.
        if (freezeY)
        {
            if ((transform.position.x > (_screenBorderX + 300) && transform.position.x < playerBorderX) || 
                (transform.position.x < -(_screenBorderX + 300) && transform.position.x > -playerBorderX)) 
            {
                // While the character stays in the zone, a letter is created every 3.5 seconds.
                // Each completed delay sets the flag again, so the next frame starts another
                // delay.
                if (_isReadyToInstantiate)
                    instantiaterCoroutine = StartCoroutine(LazyInstantiater(3.5f));
            }
            else
            {
                // Leaving the zone cancels the pending spawn and lets the next one start.
                if (instantiaterCoroutine != null)
                {
                    StopCoroutine(instantiaterCoroutine);
                    _isReadyToInstantiate = true;
                }
            }
        }
        else
        {
            if ((transform.position.y > (_screenBorderY + 200) && transform.position.y < playerBorderY) || 
                (transform.position.y < -(_screenBorderY + 200) && transform.position.y > -playerBorderY))
            {
                if (_isReadyToInstantiate)
                    instantiaterCoroutine = StartCoroutine(LazyInstantiater(3.5f));
            }
            else
            {
                if (instantiaterCoroutine != null)
                {
                    StopCoroutine(instantiaterCoroutine);
                    _isReadyToInstantiate = true;
                }
            }
        }
    }

    private IEnumerator LazySetter(float second)
    {
        // Because the flag is set before the wait, a stopped timer leaves it true until a later
        // timer finishes.
        SwimCatchLogic.Instance.isPlayerActive = true;

        yield return new WaitForSeconds(second);

        SwimCatchLogic.Instance.isPlayerActive = false;
    }

    private IEnumerator LazyFinish(float second = 1f)
    {
        yield return new WaitForSeconds(second);

        PlayMakerFSM.BroadcastEvent(endGameEvent);
    }

    private IEnumerator LazyInstantiater(float seconds)
    {
        _isReadyToInstantiate = false;

        yield return new WaitForSeconds(seconds);

        // The extra letter is created at the character's position at that moment.
        CreateLetterOutsideBorder.instance.Create(transform.position);

        _isReadyToInstantiate = true;
    }
}
}
