/*
 * Announces each 2D trigger entry on this object through a static event, passing itself and its
 * probability.
 */
using UnityEngine;

public class PieceRouletteDailyWinner : MonoBehaviour {

    public int quantity = 0;
    public float probability = 0;
    public ResourcesType rewardType;

    public delegate void PieceRouletteDailyPrizeAction(PieceRouletteDailyWinner piece, float probability);
    public static event PieceRouletteDailyPrizeAction OnPieceRouleteTrigger;

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Raised without a null check, so a handler must be subscribed before any trigger entry.
        PieceRouletteDailyWinner.OnPieceRouleteTrigger(this, probability);
    }
}
