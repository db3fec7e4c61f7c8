namespace Assets.UI.Enums
{
    /// <summary>
    /// The billing product ids. SecureItems.CheckPurchases takes its flags in this order.
    /// </summary>
    public enum PurchaseType
    {
        mbdisableads,
        mbbuy1500,
        mbbuy5000,
        mbbuy25000,
        mbbuy50000
    }
}
