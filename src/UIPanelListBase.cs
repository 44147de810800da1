using System;

/// <summary>
/// Base of the new panels that the hall's start-up queue (UIPlaza.ShowListPanel) opens: the
/// queue's callback runs once, when the panel is closed. nHideID is the queue step, which the
/// callback itself carries on from.
/// </summary>
public class UIPanelListBase : UIPanelBase
{
    private Action AcHideCallBack;// the queue step that follows

    public void SetHideCallBack(int nHideID, Action AcHideCallBack)
    {
        this.AcHideCallBack = AcHideCallBack;
    }

    public override void Hide(bool bHasAni = true)
    {
        base.Hide(bHasAni);
        Action AcCallBack = AcHideCallBack;
        AcHideCallBack = null;
        if (AcCallBack != null)
        {
            AcCallBack();
        }
    }
}
