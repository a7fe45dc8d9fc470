/*
 * Holds a set of Unity behaviours and PlayMaker state actions for materials, shaders, transforms,
 * language switching, curved moves and aspect-based values. ShadersKeeper looks up three shaders
 * by name once and keeps them in static fields. LogoTap waits one second, then on a tap or on the
 * end-of-scenario message asks the scene's SceneFader to load a level, only once. The actions take
 * their inputs from FSM variables in OnEnter, write results back into FSM variables, and either
 * call Finish at once or keep working in OnUpdate until the move ends or the state is left.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public static class ShadersKeeper {
  static Shader _alphaShader;
  static Shader _defaultShader;
  static Shader _hsvShader;

  /// <summary>
  /// Looks up the shader on first read and keeps it. Because Unity's == treats a destroyed object
  /// as null, a destroyed or not-found shader (Shader.Find returns null) is looked up again on the
  /// next read.
  /// </summary>
  public static Shader AlphaShader {
    get {
      if (_alphaShader == null) {
        _alphaShader = Shader.Find ("Unlit/AndroidTransparentCaltavel");
      }
      return _alphaShader;
    }
  }

  public static Shader DefaultShader {
    get {
      if (_defaultShader == null) {
        _defaultShader = Shader.Find ("Unlit/Transparent");
      }
      return _defaultShader;
    }
  }

  public static Shader HSVShader {
    get {
      if (_hsvShader == null) {
        _hsvShader = Shader.Find ("Custom/ModifyHSV");
      }
      return _hsvShader;
    }
  }
}

namespace HutongGames.PlayMaker.Actions {
  [ActionCategory ("BOX_Material")]
  public class Letter_SiluetteFix : FsmStateAction {

    public FsmOwnerDefault gameObject;

    public Letter_SiluetteFix () {
    }

    /// <summary>
    /// Copies the material's main texture into its "_AlphaMap" slot. Renderer.material gives this
    /// object its own material instance, so other objects using the shared material are not
    /// touched.
    /// </summary>
    public override void OnEnter () {
      GameObject obj = Fsm.GetOwnerDefaultTarget (gameObject);
      Material objMaterial = obj.GetComponent<Renderer>().material;
      objMaterial.SetTexture("_AlphaMap", objMaterial.mainTexture);
      Finish();
    }
  }

}

public class LogoTap : MonoBehaviour {
  public int levelToLoad = 1;
  /// <summary>
  /// Starts locked. Start clears it after one second, so taps and stage-end messages that come
  /// sooner are ignored.
  /// </summary>
  bool __lockTap = true;
        
  void DoTap() {
    if (__lockTap) return;
    
    // Set on the first accepted tap and never cleared, so LoadScene is requested at most once per
    // LogoTap instance.
    if (__lockProcess) return;
    __lockProcess = true;

    var sceneFader = Beldero.Utils.SceneObjects.FirstComponent<SceneFader>();
    if (sceneFader != null) {
      sceneFader.LoadScene(levelToLoad);
    }
  }

  bool __lockProcess = false;

  void OnEndScenario () {
    DoTap ();
  }

  void Awake() {
    var boxCollider = GetComponent<BoxCollider>();
    if (boxCollider) boxCollider.enabled = true;
    InputMT tapController = Beldero.Utils.MonoBehaviourSingleton<InputMT>.Instance;
  }

  void Start() {
    Application.targetFrameRate = 60;
    
    var appState = AppState.instance;
    
    // Subscribes to the scenario's end-of-stage message. OnDestroy removes the subscription, so a
    // destroyed LogoTap is not called later.
    Messenger.AddListener (ScenarioStages.Stage_End.EventName, OnEndScenario);

    StartCoroutine (MgCoroutineHelper.WaitThenCallback (1.0f, () => {
      __lockTap = false;
    }));
  }

  void OnMouseDownMT() {
    DoTap();
  }
  void OnDestroy () {
    // The key is checked first so that removing a listener whose event is no longer in the table
    // is not attempted.
    if (Messenger.eventTable.ContainsKey(ScenarioStages.Stage_End.EventName))
      Messenger.RemoveListener (
        ScenarioStages.Stage_End.EventName, 
        OnEndScenario);
  }
}

public class RM_SwitchLangOnObject : MonoBehaviour
{
    public bool isTakeFromAppLangVariable;
    public bool dontDestroy;
    GameObject needLangObj;

    /// <summary>
    /// Compares names lower-cased on both sides, so "EN" matches a child named "en". Only direct
    /// children are searched, and the first match in sibling order wins. Returns null if none
    /// matches.
    /// </summary>
    GameObject FindChild(GameObject parent, string childName){
        for (int i = 0; i < parent.transform.childCount; i++)
        {
            if (parent.transform.GetChild(i).name.ToLower()==childName.ToLower()){
                return parent.transform.GetChild(i).gameObject;
            }
        }
        return null;
    }

    void Start ()
    {
        // The language comes either from the PlayMaker global string
        // "FunnyFoods/AppLangForTextOnly" or from AppState's currentLangStr, and is used as the
        // child's name.
        if (isTakeFromAppLangVariable){
            needLangObj = FindChild(gameObject,   
                                    HutongGames.PlayMaker.FsmVariables.GlobalVariables.GetFsmString("FunnyFoods/AppLangForTextOnly").Value);
        }
        else
        {
            needLangObj = FindChild(gameObject, GlobalSingletonBehaviour<AppState>.instance.currentLangStr);
        }
        // If no child has that name, every child keeps its current active state. Otherwise all
        // children are hidden and only the matching one is shown.
        if (needLangObj!=null){
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(false);                
            }
            needLangObj.SetActive(true);
        }

        // Without dontDestroy the component removes itself after the first switch, so later
        // OnEnable calls never happen. With dontDestroy, OnEnable reapplies the language each time
        // the object is enabled again.
        if (!dontDestroy){
            Destroy(transform.GetComponent<RM_SwitchLangOnObject>());
        }
    }
 

    /// <summary>
    /// Repeats the Start logic on each enable. Unity calls OnEnable before Start, so on the first
    /// activation the switch runs twice with the same result.
    /// </summary>
    void OnEnable(){
        if (isTakeFromAppLangVariable){
            needLangObj = FindChild(gameObject,   
                                    HutongGames.PlayMaker.FsmVariables.GlobalVariables.GetFsmString("FunnyFoods/AppLangForTextOnly").Value);
        }
        else {
            needLangObj = FindChild(gameObject, GlobalSingletonBehaviour<AppState>.instance.currentLangStr);
        }
        if (needLangObj!=null){
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(false);                
            }
            needLangObj.SetActive(true);
        }
    }
}

namespace HutongGames.PlayMaker.Actions {
  [ActionCategory ("Caltavel_UniAction")]
  public class Caltavel_AnimZeroAction : FsmStateAction {
    [RequiredField]
    public FsmOwnerDefault gameObject;

    GameObject go; 
    GameObject parent;

    
    public override void OnEnter () {
      go = Fsm.GetOwnerDefaultTarget (gameObject);
      // Requires the target to have a parent. The parent is moved to the child's world position
      // and the child is then set to local zero, so the child stays where it was. The parent and
      // its other children shift.
      parent = go.transform.parent.gameObject;
      Vector3 pos = go.transform.position;
      parent.transform.position = pos;
      go.transform.localPosition = Vector3.zero;
      Finish();
    }
  }
  [ActionCategory ("Caltavel_UniAction")]
  public class Caltavel_Parallax : FsmStateAction {
    /// <summary>
    /// Объект на сцене у которого дочерние объекты будут сдвигаться
    /// </summary>
    public FsmOwnerDefault owner;


    /// <summary>
    /// While false, OnUpdate does nothing and the children stay where they are.
    /// </summary>
    public FsmBool isGo = true;

    public FsmBool isLeftFly = true;

    public FsmFloat speedX;
    public FsmFloat speedY;


    public FsmFloat minX;
    public FsmFloat xSize;




    GameObject _go;


    public override void OnEnter () {
      _go = Fsm.GetOwnerDefaultTarget (owner);
    }
		

    /// <summary>
    /// Never calls Finish, so it scrolls for as long as the state is active.
    /// </summary>
    public override void OnUpdate () {

      if (!isGo.Value) return;
      // Horizontal mode uses speedX and vertical mode uses speedY. For example speedX 100 at 0.02
      // s per frame moves each child 2 units per frame.
      float delta = isLeftFly.Value? speedX.Value * Time.deltaTime : speedY.Value * Time.deltaTime;

      Vector3 d = isLeftFly.Value? new Vector3 (delta, 0f, 0f) : new Vector3 (0f, delta, 0f);
      for (int i = 0; i < _go.transform.childCount; i++) {
        var child = _go.transform.GetChild (i);
        // The step is subtracted, so positive speeds move children left or down in world space.
        child.position -= d;

        if (isLeftFly.Value) {
          // Wraps a child that passed minX in local x by pushing it xSize forward in world x. With
          // minX -1000 and xSize 3000, a child at local -1002 goes forward 3000 world units.
          if (child.localPosition.x < minX.Value) {
            child.position += new Vector3 (xSize.Value, 0f, 0f);
          } 
				} 
      		else if (child.localPosition.y < minX.Value) {
          child.position += new Vector3 (0f, xSize.Value, 0f);
        }
      }
    }
  }
  /// <summary>
  /// This Action sets the alpha of renderer.material.color of the GameObject.
  /// </summary>
  [ActionCategory ("Caltavel_UniAction")]
  public class Caltavel_SetAlphaVar : FsmStateAction {
    public FsmGameObject[] objs;
    public FsmFloat alpha;
    public FsmBool everyFrame;
		
    Renderer[] _renderer;
		
    public override void OnEnter () {
      // Renderers are fetched once per entry. Slots whose object is null, or has no Renderer, stay
      // empty and are skipped in SetAlpha.
      _renderer = new Renderer[objs.Length];
      for (int i = 0; i < _renderer.Length; i++) {
        if (objs [i].Value != null) {
          _renderer [i] = objs [i].Value.GetComponent<Renderer> ();
				}
      }
      SetAlpha ();
			
      if (!everyFrame.Value) {
        Finish ();
			}
		}
		
		public override void OnUpdate () {
      SetAlpha ();
		}

    public void SetAlpha () {
      // Clamps the alpha into 0..1 and writes the clamped value back into the FSM variable itself,
      // so other states also see it. For example 1.4 becomes 1.
      if (alpha.Value > 1f) alpha.Value = 1f;
      if (alpha.Value < 0f) alpha.Value = 0f;

      for (int i = 0; i < _renderer.Length; i++) {
        if (!_renderer [i]) continue;
        Color tempColor = _renderer [i].material.color;
        tempColor.a = alpha.Value;
        _renderer [i].material.color = tempColor;
				
        // At alpha 0 the renderer is switched off entirely. Any value above 0 switches it back on.
        _renderer [i].enabled = alpha.Value != 0f;
      }
    }
  }
  [ActionCategory ("Caltavel_Uni")]
  public class Caltavel_SetScenarVar : FsmStateAction {
    public FsmString varName;
    public FsmString varValue;
    public FsmBool everyFrame;

    /// <summary>
    /// The name and value this action set in OnEnter, kept up every frame with everyFrame.
    /// </summary>
    string _varName;
    /// <summary>
    /// Read once on entry. With everyFrame, OnUpdate writes these same captured strings again and
    /// does not pick up later changes to varName or varValue.
    /// </summary>
    string _varValue;

    public override void OnEnter() {
      _varName = varName.Value;
      _varValue = varValue.Value;

      SetGlobalValue( _varName, _varValue );

      if (!everyFrame.Value)
        Finish();
    }

    public override void OnUpdate () {
      SetGlobalValue( _varName, _varValue );
    }
    /// <summary>
    /// Adds the key if it is new, otherwise updates it through SafeSet, so one call works for both
    /// new and existing names.
    /// </summary>
    public static void SetGlobalValue( string paramName, string paramValue) {     
      if( ! global::ScenarioPlayer.global_vars.ContainsKey( paramName ) ) {       
        global::ScenarioPlayer.global_vars.Add( paramName, paramValue );   
      } else {
        global::ScenarioPlayer.global_vars.SafeSet( paramName, paramValue );   
      }                  
    }
  }


  [ActionCategory ("Caltavel_UniAction")]
  public class Caltavel_Uni_GetNearestToPoint : FsmStateAction {
    public FsmGameObject[] objects;
    public FsmVector3 point;
    public FsmInt storeNum;
    public FsmGameObject storeGO;
    public FsmBool onlyXY;
    public FsmBool everyFrame;
    public override void OnEnter () {
      // An empty array is logged as an error and the action ends without changing storeNum or
      // storeGO.
      if (objects.Length == 0) {
        Debug.LogError ("NullCountOfArray");
        Finish ();
        return;
      }
      GetNearest ();

      if (!everyFrame.Value) {
        Finish ();
      }
    }

    public override void OnUpdate () {
      GetNearest ();
    }

    /// <summary>
    /// Does a linear scan that starts with element 0 as the best. Because the comparison is strict,
    /// the earlier index wins on ties. For example, distances 5, 3, 3 give index 1.
    /// </summary>
    public void GetNearest () {
      Vector3 direction = objects [0].Value.transform.position - point.Value;
      // With onlyXY the z difference is dropped, so depth does not affect which object is nearest.
      if (onlyXY.Value)
        direction.z = 0f;
      var dis = direction.magnitude;
      storeNum.Value = 0;
      storeGO.Value = objects [0].Value;
      for (int i = 1; i < objects.Length; i++) {
        direction = objects [i].Value.transform.position - point.Value;
        if (onlyXY.Value)
          direction.z = 0f;
        if (direction.magnitude < dis) {
          dis = direction.magnitude;
          storeNum.Value = i;
          storeGO.Value = objects [i].Value;
        }
      }
    }
  }

  [ActionCategory ("Monster_Animation")]
  [Tooltip ("Verification is anim plaing")]
  public class AnimationIsPlaing : FsmStateAction {
    [RequiredField]
    [Tooltip ("The GameObject Clicked")]
    public FsmOwnerDefault gameObject;
    [RequiredField]
    [Tooltip ("bool for store result")]
    public FsmBool isPlaying;
    public FsmBool EveryFrame;

    private GameObject go; 

    public override void OnEnter () {
      go = Fsm.GetOwnerDefaultTarget (gameObject);
      // Reads Animation.isPlaying. With EveryFrame the value is read again each update, looking
      // the component up every time.
      isPlaying.Value = go.GetComponent<Animation> ().isPlaying;
      if (!EveryFrame.Value)
        Finish ();
    }

    public override void OnUpdate () {
      isPlaying.Value = go.GetComponent<Animation> ().isPlaying;
    }

  }
  [ActionCategory ("Caltavel_Uni")]
  public class Aspect_setFloat : FsmStateAction {
    public FsmFloat aspect;
    public FsmFloat pad;
    public FsmFloat p4;
    public FsmFloat p5;

    public FsmFloat store;

    public override void OnEnter () {
			
      float a = Camera.main.aspect;
      // Picks between three values by screen aspect. From 1.3 to 1.5 it blends pad into p4, and
      // from 1.5 to 1.77 it blends p4 into p5, clamped outside those ranges. Example: aspect 1.333
      // gives t = 0.033/0.2 ≈ 0.17 between pad and p4. Aspect 1.6 gives t = 0.1/0.27 ≈ 0.37
      // between p4 and p5. Aspect 1.78 gives p5.
      float f = (a >= 1.5f) ? Mathf.Lerp (p4.Value, p5.Value, Mathf.Clamp01 ((a - 1.5f) / 0.27f)) : Mathf.Lerp (pad.Value, p4.Value, Mathf.Clamp01 ((a - 1.3f) / 0.2f));
      store.Value = f;

      Finish ();
    }

  }

  [ActionCategory ("Caltavel_Uni")]
  public class Aspect_SetPos : FsmStateAction {
    public FsmOwnerDefault own;
    public FsmVector3 pad;
    public FsmVector3 p4;
    public FsmVector3 p5;
		
    public Space space = Space.World;

    public override void OnEnter () {
      Transform target = Fsm.GetOwnerDefaultTarget (own).transform;
			
      float a = Camera.main.aspect;
      // Uses the same three-point aspect blend as Aspect_setFloat, applied to vectors.
      Vector3 v = (a >= 1.5f) ? Vector3.Lerp (p4.Value, p5.Value, Mathf.Clamp01 ((a - 1.5f) / 0.27f)) : Vector3.Lerp (pad.Value, p4.Value, Mathf.Clamp01 ((a - 1.3f) / 0.2f));
			
      if (target.localPosition == v)
        Finish ();
      // A root object has no parent, so local and world position are the same and localPosition is
      // set.
      if (space == Space.Self || (target.parent == null))
        target.localPosition = v;
      else
        target.position = v;

      Finish ();
    }

  }

  [ActionCategory ("Caltavel_Uni")]
  public class Aspect_SetScale : FsmStateAction {
    public FsmOwnerDefault own;
    public FsmVector3 pad;
    public FsmVector3 p4;
    public FsmVector3 p5;

    public Space space = Space.World;

    public override void OnEnter () {

      Transform target = Fsm.GetOwnerDefaultTarget (own).transform;
			
      float a = Camera.main.aspect;
      Vector3 v = (a >= 1.5f) ? Vector3.Lerp (p4.Value, p5.Value, Mathf.Clamp01 ((a - 1.5f) / 0.27f)) : Vector3.Lerp (pad.Value, p4.Value, Mathf.Clamp01 ((a - 1.3f) / 0.2f));
			
      if (target.localScale == v)
        Finish ();
      if (space == Space.Self || (target.parent == null))
        target.localScale = v;
      else {
				// Divides each axis by the parent's world scale so the object's world scale comes
				// out near v. For example, parent lossyScale (2, 2, 1) and v (1, 1, 1) give
				// localScale (0.5, 0.5, 1).
				v.x = v.x / target.parent.lossyScale.x;
				v.y = v.y / target.parent.lossyScale.y;
				v.z = v.z / target.parent.lossyScale.z;
				target.localScale = v;
      }

      Finish ();
    }

  }
  [ActionCategory ("Caltavel_Uni")]
  public class Aspect_SetV3 : FsmStateAction {
    public FsmFloat aspect;
    public FsmVector3 pad;
    public FsmVector3 p4;
    public FsmVector3 p5;

    public FsmVector3 store;

    public override void OnEnter () {
			
      float a = Camera.main.aspect;
      // Picks a position between p4 and p5 for aspects of 1.5 and above, or between pad and p4
      // below that, and stores it.
      Vector3 v = (a >= 1.5f) ? Vector3.Lerp (p4.Value, p5.Value, Mathf.Clamp01 ((a - 1.5f) / 0.27f)) : Vector3.Lerp (pad.Value, p4.Value, Mathf.Clamp01 (a - 1.3f) / 0.2f);
      store.Value = v;

      Finish ();
    }

  }
  [ActionCategory ("Monster_Float")]
  public class BOX_ChangeTimeForBigPart : FsmStateAction {
    public FsmFloat time;
    public FsmFloat maxSize;
    public FsmFloat timeMuliply;
    public FsmOwnerDefault owner;

    public override void OnEnter () {
      GameObject go = Fsm.GetOwnerDefaultTarget (owner);
      BoxCollider bc = go.GetComponent<BoxCollider> ();
      // Uses the larger of the collider's local x and y size, so scale on the transform is not
      // taken into account.
      float largerSide = Mathf.Max (bc.size.x, bc.size.y);
      if (largerSide > maxSize.Value) {
        // Multiplies the FSM variable in place, so entering the state again compounds the change.
        // For example, time 1 with multiplier 1.5 becomes 1.5 and then 2.25.
        time.Value *= timeMuliply.Value;
      }
      Finish ();
    }
  }
  [ActionCategory ("BOX_Transform")]
  public class BOX_DetalMoveByCurve : FsmStateAction {

    /// <summary>
    /// The GameObject to move.
    /// </summary>
    public FsmOwnerDefault gameObject;

    public FsmVector3 TargetPosition;

    public FsmFloat Gravity;

    public FsmFloat storeTime;

    public FsmEvent FinishEvent;

    GameObject go;

    float x1;
    float x2;
    float y1;
    float y2;
    float ym;
    float h;
    float dh;
    float vx;
    float vy1;
    float vy2;
    float t;
    float t1;
    float t2;
    float g;

    float z;
    float time;

    public override void OnEnter () {
      go = Fsm.GetOwnerDefaultTarget (gameObject);
      Vector3 objPos = go.transform.position;
      Vector3 tagPos = TargetPosition.Value;

      x1 = objPos.x;
      x2 = tagPos.x;
      y1 = objPos.y;
      y2 = tagPos.y;
      z = objPos.z;



      // For an orthographic camera, size plus camera y is the world y of the top edge of the view.
      float orthographicSize = Camera.main.orthographicSize + Camera.main.transform.position.y;
      // The apex of the arc is set halfway between the target's y and that top edge. For example,
      // a target at y 0 with a top edge at 500 gives an apex of 250.
      ym = (y2 + orthographicSize) / 2;
      h = ym - y1;
      dh = ym - y2;

      g = Gravity.Value;

      // Launch speed needed to rise h under gravity g: v = sqrt(2gh). Abs keeps the root defined
      // when the start is above the apex. For example, g 1000 and h 250 give 707.1.
      vy1 = Mathf.Sqrt (Mathf.Abs (h) * 2 * g);
      vy2 = Mathf.Sqrt (Mathf.Abs (dh) * 2 * g);



      // t1 is the time to rise to the apex and t2 the time to fall from it to the target. With
      // both speeds at 707.1 and g 1000, each is 0.707 s, so t is 1.414 s.
      t1 = vy1 / g;
      t2 = vy2 / g;
      t = t1 + t2;

      // Constant horizontal speed that reaches x2 exactly at time t. For example, x from 0 to 1000
      // over 1.414 s gives 707.1 per second.
      vx = (x2 - x1) / t;

      storeTime.Value = t;
      // Each entry flies from the start of the arc.
      time = 0;
    }

    // Code that runs every frame.
    // This is where the main action happens
    public override void OnUpdate () {
      time += Time.deltaTime;

      // Once the flight time has passed, the object is snapped onto the target so it lands there
      // exactly, whatever frame timing cut the arc short.
      if (time > t) {
        go.transform.position = TargetPosition.Value;

        if (FinishEvent != null) {
          Fsm.Event (FinishEvent);
        }
        Finish ();
      } else {
        float _x = x1 + vx * time;

        // Projectile height y1 + vy1·t − g·t²/2. At t = t1 it reaches the apex, for example
        // 707.1·0.707 − 500·0.5 = 250.
        float _y = y1 + vy1 * time - g * time * time / 2;

        go.transform.position = new Vector3 (_x, _y, z);
      }
    }

  }

  [ActionCategory ("BOX_Vector3")]
  public class BOX_PosForRazbeganiye : FsmStateAction {
    /// <summary>
    /// The GameObject to move.
    /// </summary>
    [RequiredField]
    public FsmOwnerDefault gameObject;
    public FsmVector3 StoreV3;


    public override void OnEnter () {
      GameObject obj = Fsm.GetOwnerDefaultTarget (gameObject);
      Vector3 temp = obj.transform.position;
      // The result is a point well off to the left or right. y is random in −1600..1600 and x is
      // in 2000..3000 or −3000..−2000 with even odds. z is kept from the owner.
      float y = UnityEngine.Random.Range (-1600.0f, 1600.0f);
      float x;
      if (UnityEngine.Random.value > 0.5f)
        x = UnityEngine.Random.Range (2000.0f, 3000.0f);
      else
        x = UnityEngine.Random.Range (-3000.0f, -2000.0f);

      temp.x = x;
      temp.y = y;

      StoreV3.Value = temp;

      Finish ();
    }
  }
  [ActionCategory ("BOX_GameObject")]
  public class BOX_ReParentAllChildrens : FsmStateAction {
    [RequiredField]
    public FsmOwnerDefault gameObject;

    public FsmGameObject NewParent;

    public override void OnEnter () {
      GameObject go = Fsm.GetOwnerDefaultTarget (gameObject);
      if (go.transform.childCount > 0) {
        // Goes backwards because each reparented child leaves the owner's child list, which would
        // shift the indices of a forward loop.
        for (int i = go.transform.childCount - 1; i >= 0; i--) {
          Transform child = go.transform.GetChild (i);
          child.parent = NewParent.Value.transform;
        }
      }
      Finish ();
    }
  }

  [ActionCategory ("BOX_Audio")]
  public class BOX_SayLetter : FsmStateAction {
    public FsmString Path = "Sounds/Letters/";
    public FsmString Letter;
    public FsmFloat volume = 1f;

    public FsmBool isCharacter = false;
    public FsmFloat storeLength;

    public override void OnEnter () {
      string letter = Letter.Value;
      if (letter.Contains ("_") && !isCharacter.Value) {
        int i, index = 0;
        for (i = 0; i < letter.Length; i++) {
          if (letter [i] == '_')
            index = i;
        }
        letter = letter.Substring (index + 1);
      }
      string path = Path.Value + GlobalSingletonBehaviour<AppState>.instance.currentLangStr + "/" + letter;
      
      AudioClip audio = Resources.Load (path) as AudioClip;

      if (audio != null) {
        ScenarioUtils.PlaySound (audio, volume.Value);
        if (storeLength != null) {
          storeLength.Value = audio.length;
        }
      }

      Finish ();
    }
  }

  [ActionCategory ("BOXES")]
  public class BOX_SetOutlineShader : FsmStateAction {
    [RequiredField]
    public FsmOwnerDefault gameObject;
    public FsmFloat outlineSize;
    public FsmFloat mainTexInfluence;
    public FsmColor outlineColor;
    public FsmColor mainOutlineColor;
    public FsmString shaderName;
    public FsmString colorProp;
    public FsmString mainColorProp;
    public FsmString sizeProp;
    public override void OnEnter () {

      GameObject obj = Fsm.GetOwnerDefaultTarget (gameObject);

      if (obj != null) {
        Material objMaterial = obj.GetComponent<Renderer>().material;
        // Swaps the shader on this object's own material instance. Each property is written only
        // if the new shader has it, and missing custom properties are just logged.
        objMaterial.shader = Shader.Find (shaderName.Value);
        if (objMaterial.HasProperty (sizeProp.Value)) {
          objMaterial.SetFloat (sizeProp.Value, outlineSize.Value);
        } else {
          Debug.Log ("hasn't size Prop  " + sizeProp.Value);
        }
        if (objMaterial.HasProperty (mainColorProp.Value)) {
          objMaterial.SetColor (mainColorProp.Value, mainOutlineColor.Value);
        } else {
          Debug.Log ("Hasn't mainColorProp");
        }
        if (objMaterial.HasProperty (colorProp.Value)) {
          objMaterial.SetColor (colorProp.Value, outlineColor.Value);
        } else {
          Debug.Log ("hasn't color Prop  " + colorProp.Value);
        }
        // These three optional properties get fixed values (_Sharpness 1, _AlphaMin 0.8), except
        // _TexInfluence, which comes from the action.
        if (objMaterial.HasProperty ("_TexInfluence"))
          objMaterial.SetFloat ("_TexInfluence", mainTexInfluence.Value);

        if (objMaterial.HasProperty ("_Sharpness"))
          objMaterial.SetFloat ("_Sharpness", 1.0f);

        if (objMaterial.HasProperty ("_AlphaMin"))
          objMaterial.SetFloat ("_AlphaMin", 0.8f);
      }
      Finish ();
    }
  }

  [ActionCategory ("BOX_Material")]
  public class BOX_SetShader : FsmStateAction {

    [RequiredField]
    public FsmOwnerDefault gameObject;
    public FsmColor mainColor;
    public FsmString shaderName;
    public FsmString colorProp;
    public override void OnEnter () {

      GameObject obj = Fsm.GetOwnerDefaultTarget (gameObject);
      if (obj != null) {
        Material objMaterial = obj.GetComponent<Renderer>().material;
        objMaterial.shader = Shader.Find (shaderName.Value);
        // The colour is skipped silently if the shader lacks the named property.
        if (objMaterial.HasProperty (colorProp.Value)) {
          objMaterial.SetColor (colorProp.Value, mainColor.Value);
        }
      }
      Finish ();
    }
  }

  [ActionCategory ("Caltavel_UniAction")]
  public class BOX_SortChildByXPos : FsmStateAction {
    public FsmOwnerDefault owner;

    public FsmBool needToTestYPos = false;

    int count;
    Transform[] transforms;
    GameObject go;
    GameObject tempParent;


    public override void OnEnter () {
      go = Fsm.GetOwnerDefaultTarget (owner);
      count = go.transform.childCount;
      transforms = new Transform[count];

      for (int i = 0; i < count; i++) {
        transforms [i] = go.transform.GetChild (i);
      }
      Sort ();
      Finish ();
    }

    /// <summary>
    /// Sorts by world x ascending with a bubble sort. For example, children at x 5, −2 and 3 end up
    /// in the order −2, 3, 5.
    /// </summary>
    public void Sort () {
      for (int i = 0; i < count - 1; i++) {
        for (int j = 0; j < count - 1 - i; j++) {
          float x = transforms [j].position.x;
          if (x > transforms [j + 1].position.x) {

            Transform temp = transforms [j];
            transforms [j] = transforms [j + 1];
            transforms [j + 1] = temp;
          }
        }
      }

      if (needToTestYPos.Value)
        SortByYPos ();

      // Moving each child to a temporary parent and then back in sorted order puts each one at the
      // end of the owner's child list, so the sibling order becomes the sorted order.
      tempParent = new GameObject ();
      for (int i = 0; i < count; i++) {
        transforms [i].parent = tempParent.transform;
      }
      for (int i = 0; i < count; i++) {
        transforms [i].parent = go.transform;
      }
      UnityEngine.Object.Destroy (tempParent);
    }

    public void SortByYPos () {
      for (int i = 0; i < count - 1; i++) {
        for (int j = 0; j < count - 1; j++) {
          float y1 = transforms [j].position.y, y2 = transforms [j + 1].position.y;
          // Swaps neighbours when the lower one comes first and they differ by more than 3 in y.
          // Higher objects move ahead, and rows within 3 units keep their x order.
          if (y1 < y2 && (Mathf.Abs (y1 - y2) > 3.0f)) {

            Transform temp = transforms [j];
            transforms [j] = transforms [j + 1];
            transforms [j + 1] = temp;
          }
        }
      }
    }
  }
  [ActionCategory ("BOXES")]
  public class BOXES_GetRightBegAnim : FsmStateAction {
    public FsmOwnerDefault owner;
    public FsmVector3 posTo;
    public FsmString animR, animL;
    public FsmString storeAnim;
    public override void OnEnter () {
      float delta = posTo.Value.x - Fsm.GetOwnerDefaultTarget (owner).transform.position.x;
      // A target exactly level in x (delta 0) counts as left and gets animL.
      if (delta > 0f) {
        storeAnim.Value = animR.Value;
      } 
      else {
        storeAnim.Value = animL.Value;
      }
      Finish ();
    }
  }
  [ActionCategory ("BOX_Transform")]
  public class Bubbles_DribMoveByCurve : FsmStateAction {

    /// <summary>
    /// The GameObject to move.
    /// </summary>
    public FsmOwnerDefault gameObject;

    public FsmVector3 TargetPosition;

    public FsmFloat Gravity;

    public FsmFloat storeTime;

    public FsmFloat deltaYVedro;

    public FsmEvent FinishEvent;

    GameObject go;

    float x1;
    float x2;
    float y1;
    float y2;
    float ym;
    float h;
    float dh;
    float vx;
    float vy1;
    float vy2;
    float t;
    float t1;
    float t2;
    float g;

    float z;
    float time;

    public override void OnEnter () {
      go = Fsm.GetOwnerDefaultTarget (gameObject);
      Vector3 objPos = go.transform.position;
      Vector3 tagPos = TargetPosition.Value;

      x1 = objPos.x;
      x2 = tagPos.x;
      y1 = objPos.y;
      y2 = tagPos.y;
      z = objPos.z;

      // The apex is deltaYVedro above the target. With dh equal to deltaYVedro, the fall time t2
      // depends only on that offset and g.
      ym = y2 + deltaYVedro.Value;
      h = ym - y1;
      dh = ym - y2;

      g = Gravity.Value;

      // Without Abs, the start must not be above the apex and deltaYVedro must not be negative, or
      // the square root has no real result.
      vy1 = Mathf.Sqrt (h * 2 * g);
      vy2 = Mathf.Sqrt (dh * 2 * g);



      t1 = vy1 / g;
      t2 = vy2 / g;
      t = t1 + t2;

      vx = (x2 - x1) / t;

      storeTime.Value = t;
      // Each entry flies from the start of the arc.
      time = 0;
    }

    // Code that runs every frame.
    // This is where the main action happens
    public override void OnUpdate () {
      time += Time.deltaTime;

      // After the apex time the object takes the target's z, so its depth changes for the falling
      // half of the arc.
      if (time > t1) {
        z = TargetPosition.Value.z;
      }
      if (time > t) {
        go.transform.position = TargetPosition.Value;

        if (FinishEvent != null) {
          Fsm.Event (FinishEvent);
        }
        Finish ();
      } else {

        float _x = x1 + vx * time;

        float _y = y1 + vy1 * time - g * time * time / 2;
        go.transform.position = new Vector3 (_x, _y, z);
      }
    }
  }

  [ActionCategory ("Bubbles")]
  public class Bubbles_GetBubbleForHand : FsmStateAction {
    public FsmGameObject parent;

    public FsmString rightName;
    public FsmGameObject storeGObj;

    public FsmEvent finishEvent;
    public FsmEvent restartEvent;

    public override void OnEnter () {

      if (GetObj ()) {
        Fsm.Event (finishEvent);
        Finish ();
      } else {
        Fsm.Event (restartEvent);
        Finish ();
      }
    }

    public bool GetObj () {
      for (int i = 0; i < parent.Value.transform.childCount; i++) {
        // Expects each child of parent to have a fixed nested layout: first child, then its fourth
        // child, then that child's first child is the sprite checked by name.
        Transform holder = parent.Value.transform.GetChild (i).GetChild (0).GetChild (3);
        GameObject spr = holder.GetChild (0).gameObject;
        if (spr.name == rightName.Value) {
          Vector3 sprPos = spr.transform.position;
          float camSize = Camera.main.orthographicSize;
          float halfWidth = camSize * Camera.main.aspect;
          // Accepts the sprite only if it lies at least 150 units inside a view-sized box centred
          // on world origin. For example, size 768 and aspect 1.333 give x between −874 and 874
          // and y between −618 and 618.
          if (sprPos.x < halfWidth - 150 && sprPos.x > 150 - halfWidth && sprPos.y < camSize - 150 && sprPos.y > 150 - camSize) {
            storeGObj.Value = spr;
            return true;
          }
        }
      }
      // Returns false when no sprite with rightName is in range, and OnEnter then sends
      // restartEvent instead of finishEvent.
      return false;
    }
}
}
