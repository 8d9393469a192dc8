/*
 * Shows one status-type icon by instantiating a prefab whose resource path is chosen from URL_TBL
 * by the type ID. Init stores the type, clears the created flag, re-enables the component and
 * removes the current icon. Update then polls the ResourceManager, starts a load when the resource
 * is neither present nor loading, and instantiates the prefab as a child once it exists. It then
 * marks itself created and disables itself, so Update stops running until the next Init.
 */
using UnityEngine;

namespace Sollanex
{
    public class UICommonCardStatusType : UIBase
    {
        /// <summary>
        /// Indexed by the integer value of CardStatusType.ID, so the entry order must follow the
        /// enum. The null entry means no icon at all.
        /// </summary>
        static readonly string[] URL_TBL = new string[]
        {
            null,
            "Prefab/ui/common/card/PH_icon_type_normal",
            "Prefab/ui/common/card/PH_icon_type_ATK",
            "Prefab/ui/common/card/PH_icon_type_INT",
            "Prefab/ui/common/card/PH_icon_type_INT_balance",
            "Prefab/ui/common/card/PH_icon_type_ATK_balance",
            "Prefab/ui/common/card/PH_icon_type_HP",
            "Prefab/ui/common/card/PH_icon_type_DEF",
            "Prefab/ui/common/card/PH_icon_type_MND",
            "Prefab/ui/common/card/PH_icon_type_SPD",
        };

        CardStatusType.ID statusType_ = CardStatusType.ID.STATUS_TYPE_NULL;
        GameObject goCardStatusType_ = null;
        public void Init(CardStatusType.ID _statusType)
        {
            // Skips the rebuild when the same type is already shown, so the prefab is not
            // reinstantiated.
            if (isCreated && _statusType.Equals(statusType_))
            {
                return;
            }
            statusType_ = _statusType;
            isCreated_ = false;
            // Re-enabling is needed because Update disables the component once an icon is built.
            enabled = true;

            DestroyUI();
        }

        string cardStatusTypeURL
        {
            get { return URL_TBL[(int)statusType_]; }
        }

        protected override void Update()
        {
            if(isCreated)
            {
                return;
            }
            // A null or empty path skips straight to created, with no child icon.
            if(!string.IsNullOrEmpty(cardStatusTypeURL))
            {
                if(false == SolviVik.ResourceManager.IsExist(cardStatusTypeURL))
                {
                    if(false == SolviVik.ResourceManager.IsLoading(cardStatusTypeURL))
                    {
                        SolviVik.ResourceManager.Load(cardStatusTypeURL);
                    }
                    // Returns with isCreated_ still false, so the next frame checks the resource
                    // again.
                    return;
                }
                CreateUI();
            }
            isCreated_ = true;
            enabled = false;
        }

        void CreateUI()
        {
            // Removes any earlier icon first so repeated builds leave only one child.
            DestroyUI();
            goCardStatusType_ = SolviVik.GameObjectUtil.SafeInstantiate(SolviVik.ResourceManager.GetRes<Object>(cardStatusTypeURL));
            transform.SafeAddChild(goCardStatusType_);
        }
        void DestroyUI()
        {
            if(null == goCardStatusType_)
            {
                return;
            }
            SolviVik.GameObjectUtil.SafeDestroy(goCardStatusType_);
        }
    }
}
