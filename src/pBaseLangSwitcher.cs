/*
 * Two base classes, one on MonoBehaviour and one on the FullInspector BaseBehavior, give language
 * switchers the same lifecycle. At Awake they run DoInitAwake, apply the current language from
 * AppState, and subscribe OnChangeLangUI to the language change message. On destroy they
 * unsubscribe.
 */
using UnityEngine;
using FullInspector;

/// <summary>
/// Контроллер при быстром переключении языков UI работает на событии Messenger.eventTable["MageAppUIViewEvent.LangUI"]<MageAppUILang> 
/// OnChangeLangUI - вызывается при "изменении" текущего языка MageAppUILang.En
/// e.t.c
/// </summary>
public class BaseLangSwitcher : MonoBehaviour {

	protected virtual void OnChangeLangUI(MageAppUILang newLang) {
	}
	
	protected virtual void DoInitAwake() {
	}

	private void Awake() {
		// DoInitAwake runs first so that subclass state, such as MeshLangSwitcher's paths, exists
		// before the first OnChangeLangUI call.
		DoInitAwake();
		OnChangeLangUI(GlobalSingletonBehaviour<AppState>.instance.currentLang);
        Messenger.AddListener<MageAppUILang>("MageAppUIViewEvent.LangUI", OnChangeLangUI);
	}

    private void OnDestroy() {
        // The key check keeps RemoveListener from being called when the event table has no entry
        // for this message.
        if (Messenger.eventTable.ContainsKey("MageAppUIViewEvent.LangUI")) {
            Messenger.RemoveListener<MageAppUILang>("MageAppUIViewEvent.LangUI", OnChangeLangUI);
        }
	}
}

public class BaseLangSwitcherFI : BaseBehavior<FullSerializerSerializer> {

    protected virtual void OnChangeLangUI(MageAppUILang newLang) {
    }
	
    protected virtual void DoInitAwake() {
    }

    protected override void Awake() {
        base.Awake();
        DoInitAwake();
        OnChangeLangUI(GlobalSingletonBehaviour<AppState>.instance.currentLang);
        Messenger.AddListener<MageAppUILang>("MageAppUIViewEvent.LangUI", OnChangeLangUI);
    }

    private void OnDestroy() {
        if (Messenger.eventTable.ContainsKey("MageAppUIViewEvent.LangUI")) {
            Messenger.RemoveListener<MageAppUILang>("MageAppUIViewEvent.LangUI", OnChangeLangUI);
        }
    }
}
