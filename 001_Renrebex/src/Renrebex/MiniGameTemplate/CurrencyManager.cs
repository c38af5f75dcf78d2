/*
 * Keeps the coin balance in memory and writes it to UserPrefs on every change. Init must run
 * first; it loads the stored value and starts new players at 100.
 */
using Renrebex.Util;

namespace Renrebex.MiniGameTemplate
{
    public class CurrencyManager
    {
        private const string BalanceKey = "balance";
        private int LocalBalance;


        public int Balance
        {
			get{ return LocalBalance; }
			set
			{
                LocalBalance = value;
                UserPrefs.SetInt(BalanceKey, LocalBalance);
			}
        }


        public void Init()
        {
            LocalBalance = UserPrefs.GetInt(BalanceKey, 100);
        }
    }
}
