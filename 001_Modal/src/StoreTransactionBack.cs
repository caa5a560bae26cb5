/// <summary>
/// The screen that covers the dialogs while the store handles a purchase; the purchase closes it.
/// </summary>
public class StoreTransactionBack : DialogBase
{
}
