using System.Collections.Generic;
using CrossPromotionServer;
using UnityEngine;

namespace RENNOVIA.Services.CrossPromotion
{
	/// <summary>
	/// The promos of other apps, loaded from the cross-promotion server for the current language.
	/// </summary>
	public class CrossManager
	{
		private static CrossManager _instance;
		private readonly Dictionary<MageAppUILang, int> _numberOfPromos = new Dictionary<MageAppUILang, int>();
		private List<string> _promos = new List<string>();

		public static CrossManager instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new CrossManager();
				}
				return _instance;
			}
		}

		/// <summary>
		/// How many promos to load for a language; none sets it for every language without its own.
		/// </summary>
		public void SetNumberOfPromosForLanguage(MageAppUILang lang, int count)
		{
			_numberOfPromos.SafeSet(lang, count);
		}

		public void LoadPromoForCurrentLanguage()
		{
			MageAppUILang lang = AppState.instance.currentLang;
			int count = _numberOfPromos.SafeGet(lang, _numberOfPromos.SafeGet(MageAppUILang.none, 0));
			_promos = PromoServer.GetPromos(lang.ConvertToString(), count);
			if (AppSettings.instance.promo.logCP)
			{
				Debug.Log(("CrossManager: " + _promos.Count + " promos for " + lang).AddTime());
			}
		}

		/// <summary>
		/// A copy of the banner for the first loaded promo; null when none is loaded or there is no
		/// banner prefab.
		/// </summary>
		public PromoBannerCopy GetInappBannerCopy()
		{
			if (_promos.Count == 0)
			{
				return null;
			}
			GameObject prefab = Resources.Load<GameObject>(AppSettings.instance.promo.bannerSettings.uriDefaultBanner);
			if (prefab == null)
			{
				return null;
			}
			PromoBannerCopy banner = Object.Instantiate(prefab).AddComponent<PromoBannerCopy>();
			banner.promoId = _promos[0];
			return banner;
		}
	}

	/// <summary>
	/// A shown copy of the promo banner.
	/// </summary>
	public class PromoBannerCopy : MonoBehaviour
	{
		public string promoId;
	}
}
