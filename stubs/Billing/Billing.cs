// Stand-in for Plugin.InAppBilling: Google Play billing that connects and answers unpaid. No purchase
// succeeds and none is owned, unless a test itself calls AnswerPaidForTest.
namespace Plugin.InAppBilling
{
    public enum ItemType
    {
        InAppPurchase,
    }

    public enum PurchaseState
    {
        Purchased,
    }

    public class InAppBillingPurchase
    {
        public string ProductId { get; init; } = "";
        public string TransactionIdentifier { get; init; } = "";
        public PurchaseState State { get; init; }
    }

    public sealed class InAppBilling
    {
        string? _paidProductId;

        // Only a test's own call: the account has paid for this product (null: for none, as on start).
        public void AnswerPaidForTest(string? productId) => _paidProductId = productId;

        public Task<bool> ConnectAsync(bool reconnectIfPreviouslyConnected = true) => Task.FromResult(true);

        public Task DisconnectAsync() => Task.CompletedTask;

        public Task<InAppBillingPurchase?> PurchaseAsync(string productId, ItemType itemType)
            => Task.FromResult(Owned().FirstOrDefault(p => p.ProductId == productId));

        public Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType) => Task.FromResult(Owned());

        public Task<bool> FinalizePurchaseAsync(params string[] transactionIdentifier) => Task.FromResult(true);

        IEnumerable<InAppBillingPurchase> Owned() => _paidProductId == null ? Array.Empty<InAppBillingPurchase>()
            : new[] { new InAppBillingPurchase { ProductId = _paidProductId, TransactionIdentifier = "test-" + _paidProductId, State = PurchaseState.Purchased } };
    }

    public static class CrossInAppBilling
    {
        public static InAppBilling Current { get; } = new();
    }
}
