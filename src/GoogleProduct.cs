/*
 * Pairs a product ID with its price string, both set once by the constructor.
 */
using UnityEngine;

/// <summary>
/// 谷歌商品实体
/// </summary>
public class GoogleProduct
{
    public GoogleProduct(string productId,string price)
    {
        ProductId = productId;
        Price = price;
    }
    public string ProductId { get; set; }
    public string Price { get; set; }
}
