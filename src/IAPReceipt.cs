using LitJson;

/// <summary>
/// Unity IAP's unified receipt: {"Store": ..., "TransactionID": ..., "Payload": ...}. For Google Play the
/// payload is itself JSON, {"json": "&lt;purchase data JSON&gt;", "signature": ...}.
/// </summary>
public class IAPReceipt
{
    public string Store;
    public string Payload;

    /// <summary>Google Play's purchaseToken from the purchase data; for other stores the payload itself.</summary>
    public string GetPurchaseToken()
    {
        if (Store != "GooglePlay")
        {
            return Payload;
        }
        JsonData payload = JsonMapper.ToObject(Payload);
        return (string)JsonMapper.ToObject((string)payload["json"])["purchaseToken"];
    }
}
