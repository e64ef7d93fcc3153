/*
 * Pairs a StoreKit product with its charge configuration; Product returns null until initData has
 * been called.
 */
using Assets.Scripts.Core.Base;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Message.Data;

namespace Assets.Scripts.Game.Config.Device.RechargeIos
{
    public class BuyAppSotreItem
    {
        private StoreKitProduct product;

        private ChargeInfoData iosBean;

        /// <summary>
        /// Each call replaces any previously stored pair.
        /// </summary>
        public void initData(ChargeInfoData iosBean, StoreKitProduct product)
        {
            this.iosBean = iosBean;
            this.product = product;
        }

        public StoreKitProduct Product
        {
            get
            {
                return product;
            }
        }
    }
}
