/*
 * AddCoins only logs a fixed message and changes no coin balance.
 */
using UnityEngine;

public class TestPurchase : MonoBehaviour
{
    public void AddCoins()
    {
        Debug.Log("Coins purchased!");
    }
}
