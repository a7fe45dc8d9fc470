/*
 * Holds the application's project-wide configuration as one serialized ScriptableObject. Code
 * reaches it through a lazily loaded static instance that resolves the asset name for the active
 * platform. Nested serializable classes group the settings per area: push, cross-promotion, in-app
 * purchases, UI, scenes, file storage and effects. FullInspector attributes lay these groups out
 * in the editor. Much of the app identity is keyed by MageAppType, and appInfo's active app type
 * selects the entry for every such lookup: product names, bundle versions, bundle-id prefixes and
 * short ids, Google keys and split-binary flags. Several getters lay remote overrides or master
 * switches over stored values, or cache a derived string on first read.
 */
using FullInspector;
using RENNOVIA.FileStorage;
using RENNOVIA.Services.CrossPromotion;
using RENNOVIA.Services.DynamicLinks;
using System;
using System.Collections.Generic;
using UnityEngine;
using SysUtilsProxy = MageMeSys.UtilsProxy;

/// <summary>
/// Serialized with FullInspector's FullSerializer rather than Unity's own serializer, which is what
/// lets the private Dictionary fields marked SerializeField persist with the asset; Unity's
/// built-in serializer does not store dictionaries.
/// </summary>
public class AppSettings : BaseScriptableObject<FullSerializerSerializer>
{
    private const string appConfigFolderPath = "Assets/AppConfig/";
    private const string assetName = "AppSettings";
    /// <summary>
    /// Resources subfolder that the instance getter passes to the loader, together with
    /// assetFullName and the ".asset" extension.
    /// </summary>
    private const string subPath = "Settings/";
    private const string bundleVersionPattern = "^([\\d\\.]+)$";
    /// <summary>
    /// Shared singleton slot; it stays null until the first read of instance succeeds, and every
    /// later read returns the same object.
    /// </summary>
    private static AppSettings _instance;
    /// <summary>
    /// Filled on the first read of usingInputMT and never cleared, so that property keeps reporting
    /// the platform settings it saw first, even if the active platform changes later in the same
    /// session.
    /// </summary>
    private PrjSettings.PrjPlatformSettings _prjActivePlatformSettings;

    private static string assetNameSuffix
    {
        get { return PrjSettings.GetAssetNameToActivePlatform(string.Empty); }
    }

    /// <summary>
    /// Name of the asset that the instance getter loads, built by PrjSettings from the base name
    /// AppSettings for the currently active platform.
    /// </summary>
    public static string assetFullName
    {
        get { return PrjSettings.GetAssetNameToActivePlatform(assetName); }
    }

    public static AppSettings instance
    {
        get
        {
            try
            {
                // Loading happens only while the slot is empty. If the loader returns null without
                // throwing, the slot stays null and the next read tries again.
                if (_instance == null)
                {
                    _instance = MgUnityHelper.CreateFromResources<AppSettings>(subPath, assetFullName, ".asset");
                }
            }
            catch
            {
                // When the resources load throws, a fresh in-memory instance is used instead. It
                // holds only field initializer defaults, none of the saved configuration, and it
                // is cached like a loaded asset.
                _instance = CreateInstance<AppSettings>();
            }

            return _instance;
        }
    }

    [InspectorCategory("Services")]
    [InspectorCategory("App Info")]
    [InspectorDivider]
    [InspectorTooltip("для поддержки проектов без мультитач")]
    [InspectorHeader("Multi Touch")]
    [InspectorMargin(12)]
    [InspectorOrder(48)]
    [ShowInInspector]
    public bool usingInputMT
    {
        get
        {
            // Lazy fetch of the active platform settings. Every later read reuses the cached
            // object, so PrjSettings is consulted once per AppSettings instance.
            if (_prjActivePlatformSettings == null)
            {
                _prjActivePlatformSettings = PrjSettings.instance.activePlatformSettings;
            }

            return _prjActivePlatformSettings.usingInputMT;
        }
    }

    [NotSerialized]
    [InspectorCategory("Services")]
    [InspectorCategory("App Info")]
    [InspectorDivider]
    [InspectorHeader("Active Runtime Platform")]
    [InspectorMargin(12)]
    [InspectorOrder(49)]
    [ShowInInspector]
    public MageAppPlatform activePlatform
    {
        // Read live from MgUnityHelper on every access and marked NotSerialized, so it reflects
        // the running platform rather than anything stored in the asset.
        get { return MgUnityHelper.platform; }
    }

    /// <summary>
    /// Capitalized read-only alias that returns the lowercase field. The same pattern repeats for
    /// DLC, CP, IAP, UI and Effect, so both spellings always refer to the same object.
    /// </summary>
    [ObsoleteAttribute("use field: scene")]
    [InspectorHidePrimary]
    public SceneSettings Scene
    {
        get { return scene; }
    }

    [InspectorMargin(20)]
    [InspectorCategory("Scene")]
    [InspectorDivider]
    [InspectorHeader("Конфигурация сцен")]
    [InspectorOrder(50)]
    [InspectorTooltip("Параметры конфигурации сцен")]
    [ShowInInspector]
    public SceneSettings scene;

	[InspectorCategory("Services")]
	[InspectorHeader("Fuzzy logic")]
	[InspectorMargin(20)]
	[InspectorOrder(21.2d)]
	[ShowInInspector]
	public FuzzyRunServicesSettings fuzzyRunServices;

    /// <summary>
    /// Push settings per app type; pns picks one entry from it using the active app type in
    /// appInfo.
    /// </summary>
    [InspectorHidePrimary]
    [SerializeField]
    private Dictionary<MageAppType, PNSSettings> _pnsList;

    public PNSSettings pns
    {
        // Uses the plain dictionary indexer, so the serialized dictionary must exist and contain
        // the active app type. A missing key raises KeyNotFoundException, and a null dictionary
        // raises NullReferenceException.
        get { return _pnsList[appInfo.activeAppType]; }
    }

    [InspectorCategory("Services")]
    [InspectorHeader("Push Notification Service")]
    [InspectorMargin(20)]
    [InspectorOrder(10.3d)]
    [InspectorName("PNSList")]
    [ShowInInspector]
    public Dictionary<MageAppType, PNSSettings> pnsList
    {
        // Returns the same dictionary object, so inspector edits made through this property change
        // what pns returns.
        get { return _pnsList; }
        private set { _pnsList = value; }
    }

    [SerializeField]
    [InspectorHidePrimary]
    private Dictionary<string, AppDomainSettings> _appDomains;

    [InspectorCategory("Services")]
    [InspectorHeader("AppLinks - ссылки для перекрестного продвижения")]
    [InspectorMargin(20)]
    [InspectorOrder(10.1d)]
    [ShowInInspector]
    public Dictionary<string, AppDomainSettings> appDomain
    {
        get { return _appDomains; }
        private set { _appDomains = value; }
    }

    [ObsoleteAttribute("use field: dlc")]
    [InspectorHidePrimary]
    public DLCSettings DLC
    {
        get { return dlc; }
    }

    [InspectorCategory("Services")]
    [InspectorHeader("Downloadable content(DLC)")]
    [InspectorMargin(20)]
    [InspectorName("DLC")]
    [InspectorOrder(10)]
    [ShowInInspector]
    public DLCSettings dlc;

    [InspectorHidePrimary]
    [ObsoleteAttribute("use field: cp")]
    public CPSettings CP
    {
        get { return cp; }
    }

    [InspectorCategory("Services")]
    [InspectorHeader("Cross-promotion service (CP)")]
    [InspectorOrder(20.1d)]
    [InspectorMargin(20)]
    [InspectorName("CP")]
    [ShowInInspector]
    public CPSettings cp;

	[InspectorCategory("Services")]
	[InspectorHeader("DynamicLinks Settings ")]
	[InspectorMargin(20)]
	[InspectorName("Dynamic Links")]
	[InspectorOrder(21.1d)]
	[ShowInInspector]
	public DynamicLinksSettings dynamicLinks;

    [InspectorCategory("Services")]
    [InspectorHeader("File storage services")]
    [InspectorMargin(20)]
    [InspectorOrder(50)]
    [ShowInInspector]
    public FileStorageSettings FileStorage;

    [InspectorHidePrimary]
    [ObsoleteAttribute("use field: iap")]
    public IAPSettings IAP
    {
        get { return iap; }
    }

    [InspectorCategory("Services")]
    [InspectorHeader("IAP: in-app purchases")]
    [InspectorMargin(20)]
    [InspectorName("IAP")]
    [InspectorOrder(10.2d)]
    [ShowInInspector]
    public IAPSettings iap;

    [InspectorHidePrimary]
    [ObsoleteAttribute("use field: ui")]
    public UISettings UI
    {
        get { return ui; }
    }

    [InspectorCategory("UI")]
    [InspectorHeader("Параметры UI: язык, Resources, UIView")]
    [InspectorMargin(20)]
    [InspectorName("UI")]
    [InspectorOrder(30)]
    [ShowInInspector]
    public UISettings ui;

    [InspectorHidePrimary]
    [ObsoleteAttribute("use field: effect")]
    public EffectSettings Effect
    {
        get { return effect; }
    }

    [InspectorCategory("Services")]
    [InspectorHeader("Cross promotion")]
    [InspectorMargin(20)]
    [InspectorName("Promo")]
    [InspectorOrder(30)]
    [ShowInInspector]
    public PromoSettings promo;

    [InspectorCategory("UI")]
    [InspectorHeader("Параметры Effects: fading")]
    [InspectorMargin(20)]
    [InspectorOrder(30.1d)]
    [ShowInInspector]
    public EffectSettings effect;

    [InspectorHeader("Параметры Application")]
    [InspectorMargin(16)]
    [InspectorCategory("App Info")]
    [InspectorOrder(1)]
    [ShowInInspector]
    public AppInformation appInfo;

	[InspectorCategory("Services")]
    [InspectorTooltip("При выходе из фона обновлять статус AppLinks")]
    [InspectorOrder(10.11d)]
    [ShowInInspector]
    public bool refreshAppLinksWhenOnPause = true;

    /// <summary>
    /// Cross-promotion behaviour: icon and banner presentation, logging switches and timing. The
    /// two delay properties let remote configuration override the locally stored seconds.
    /// </summary>
    [Serializable]
    public class PromoSettings
    {
        [InspectorCollapsedFoldout]
        [InspectorComment(CommentType.None, "Настройки поведения иконки по умолчанию.")]
        [InspectorMargin(20)]
        [InspectorOrder(1.4d)]
        [ShowInInspector]
        public PromoIconSettings iconSettings;

        [InspectorCollapsedFoldout]
        [InspectorComment(CommentType.None, "Настройки поведения баннера.")]
        [InspectorMargin(20)]
        [InspectorOrder(1.5d)]
        [ShowInInspector]
        public PromoBannerSettings bannerSettings;

        /// <summary>
        /// Master switch for the three per-topic log flags below. Each public log property is true
        /// only when both this switch and its own flag are set.
        /// </summary>
        [InspectorComment(CommentType.None, "Вывод в консольку сообщений о процессе работы со встречкой.")]
        [InspectorMargin(5)]
        [InspectorOrder(1.6d)]
        [ShowInInspector]
        public bool logMessages;

        [InspectorComment(CommentType.None, "Загрузка встречки.")]
        [InspectorOrder(1.7d)]
        [InspectorShowIf("logMessages")]
        [SerializeField]
        private bool _logCP;

        [InspectorComment(CommentType.None, "Состав отправляемых в Unity Analytics сообщений.")]
        [InspectorOrder(1.8d)]
        [InspectorShowIf("logMessages")]
        [SerializeField]
        private bool _logAnalytics;

        [InspectorComment(CommentType.None, "Загрузка баннера после встроенной покупки.")]
        [InspectorOrder(1.9d)]
        [InspectorShowIf("logMessages")]
        [SerializeField]
        private bool _logInappBanner;

        /// <summary>
        /// Local fallback in seconds, used only when RemoteSettings has no value under the matching
        /// key.
        /// </summary>
        [InspectorComment(CommentType.None, "(сек) Время ожидания перед загрузкой бандлов нового языка.")]
        [InspectorMargin(5)]
        [InspectorOrder(0.2d)]
        [ShowInInspector]
        [SerializeField]
        private int _loadNewLangDelay = 60;

        [InspectorComment(CommentType.None, "(сек) Время ожидания перед удалением неиспользуемых бандлов.")]
        [InspectorMargin(5)]
        [InspectorOrder(0.3d)]
        [ShowInInspector]
        [SerializeField]
        private int _unloadUnusedPromoDelay = 120;

        /// <summary>
        /// The default places the container 10000 units out on every axis, far from the scene
        /// origin.
        /// </summary>
        [InspectorComment(CommentType.None, "Позиция контейнера, в котором хранится встречка. В эту же позицию встречка выгружается по умолчанию.")]
        [InspectorMargin(5)]
        [InspectorOrder(0.1d)]
        [ShowInInspector]
        public Vector3 containerPosition = new Vector3(-10000f, -10000f, 10000f);

        [InspectorComment(CommentType.None, "Включить аналитику по сбору данных о частоте смены языка.")]
        [InspectorMargin(5)]
        [InspectorOrder(0.4d)]
        [ShowInInspector]
        public bool enableLangChangeAnalytics = true;

        public int loadNewLangDelay
        {
            get
            {
                // The remote value wins whenever its key exists. Example: with no remote key the
                // getter returns the local 60; once RemoteSettings carries the key with value 30,
                // it returns 30 without touching the stored field.
                if (RemoteSettings.HasKey(CrossConstants.loadNewLangDelayRSKey))
                {
                    return RemoteSettings.GetInt(CrossConstants.loadNewLangDelayRSKey);
                }

                return _loadNewLangDelay;
            }
        }

        public float unloadUnusedPromoDelay
        {
            get
            {
                if (RemoteSettings.HasKey(CrossConstants.unloadUnusedPromoDelayRSKey))
                {
                    // The remote value is read as a float, while the local fallback is an int that
                    // is widened on return, so a stored 120 comes back as 120f.
                    return RemoteSettings.GetFloat(CrossConstants.unloadUnusedPromoDelayRSKey);
                }

                return _unloadUnusedPromoDelay;
            }
        }

        public bool logCP
        {
            get
            {
                // Example: with logMessages false and _logCP true the result is false, so turning
                // off the master switch silences every topic at once while keeping the per-topic
                // choices.
                return logMessages && _logCP;
            }
        }

        public bool logAnalytics
        {
            get
            {
                return logMessages && _logAnalytics;
            }
        }

        public bool logInappBanner
        {
            get
            {
                return logMessages && _logInappBanner;
            }
        }

        /// <summary>
        /// Defaults applied to promo icons: their animation and touch effect, and whether copies
        /// start enabled and animating.
        /// </summary>
        [Serializable]
        public class PromoIconSettings
        {
            [InspectorComment(CommentType.None, "Настройки анимации префаба по умолчанию.")]
            [InspectorMargin(20)]
            [InspectorCollapsedFoldout]
            [ShowInInspector]
            public PromoPrefabAnimationSettings animation;

            [InspectorComment(CommentType.None, "Параметры эффекта нажатия на иконку.")]
            [InspectorMargin(20)]
            [InspectorCollapsedFoldout]
            [ShowInInspector]
            public TouchEffectParameters touchEffect;

            [InspectorComment(CommentType.None, "Создавать копии иконок во включенном состоянии.")]
            [InspectorMargin(5)]
            [ShowInInspector]
            public bool autoEnable = true;

            [InspectorComment(CommentType.None, "Автоматически запускать анимацию при создании иконки.")]
            [InspectorMargin(5)]
            [ShowInInspector]
            public bool autoRunAnimation = true;
        }

        /// <summary>
        /// Shared by icons and banners. The auto flags decide which clips start on their own, and
        /// minDelay and maxDelay bound the pause between background runs.
        /// </summary>
        [Serializable]
        public class PromoPrefabAnimationSettings
        {
            [InspectorTooltip("Автоматический запуск стартовой анимации.")]
            [ShowInInspector]
            public bool autoIntro = CrossConstants.defaultAnimAutoIntro;

            [InspectorTooltip("Автоматический запуск фоновой анимации.")]
            [ShowInInspector]
            public bool autoBackground = CrossConstants.defaultAnimAutoBackground;

            /// <summary>
            /// Shown in the inspector only when both auto flags are off, through the
            /// _noAutoAnimation helper below.
            /// </summary>
            [InspectorTooltip("Будет ли использоваться intro клип? Если да, первоначальное состояние префаба будет сброшено к первому кадру этого клипа, в противном случае - к первому кадру клипа background.")]
            [InspectorShowIf("_noAutoAnimation")]
            public bool startWithIntro = true;

            [InspectorTooltip("Минимальная задержка между запусками фоновой анимации.")]
            [InspectorShowIf("autoBackground")]
            public float minDelay = CrossConstants.defaultAnimMinDelay;

            [InspectorTooltip("Максимальная задержка между запусками фоновой анимации.")]
            [InspectorShowIf("autoBackground")]
            public float maxDelay = CrossConstants.defaultAnimMaxDelay;

            /// <summary>
            /// Inspector-only condition: true only when neither the intro nor the background
            /// animation runs automatically.
            /// </summary>
            private bool _noAutoAnimation
            {
                get
                {
                    return !autoIntro && !autoBackground;
                }
            }
        }

        /// <summary>
        /// Banner presentation: its animation, the touch effects for its two buttons, the UI view
        /// mode it opens under, its container choice and an extra scale.
        /// </summary>
        [Serializable]
        public class PromoBannerSettings
        {
            [InspectorCollapsedFoldout]
            [InspectorComment(CommentType.None, "Настройки анимации баннера.")]
            [InspectorMargin(20)]
            [ShowInInspector]
            public PromoPrefabAnimationSettings animation;

            [InspectorCollapsedFoldout]
            [InspectorComment(CommentType.None, "Параметры эффекта нажатия на кнопку перехода.")]
            [InspectorMargin(20)]
            [ShowInInspector]
            public TouchEffectParameters appLinkBtnTouchEffect;

            [InspectorCollapsedFoldout]
            [InspectorComment(CommentType.None, "Параметры эффекта нажатия на кнопку закрытия менюхи.")]
            [InspectorMargin(20)]
            [ShowInInspector]
            public TouchEffectParameters closeBtnTouchEffect;

            [InspectorComment(CommentType.None, "Тип баннера в системе менюшек.")]
            [InspectorMargin(10)]
            [InspectorOrder(0.3d)]
            [ShowInInspector]
            public MageAppUIViewMode uiViewMode = MageAppUIViewMode.CrossPromotionView;

            [InspectorComment(CommentType.None, "Использовать стандартный UI Container для баннеров.")]
            [InspectorOrder(0.3d)]
            [ShowInInspector]
            public bool useDefaultUIContainer = true;

            [InspectorComment(CommentType.None, "Применить дополнительный скейл к баннеру.")]
            [InspectorOrder(0.3d)]
            [ShowInInspector]
            public Vector3 additionalScale = Vector3.one;

            [InspectorComment(CommentType.None, "Путь к баннеру по умолчанию в Resources.")]
            [InspectorOrder(0.1d)]
            [ShowInInspector]
            public string uriDefaultBanner
            {
                // Fixed Resources path; it is not serialized, so it cannot be changed per asset.
                get
                {
                    return "UI/cp_default_banner";
                }
            }

            [InspectorComment(CommentType.None, "Путь к файлу с настройками баннера в Resources.")]
            [InspectorOrder(0.2d)]
            [ShowInInspector]
            public string uriSettingsAsset
            {
                get
                {
                    return "UI/cp_banner_settings";
                }
            }
        }
    }

    /// <summary>
    /// Application identity. Most values live in dictionaries keyed by MageAppType, and
    /// _activeAppType picks the entry each property reads or writes, so switching the type swaps
    /// the whole identity at once.
    /// </summary>
    [Serializable]
    public class AppInformation
    {
		[InspectorHidePrimary]
        [InspectorOrder(1.1d)]
        [SerializeField]
        private Dictionary<MageAppType, string> _productNames;

        [ShowInInspector]
        [InspectorOrder(1.1d)]
        public string companyName
        {
            get
            {
                return "Example Games Inc.";
            }
        }

        [ShowInInspector]
        [InspectorOrder(1.11d)]
        public string productName
        {
            get
            {
                // Creates the dictionary on first use so that a freshly created or partly
                // deserialized asset does not fail. Reads go through SafeGet with "dummy" as the
                // default for the active type.
                if (_productNames == null)
                {
                    _productNames = new Dictionary<MageAppType, string>();
                }

                return _productNames.SafeGet(_activeAppType, "dummy");
            }

            set
            {
                if (_productNames == null)
                {
                    _productNames = new Dictionary<MageAppType, string>();
                }

                // Stores the name under the active app type only; the other types' names are left
                // untouched.
                _productNames.SafeSet(_activeAppType, value);
            }
        }

        [InspectorHidePrimary]
        [InspectorOrder(1.2d)]
        [SerializeField]
        private MageAppType _activeAppType = MageAppType.paid;

        [ShowInInspector]
        [InspectorOrder(1.21d)]
		[InspectorMargin(12)]
        public MageAppType activeAppType
        {
            get
            {
                return _activeAppType;
            }

            private set
            {
                _activeAppType = value;
            }
        }

		System.Version GetVersion(string ver)
		{
			// Every version string in this class is parsed through MgCommonUtils, so the bundle
			// code and the stored bundle version share one parsing rule.
			return MgCommonUtils.GetAppVersion(ver);
		}

		int GetBundleCode(System.Version version)
		{
			return MgCommonUtils.GetAppBundleCode(version);
		}

		public int assetBundleCode
		{
			get
			{
				// Lazily creates the dictionary, as the bundleVersion getter does, so the first
				// call works even before any version was stored.
				if (_bundleVersions == null)
				{
					_bundleVersions = new Dictionary<MageAppType, string>();
				}

				var bundleVer = GetVersion(_bundleVersions.SafeGet(_activeAppType, "1.0.0.0"));
				return MgCommonUtils.GetAssetBundleCode(bundleVer);
			}
		}

		[InspectorHidePrimary]
        [InspectorOrder(1.3d)]
        [SerializeField]
        private Dictionary<MageAppType, string> _bundleVersions;

        [ShowInInspector]
        [InspectorOrder(1.31d)]
        public string bundleVersion
        {
            get
            {
                if (_bundleVersions == null)
                {
                    _bundleVersions = new Dictionary<MageAppType, string>();
                }

                return _bundleVersions.SafeGet(_activeAppType, "1.0.0.0");
            }
            private set
            {
                if (_bundleVersions == null)
                {
                    _bundleVersions = new Dictionary<MageAppType, string>();
                }

                // The input is parsed first and rebuilt from its four components, so what gets
                // stored is the normalized Major.Minor.Build.Revision form that MgCommonUtils
                // produced, not the raw text.
                var ver = GetVersion(value);
                var bundleVer = ver.Major + "." + ver.Minor + "." + ver.Build + "." + ver.Revision;
                _bundleVersions.SafeSet(_activeAppType, bundleVer);
            }
        }

        public void UpdateBuildVersion(string newVersion, bool updatePlayerSetings = true)
        {
            // Goes through the private setter, so the same normalization applies, and the version
            // is stored only for the active app type.
            bundleVersion = newVersion;
        }

        [ShowInInspector]
		[InspectorDivider]
        [InspectorMargin(12)]
		[InspectorOrder(2.11d)]
        public bool prerenderedIcon
        {
            get
            {
                return _prerenderedIcon;
            }
            private set
            {
                _prerenderedIcon = value;
            }
        }

        [InspectorHidePrimary]
        [InspectorOrder(2.1)]
        [SerializeField]
        private bool _prerenderedIcon = true;

        /// <summary>
        /// Seeds all three app types with placeholder ids formed from "dummy" plus the type's
        /// string form. It is called only when the dictionary is null, by the full/lite helpers,
        /// GetShortBundleId and IsCurrentAppProduct, never by shortBundleId.
        /// </summary>
        void __InitShortBundlesId()
        {
            _shortBundleIds = new Dictionary<MageAppType, string>() { 
                { MageAppType.freemium, "dummy" + MageAppType.freemium.ConvertToString() },
                { MageAppType.paid, "dummy" + MageAppType.paid.ConvertToString() }, 
                { MageAppType.free, "dummy" + MageAppType.free.ConvertToString() } 
            };
        }

        [InspectorHidePrimary]
		[InspectorOrder(2.3)]
        [SerializeField]
        private Dictionary<MageAppType, string> _shortBundleIds;

        [ShowInInspector]
		[InspectorDivider]
		[InspectorMargin(8)]
		[InspectorOrder(2.31d)]
        public string shortBundleId
        {
            get
            {
                // No lazy initialization here: the serialized dictionary must already hold the
                // active app type, otherwise the indexer throws.
                return _shortBundleIds[_activeAppType];
            }
            private set
            {
                _shortBundleIds[_activeAppType] = value;
            }
        }

		[InspectorHidePrimary]
		[InspectorOrder(2.35d)]
        [SerializeField]
        private Dictionary<MageAppType, string> _prefixBundleId;

        [ShowInInspector]
		[InspectorOrder(2.36d)]
		public string prefixBundleId
        {
            get
            {
                // Same precondition as shortBundleId: an entry for the active type must exist in
                // the serialized prefix dictionary.
                return _prefixBundleId[activeAppType];
            }
            private set
            {
                _prefixBundleId[activeAppType] = value;
            }
        }

        /// <summary>
        /// Reads any app type's prefix, not just the active one. GetBundleIdentifier relies on it
        /// for the full and lite identifiers.
        /// </summary>
        public string GetPrefixBundleId(MageAppType appType)
        {
            return _prefixBundleId[appType];
        }

        public string GetLowerInvariantPrefixBundleId()
        {
            // ToLowerInvariant lowercases without regard to the device culture, so the result is
            // the same on every locale.
            var prefixBundleId = _prefixBundleId[activeAppType].ToLowerInvariant();
            return prefixBundleId;
        }

        [NotSerialized]
		[InspectorDivider]
		[InspectorHeader("Application Bundle Identifier:")]
		[InspectorIndent]
		[InspectorMargin(12)]
		[InspectorOrder(2.4d)]
        [InspectorTooltip("!C BundleIdentifier = prefixBundleId + shortBundleId")]
        [ShowInInspector]
        public string bundleIdentifier
        {
            get
            {
                var sbi = shortBundleId;
                // Example: with prefix "a.b" and short id "c" the result is "a.b.c"; with an empty
                // short id it becomes "a.b.*", the wildcard form.
                sbi = !string.IsNullOrEmpty(sbi) ? prefixBundleId + "." + sbi : prefixBundleId + ".*";

                return sbi;
            }
        }

        [SerializeField]
        [InspectorHidePrimary]
		[InspectorOrder(2.42d)]
        private string _appTag;

        [NotSerialized]
		[InspectorHeader("Application tag")]
		[InspectorIndent]
		[InspectorOrder(2.425d)]
		[ShowInInspector]
        public string appTag
        {
            get
            {
                return _appTag;
            }
            private set
            {
                _appTag = value;
            }
        }

        /// <summary>
        /// Write-once: an empty argument is ignored, and once a non-empty tag is stored, later
        /// calls return early. Example: "x" then "y" leaves "x".
        /// </summary>
        public void UpdateAppTag(string tag)
        {
            if (string.IsNullOrEmpty(tag))
            {
                return;
            }

            if (!string.IsNullOrEmpty(_appTag))
            {
                return;
            }

            _appTag = tag;
        }

        public string GetBundleIdentifier(MageAppType appType)
        {
            // With no short-id dictionary at all, the wildcard form is returned rather than
            // seeding placeholders.
            if (_shortBundleIds == null)
            {
                return GetPrefixBundleId(appType) + ".*";
            }

            var shortBundleId = _shortBundleIds.SafeGet(appType, string.Empty);
            // SafeGet is called with an empty-string default. A missing or empty short id yields
            // prefix plus ".*", and otherwise the result is prefix, dot and short id, as in
            // bundleIdentifier but for any app type.
            return !string.IsNullOrEmpty(shortBundleId) ? GetPrefixBundleId(appType) + "." + shortBundleId : GetPrefixBundleId(appType) + ".*";
        }

        [InspectorHidePrimary]
        [InspectorOrder(3.1d)]
        [SerializeField]
        private Dictionary<MageAppType, string> _appIds;

        [ShowInInspector]
		[InspectorDivider]
		[InspectorHeader("Application ID:")]
		[InspectorIndent]
		[InspectorMargin(12)]
		[InspectorOrder(3.11d)]
        [InspectorTooltip("App ID приложения используется при поиске в AppStore, etc.")]
        public string appId
        {
            // appId, and appUrlScheme through it, resolve to bundleIdentifier, so both follow the
            // active type, its prefix and its short id.
            get { return bundleIdentifier; }
            private set { }
        }

        public string appUrlScheme
        {
            get
            {
                return appId;
            }
        }

        /// <summary>
        /// Cached string form of the active type, computed on the first read and not refreshed if
        /// _activeAppType changes afterwards.
        /// </summary>
        private string _activeAppTypeStr;

        public string activeAppTypeStr
        {
            get
            {
                if (_activeAppTypeStr == null)
                {
                    _activeAppTypeStr = _activeAppType.ConvertToString();
                }

                return _activeAppTypeStr;
            }
        }

		[InspectorHidePrimary]
		[InspectorOrder(3.15d)]
        [SerializeField]
        private bool _usingLiteFullModel = true;

        [ShowInInspector]
		[InspectorDivider]
		[InspectorIndent]
		[InspectorMargin(12)]
		[InspectorName("Using Lite-Full Model")]
		[InspectorOrder(3.16d)]
        public bool usingLiteFullModel
        {
            get
            {
                return _usingLiteFullModel;
            }
            private set
            {
                _usingLiteFullModel = value;
            }
        }

        [SerializeField]
        [InspectorHidePrimary]
		[InspectorOrder(3.17d)]
        private bool _trackFullVersion;

		[InspectorHeader("Отслеживать наличие полной врсии на устройстве")]
		[InspectorIndent]
		[InspectorMargin(12)]
		[InspectorShowIf("usingLiteFullModel")]
		[InspectorOrder(3.18d)]
        [ShowInInspector]
        public bool trackFullVersion
        {
            get
            {
                // All three conditions must hold. Example: with the flag on, the model on and the
                // type freemium the result is true, while the same settings with the type paid
                // give false.
                return (_trackFullVersion && _usingLiteFullModel) && activeAppType != MageAppType.paid;
            }
            private set
            {
                // Stores the masked value, so setting true while the model is off or the type is
                // paid saves false.
                _trackFullVersion = value && _usingLiteFullModel && activeAppType != MageAppType.paid;
            }
        }

        [ShowInInspector]
		[InspectorComment(CommentType.Warning, "App ID полной версии приложения!")]
		[InspectorIndent]
		[InspectorMargin(12)]
		[InspectorShowIf("usingLiteFullModel")]
		[InspectorOrder(3.2d)]
		[InspectorTooltip("Используется в Lite версии: GetFullVersion, etc.!")]
        public string fullVersionAppId
        {
            get
            {
                // The paid identifier is used unless the model is off and the type is freemium.
                // Example: with the model off and the type freemium, the freemium identifier is
                // returned; with the model on, the paid one is returned for every type.
                return this.usingLiteFullModel || this.activeAppType != MageAppType.freemium ? GetBundleIdentifier(MageAppType.paid) : GetBundleIdentifier(MageAppType.freemium);
            }
            private set { }
        }

        [ShowInInspector]
        [InspectorComment(CommentType.Warning, "App ID лайт версии приложения!")]
        [InspectorIndent]
        [InspectorMargin(12)]
        [InspectorShowIf("usingLiteFullModel")]
        [InspectorOrder(3.21d)]
        public string liteVersionAppId
        {
            get
            {
                // Freemium returns its own identifier, and every other active type points at the
                // free identifier.
                return activeAppType != MageAppType.freemium ? GetBundleIdentifier(MageAppType.free) : GetBundleIdentifier(MageAppType.freemium);
            }
            private set { }
        }

        public string GetFullVersionUri()
        {
            var fullVersionAppId = string.Empty;
            // Always uses the paid identifier, whatever the model flag or active type, and
            // MgCommonUtils turns it into a store URI.
            fullVersionAppId = GetBundleIdentifier(MageAppType.paid);
            return MgCommonUtils.GetAppStoreUri(fullVersionAppId);
        }

        /// <summary>
        /// NonSerialized cache, so it is empty again after each deserialization.
        /// </summary>
        [NonSerialized]
        private string _fullVersionAppUrlScheme = string.Empty;

        [NotSerialized]
        public string fullVersionAppUrlScheme
        {
            get
            {
                // Filled with the first non-empty fullVersionAppId and then reused, so later
                // changes to the active type or to the model flag are not picked up until the
                // cache resets.
                if (string.IsNullOrEmpty(_fullVersionAppUrlScheme))
                {
                    _fullVersionAppUrlScheme = fullVersionAppId;
                }

                return _fullVersionAppUrlScheme;
            }
        }

        public string GetFullVersionAppUrl()
        {
            return fullVersionAppUrlScheme;
        }

        public string fullVersionShortBundleId
        {
            get
            {
                // Seeding guarantees the paid and freemium keys exist before the indexer runs
                // below.
                if (_shortBundleIds == null)
                {
                    __InitShortBundlesId();
                }

                // As in fullVersionAppId, the paid id is used unless the model is off and the app
                // is freemium.
                return this._usingLiteFullModel || this._activeAppType != MageAppType.freemium ? _shortBundleIds[MageAppType.paid] : _shortBundleIds[MageAppType.freemium];
            }
        }

        public string liteVersionShortBundleId
        {
            get
            {
                if (_shortBundleIds == null)
                {
                    __InitShortBundlesId();
                }

                // Always the free entry, matching what liteVersionAppId uses for non-freemium
                // types.
                return _shortBundleIds[MageAppType.free];
            }
        }

        string GetShortBundleId(MageAppType appType)
        {
            if (_shortBundleIds == null)
            {
                __InitShortBundlesId();
            }

            return _shortBundleIds[appType];
        }

        /// <summary>
        /// Compares the argument with the free, freemium and paid short ids in that order and
        /// returns on the first match. Example: passing the paid id returns true at the third
        /// check. A serialized dictionary that lacks any one of the three keys throws.
        /// </summary>
        public bool IsCurrentAppProduct(string shortBundleId)
        {
            if (_shortBundleIds == null)
            {
                __InitShortBundlesId();
            }

            var friemiumShortBundleId = _shortBundleIds[MageAppType.free];
            if (friemiumShortBundleId == shortBundleId)
            {
                return true;
            }

            friemiumShortBundleId = _shortBundleIds[MageAppType.freemium];
            if (friemiumShortBundleId == shortBundleId)
            {
                return true;
            }

            friemiumShortBundleId = _shortBundleIds[MageAppType.paid];
            if (friemiumShortBundleId == shortBundleId)
            {
                return true;
            }

            return false;
        }

        [NotSerialized]
        public bool isAndroid
        {
            get
            {
                // Constant true; the Google fields below use it in InspectorShowIf, so they are
                // always shown in the inspector.
                return true;
            }
        }

        [NotSerialized]
        public bool isAndroidOBB
        {
            get
            {
                return false;
            }
        }

		[InspectorHidePrimary]
		[SerializeField]
        private Dictionary<MageAppType, string> _googleProjectNumber;

        [ShowInInspector]
		[InspectorDisabled]
		[InspectorDivider]
		[InspectorMargin(12)]
		[InspectorOrder(7.1d)]
		[InspectorShowIf("isAndroid")]
		[InspectorTooltip("Project number from the Google cloud service")]
		public string googleProjectNumber
        {
			get
			{
				// Like the other per-type indexers, it needs a serialized entry for the active
				// type. InspectorDisabled keeps the value read-only in the editor.
				return _googleProjectNumber[_activeAppType];
			}

			private set
			{
				_googleProjectNumber[_activeAppType] = value;
			}
		}

		[InspectorHidePrimary]
        [SerializeField]
        private Dictionary<MageAppType, string> _googlePublicKey;

		[InspectorDisabled]
		[InspectorOrder(7.2d)]
		[InspectorShowIf("isAndroid")]
		[InspectorTooltip("public key from the Android developer portal")]
		[ShowInInspector]
        public string googlePublicKey
        {
			get
			{
				return _googlePublicKey[_activeAppType];
			}

			private set
			{
				_googlePublicKey[_activeAppType] = value;
			}
		}

		[InspectorHidePrimary]
        [SerializeField]
		private Dictionary<MageAppType, bool> _splitBinary;

		[InspectorHeader("APK Expansion")]
		[InspectorMargin(10)]
		[InspectorOrder(7.5d)]
		[InspectorShowIf("isAndroid")]
		[ShowInInspector]
        public bool splitBinary
        {
            get
            {
                if (_splitBinary == null)
                {
                    // Seeded through DefValueForEnumKey with false on first use, and the read
                    // below still passes false as the SafeGet default.
                    _splitBinary = new Dictionary<MageAppType, bool>().DefValueForEnumKey<MageAppType, bool>(false, false);
                }

                var result = _splitBinary.SafeGet(_activeAppType, false);
                return result;
            }
            private set
            {
                if (_splitBinary == null)
                {
                    _splitBinary = new Dictionary<MageAppType, bool>().DefValueForEnumKey<MageAppType, bool>(false, false);
                }

                // Stores the flag for the active app type only.
                _splitBinary.SafeSet(_activeAppType, value);
            }
        }
    }

    /// <summary>
    /// Scene build indices: the logo index is fixed at 0 and the main index defaults to 1.
    /// </summary>
    [Serializable]
    public class SceneSettings
    {
        [ShowInInspector]
        public int logoIndex
        {
            get
            {
                return 0;
            }
        }

        [InspectorHidePrimary]
        [SerializeField]
        private int _mainIndex = 1;

		[ShowInInspector]
		public int mainIndex
        {
            get
            {
                return _mainIndex;
            }

            set
            {
                _mainIndex = value;
            }
        }

        [InspectorHidePrimary]
        [SerializeField]
        private int _bannerIndex = -1;

        [InspectorHeader("It is index for scene with banner to Push-Cross Service")]
        [InspectorMargin(16)]
        [ShowInInspector]
        public int bannerIndex
        {
            get
            {
                return _bannerIndex;
            }
            private set
            {
            }
        }
    }

    /// <summary>
    /// disableRun is NotSerialized, so it is never persisted with the asset. sleepTimeOut is
    /// limited in the inspector to 0–72 hours and defaults to 25.
    /// </summary>
    [Serializable]
    public class FuzzyRunServicesSettings
    {
        [InspectorDisabled]
        [InspectorOrder(2)]
        [NotSerialized]
        [ShowInInspector]
        [InspectorComment(CommentType.None, "Индикатор запуска сервисов с Fuzzy logic")]
        public bool disableRun;

        [InspectorOrder(1)]
        [InspectorRange(0, 72)]
        [InspectorTooltip("время в часах")]
        [InspectorComment(CommentType.None, "Период сна(в часах) для сервисов с нечеткой логикой запуска")]
        public float sleepTimeOut = 25f;
    }

    [Serializable]
    public class PNSSettings
    {
		[InspectorDisabled]
		[InspectorMargin(1)]
        public string oneSignalAppId;

        [InspectorHidePrimary]
        public bool enabled
        {
            // Computed from the device, not stored. It is false on TV devices and when the
            // reported API level is below 16. Example: API level 15 gives false.
            get { return !SysUtilsProxy.isTV && SysUtilsProxy.apiLevel >= 16; }
        }

		[InspectorMargin(2)]
		[InspectorRange(0, 10)]
		[InspectorHeader("Время ожидания Push инициализации (в сек.)")]
        public float timeWaitPushInit;
    }

    [Serializable]
    public class AppLinkSettings
    {
        public string appId;
    }

    /// <summary>
    /// paidToPaid is a plain stored flag, and appLinks lazily builds a per-type dictionary seeded
    /// by DefValueForEnumKey with a null default.
    /// </summary>
    [Serializable]
    public class AppDomainSettings
    {
        [InspectorHeader("Из платной переходить на платную")]
        [InspectorMargin(10)]
        [InspectorOrder(0.3f)]
        public bool paidToPaid;

        [InspectorHidePrimary]
        [SerializeField]
        private Dictionary<MageAppType, AppLinkSettings> _appLinks;

        [ShowInInspector]
        [InspectorHeader("Список AppLinks для AppDomain")]
        [InspectorMargin(20)]
        [InspectorOrder(0.1f)]
        public Dictionary<MageAppType, AppLinkSettings> appLinks
        {
            get
            {
                if (_appLinks == null)
                {
                    // Seeded on first read, so callers get a dictionary even for an asset saved
                    // without links.
                    _appLinks = (new Dictionary<MageAppType, AppLinkSettings>()).DefValueForEnumKey<MageAppType, AppLinkSettings>(null, true);
                }

                return _appLinks;
            }
            private set
            {
                _appLinks = value;
            }
        }
    }

    [Serializable]
    public class DLCSettings
	{
		[InspectorOrder(2d)]
		[ShowInInspector]
        public string suffixContentUri
        {
            // Fixed content base address; it is a getter, so it is not serialized or editable per
            // asset.
            get
            {
                return "http://cdn.studio.example/app";
            }
        }
    }
    
    /// <summary>
    /// Cross-promotion service switches. testMode together with resetActiveUpdate governs resetting
    /// saved state, denyRunUpdateFromLevel -1 means background loading is never stopped by scene
    /// index, and the image-loading pause starts at 0.25 seconds.
    /// </summary>
    [Serializable]
    public class CPSettings
    {
        [InspectorComment(CommentType.Warning, "TestMode!")]
        [InspectorOrder(1)]
        public bool testMode;
        [InspectorHidePrimary]
        [InspectorOrder(5.5d)]
        [SerializeField]
        private Dictionary<MageAppUILang, string> _uriPrefabs;
        [InspectorComment(CommentType.Warning, "Отключить кросс промоушен")]
        [InspectorOrder(0.1)]
        public bool disable;
        [InspectorTooltip("Применяется при testMode == true. Если true то сбрасывает сохраненные настройки!")]
        [InspectorShowIf("testMode")]
        [InspectorOrder(2d)]
        [InspectorComment(CommentType.None, "!D TestMode: Reseting setting.")]
        public bool resetActiveUpdate = true;
        [InspectorTooltip("Индекс сцены с которой отключается фоновая загрузка контента. Если -1, то работает всегда.")]
        [InspectorComment(CommentType.None, "Индекс сцены с которой отключается фоновая загрузка контента.")]
        [InspectorOrder(4)]
        public int denyRunUpdateFromLevel = -1;
        [InspectorName("uiViewMode")]
        [InspectorOrder(5)]
        public MageAppUIViewMode uiViewMode = MageAppUIViewMode.CrossPromotionView;
        [InspectorComment(CommentType.None, "Пауза перед завершением задачи загрузки изображений. (>=0.25 sec)")]
        [InspectorOrder(6)]
        public float waitBeforeCompleteImagesLoading = 0.25f;

        [ShowInInspector]
        [InspectorOrder(5.51)]
        public Dictionary<MageAppUILang, string> uriPrefabs
        {
            get
            {
                return _uriPrefabs;
            }
            private set
            {
                _uriPrefabs = value;
            }
        }
    }
    
    [Serializable]
    public class DynamicLinksSettings
    {
        [NonSerialized]
        public AppsIdentifiersState appsIndetifersState;
    }

    /// <summary>
    /// StorageForShell defaults to OVH, while the other three selectors start at the enum's zero
    /// value.
    /// </summary>
    [Serializable]
    public class FileStorageSettings
    {
        [InspectorComment(CommentType.None, "Выбор сервиса хранения файлов по умолчанию")]
        [ShowInInspector]
        public MageAppStorageServices defaultStorage;

        [InspectorComment(CommentType.None, "Выбор сервиса хранения файлов для звуков")]
        [ShowInInspector]
        public MageAppStorageServices StorageForAudioLoader;

        [InspectorComment(CommentType.None, "Выбор сервиса хранения файлов для Cross promotion")]
        [ShowInInspector]
        public MageAppStorageServices StorageForCrossPromo;

        [InspectorComment(CommentType.None, "Выбор сервиса хранения файлов оболочки")]
        [ShowInInspector]
        public MageAppStorageServices StorageForShell = MageAppStorageServices.OVH;
    }
    
    /// <summary>
    /// enabled switches the inspector between two sets: uiViewMode and uriPrefabs are shown when
    /// purchases are on, and getFullVersionViewMode and getFullVersionUriPrefabs when they are off.
    /// </summary>
    [Serializable]
    public class IAPSettings
    {
        [InspectorOrder(1)]
        public bool enabled;
        [InspectorHidePrimary]
        [InspectorOrder(3)]
        [SerializeField]
        private Dictionary<MageAppUILang, string> _uriPrefabs;
        [InspectorHidePrimary]
        [InspectorOrder(3.05)]
        [SerializeField]
        private Dictionary<MageAppUILang, string> _uriGfVPrefabs;
        [InspectorOrder(2)]
        [InspectorName("UIView Mode")]
        [InspectorShowIf("enabled")]
        public MageAppUIViewMode uiViewMode = MageAppUIViewMode.InAppView;
        [InspectorName("Broadcast PlayMaker Events")]
        [InspectorOrder(2.1)]
        public bool broadcastPMEvents = true;
        [InspectorHideIf("enabled")]
        [InspectorOrder(2.05)]
        public MageAppUIViewMode getFullVersionViewMode = MageAppUIViewMode.BuyFullVersionView;
        /// <summary>
        /// Close delay is limited in the inspector to 0.2–2.5 seconds.
        /// </summary>
        [InspectorTooltip("Задержка перед закрытием UIView InApp/GetFullVersion для создания эффектов")]
        [InspectorRange(0.2f, 2.5f)]
        [InspectorOrder(4.1)]
        public float timeWaitBeforeClose = 0.2f;

        [ShowInInspector]
        [InspectorOrder(3.1)]
        [InspectorShowIf("enabled")]
        public Dictionary<MageAppUILang, string> uriPrefabs
        {
            get
            {
                return _uriPrefabs;
            }
            private set
            {
                _uriPrefabs = value;
            }
        }

        [ShowInInspector]
        [InspectorOrder(3.15)]
        [InspectorHideIf("enabled")]
        public Dictionary<MageAppUILang, string> getFullVersionUriPrefabs
        {
            get
            {
                return _uriGfVPrefabs;
            }
            private set
            {
                _uriGfVPrefabs = value;
            }
        }
    }
    
    [Serializable]
    public class UISettings
    {
        [InspectorHidePrimary]
        [SerializeField]
        private Dictionary<MageAppUILang, bool> _supportedLang;
        [InspectorHidePrimary]
        [SerializeField]
        private bool _isMultiLang = true;
        [InspectorHidePrimary]
        [SerializeField]
        private MageAppUILang _defaultLang = MageAppUILang.en;

        /// <summary>
        /// Cache for defaultLangStr; the defaultLang and isMultiLang setters clear it so that the
        /// next read recomputes it.
        /// </summary>
        private string _defaultLangStr = string.Empty;

        /// <summary>
        /// Entry count that supportedLang treats as complete: fewer entries trigger repair, and the
        /// setter accepts only a dictionary of exactly this size.
        /// </summary>
        private const int langCount = 19;

        [NonSerialized]
        private string _clickName = "SingleClick";

        [InspectorComment(CommentType.None, "Screen SleepTimeout.NeverSleep = -1 or SleepTimeout.SystemSetting = -2")]
        [InspectorRange(-2, 300)]
        public int sleepTimeout = -1;

        [InspectorComment(CommentType.None, "!R")]
        [ShowInInspector]
        public bool isMultiLang
        {
            get
            {
                return _isMultiLang;
            }
            private set
            {
                _isMultiLang = value;
                // Turning multi-language on resets the default to en and clears the cached string;
                // turning it off keeps the current default.
                if (_isMultiLang)
                {
                    _defaultLang = MageAppUILang.en;
                    _defaultLangStr = string.Empty;
                }
            }
        }

        [InspectorComment(CommentType.None, "!R")]
        [ShowInInspector]
        public MageAppUILang defaultLang
        {
            get
            {
                return _defaultLang;
            }
            private set
            {
                // The cache is cleared before validation, so even a rejected value forces
                // defaultLangStr to be recomputed from the unchanged _defaultLang.
                _defaultLangStr = string.Empty;
                if (_isMultiLang)
                {
                    // While en is supported in multi-language mode, only en can be chosen; any
                    // other language is logged as an error and ignored.
                    if (supportedLang[MageAppUILang.en])
                    {
                        if (value == MageAppUILang.en)
                        {
                            _defaultLang = value;
                        }
                        else
                        {
                            UnityEngine.Debug.LogError("AppSettings:DefaultLang: '".AddTime() + value + "' no suppoerted value!");
                        }
                    }
                    else if (value != default(MageAppUILang) && supportedLang[value])
                    {
                        _defaultLang = value;
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("AppSettings:DefaultLang: '".AddTime() + value + "' is not suppoerted lang!");
                    }
                }
                else if (value != default(MageAppUILang))
                {
                    _defaultLang = value;
                }
            }
        }

        public string defaultLangStr
        {
            get
            {
                // Computed from _defaultLang on the first read after a reset and reused until a
                // setter clears it.
                if (string.IsNullOrEmpty(_defaultLangStr))
                {
                    _defaultLangStr = _defaultLang.ConvertToString();
                }
                return _defaultLangStr;
            }
        }

        [ShowInInspector]
        [InspectorShowIf("_isMultiLang")]
        public Dictionary<MageAppUILang, bool> supportedLang
        {
            get
            {
                // Repair runs only when the dictionary is missing or has fewer than langCount
                // entries. Example: a stored set of 5 gets every missing enum value added as
                // false, and en is forced true. A full set with en false is returned unchanged.
                if (_supportedLang == null || _supportedLang.Count < langCount)
                {
                    if (_supportedLang == null)
                    {
                        _supportedLang = new Dictionary<MageAppUILang, bool>();
                    }
                    foreach (MageAppUILang lang in Enum.GetValues(typeof(MageAppUILang)))
                    {
                        if (!_supportedLang.ContainsKey(lang))
                        {
                            _supportedLang.Add(lang, false);
                        }
                    }
                    _supportedLang[MageAppUILang.en] = true;
                }
                return _supportedLang;
            }
            private set
            {
                // Anything null or not exactly langCount entries is dropped silently, and the
                // current dictionary stays.
                if (value != null && value.Count == langCount)
                {
                    _supportedLang = value;
                }
            }
        }

        [InspectorComment(CommentType.None, "Сайт: домашняя страница")]
		[InspectorMargin(12)]
        [ShowInInspector]
        public string uriHome
        {
            get
            {
                return "http://studio.example";
            }
        }

        /// <summary>
        /// Capitalized aliases from here on forward to the lowercase path properties, so both
        /// spellings return the same fixed strings.
        /// </summary>
        [ObsoleteAttribute("AppSettings.UI.Nested.cs - use property uriHome")]
        public string UrlHome
        {
            get
            {
                return uriHome;
            }
        }

		[InspectorComment(CommentType.None, "Путь к текстовым assets в Resources")]
		[ShowInInspector]
        public string uriTexts
        {
            get
            {
                return "UI/Texts/";
            }
        }

        [ObsoleteAttribute("AppSettings.UI.Nested.cs - use property uriTexts")]
        public string UriTexts
        {
            get
            {
                return uriTexts;
            }
        }

		[InspectorComment(CommentType.None, "Путь к текстурам в Resources")]
		[ShowInInspector]
        public string uriTextures
        {
            get
            {
                return "UI/Textures/";
            }
        }

        [ObsoleteAttribute("AppSettings.UI.Nested.cs - use property uriTextures")]
        public string UriTextures
        {
            get
            {
                return uriTextures;
            }
        }

		[InspectorComment(CommentType.None, "Путь к звуковым эффектам в Resources")]
		[ShowInInspector]
        public string uriSounds
        {
            get
            {
                return "UI/Sounds/";
            }
        }

        [ObsoleteAttribute("AppSettings.UI.Nested.cs - use property uriSounds")]
        public string UriSounds
        {
            get
            {
                return uriSounds;
            }
        }

        [InspectorComment(CommentType.None, "Имя аудиофайла клика")]
        [ShowInInspector]
        public string clickName
        {
            get
            {
                return _clickName;
            }
            private set
            {
                // Null or empty input falls back to "SingleClick", so clickName never becomes
                // empty.
                if (!string.IsNullOrEmpty(value))
                {
                    _clickName = value;
                }
                else
                {
                    _clickName = "SingleClick";
                }
            }
        }

        [ShowInInspector]
        public string uriClick
        {
            get
            {
                // Example: with the default click name the result is "UI/Sounds/SingleClick", the
                // sounds folder plus the file name with no separator added.
                return uriSounds + clickName;
            }
        }
    }
    
    /// <summary>
    /// Default effect parameters: screen fading, plus the darkened backdrops used behind the
    /// parental gate and behind the cross-promotion banner.
    /// </summary>
    [Serializable]
    public class EffectSettings
    {
        [InspectorTooltip("Параметры по умолчанию для ScreenFading")]
        public Mage.Effects.FadingParams fading;
        [InspectorTooltip("Параметры по умолчанию для фона затемнения Parental Gate")]
        public Mage.Effects.BackScreenParams parentalGateBackScreen;
        [InspectorTooltip("Параметры по умолчанию для фона затемнения банера Cross Promotion")]
        public Mage.Effects.BackScreenParams crossPromoBannerBackScreen;
    }
}
