using System.Collections;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using SuperABC.MiniGames.SwimCatch;
using UnityEngine;

/// <summary>
/// Shows a hint hand after the player has been idle for timeToShowHand seconds. The hand moves this
/// object through a list of points around the first child of CharacterParentObject and shows
/// HandPrefab holding a translucent copy of that character. Update counts the idle timer down, and
/// HandWait builds the points through GetCharacter and CalculatePositions and then starts the
/// motion. MoveHand steps toward the current point, and WaitToNext waits 0.7 s at each point before
/// NextPoint moves on. After the last point the hand is hidden and the timer restarts. Other code
/// reaches RestartCoroutine through the static Instance set in Awake.
/// </summary>
public class HandHelper : MonoBehaviour
{
    public static HandHelper Instance;

    public float speed = 5f;

    public float finishDistance = 1f;

    public bool IsVerticalMove;

    public GameObject HandPrefab;

    public GameObject CharacterParentObject;

    public float timeToShowHand = 5f;

    private List<Vector3> Points;
    private float timeToShow;
    private bool isMoveHand;
    private Vector3 currentPoint;
    private int currentIndex;
    private GameObject character;
    private GameObject characterClone;
    private float _screenWidth, _screenHeight;
    private bool next = true;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        this.timeToShow = this.timeToShowHand;
        // _screenHeight is the orthographic half-height minus a 250 margin. _screenWidth scales it
        // by the aspect and subtracts 250 again. For example, size 768 and aspect 16/9 give 518
        // and about 670.9.
        this._screenHeight = Camera.main.orthographicSize - 250f;
        this._screenWidth = Camera.main.aspect * _screenHeight - 250f;

        if (this.CharacterParentObject.transform.childCount != 0)
            this.character = this.CharacterParentObject.transform.GetChild(0).gameObject;

        // The object waits at x -750 until HandWait first moves it onto the character.
        this.transform.position = new Vector3(-750f, 0, 0);
    }

    void Update()
    {
        if (this.isMoveHand)
        {
            MoveHand(currentPoint);
        }

        if (!this.isMoveHand)
        {
            this.timeToShow -= Time.deltaTime;
            if (this.timeToShow <= 0f)
            {
                // HandWait sets isMoveHand, so the countdown stops until NextPoint ends the cycle
                // and resets timeToShow.
                HandWait();
            }
        }
    }

    private void CalculatePositions()
    {
        this.transform.position = new Vector3(character.transform.position.x, character.transform.position.y, 0);
        // HandPrefab takes the character's x and y with z -9000.
        HandPrefab.transform.position = new Vector3(character.transform.position.x, character.transform.position.y, -9000);

        var position = this.transform.position;

        int h = (Screen.height) / 2;
        int w = (Screen.width) / 2;

        Vector3 screenPos = Camera.main.WorldToScreenPoint(position);

        Points = new List<Vector3>();

        // Each axis has three cases: past the top or right margin, past the bottom or left margin,
        // or inside. Only the inside case gives three points.
        if (IsVerticalMove)
        {
            float x = position.x;
            
            if(position.y > this._screenHeight)
            {
                Points.Add(new Vector3(x, screenPos.y - Screen.height, 0f));
                Points.Add(new Vector3(x, screenPos.y - h, 0f));
            }
            else if(position.y < -this._screenHeight)
            {
                Points.Add(new Vector3(x, screenPos.y + Screen.height/2 - 250f, 0f));
                Points.Add(new Vector3(x, -this._screenHeight, 0f));
            }
            else
            {
                // Example: with _screenHeight 518 and the character at y 100, the hand goes to (x,
                // 518), then (x, -518), then (x, 0).
                Points.Add(new Vector3(x, this._screenHeight, 0f));
                Points.Add(new Vector3(x, -this._screenHeight, 0f));
                Points.Add(new Vector3(x, 0, 0f));
            }
        }
        else
        {
            float y = position.y;
            
            if(position.x > this._screenWidth)
            {
                Points.Add(new Vector3(screenPos.x - Screen.width, y, 0f));
                Points.Add(new Vector3(screenPos.x - w, y, 0f));
            }
            else if(position.x < -this._screenWidth)
            {
                Points.Add(new Vector3(screenPos.x + Screen.width/2 - 250f, y, 0f));
                Points.Add(new Vector3(-(screenPos.x + Screen.width/8), y, 0f));
            }
            else
            {
                Points.Add(new Vector3(this._screenWidth, y, 0f));
                Points.Add(new Vector3(-this._screenWidth, y, 0f));
                Points.Add(new Vector3(0f, y, 0f));
            }
        }
        // HandWait then reads Points[currentIndex], which is 0 after any cycle ends or after
        // RestartCoroutine.
        currentPoint = Points[0];
    }

    private void GetCharacter()
    {
        // The clone is made only once, while characterClone is null, so later hints reuse the
        // first copy.
        if (CharacterParentObject.transform.childCount != 0 && characterClone == null)
        {
            character = CharacterParentObject.transform.GetChild(0).gameObject;
            CreateCharacterClone();
        }
    }

    private void MoveHand(Vector3 targetPos)
    {
        // speed is scaled by 100, so the default of 5 moves 500 units per second.
        this.transform.position = Vector3.MoveTowards(this.transform.position, targetPos, (speed * 100) * Time.deltaTime);

        float distance = (this.transform.position - targetPos).magnitude;

        // next stays false during the 0.7 s wait, so no second WaitToNext starts for the same
        // point.
        if (distance < finishDistance && next)
            StartCoroutine(WaitToNext());
    }

    IEnumerator WaitToNext()
    {
        this.next = false;
        yield return new WaitForSeconds(0.7f);
        NextPoint();
        this.next = true;
    }

    private void NextPoint()
    {
        // When the index reaches Points.Count the cycle ends: the index and the point return to
        // the first, the hand is hidden and the idle timer starts again.
        currentIndex++;
        if (currentIndex == Points.Count)
        {
            this.isMoveHand = false;
            this.currentIndex = 0;
            this.currentPoint = Points[0];
            this.HandPrefab.SetActive(false);
            this.timeToShow = this.timeToShowHand;
        }
        else
        {
            this.currentPoint = Points[currentIndex];
        }
    }

    private void HandWait()
    {
        this.GetCharacter();
        this.CalculatePositions();
        this.currentPoint = Points[currentIndex];
        this.isMoveHand = true;
        this.HandPrefab.SetActive(true);
    }

    public void RestartCoroutine()
    {
        // A pause at a point still pending would move on from the first point later.
        StopAllCoroutines();
        this.next = true;
        this.isMoveHand = false;
        this.currentIndex = 0;
        this.timeToShow = this.timeToShowHand;
        this.HandPrefab.SetActive(false);
    }

    private void CreateCharacterClone()
    {
        if (this.character == null)
        {
            GetCharacter();
        }

        this.characterClone = Instantiate(this.character, this.character.transform.position, Quaternion.identity);

        // The copy keeps only its visuals. Its Animation, the two SwimCatch player scripts, its
        // first child's PlayAnim and its BoxCollider are destroyed. GetChild(0) needs the copy to
        // have at least one child.
        Destroy(this.characterClone.GetComponent<Animation>());
        Destroy(this.characterClone.GetComponent<SwinCatchPlayerControl>());
        Destroy(this.characterClone.GetComponent<SwinCatchPlayerAnimation>());
        Destroy(this.characterClone.transform.GetChild(0).GetComponent<PlayAnim>());
        Destroy(this.characterClone.GetComponent<BoxCollider>());
       
        this.characterClone.transform.SetParent(this.HandPrefab.transform);
        // The copy is placed under HandPrefab at local z 1000 and then made 70% opaque.
        this.characterClone.transform.localPosition = new Vector3(0, 0, 1000);

        this.SetCharacterAlpha(0.7f);
    }

    private void SetCharacterAlpha(float a)
    {
        // Passing true also includes renderers on inactive children. Reading .material gives each
        // renderer its own material instance before its colour is changed.
        MeshRenderer[] renderers = this.characterClone.GetComponentsInChildren<MeshRenderer>(true);

        foreach (var renderer in renderers)
        {
            // Materials without a _Color property are skipped.
            if (renderer.material != null && renderer.material.HasProperty("_Color"))
            {
                Color newColor = renderer.material.color;
                newColor.a = a;
                renderer.material.color = newColor;
            }
        }
    }
}
