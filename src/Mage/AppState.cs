using Stores.StoreTransaction;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// State of the running app shared by every scene: the UI language, the open UI views and the
/// widget locks.
/// </summary>
public class AppState : GlobalSingletonBehaviour<AppState> {
    private MageAppUILang _currentLang = MageAppUILang.none;

    /// <summary>
    /// The parental gate before the app leaves for a store.
    /// </summary>
    public readonly ParentalGateService parentalGateSvc = new ParentalGateService();

    /// <summary>
    /// Union of the flags of the open UI views.
    /// </summary>
    public MageAppUIViewMode uiViewMode;

    /// <summary>
    /// While set, buttons ignore touches.
    /// </summary>
    public bool lockWidgets;

    /// <summary>
    /// While set, scrolling is stopped.
    /// </summary>
    public bool breakScroll;

    public bool isShowUIView {
        get { return uiViewMode != MageAppUIViewMode.None; }
    }

    public bool isShowParentalGate {
        get { return (uiViewMode & MageAppUIViewMode.ParentalGateView) != 0; }
    }

    /// <summary>
    /// The saved UI language, else the settings' default; a change is saved and broadcast as
    /// MageAppUIViewEvent.LangUI.
    /// </summary>
    public MageAppUILang currentLang {
        get {
            if (_currentLang == MageAppUILang.none) {
                _currentLang = AppSettings.instance.ui.defaultLang;
                string saved = PlayerPrefs.GetString(StringConstants.currentLang, string.Empty);
                MageAppUILang lang;
                if (System.Enum.TryParse(saved, out lang) && lang != MageAppUILang.none) {
                    _currentLang = lang;
                }
            }
            return _currentLang;
        }
        set {
            if (value == currentLang) {
                return;
            }
            _currentLang = value;
            PlayerPrefs.SetString(StringConstants.currentLang, value.ConvertToString());
            Messenger.Broadcast("MageAppUIViewEvent.LangUI", value);
        }
    }

    public string currentLangStr {
        get { return currentLang.ConvertToString(); }
    }

    /// <summary>
    /// The app-wide services start with the app's state: purchases, the get-full-version view, the
    /// purchase-time analytics and, where the settings ask for it, the touch input.
    /// </summary>
    protected override void DoAwake() {
        StoreTransactionObserver.Init();
        GFVController.instance.enabled = true;
        Caltavel_InAppTimer.instance.enabled = true;
        if (AppSettings.instance.usingInputMT) {
            InputMT.instance.enabled = true;
        }
    }

    public void LoadScene(int index) {
        SceneManager.LoadScene(index);
    }
}
