/*
 * Drives one letter character whose visible object sits under a Parent object. That Parent is
 * moved between container objects read from PlayMaker globals in Awake, and the containers mark
 * its phase: created, peeking (pikaboo) or caught. Each coroutine scripts one phase with timed
 * waits, clip playback through StartClip and reparenting. FollowMouseAndOther drags the character
 * with the cursor every frame until the coroutine stops. CheckPlace reads the children of the
 * peeking and caught containers, so where letters are parented decides which spots are taken.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HutongGames.PlayMaker;
using Beldero.Utils;


public class Pers_NoFSM_Template : MonoBehaviour {

    public GameObject Owner;								//	this Gameobject
	public GameObject Parent;                               //  Parent
    public GameObject Head;
	private GameObject audioSourceGO;

    private GameObject ParentForCatched;
    private GameObject ParentForCreated;
    private GameObject ParentForPikaboo;
    private GameObject ParentForRun;
    private GameObject ParentForShadow;

    /// <summary>
    /// Full visible height and width of the orthographic camera in world units, set in Awake.
    /// PosForPikaboo builds its edge positions from them.
    /// </summary>
    private float XCamSize;
    private float YCamSize;
    public float waitTime;
    public float waitTime2;
    public float XPosForJump;
    private BoxCollider bc;
    private Camera cam;
    private Shadow2DCaster cast;
    private List<Transform> shadows;

    /// <summary>
    /// Letter codes matched against the part of Parent.name after its first '_' or '('. The
    /// matching index selects the sound folder from typeOfAnim at the same position, so both arrays
    /// must keep the same length (52) and order.
    /// </summary>
    private string[] letters =
    {
        "", "A", "B'", "B", "G'", "D'", "E", "YO", "ZH", "Z'",
        "I'", "J'", "K", "L'", "M", "H", "O", "P'", "P", "C",
        "T", "U'", "F'", "X", "C'", "CH", "SH", "SHH", "''", "Y'",
        "'", "E'", "YU", "YA", "Q", "W", "R", "Y", "U", "I",
        "S", "D", "F", "G", "J", "L", "Z", "V", "S..", "O..",
        "A..", "U.."
    };
    private string[] typeOfAnim =
    {
        "", "U", "N", "V", "U", "N", "S", "V", "S", "N",
        "U", "V", "S", "N", "V", "U", "S", "N", "V", "U",
        "N", "S", "U", "V", "N", "U", "N", "V", "U", "V",
        "S", "V", "S", "N", "U", "N", "V", "U", "N", "S",
        "V", "S", "N", "U", "V", "S", "N", "V", "U", "S",
        "N", "V"
    };

    /// <summary>
    /// Set by PosForPikaboo as a side effect and read by PikabooMovements, so a position must be
    /// picked before the peek clip plays.
    /// </summary>
    string PikabooAnim = "";

    /// <summary>
    /// Offset from the cursor's world point to the dragged object. FollowMouse_Rotate adds its
    /// displacement here, so the next position update keeps the object where the rotation put it.
    /// </summary>
    private Vector3 PosDelta;
    private Vector3 sideToRotate;
    /// <summary>
    /// Last angle between the object's and the camera's rotations. It is used to detect when the
    /// turn toward upright has gone past it.
    /// </summary>
    private float lastAngle;



    private void StartClip(GameObject Obj, string ClipName, float Speed, WrapMode wrapmode, float Volume = 1, bool anotherSound = false, float maxAudSource = 99)
    {
        // With anotherSound set, the clip is loaded from Resources under a folder picked by the
        // letter. For example, a Parent named "X_A" gives "A", which is index 1 in letters, so
        // typeOfAnim[1] "U" gives the path "Sounds/anim/U/" + ClipName. A missing clip is skipped
        // silently.
        if (anotherSound)
        {
            //get Sound
            string tempPathParent = Parent.name;
            int indOfLiter = 0;
            int k;
            // Stops at the first '_' or '('. With neither present, indOfLiter stays 0 and the
            // Substring below drops only the first character.
            for (k = 0; k < tempPathParent.Length; k++)                                         // get letter from current Name
            {
                if (tempPathParent[k] == '_' || tempPathParent[k] == '(')
                {
                    indOfLiter = k;
                    k = tempPathParent.Length;
                }
            }
            tempPathParent = (tempPathParent.Substring(indOfLiter + 1));

            int indInListOfLetters = 0;
            // An unmatched letter leaves the index at 0 and so uses the first typeOfAnim entry.
            for (k = 0; k < letters.Length; k++)                                                // get ind of letter from the list
            {
                if (tempPathParent == letters[k])
                {
                    indInListOfLetters = k;
                    k = letters.Length;
                }
            }

            string animFolder = typeOfAnim[indInListOfLetters];
            string path = "Sounds/anim/" + animFolder + "/" + ClipName;
            AudioClip clip = (Resources.Load(path) as AudioClip);

            if (clip != null)
            {
                ScenarioUtils.PlaySound(clip, Volume, Speed, false, wrapmode == WrapMode.Loop);
            }
        }

        // Runs on every call, with or without sound. When the main camera has more children than
        // maxAudSource (5 for the jump, 99 by default) and its last child is named "Audio:" +
        // ClipName, that child is destroyed.
        if (Camera.main.transform.childCount > maxAudSource)
        {
            GameObject tempObj = Camera.main.gameObject.transform.GetChild(Camera.main.transform.childCount - 1).gameObject;
            if (tempObj.name == "Audio:" + ClipName)
            {
                Destroy(tempObj);
            }
        }
        // For looping clips, audioSourceGO becomes the camera's last child whenever the FindChild
        // lookup for "Audio:" + ClipName succeeds.
        if (wrapmode == WrapMode.Loop)
        {
            if (Camera.main.gameObject.FindChild("Audio:" + ClipName))
                audioSourceGO =
                    Camera.main.transform.GetChild(Camera.main.transform.childCount - 1).gameObject;
        }
    }


    /// <summary>
    /// Needs a transform parent, a BoxCollider on this object and the PlayMaker globals read below.
    /// The collider stays off until StartMovements finishes, so raycasts miss the letter while it
    /// appears.
    /// </summary>
    void Awake()
    {
        Owner = gameObject;
        Parent = Owner.transform.parent.gameObject;
        Head = Owner.FindChild("HEAD");

        cam = Camera.main;
        cast = Owner.AddComponent<Shadow2DCaster>();
        cast.ShadowPlane = (Shadow2DPlane)FsmVariables.GlobalVariables.GetFsmObject("ShadowPlane").Value;
        bc = Owner.GetComponent<BoxCollider>();
        bc.enabled = false;
        // Example: orthographicSize 1000 and aspect 1.5 give YCamSize 2000 and XCamSize 3000.
        YCamSize = Camera.main.orthographicSize * 2;
        XCamSize = YCamSize * Camera.main.aspect;

        ParentForCatched = FsmVariables.GlobalVariables.GetFsmGameObject("Pr_Par_Cat_Num").Value;
        ParentForCreated = FsmVariables.GlobalVariables.GetFsmGameObject("Pr_Par_Cre_Num").Value;
        ParentForPikaboo = FsmVariables.GlobalVariables.GetFsmGameObject("Pr_Par_Pika_Num").Value;
        ParentForRun = FsmVariables.GlobalVariables.GetFsmGameObject("Pr_Par_Run_Num").Value;
        ParentForShadow = FsmVariables.GlobalVariables.GetFsmGameObject("Pr_Par_Cre_Sh").Value;
    }



    /// <summary>
    /// Appearance sequence. After a short delay the appear clip plays, then the jump clip after
    /// waitTime. After waitTime2 plus 0.1–0.3 s the offset is settled onto the parent and the
    /// landing clip plays. A run clip and 5 s later, the Parent is reparented under the created
    /// container.
    /// </summary>
    IEnumerator StartMovements()
    {
        //	Appear
        yield return new WaitForSeconds(0.1f);

        StartClip(Owner, "POYAVLENIYE", -30, WrapMode.Once);

        yield return new WaitForSeconds(waitTime);
        Vector3 pos = GetComponent<ParticleSystem>().transform.position;
        pos += Vector3.right * XPosForJump;

        StartClip(Owner, "VSPRIG", 1, WrapMode.Once, anotherSound: true, maxAudSource: 5);

        yield return new WaitForSeconds(waitTime2);

        yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 0.3f));
        AnimZeroAction(Owner.transform);

        StartClip(Owner, "LETTER_PRIZHOK", 1, WrapMode.Once, 0.25f, anotherSound: false);
        yield return new WaitForSeconds(1);

        pos = Owner.transform.position;
        // Half the time x lies in 2000..3000, otherwise in -3000..-2000. Its sign picks the "R" or
        // "L" run clip suffix.
        pos.x = UnityEngine.Random.value < 0.5f ? UnityEngine.Random.Range(2000f, 3000f) : UnityEngine.Random.Range(-3000f, -2000f);
        pos.y = UnityEngine.Random.Range(-1600f, 1600f);

        StartClip(Owner, "LETTER_BEG_" + (pos.x > 0 ? "R" : "L"), 1, WrapMode.Loop, 0.15f);

        yield return new WaitForSeconds(5);
        StartClip(Owner, "LETTER_0", 1, WrapMode.Once, anotherSound: false);

        // Being under the created container with the collider on ends this phase. The Parent is
        // parked at (1000, 0, 0) and shown at 0.4 scale.
        Parent.transform.parent = ParentForCreated.transform;
        bc.enabled = true;

        Parent.transform.position = Vector3.right * 1000;
        Parent.transform.localScale = Vector3.one * 0.4f;
    }


	IEnumerator PikabooMovements()
	{
        Vector3 pos;

        // Samples edge positions until CheckPlace accepts one, yielding one frame per try. If
        // every try is blocked, the loop keeps retrying frame after frame.
        do
        {
            pos = PosForPikaboo();
            yield return new WaitForEndOfFrame(); // do not delete, important; for no-freeze
        }
        while (!CheckPlace(pos));

        Parent.transform.position = pos;
        // From here this Parent counts as a child of the pikaboo container, so CheckPlace keeps
        // other peeking letters at least 60 units away from it.
        Parent.transform.parent = ParentForPikaboo.transform;

        StartClip(Owner, PikabooAnim, 0.66f, WrapMode.Once, 0.25f, anotherSound: true);

        yield return new WaitForSeconds(0.5f);

        // Half the time a head reaction clip plays, which adds 0.5 s to the peek.
        if (UnityEngine.Random.value > 0.5f)
        {
            StartClip(Head, UnityEngine.Random.value > 0.5f ? "HEAD_UDIVLENIE" : "HEAR_RADOST", 1, WrapMode.Once, 0.16f, anotherSound: true);
            yield return new WaitForSeconds(0.5f);
        }

        yield return new WaitForSeconds(0.5f);

        StartClip(Owner, PikabooAnim, -0.66f, WrapMode.Once, 0.25f, anotherSound: true);

        yield return new WaitForSeconds(0.5f);

        Parent.transform.parent = ParentForCreated.transform;
        Parent.transform.position += Vector3.right * 10000;

        StartClip(Owner, "LETTER_0", 1, WrapMode.Once, anotherSound: false);
    }




    /// <summary>
    /// Caught phase: reparents under the caught container, says the letter, starts the shadow
    /// blink, then drags the character each frame. The loop has no exit, so it runs until the
    /// coroutine is stopped or the object is destroyed.
    /// </summary>
    IEnumerator FollowMouseAndOther()
    {
        Owner.transform.localScale = Vector3.one;

        Parent.transform.parent = ParentForCatched.transform;
        SayLetter("Sounds/Letters", Parent.name, 1f);

        StartClip(Owner, "LETTER_0", 1, WrapMode.Once);

        yield return new WaitForEndOfFrame(); // do not delete, important; for no-freeze

        string followAnimName = UnityEngine.Random.value > 0.5f ? "PodPalcem" : "PodPalcem_1";

        // Parent.name.Substring(7) needs a name of at least 7 characters. The remainder picks
        // which shadow objects blink.
        AddBlink(ParentForShadow.transform, "Shadow_" + Parent.name.Substring(7));

        float t = 0;
        StartClip(Owner, followAnimName, 1, WrapMode.Loop, 0.11f, anotherSound: true);

        Shadow2DCaster cast = GetComponent<Shadow2DCaster>();

        Beldero.Utils.Audio.PlaySound(Resources.Load<AudioClip>("Sounds/PlaceFixed"), 0.4f);

        FollowMouse_Start();
        while (true)
        {
            // t grows by 10 per second, so the shadow distance rises from 0 to 10 over the first
            // second and then stays at 10.
            t += Time.deltaTime * 10;
            cast.DistanceToPlane = Mathf.Min(t, 10);
            FollowMouse_Update();
            yield return new WaitForEndOfFrame(); // do not delete, important; for no-freeze
        }
    }





    /// <summary>
    /// Destroying the Shadow_Blink components runs their OnDestroy, which restores the shadows'
    /// original colour. The matching shadows are then collected afresh into shadows.
    /// </summary>
    void FollowMouseOnMouseUp()
    {
        Shadow_Blink[] blinks = ParentForShadow.GetComponentsInChildren<Shadow_Blink>();
        foreach (Shadow_Blink blink in blinks)
        {
            Destroy(blink);
        }

        shadows = new List<Transform>();
        FindShadows(ParentForShadow.transform, "Shadow_" + Parent.name.Substring(7));
    }







    /// <summary>
    /// Leaving sequence: settles the offset onto the parent, disables the collider and plays the
    /// jump clip. It then shrinks the shadow distance from 2 to 0 over 0.2 s (t 0.1 gives 1) and
    /// waits 0.8 s.
    /// </summary>
    IEnumerator GoAwayFromScrn()
    {
        AnimZeroAction(Owner.transform);

        StartClip(Owner, "LETTER_0", 1, WrapMode.Once);

        yield return new WaitForEndOfFrame();

        bc.enabled = false;

        StartClip(Owner, "LETTER_PRIZHOK", 1, WrapMode.Once, 0.25f, anotherSound: true);

        float t = 0;
        while (t < 0.2f)
        {
            t += Time.deltaTime;
            cast.DistanceToPlane = Mathf.Max(0, (0.2f - t) * 10);
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(0.8f);
    }


	/// <summary>
	/// Moves the parent to the child's world position and zeroes the child's local offset. The
	/// child stays where it was while the parent takes over its position; any other children of
	/// that parent move along with it.
	/// </summary>
	private void AnimZeroAction(Transform go)
	{
		GameObject parent = go.parent.gameObject;
		Vector3 pos = go.position;
		parent.transform.position = pos;
        go.localPosition = Vector3.zero;
	}




        /*	LOCAL MATHEMATICAL FUNCS	*/
        public void FindShadows(Transform t, string name)
        {
        // Depth-first search that adds t and every descendant whose name matches exactly. shadows
        // must exist before the call, as FollowMouseOnMouseUp ensures.
        if (t.name == name)
        {
            shadows.Add(t);
        }
        foreach (Transform t2 in t)
        {
            FindShadows(t2, name);
        }
    }
    public float range(Vector3 V)
    {
        return Mathf.Sqrt(V.x * V.x + V.y * V.y);
    }


	/// <summary>
	/// Records the cursor-to-object offset and puts the object 1500 units past the camera in z. It
	/// picks the rotation axis by which side of 180 degrees the z angle lies, so each
	/// FollowMouse_Rotate step turns the object back toward upright.
	/// </summary>
	private void FollowMouse_Start()
	{		
		Vector3 cur_pos = cam.ScreenToWorldPoint(InputMT.mousePosition);

		PosDelta.x = transform.position.x - cur_pos.x;
		PosDelta.y = transform.position.y - cur_pos.y;
		PosDelta.z = 1500;

		sideToRotate = transform.rotation.eulerAngles.z > 180 ? Vector3.forward : Vector3.back;

		lastAngle = Quaternion.Angle(transform.rotation, Camera.main.transform.rotation);
		Vector3 p = transform.position;
		p.z = Camera.main.transform.position.z + PosDelta.z;
		transform.position = p;
	}


	/// <summary>
	/// Follows the cursor first, then turns. Once the angle to the camera's rotation grows again,
	/// the turn has gone past upright. Example: with lastAngle 5, a new angle of 2 is stored; a
	/// following angle of 3 gives 2 - 3 = -1, which is below -0.1, so the rotation snaps to the
	/// camera's.
	/// </summary>
	private void FollowMouse_Update()
	{		
		FollowMouse_Positions();
		FollowMouse_Rotate();

		if (transform.rotation != cam.transform.rotation)
		{		
			bool flatWorldRotated = 
				(lastAngle - Quaternion.Angle(transform.rotation, Camera.main.transform.rotation)) < -0.1f;

			if (flatWorldRotated) // flatWorldChange
			{
				Vector3 before = transform.position;
				transform.rotation = Camera.main.transform.rotation;
				Vector3 after = transform.position;

				PosDelta += after - before;
			}
			else
			{
				lastAngle = Quaternion.Angle (transform.rotation, Camera.main.transform.rotation);
			}
		}
	}


	private void FollowMouse_Positions()
	{		
		Vector3 cur_pos = cam.ScreenToWorldPoint(InputMT.mousePosition);
		transform.position = cur_pos + PosDelta;
	}
    /// <summary>
    /// Turns 300 degrees per second (5 per frame at 60 fps) around the cursor point at the object's
    /// own depth. The resulting shift is folded into PosDelta so FollowMouse_Positions does not
    /// undo it.
    /// </summary>
    public void FollowMouse_Rotate()
    {
        Vector3 prev = transform.position;
        float angle = 300f * Time.deltaTime;
        Vector3 point = Camera.main.ScreenToWorldPoint(InputMT.mousePosition); // cursor
        point.z = transform.position.z;
        transform.RotateAround(point, sideToRotate, angle);

        Vector3 delta = transform.position - prev;
        PosDelta += delta;
    }

    /// <summary>
    /// Recursively adds Shadow_Blink to t and every descendant with this exact name. Calling it
    /// twice adds a second component to each match.
    /// </summary>
    public void AddBlink(Transform t, string name)
    {
        if (t.name == name)
        {
            GameObject blink = t.gameObject;
            blink.AddComponent<Shadow_Blink>();
        }
        foreach (Transform t2 in t)
        {
            AddBlink(t2, name);
        }
    }








    /// <summary>
    /// Unlike StartClip, this takes the text after the last '_', and a name without '_' is used
    /// whole. The current language code is inserted between the path and the letter.
    /// </summary>
    private void SayLetter(string path, string name, float volume)
    {
        string tempPathParent = name;

        if (tempPathParent.Contains("_"))
        {
            int indOfLiter = 0;
            int k;
            for (k = 0; k < tempPathParent.Length; k++)                                         // get letter from current Name
            {
                if (tempPathParent[k] == '_')
                {
                    indOfLiter = k;
                }
            }
            tempPathParent = (tempPathParent.Substring(indOfLiter + 1));
        }

        // For example "Sounds/Letters" gives "Sounds/Letters/ru/A".
        path = path + "/" + GlobalSingletonBehaviour<AppState>.instance.currentLangStr + "/" + tempPathParent;

        AudioClip clip = (Resources.Load(path) as AudioClip);

        if (clip != null)
        {
            ScenarioUtils.PlaySound(clip, volume);
        }

    }

	/// <summary>
	/// Picks a point on the left, bottom or right view edge, with chance proportional to edge
	/// length. A is the width plus both heights, and xUp is one side's share. With width 3000 and
	/// height 2000, A is 7000 and xUp is about 0.286: r below 0.286 gives the left edge, r up to
	/// 0.714 the bottom, and higher r the right edge. x and y are half-extents around (0, 0), and
	/// the chosen side also sets PikabooAnim.
	/// </summary>
	private Vector3 PosForPikaboo()
    {
        float A = XCamSize + YCamSize * 2;

        float xUp = YCamSize / A;

        float r = UnityEngine.Random.value;

        float x;
        float y;

        if (r < xUp)
        {
            x = -XCamSize / 2;
            y = -r / xUp * YCamSize + YCamSize / 2;
            // Compresses the left-edge height range to between -0.35 and 0.15 of the view height.
            y = y * 0.5f - 0.1f * YCamSize;
            PikabooAnim = "PICABOO_UL";
        }
        else if (r < 1 - xUp)
        {
            y = -YCamSize / 2;
            float t = (r - xUp) / (1 - xUp * 2);
            x = -XCamSize / 2 + t * XCamSize;
            // Keeps bottom positions within 40% of the width from the centre.
            x *= 0.8f;
            PikabooAnim = UnityEngine.Random.value < 0.5f ? "PICABOO_R" : "PICABOO_L";
        }
        else
        {
            x = XCamSize / 2;
            // Mirrors r so the right edge runs from top to bottom like the left edge. It is then
            // scaled to between -0.4 and 0.2 of the view height.
            r = 1 - r;
            y = -r / xUp * YCamSize + YCamSize / 2;
            y = y * 0.6f - 0.1f * YCamSize;
            PikabooAnim = "PICABOO_UR";
        }
        return new Vector3(x, y, -7000);
    }

    /// <summary>
    /// Rejects a place within 60 units, measured in XY only, of any child of the pikaboo or caught
    /// containers.
    /// </summary>
    private bool CheckPlace(Vector3 P)
    {
        bool result = true;
        GameObject PickPar = ParentForPikaboo;
        GameObject CatchPar = ParentForCatched;
        int childPickCount = PickPar.transform.childCount;
        int childCatchCount = CatchPar.transform.childCount;
        if (childPickCount > 0)
        {
            for (int i = 0; i < childPickCount; i++)
            {
                if (CheckDistance(P - PickPar.transform.GetChild(i).position)) result = false;
            }
        }
        if (childCatchCount > 0)
        {
            for (int i = 0; i < childCatchCount; i++)
            {
                if (CheckDistance(P - CatchPar.transform.GetChild(i).position)) result = false;
            }
        }

        return result;
    }

    /// <summary>
    /// True means too close. For example, an offset of (30, 50) is about 58.3 units long, so it
    /// returns true.
    /// </summary>
    private bool CheckDistance(Vector3 V1)
    {
        float dist = Mathf.Sqrt(V1.x * V1.x + V1.y * V1.y);
        return dist < 60;
    }
}
