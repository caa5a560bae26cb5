/// <summary>
/// Callbacks that dialogs run when a button closes them.
/// </summary>
public delegate void ClickRetry();
public delegate void ClickFinish();
public delegate void ClickCloseEvent();
public delegate void ClickReload();
public delegate void DelegateOnClickGoldShop();
