/// <summary>
/// The store's product table: the same rows as PaypalProductIds, by posIndex.
/// </summary>
class ProductIds : PaypalProductIds
{
}
