/*
 * Replaces the destination label of an exchange entry. For bag-expansion goods it shows the bag's
 * current count against its limit, followed by the maximum limit, and colors the count or the
 * limit red when the bag's flags are set. Goods of any other category keep the base label.
 */
using UnityEngine;
using SolviVik;

namespace Sollanex
{
	public class UICommonGoodsExchangeECrystal : UICommonGoodsExchangeBase
	{
        protected override void UpdateGoods_DstLabel()
        {
            ItemData goods = this.paramExchange_.goods;
             this.strDstName_ = this.paramExchange_.name;

            if(true == goods.cate.Equals(ItemCategoryType.ID.CATE_EXPAND_BAG))
            {
                string count = Work.bag.bagCount.ToString();
                string countLimit = Work.bag.bagCountLimit.ToString();
                string countLimitMax = Work.bag.bagCountMax.ToString();
                if(true == Work.bag.isGreaterThanCardCountLimit)
                {
                    count = MsgManager.AddColor(count, SysColor.TYPE.RED);
                }
                if(true == Work.bag.isBagHaveLvMax)
                {
                    countLimit = MsgManager.AddColor(countLimit, SysColor.TYPE.RED);
                }
                
                // Example: a count of 120, a limit of 150 and a maximum of 300 produce "<bag
                // word>: 120/150 (<max word>: 300)".
                this.strDstNum_ = MsgManager.GetText("MSG_ID_SYS_WORD_BAG", MsgType.ID.MSG_TYPE_SYSTEM) + ": " + count + "/" + countLimit;
                this.strDstNum_ = this.strDstNum_ + " (" + MsgManager.GetText("MSG_ID_SYS_CARD_LVUP_MAX", MsgType.ID.MSG_TYPE_SYSTEM) + ": " + countLimitMax + ")";
            }
            else
            {
                base.UpdateGoods_DstLabel();
            }
        }
    }
}
