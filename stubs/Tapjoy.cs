// Stand-in for the Tapjoy offerwall plugin (class TapjoyUnity.Tapjoy): a virtual currency
// balance that offers add to and the game spends. No offer server is reachable here, so the
// balance starts at 0 and only AwardCurrency (an offer completed) raises it. Each request is
// answered through its event on the next frame, as the plugin's callbacks come after the request.
using System;
using UnityEngine;

namespace TapjoyUnity
{
	public static class Tapjoy
	{
		public const string CurrencyName = "Gems";

		public static int balance;

		public static event Action OnConnectFailure;
		public static event Action<string, int> OnGetCurrencyBalanceResponse;
		public static event Action<string, int> OnSpendCurrencyResponse;

		public static void Connect()
		{
		}

		public static void Connect(string key)
		{
		}

		public static void GetCurrencyBalance()
		{
			Answer(() => OnGetCurrencyBalanceResponse?.Invoke(CurrencyName, balance));
		}

		public static void SpendCurrency(int amount)
		{
			balance -= amount;
			Answer(() => OnSpendCurrencyResponse?.Invoke(CurrencyName, balance));
		}

		public static void AwardCurrency(int amount)
		{
			balance += amount;
		}

		static void Answer(Action response)
		{
			new GameObject("TapjoyResponse").AddComponent<Response>().response = response;
		}

		/// Delivers one response on its first Update, then goes.
		class Response : MonoBehaviour
		{
			public Action response;

			void Update()
			{
				response();
				Destroy(gameObject);
			}
		}
	}
}
