// Stand-in for the cross-promotion server: it serves the promo ids the host published for a
// language, at most the number asked for; none unless the host published some.
using System.Collections.Generic;
using System.Linq;

namespace CrossPromotionServer
{
	public static class PromoServer
	{
		/// <summary>Promo ids by language code ("" for every language).</summary>
		public static readonly Dictionary<string, List<string>> published = new Dictionary<string, List<string>>();

		public static List<string> GetPromos(string lang, int count)
		{
			List<string> promos;
			if (!published.TryGetValue(lang, out promos) && !published.TryGetValue("", out promos)) return new List<string>();
			return promos.Take(count).ToList();
		}
	}
}
