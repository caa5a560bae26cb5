/// <summary>
/// Callbacks that dialogs run when a button closes them.
/// </summary>
public delegate void ClickRetry();
public delegate void ClickFinish();
public delegate void ClickCloseEvent();
public delegate void ClickReload();
public delegate void DelegateOnClickGoldShop();
// Taps on the pre-battle costume and supporter views, handled by the screen that shows them.
public delegate void ClickClosePreBtlCosplayDetail();
public delegate void ClickReloadSupporter();
public delegate void ClickUnLockSupporter(SupporterBase supporterBase, bool unlockCondition, UnityEngine.GameObject parentObj);
public delegate void ClickReloadPreBtlSupporter();
public delegate void ClickLevelPreBtlSupporter(SupporterBase supporterBase, bool unlockCondition);
public delegate void ClickUnLockPreBtlSupporter(SupporterBase supporterBase, bool unlockCondition, UnityEngine.GameObject parentObj);
