/*
 * Holds project-wide settings loaded lazily from the PrjSettings asset under Settings/ in
 * Resources. Besides the brand, it keeps a default PrjPlatformSettings and an optional dictionary
 * keyed by platform. activePlatformSettings picks the entry for the running platform. Each
 * PrjPlatformSettings groups the store choice with feature and debug switches, most with private
 * setters. GetAssetNameToActivePlatform turns a base asset name into one tagged with the platform
 * and its store.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using FullInspector;

public class PrjSettings : BaseScriptableObject<FullInspector.FullSerializerSerializer> {

	/// <summary>
	/// Together with subPath and the .asset extension these name the resource that instance loads.
	/// </summary>
	private const string assetName = "PrjSettings";
	private const string subPath = "Settings/";

	private static PrjSettings _instance;
	public static PrjSettings instance {
		get {
			// Any exception while loading falls back to a fresh instance with default values,
			// which is kept for later calls; a null result without an exception leaves _instance
			// null, so loading is tried again on the next access.
			try {
				if (_instance == null) {
					_instance = MgUnityHelper.CreateFromResources<PrjSettings>(subPath, assetName, ".asset");
				}
			} catch {
				_instance = PrjSettings.CreateInstance<PrjSettings>();
			}
			return _instance;
		}
	}

	public static string GetAssetNameToActivePlatform(string assetName) {
		// This goes through activePlatformSettings, so a platform with no entry takes the default
		// settings' store.
		MageAppStore store = instance.activePlatformSettings.appStore;
		// Example: assetName Config gives Config_, then the platform's string, an underscore and
		// the store's string.
		return assetName + "_" + MgUnityHelper.platform.ConvertToString() + "_" + store.ConvertToString();
	}

	#region Common

	/// <summary>
	/// Shown in the inspector while the value itself lives in the serialized _brand field.
	/// </summary>
	[InspectorOrder(1.1f)] [ShowInInspector]
	public MageAppBrand brand {
		get {
			return _brand;
		}
		private set { _brand = value; }
	}

    [InspectorHidePrimary]
    [InspectorOrder(1)]
    [SerializeField]
    private MageAppBrand _brand = MageAppBrand.MAGE;
	#endregion Common

    #region Platform Single

    /// <summary>
    /// Not serialized; it reads MgUnityHelper.platform on each access, so the inspector shows the
    /// platform the code runs on.
    /// </summary>
    [InspectorOrder(1.2f)] [ShowInInspector] [NotSerialized]
	public MageAppPlatform activeRuntimePlatform {
		get {
			return MgUnityHelper.platform;
		}
	}

	[InspectorOrder(2.1f)] [ShowInInspector] [InspectorHeader("Platform dependency settings")]
	[InspectorDivider] [InspectorMargin(16)]
	public PrjPlatformSettings activePlatformSettings {
		get {
			MageAppPlatform platform = MgUnityHelper.platform;
			// A platform with no entry, or an asset with no dictionary, gets the default settings.
			if (_platformSettings == null || !_platformSettings.ContainsKey(platform))
				return _defaultSettings;
			return _platformSettings[platform];
		}
		// The setter writes only into the dictionary entry for the running platform through
		// SafeSet and never changes _defaultSettings, even when the getter would return it.
		private set {
			MageAppPlatform platform = MgUnityHelper.platform;
			_platformSettings.SafeSet(platform, value);
		}
	}

	/// <summary>
	/// Kept apart from the per-platform dictionary; read for a platform that has no entry there.
	/// </summary>
	[InspectorOrder(0.05f)] [SerializeField] [InspectorHidePrimary]
	[InspectorMargin(16)]
	private PrjPlatformSettings _defaultSettings = new PrjPlatformSettings();

    #endregion Platform Single

    #region Platform Multi

    /// <summary>
    /// Has no initializer, so it stays null unless the serialized asset supplies it;
    /// activePlatformSettings checks for that before looking up.
    /// </summary>
    [InspectorOrder(2)] [SerializeField] [InspectorHidePrimary]
    private Dictionary<MageAppPlatform, PrjPlatformSettings> _platformSettings;

    #endregion Platform Multi

    /*\General Settings for platform dependency\*/
    [Serializable]
	public class PrjPlatformSettings {

        /// <summary>
        /// MemberwiseClone copies each field, and the bool fields are copied by value, so flags
        /// changed on the copy do not reach this instance.
        /// </summary>
        public PrjPlatformSettings ShallowCopy() {
            return (PrjPlatformSettings)MemberwiseClone();
        }

		/// <summary>
		/// Each setting pairs a hidden serialized field with a shown property whose InspectorOrder
		/// sits just above the field's, for example 1 for _appStore and 1.1 for appStore. Unlike
		/// most settings here, appStore has a public setter.
		/// </summary>
		[ShowInInspector] [InspectorOrder(1.1f)]
		public MageAppStore appStore {
			get { return _appStore; }
			set { _appStore = value; }
		}
		[InspectorOrder(1)] [SerializeField] [InspectorHidePrimary]
		private MageAppStore _appStore = MageAppStore.std;

		/// <summary>
		/// _usingInputMT defaults to true, as do the PlayMaker, Anima 2d, Uni 2d and audio loader
		/// flags; all other bool flags default to false.
		/// </summary>
		[InspectorOrder(3f)] [SerializeField] [InspectorHidePrimary]
		private bool _usingInputMT = true;
		[InspectorOrder(3.01f)]
		[InspectorTooltip("MAGE_MT - InputMT для поддержки мультитач в проектах без мультитач")]
		[ShowInInspector] [InspectorHeader("Mage packages")] [InspectorMargin(8)]
		public bool usingInputMT {
			get { return _usingInputMT; }
			private set { _usingInputMT = value; }
		}

		[InspectorOrder(3.1f)]
		[SerializeField] [InspectorHidePrimary]
		private bool _usingPush;
		[InspectorOrder(3.11f)]
		[ShowInInspector]
		public bool usingPush {
			get { return _usingPush; }
			private set { _usingPush = value; }
		}

		[InspectorOrder(3.2f)] [SerializeField] [InspectorHidePrimary]
		private bool _usingAds;
		[InspectorOrder(3.21f)]
		[InspectorTooltip("MAGE_ADS - On/off Ads")]
		[ShowInInspector]
		public bool usingAds {
			get { return _usingAds; }
			private set { _usingAds = value; }
		}

		[InspectorOrder(6.1f)] [SerializeField] [InspectorHidePrimary]
		private bool _usingIAP;
		[InspectorOrder(6.11f)]
		[InspectorName("using IAP")]
		[ShowInInspector] [InspectorHeader("3rd party packages")] [InspectorMargin(8)]
		public bool usingIAP {
			get { return _usingIAP; }
			private set { _usingIAP = value; }
		}

		[InspectorOrder(6.2f)] [SerializeField] [InspectorHidePrimary]
		private bool _usingPlayMaker = true;
		[InspectorOrder(6.21f)]
		[InspectorName("using Play Maker")]
		[ShowInInspector]
		public bool usingPlayMaker {
			get { return _usingPlayMaker; }
			private set { _usingPlayMaker = value; }
		}

        [InspectorOrder(6.3f)] [SerializeField] [InspectorHidePrimary]
		private bool _usingAnima2d = true;
		[InspectorOrder(6.31f)]
		[InspectorName("using Anima 2d")]
		[ShowInInspector]
		public bool usingAnima2d {
			get { return _usingAnima2d; }
			private set { _usingAnima2d = value; }
		}

        [InspectorOrder(6.4f)] [SerializeField] [InspectorHidePrimary]
		private bool _usingUni2d = true;
		[InspectorOrder(6.41f)]
		[InspectorName("using Uni 2d")]
		[ShowInInspector]
		public bool usingUni2d {
			get { return _usingUni2d; }
			private set { _usingUni2d = value; }
		}

        [InspectorOrder(6.5f)] [SerializeField] [InspectorHidePrimary]
		private bool _usingGalleryScreenshot;
        [InspectorOrder(6.51f)]
		[ShowInInspector]
		public bool usingGalleryScreenshot {
			get { return _usingGalleryScreenshot; }
			private set { _usingGalleryScreenshot = value; }
		}

		[InspectorOrder(6.6f)] [SerializeField] [InspectorHidePrimary]
		private bool _usingAudioLoader = true;
		[InspectorOrder(6.61f)]
		[InspectorName("using Audio Loader")]
		[ShowInInspector]
		public bool usingAudioLoader {
			get { return _usingAudioLoader; }
			private set { _usingAudioLoader = value; }
		}

        [InspectorOrder(6.7f)] [SerializeField] [InspectorHidePrimary]
		private bool _usingOBB;
        [InspectorOrder(6.71f)]
        [InspectorName("using OBB")]
		[ShowInInspector]
		public bool usingOBB {
			get { return _usingOBB;}
			set { _usingOBB = value; }
		}

        [InspectorOrder(6.7f)] [SerializeField] [InspectorHidePrimary]
		private bool _usingFBA;
        [InspectorOrder(6.71f)]
        [InspectorName("using FireBase Analytics")]
		[ShowInInspector]
		public bool usingFBA {
			get { return _usingFBA;}
			set { _usingFBA = value; }
		}

		/// <summary>
		/// InspectorOrder values from 20 upward place these debug switches after the package
		/// switches in the inspector.
		/// </summary>
		[InspectorOrder(20f)] [SerializeField] [InspectorHidePrimary]
		private bool _fileLog;
		[InspectorOrder(20.01f)]
		[InspectorTooltip("MAGE_FILE_LOG - запись сообщений unity console в файл Application.persistentDataPath/AppLogs.txt")]
		[InspectorMargin(8)]
		[InspectorHeader("Debug settings")]
		[ShowInInspector]
		public bool fileLog {
			get { return _fileLog; }
			private set { _fileLog = value; }
		}

		[InspectorOrder(20.1f)] [SerializeField] [InspectorHidePrimary]
		private bool _mageDebug;
		[InspectorOrder(20.11f)]
		[InspectorTooltip("MAGE_DEBUG - расширенный вывод сообщений в консоль")]
		[ShowInInspector]
		public bool mageDebug {
			get { return _mageDebug; }
			private set { _mageDebug = value; }
		}

		[InspectorOrder(20.2f)] [SerializeField] [InspectorHidePrimary]
		private bool _iapDebug;
		[InspectorOrder(20.21f)]
		[InspectorName("IAP Debug")]
		[InspectorTooltip("MAGE_IAP_DEBUG - тестовый режим для проверки IAP")]
		[ShowInInspector]
		public bool iapDebug {
			get { return _iapDebug; }
			private set { _iapDebug = value; }
		}

		[InspectorOrder(20.3f)] [SerializeField] [InspectorHidePrimary]
		private bool _dlcDebug;
		[InspectorOrder(20.31f)]
		[InspectorName("DLC Debug")]
		[InspectorTooltip("MAGE_DLC_DEBUG - тестовый режим для проверки DLC")]
		[ShowInInspector]
		public bool dlcDebug {
			get { return _dlcDebug; }
			private set { _dlcDebug = value; }
		}

		[InspectorOrder(20.4f)] [SerializeField] [InspectorHidePrimary]
		private bool _pushDebug;
		[InspectorOrder(20.41f)]
		[InspectorTooltip("MAGE_PUSH_DEBUG - тестовый режим для проверки push notification")]
		[ShowInInspector]
		public bool pushDebug {
			get { return _pushDebug; }
			private set { _pushDebug = value; }
		}

        [InspectorOrder(20.5f)] [SerializeField] [InspectorHidePrimary]
		private bool _fileStorageDebug;
		[InspectorOrder(20.51f)]
		[InspectorTooltip("MAGE_FS_DEBUG - тестовый режим для проверки file starage")]
		[ShowInInspector]
		public bool fileStorageDebug {
			get { return _fileStorageDebug; }
			private set { _fileStorageDebug = value; }
		}

		[InspectorOrder(20.6f)] [SerializeField] [InspectorHidePrimary]
		private bool _tvDebug;
		[InspectorOrder(20.61f)]
		[InspectorName("TV Debug")]
		[InspectorTooltip("MAGE_TV_DEBUG - test mode for TV")]
		[ShowInInspector]
		public bool tvDebug {
			get { return _tvDebug; }
			private set { _tvDebug = value; }
		}

        [InspectorOrder(20.72f)] [SerializeField] [InspectorHidePrimary]
		private bool _prefsDebug;
		[InspectorOrder(20.73f)]
        [InspectorName("Prefs Debug")]
		[InspectorTooltip("MAGE_PREFS_DEBUG - test mode for local prefs")]
		[InspectorMargin(4)]
		[ShowInInspector]
		public bool prefsDebug {
			get { return _prefsDebug; }
			private set { _prefsDebug = value; }
		}

	} /*\PrjPlatformSettings\*/

}
