/*
 * Decides where the next falling letter appears and which kind of letter it is, each time its
 * PlayMaker state is entered. Most of the work goes through SwimCatchLogic. The first entry passes
 * this action's skins and parents to InitializeFields, reads the spawn coordinates and spawns one
 * letter with GenerateLetterName(true). Later entries pick a spawn point different from the last
 * one and choose the GenerateLetterName argument by counters, chance, or an alternating pattern.
 * Spawn points lie along x at the top edge, or along y at the right edge when
 * SwimCatchLogic.freezeX is set.
 */
namespace SuperABC.MiniGames.SwimCatch {
using System.Collections.Generic;

using UnityEngine;

using HutongGames.PlayMaker;

[ActionCategory("SuperABC.MiniGames")]
public class SwimCatchLetterSpawner : FsmStateAction
{
    #region Fields
    public GameObject[] skins;
    public GameObject emptyParent;
    public GameObject parentForLetters;

    public FsmInt correctLetterIndex;
    public FsmGameObject character;

    /// <summary>
    /// Holds coordinates along the spawn axis only. It stays null until OnFirstEntry fills it.
    /// </summary>
    private List<float> _spawnPoints;

    private Vector3 _currentPosition;

    private int _prevSpawnPointIndex;
    private int _spawnPointIndex;

    /// <summary>
    /// Persists across state entries because the action instance is reused. Only OnFirstEntry
    /// clears it.
    /// </summary>
    private bool _isFirstEntry = true;
    private bool _isRightLetterOnNextIteration = false;

    private string _currentLetter;


    #region Consts

    private const float zPos = -5000;
    private const int maxCount = 2;

    #endregion
    #endregion

    #region Standart Methods
    public override void OnEnter()
    {
        // −1 is replaced by 1 before InitializeFields reads it.
        if (correctLetterIndex.Value == -1) correctLetterIndex.Value = 1;

        LetterInitialize();

        Finish();
    }
    #endregion

    #region PersonalMethods
    private void LetterInitialize()
    {
        if (_isFirstEntry)
        {
            OnFirstEntry();
            return;
        }

        // The position is picked first because IsCharacterOnTheSameLine compares the character
        // against the _spawnPointIndex set here.
        _currentPosition = GetPositionForInstantiateObject(out _spawnPointIndex);

        bool isCharacterOnTheSameLine = IsCharacterOnTheSameLine(character.Value.transform.localPosition);

        // The alternating pattern is used only while the player is idle and either the character
        // sits in the chosen lane or a follow-up is pending. Every other case uses the counter and
        // chance rules.
        if (_isRightLetterOnNextIteration || isCharacterOnTheSameLine)
        {
            if(SwimCatchLogic.Instance.isPlayerActive)
                StandartSpawnPattern();
            else
                AnotherSpawnPattern();
        }
        else
            StandartSpawnPattern();

        InstantiateLetterObject();
    }

    private void InstantiateLetterObject()
    {
        // Every path calls GenerateLetterName before this point, so the created letter uses the
        // name chosen for this entry.
        var letterGo = SwimCatchLogic.Instance.CreateLetterWithSkin();
        letterGo.transform.localPosition = _currentPosition;

        _prevSpawnPointIndex = _spawnPointIndex;
    }

    private Vector3 GetPositionForInstantiateObject(out int spawnpointIndex)
    {
        Vector3 vector3Retval = Vector3.zero;

        float positionX = 0;
        float positionY = 0;

        // Callers pass the _spawnPointIndex field as the out argument, so this write updates the
        // field at once. The check below therefore compares the new index with the previous one
        // and rerolls recursively until they differ.
        spawnpointIndex = Random.Range(0, _spawnPoints.Count);

        // Without freezeX, x comes from the spawn point and y is 200 above the top edge. With
        // freezeX, x is 200 past the right edge and y comes from the spawn point. For example,
        // size 1000 and aspect 1.5 give x = 1700.
        positionX = !SwimCatchLogic.Instance.freezeX ? _spawnPoints[spawnpointIndex] : Camera.main.orthographicSize * Camera.main.aspect + 200;
        positionY = !SwimCatchLogic.Instance.freezeX ? Camera.main.orthographicSize + 200 : _spawnPoints[spawnpointIndex];

        vector3Retval = new Vector3(positionX, positionY, zPos);

        if (_spawnPointIndex == _prevSpawnPointIndex)
            vector3Retval = GetPositionForInstantiateObject(out spawnpointIndex);

        return vector3Retval;
    }

    private void StandartSpawnPattern()
    {
        var rightC = SwimCatchLogic.Instance.rightCounter;
        var wrongC = SwimCatchLogic.Instance.wrongCounter;

        // The counters take priority. When rightCounter equals 2 the argument is false, and when
        // wrongCounter equals 2 it is true. The rightCounter check runs first.
        if (rightC == maxCount)
        {
            SwimCatchLogic.Instance.GenerateLetterName(false);
            return;
        }

        if (wrongC == maxCount)
        {
            SwimCatchLogic.Instance.GenerateLetterName(true);
            return;
        }

        // Random.value lies in [0, 1], so the argument is false about 60% of the time and true
        // about 40%.
        if (Random.value < 0.6f)
            SwimCatchLogic.Instance.GenerateLetterName(false);
        else
            SwimCatchLogic.Instance.GenerateLetterName(true);
    }

    private void AnotherSpawnPattern()
    {
        if (_isRightLetterOnNextIteration)
        {
            SwimCatchLogic.Instance.GenerateLetterName(true);
            _isRightLetterOnNextIteration = false;
        }
        else
        {
            SwimCatchLogic.Instance.GenerateLetterName(false);
            _isRightLetterOnNextIteration = true;
        }
    }

    private void OnFirstEntry()
    {
        // The order matters: InitializeFields must run before the spawn points are read, and
        // _spawnPoints must exist before a position is chosen.
        SwimCatchLogic.Instance.InitializeFields(correctLetterIndex.Value, skins, emptyParent, parentForLetters);

        _spawnPoints = SwimCatchLogic.Instance.GetActualSpawnpointsPos();

        _currentPosition = GetPositionForInstantiateObject(out _spawnPointIndex);

        SwimCatchLogic.Instance.GenerateLetterName(true);

        InstantiateLetterObject();

        _isFirstEntry = false;
    }

    private bool IsCharacterOnTheSameLine(Vector3 characterPos)
    {
        int spawnPointIndx = -1;

        var posWithFreezeAxis = !SwimCatchLogic.Instance.freezeX ? characterPos.x : characterPos.y;

        foreach (var pos in _spawnPoints)
        {
            // A spawn point counts as the character's lane when the character lies within 350
            // units of it. If several match, the last one in the list wins. FindIndex returns the
            // first entry with that value.
            if (posWithFreezeAxis < (pos + 350) && posWithFreezeAxis > (pos - 350))
                spawnPointIndx = _spawnPoints.FindIndex(x => x == pos);
        }

        // If no lane matched, −1 never equals a real index, so the result is false.
        return _spawnPointIndex == spawnPointIndx;
    }
    #endregion
}
}
