/*
 * Keeps a label showing a restorable property as current/max, e.g. 3 and 5 give "3/5". The
 * constructor subscribes to change notifications for both property ids and draws once, and
 * OnDestroy removes both subscriptions.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Message.ModelLocator;
using UnityEngine;

public class UIRestoreItem : UIView
{
    private readonly UILabel mRestoreLbl;
    private readonly int mKey;
    private readonly int mMaxKey;

    public UIRestoreItem(UILabel lbl, int storeKey, int maxKey)
    {
        ViewRoot = lbl.gameObject;
        mRestoreLbl = lbl;
        mKey = storeKey;
        mMaxKey = maxKey;

        // A change to either value redraws the whole text, since both halves are read fresh from
        // PlayerModelLocator.
        NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + mKey, OnPropertyChanged);
        NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + mMaxKey, OnPropertyChanged);
        Refresh();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // These keys must match the ones built in the constructor.
        NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED"+mKey,OnPropertyChanged);
        NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + mMaxKey, OnPropertyChanged);
    }

    private void Refresh()
    {
        mRestoreLbl.text = PlayerModelLocator.Singleton.GetProperty(mKey) + "/" + PlayerModelLocator.Singleton.GetProperty(mMaxKey);
    }

    private void OnPropertyChanged(MessageObject eb)
    {
        Refresh();
    }
}
